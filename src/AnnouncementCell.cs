/*
 * Fills an announcement cell's labels from master data whenever a different announcement is
 * assigned. It also forwards close requests to the popup controller found among the cell's
 * parents.
 */
using System.Collections.Generic;
using ThriftMasterData;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;
using UnityEngine;


[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIDragScrollView))]
public class AnnouncementCell : MonoBehaviour {
	ThriftMasterData.News _announcement;
	private AnnouncementPopupController _controller;

	public News Announcement {
		get {
			return _announcement;
		}
		set {
			// Assigning the same announcement again does not refill the labels.
			if(_announcement != value) {
				_announcement = value;
				Init(_announcement);
			}
		}
	}

	public AnnouncementPopupController Controller {
		get {
			if(_controller == null) {
				// The lookup result is cached, so the search runs only until a controller is
				// found.
				_controller = NGUITools.FindInParents<AnnouncementPopupController>(transform);
			}
			return _controller;
		}
	}

	public void RequestPopupClose() {
		if(Controller != null) {
			Controller.OnCloseClicked();
		}
	}

	void Init(News announcement) {
		foreach(NewsContent content in GetContents(announcement)) {
			// Each content's Key names the child label that receives its text.
			transform.FindChild<UILabel>(content.Key).text = content.Text;
		}	
	}

	List<NewsContent> GetContents(News announcement) {
		List<NewsContent> contents = new List<NewsContent>();
		// Scans every NewsContent entry and keeps those whose NewsId matches the announcement.
		foreach(NewsContent content in ModelManager.Instance.Get<MasterData>().NewsContent.Values){
			if(content.NewsId == announcement.Id){
				contents.Add (content);
			}
		}
		return contents;
	}
}
