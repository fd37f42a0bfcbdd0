/*
 * One tab header that keeps its index and passes it on when clicked. It shows the highlighted
 * state by swapping the image color and enlarging the image by sizeDiff.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TabButton : MonoBehaviour
{
	public BBButton button;

	public Image buttonImage;

	public Color normalColor;

	public Color highlightColor;

	public Vector2 sizeDiff;

	private Vector2 originalSize;

	private Action<int> onClick;

	public int Index { get; private set; }

	public void Awake()
	{
		RectTransform rectTransform = this.buttonImage.transform as RectTransform;
		// Captured once before any highlight, so resizing is always relative to the unhighlighted
		// size and never builds up.
		this.originalSize = rectTransform.sizeDelta;
	}

	public void Init(int index, Action<int> onClick)
	{
		this.onClick = onClick;
		this.Index = index;
	}

	public void SetHighlight(bool flag)
	{
		this.button.enabled = !flag;
		RectTransform rectTransform = this.buttonImage.transform as RectTransform;
		Log.Info("tabButton size Delta was " + rectTransform.sizeDelta, new object[0]);
		if (flag)
		{
			this.buttonImage.color = this.highlightColor;
			// For example, an original size of 100x40 with sizeDiff 0x8 gives 100x48, and removing
			// the highlight restores 100x40.
			rectTransform.sizeDelta = this.originalSize + this.sizeDiff;
		}
		else
		{
			this.buttonImage.color = this.normalColor;
			rectTransform.sizeDelta = this.originalSize;
		}
		Log.Info("tabButton size Delta is now " + rectTransform.sizeDelta + " highligted " + flag, new object[0]);
	}

	public void SetLock(bool flag)
	{
		this.button.interactable = !flag;
	}

	public void OnClick()
	{
		if (this.onClick != null)
		{
			this.onClick(this.Index);
		}
	}
}
