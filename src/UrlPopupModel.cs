/*
 * Copies a standard popup's data and turns every URL in its message into a numbered white link
 * tag. The URLs are kept in order in Urls for the controller's buttons.
 */
using BridaFen.MVP;
using System;
using System.Text.RegularExpressions;

public class UrlPopupModel : StandardPopupDataModel
{
    public const string ButtonPrefix = "urlButton";

    UrlPopupModel()
    {
    }

    public UrlPopupModel(StandardPopupDataModel sourceModel, Action<string> urlCb)
    {
        scene = SceneName.UrlPopupScene;
        this.title = sourceModel.title;
        this.message = sourceModel.message;
        this.leftLabel = sourceModel.leftLabel;
        this.leftAction = sourceModel.leftAction;
        this.rightLabel = sourceModel.rightLabel;
        this.rightAction = sourceModel.rightAction;
        this.urlAction = urlCb;
        // The URL popup writes the message into its own label, so the content stays empty.
        this.buildContent = (content, font) => { };

        var unityUrlRegexPattern = @"https?:\/\/(www\.)?[-a-zA-Z0-9@:%._\+~#=]{2,256}\.[a-z]{2,6}\b([-a-zA-Z0-9@:%_\+.~#?&\/\/=]*)";
        var match = Regex.Matches(message, unityUrlRegexPattern);
        // Existing braces are doubled so that the final string.Format keeps them as literal text.
        message = message.Replace("{", "{{").Replace("}", "}}");

        int matchCount = match.Count;
        Urls = new string[matchCount];

        int index = 0;
        foreach (Match m in match)
        {
            Urls[index] = m.Value;
            message = new Regex(unityUrlRegexPattern).Replace(message, "{" + index + "}", 1);
            ++index;
        }

        object[] urlFormatArray = new object[matchCount];
        for (int i = 0; i < matchCount; i++)
        {
            //URLを白文字にしておく
            urlFormatArray[i] = string.Format("<color=#ffffffff><a href={1}{2}>{0}</a></color>", Urls[i], ButtonPrefix, i);
        }

        //{}にFormatしてURLをテキストに入れる
        message = string.Format(message, urlFormatArray);
    }

    public string[] Urls { get; private set; }
    public Action<string> urlAction { get; private set; }
}
