/*
 * Help button configured either from an InfoSource master data key (the DataModel source, applied
 * in Start) or at runtime by type and content. Setting a source validates it first and hides the
 * button when it is invalid. OnClick then branches on the stored type to open a guidance popup, an
 * info popup, a news scene or a web page.
 */
using BridaFen.MVP;
using Newtonsoft.Json;
using System;
using ThriftMasterData;
using UnityEngine;

[RequireComponent(typeof(BBButton))]
public class TipsButton : MonoBehaviour
{
	public enum DataSource
	{
		Dynamic,
		DataModel
	}

	[SerializeField]
	private TipsButton.DataSource _dataSource;

	[SerializeField]
	private string _key;

	private Const.InfoSourceType _sourceType;

	private string _content;

	private void Start()
	{
		if (this._dataSource == TipsButton.DataSource.DataModel && !string.IsNullOrEmpty(this._key))
		{
			this.SetInfoSource(this._key);
		}
	}

	public void SetSourceTypeAndContent(Const.InfoSourceType type, string content)
	{
		if (this.ValidateSource(type, content))
		{
			this._sourceType = type;
			this._content = content;
			// Only a valid source is stored; an invalid one keeps the previous type and content
			// and just hides the button.
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	public void SetInfoSource(string key)
	{
		InfoSource infoSourceInfo = InfoSource.GetInfoSourceInfo(key);
		if (infoSourceInfo != null)
		{
			this._key = key;
			this.SetSourceTypeAndContent((Const.InfoSourceType)infoSourceInfo.Type, infoSourceInfo.Content);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	public void OnClick()
	{
		// Types other than these four do nothing here, and ValidateSource rejects them, which
		// hides the button.
		switch (this._sourceType)
		{
		case Const.InfoSourceType.GuidanceHelp:
			this.HandleGuidanceHelp();
			break;
		case Const.InfoSourceType.InfoPopup:
			this.HandleInfoPopup();
			break;
		case Const.InfoSourceType.News:
			this.HandleNews();
			break;
		case Const.InfoSourceType.Website:
			this.HandleWebSite();
			break;
		}
	}

	private bool ValidateSource(Const.InfoSourceType sourceType, string content)
	{
		bool result = false;
		switch (sourceType)
		{
		case Const.InfoSourceType.GuidanceHelp:
		{
			string[] array = this.ParseStringArray(content);
			// Uses the same parse as HandleGuidanceHelp, so a button shown for this type has pages
			// to show when clicked.
			result = (array != null && array.Length > 0);
			break;
		}
		case Const.InfoSourceType.InfoPopup:
			result = (this.GetInfoPopup(content) != null);
			break;
		case Const.InfoSourceType.News:
			result = (this.GetNews(content) != null);
			break;
		case Const.InfoSourceType.Website:
			// Website content is not checked; whatever string is stored is opened as a URL.
			result = true;
			break;
		}
		return result;
	}

	private void HandleGuidanceHelp()
	{
		string[] array = this.ParseStringArray(this._content);
		if (array != null && array.Length > 0)
		{
			GuidancePopupModel model = new GuidancePopupModel(array, (Action)null);
			Popup data = new Popup(model, model.scene, true);
			Singleton<MVPStack>.Instance.Push(data, StackBehaviour.None, null);
		}
	}

	private InfoPopup GetInfoPopup(string content)
	{
		// Content that does not parse becomes 0 and goes to the lookup as 0.
		int index = this.TryParseInt(content);
		return InfoPopup.GetPopupInfo(index);
	}

	private void HandleInfoPopup()
	{
		InfoPopup infoPopup = this.GetInfoPopup(this._content);
		if (infoPopup != null)
		{
			bool hasUrl = !string.IsNullOrEmpty(infoPopup.Url);
			// With a URL, the single button reads popup_help_detail and its callback opens the
			// URL; without one, it reads ui_ok and the callback does nothing.
			string leftButtonTitle = (!hasUrl) ? BBLocalization.Get("ui_ok", null) : BBLocalization.Get("popup_help_detail", null);
			StandardPopupDataModel model = StandardPopupDataModel.One(infoPopup.Title, infoPopup.Message, leftButtonTitle, delegate
			{
				if (hasUrl)
				{
					Application.OpenURL(infoPopup.Url);
				}
			}, true);
			Popup data = new Popup(model, model.scene, true);
			Singleton<MVPStack>.Instance.Push(data, StackBehaviour.None, null);
		}
	}

	private News GetNews(string content)
	{
		int newsId = this.TryParseInt(content);
		// An id of 0 or less, which includes content that does not parse, counts as no news;
		// otherwise the id must be in the active news list.
		if (newsId > 0)
		{
			return News.GetActiveNewsList(false).Find((News x) => x.Id == newsId);
		}
		return null;
	}

	private void HandleNews()
	{
		News news = this.GetNews(this._content);
		if (news != null)
		{
			AssetBundleScene data = new AssetBundleScene(news.ScenePath, null);
			Singleton<MVPStack>.Instance.Push(data, StackBehaviour.None, null);
		}
	}

	private void HandleWebSite()
	{
		Application.OpenURL(this._content);
	}

	private int TryParseInt(string str)
	{
		// Returns 0 for null, empty or non-numeric text: "12a" gives 0 and "12" gives 12.
		int result = 0;
		int.TryParse(str, out result);
		return result;
	}

	/// <summary>
	/// Expects a JSON array whose every element is a string. Elements that are not strings make the
	/// cast throw, and JSON null content makes items.Length throw.
	/// </summary>
	private string[] ParseStringArray(string str)
	{
		object[] items = JsonConvert.DeserializeObject<object[]>(str);
		string[] strings = new string[items.Length];
		for (int i = 0; i < strings.Length; i++)
		{
			strings[i] = (string)items[i];
		}
		return strings;
	}
}
