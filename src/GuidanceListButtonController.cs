/*
 * A button for one guidance entry: it titles itself with the first template name and, on click,
 * passes the whole template array to the callback given to InitWithData.
 */
using System;
using UnityEngine;

public class GuidanceListButtonController : MonoBehaviour
{
    public TemplatedText title;

    string[] templateNames;

    private event Action<string[]> onClick;

    public void InitWithData(string[] templates, Action<string[]> onClick)
    {
        // A null or empty array leaves the title unset, but the array is still stored and passed
        // on click.
        if (templates != null && templates.Length > 0)
        {
            string firstTemplateName = templates[0];
            this.title.Init(firstTemplateName);
        }

        templateNames = templates;
        this.onClick = onClick;
    }
  
    public void OnButtonClick()
    {
        if(onClick != null)
        {
            onClick(templateNames);
        }
    }
}
