/*
 * Shows one character at a time from a list. The player can swipe horizontally to switch, drag
 * vertically to zoom, or tap to advance, and an idle timer can advance automatically. Pointer
 * callbacks record where the touch started, OnBeginDrag locks the gesture to one direction, OnDrag
 * pans or zooms, and OnEndDrag either swaps or springs back. Every switch goes through
 * SwapCharacter, which animates the current character out, preloads the next one's assets, then
 * shows and animates it in; inTransition lets only one swap run at a time. Init supplies
 * characterList and must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class InteractiveCharacterShowcase : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public enum AnimationType
	{
		Fade,
		Slide
	}

    public enum DragDirection
    {
        None,
        Horizontal,
        Vertical
    }

    public AnimationType animationType = AnimationType.Slide;
    public float IdleInterval = 5f;
	public float animationDuration = 0.3f;
    public float ZoomSensitivity = 1f;

	public CharacterProxy characterProxy;
	public Core.UIBackgroundLayer bgLayer;
	public Image bgOverlay;
    public bool autoSwap;
    public ZoomComponent zoom;

    /// <summary>
    /// Idle time since the last swap or touch release. Update adds to it and triggers AutoSwap once
    /// it reaches IdleDurationActual.
    /// </summary>
    float timeElapsed;
    /// <summary>
    /// Minimum horizontal swipe distance, in screen pixels, needed to change character; shorter
    /// swipes spring back.
    /// </summary>
    float xThreshold = 150f;
	bool _isInteractive = true;

    IGamerCharacterStats[] characterList;
    int currentIndex;
    
    bool inTransition;
    RectTransform rectTransform;
    
    Vector3 characterOrigPos;
    /// <summary>
    /// Offset between the projected touch point and the rest position, so panning keeps the
    /// character at the same distance from the finger.
    /// </summary>
    Vector3 pointerToCharDistance;

    Vector2 beginTouchPos;
    /// <summary>
    /// True while a position tween runs. Together with inTransition it blocks new drags.
    /// </summary>
    bool characterMoving;
    bool dragStarted;
    bool touchStarted;
    DragDirection dragDirection = DragDirection.None;
    /// <summary>
    /// Off-screen slide targets four screen widths to either side, set in Start.
    /// </summary>
    Vector3 characterLeftEndPos;
    Vector3 characterRightEndPos;

    public event Action<IGamerCharacterStats> onFadeOutStart;
    public event Action<IGamerCharacterStats> onFadeOutEnd;
    public event Action<IGamerCharacterStats> onFadeInStart;
    public event Action<IGamerCharacterStats> onFadeInEnd;

    #region callbacks
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (!IsDragValid)
            return;

        dragStarted = true;

        // The direction is taken from the first drag delta and kept for the whole gesture.
        dragDirection = GetDragDirection(eventData.delta);
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (!IsInteractive)
            return;

        // Records the press point in both world and screen space; OnDrag and OnEndDrag measure
        // against these.
        pointerToCharDistance = GetTouchPosition(eventData) - characterOrigPos;
        beginTouchPos = eventData.position;
        touchStarted = true;

        if (zoom != null)
        {
            zoom.SetReferenceSize();
        }
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (!IsInteractive)
            return;

        // A release without a drag counts as a tap and advances with a fade. In either case the
        // idle timer restarts and the touch ends.
        if (!dragStarted)
        {
            // click
            AutoSwap();
        }

        timeElapsed = 0;
        touchStarted = false;
    }

    public bool IsInteractive
    {
        get { return _isInteractive; }
        set { _isInteractive = value; }
    }
    #endregion

    #region overrides
	void Start()
	{
        // Hides the overlay instantly and records the rest position that later drags and tweens
        // are measured from.
        bgOverlay.CrossFadeAlpha(0, 0, false);
        characterOrigPos = characterProxy.transform.position;
        rectTransform = GetComponent<RectTransform>();
        var width = Screen.width;
        characterLeftEndPos = new Vector3(characterOrigPos.x - width * 4, characterOrigPos.y, characterOrigPos.z);
        characterRightEndPos = new Vector3(characterOrigPos.x + width * 4, characterOrigPos.y, characterOrigPos.z);
	}

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsDragValid)
            return;

        // Only horizontal gestures can swap. A vertical zoom gesture ends without moving the
        // character.
        if (dragDirection == DragDirection.Horizontal)
        {
            TriggerSwipe(eventData.position - beginTouchPos);
        }

        beginTouchPos = Vector2.zero;
        dragStarted = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!IsDragValid)
            return;

        // PANNING
        if (dragDirection == DragDirection.Horizontal)
        {
            // This point and pointerToCharDistance are both projected at screen y 0, so only
            // horizontal finger movement shifts the character.
            characterProxy.transform.position = GetTouchPosition(eventData) - pointerToCharDistance;
        }
        // ZOOMING
        else if (dragDirection == DragDirection.Vertical && zoom != null)
        {
            // Zoom uses the total vertical travel since the press, not the per-frame delta.
            var delta = beginTouchPos - eventData.position;
            zoom.ChangeSize(delta.y, ZoomSensitivity);
        }
    }

    void Update()
    {
        // The timer pauses while a finger is down and does not run for an empty or missing list.
        if (autoSwap && characterList != null && characterList.Length > 0 && !touchStarted)
        {
            timeElapsed += Time.deltaTime;
            if (timeElapsed >= IdleDurationActual)
                AutoSwap();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // go back to original position on pausing
            if (dragDirection == DragDirection.Horizontal)
            {
                // A zero swipe is below the threshold, so a horizontal drag in progress springs
                // back to rest.
                TriggerSwipe(Vector2.zero);
            }
            beginTouchPos = Vector2.zero;
            dragStarted = false;
        }
    }
    #endregion

    #region helpers
    public void AutoSwap()
    {
        // Needs at least two characters. It always moves forward with a fade and wraps from the
        // last character to the first.
        if (characterList != null && characterList.Length > 1)
            StartCoroutine(SwapCharacter(GetNextIndex(true), true, AnimationType.Fade));
    }

    bool IsDragValid
    {
        get { return !characterMoving && !inTransition && IsInteractive; }
    }

    float IdleDurationActual
    {
        get
        {
            // The wait is never shorter than the proxy's animation; IdleInterval 5 with a 7 second
            // animation waits 7.
            return Mathf.Max(characterProxy.AnimationDuration, IdleInterval);
        }
    }

    public IEnumerator Init()
    {
        return Init(new IGamerCharacterStats[0]);
    }
    
    public IEnumerator Init(IGamerCharacterStats[] list)
    {
        return Init(list, 0, true);
    }
    
    public IEnumerator Init(IGamerCharacterStats[] list, int startIndex, bool autoSwap)
    {
        characterList = list;
        currentIndex = 0;

        this.autoSwap = autoSwap;

        if (characterList != null && characterList.Length > 0)
        {
            // startIndex is clamped into range, so 9 with three characters becomes 2. An empty or
            // null list is only stored, and nothing is shown.
            currentIndex = Mathf.Clamp(startIndex, 0, characterList.Length - 1);
            yield return StartCoroutine(SwapCharacter(currentIndex, true, AnimationType.Fade));
        }

        yield return 0;
    }

    public IEnumerator Predownload(IGamerCharacterStats[] stats)
    {
        // A set, so paths shared between characters, such as one race background, are requested
        // once.
        HashSet<string> assetsRequired = new HashSet<string>();

        foreach (var stat in stats)
        {
            foreach (var asset in GetCharacterAssets(stat))
            {
                assetsRequired.Add(asset);
            }
        }

        yield return StartCoroutine(AssetBundleManager.Instance.PreloadAssets(assetsRequired));
    }

    IEnumerable<string> GetCharacterAssets(IGamerCharacterStats characterStats)
    {
        yield return AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Full, characterStats.Character.Id);
        yield return AssetPath.GetUIBackgroundAssetPath("Race", characterStats.Character.Race);
    }

    IEnumerator SwapCharacter(int nextIndex, bool next, AnimationType type)
    {
        // A swap requested while another is running is dropped, not queued.
        if (inTransition)
            yield break;
        
        inTransition = true;
        
        // When the proxy's CharacterId is 0, a fade swap first fades the proxy to zero and skips
        // the out animation below.
        if (characterProxy.CharacterId == 0 && type == AnimationType.Fade)
        {
            yield return StartCoroutine(FadeCharacter(0));
        }

        if (characterProxy.CharacterId > 0)
        {
            yield return StartCoroutine(AnimateOutCharacter(next, type));
        }
        // Assets are loaded before currentIndex changes, so the out-callbacks above still receive
        // the old character.
        yield return StartCoroutine(AssetBundleManager.Instance.PreloadAssets(GetCharacterAssets(characterList[nextIndex])));

        currentIndex = nextIndex;

        yield return StartCoroutine(AnimateInCharacter(next, type));
        // Restarting the timer here makes the next auto swap wait a full interval from when the
        // new character has settled.
        timeElapsed = 0;
        inTransition = false;
    }

    IEnumerator AnimateOutCharacter(bool next, AnimationType animType)
    {
        if (onFadeOutStart != null)
        {
            onFadeOutStart(characterList[currentIndex]);
        }

        if (animType == AnimationType.Fade)
        {
            yield return StartCoroutine(FadeCharacter(0));
        }
        else if (animType == AnimationType.Slide)
        {
            // Slide-out darkens the overlay and sends the character off the left when going to the
            // next one, or off the right when going back.
            FadeBackgroundOverlay(1);

            if (next)
            {
                yield return StartCoroutine(MoveCharacterToPosition(characterLeftEndPos));
            }
            else
            {
                yield return StartCoroutine(MoveCharacterToPosition(characterRightEndPos));
            }
        }
        if (onFadeOutEnd != null)
        {
            onFadeOutEnd(characterList[currentIndex]);
        }
    }

    IEnumerator AnimateInCharacter(bool next, AnimationType animType)
    {
        ShowCharacter(currentIndex);

        if (onFadeInStart != null)
        {
            onFadeInStart(characterList[currentIndex]);
        }

        if (animType == AnimationType.Fade)
        {
            characterProxy.transform.position = characterOrigPos;
            yield return StartCoroutine(FadeCharacter(1f));
        }
        else if (animType == AnimationType.Slide)
        {
            // The new character enters from the side opposite to where the old one left, while the
            // overlay clears.
            characterProxy.transform.position = !next ? characterLeftEndPos : characterRightEndPos;
            
            FadeBackgroundOverlay(0);
            characterProxy.EnableParticles(true, true);

            yield return StartCoroutine(MoveCharacterToPosition(characterOrigPos));
        }

        if (onFadeInEnd != null)
        {
            onFadeInEnd(characterList[currentIndex]);
        }
    }
    
    IEnumerator FadeCharacter(float alpha)
    {
        // Fading in turns particles on and clears the overlay, and fading out does the reverse;
        // HOTween then animates the proxy's Alpha property over animationDuration.
        characterProxy.EnableParticles(alpha > 0f, true);
        float overlayAlpha = alpha > 0f ? 0 : 1;
        FadeBackgroundOverlay(overlayAlpha);

        var parms = new TweenParms().Prop("Alpha", alpha);
		yield return StartCoroutine(HOTween.To(characterProxy, animationDuration, parms).WaitForCompletion());
    }

    // overlay on the bg image
    void FadeBackgroundOverlay(float alpha)
    {
        if (bgLayer != null)
        {
            bgOverlay.CrossFadeAlpha(alpha, animationDuration, false);
        }
    }

    IEnumerator MoveCharacterToPosition(Vector3 position, EaseType easeTye = EaseType.Linear)
    {
        // Blocks drags until the tween completes.
        characterMoving = true;

		yield return StartCoroutine(HOTween.To(characterProxy.transform, animationDuration, "position", position, false, easeTye, 0).WaitForCompletion());
        
        characterMoving = false;
    }

    int GetNextIndex(bool increment)
    {
        if (increment)
        {
            int index = currentIndex + 1;
            // Wraps at both ends: with three characters, index 2 forward gives 0 and index 0
            // backward gives 2.
            return (index < characterList.Length) ? index : 0;
        }
        else
        {
            int index = currentIndex - 1;
            return (index < 0) ? characterList.Length - 1 : index;
        }
    }

    void ShowCharacter(int index)
    {
        SetCharacter(characterList[index]);
    }

    void SetCharacter(IGamerCharacterStats character)
    {
        // A null entry leaves the previous character and background in place.
        if (character != null)
        {
            characterProxy.CharacterId = character.Id;

            if (bgLayer != null)
            {
                bgLayer.SetData(Core.UIBackgroundLayer.Type.Race, character.Race);
            }
        }
    }

    void TriggerSwipe(Vector2 swipe)
    {
        // A rightward swipe of at least the threshold shows the previous character and a leftward
        // one shows the next; anything in between springs back with EaseOutBack.
        if (swipe.x >= xThreshold)
        {
            StartCoroutine(SwapCharacter(GetNextIndex(false), false, animationType));
        }
        else if (swipe.x <= -xThreshold)
        {
            StartCoroutine(SwapCharacter(GetNextIndex(true), true, animationType));
        }
        else
        {
            StartCoroutine(MoveCharacterToPosition(characterOrigPos, EaseType.EaseOutBack));
        }
     
    }

	Vector3 GetTouchPosition( PointerEventData data )
	{
		Vector2 pos = data.position;
		pos.y = 0;
		Vector3 result;
		
		// Falls back to Vector3.zero when the point cannot be projected onto this rect's plane.
		if( RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, pos, data.pressEventCamera, out result) )
		{
			return result;
		}
		return Vector3.zero;
	}

    DragDirection GetDragDirection(Vector2 delta)
    {
        if (delta == Vector2.zero)
            return DragDirection.None;
        
        // Angles under 60 degrees from horizontal count as horizontal. A delta of (10, 10) is 45
        // degrees and pans, while (5, 10) is about 63 degrees and zooms.
        var maxAngle = 60;
        var x = Mathf.Abs(delta.x);
        var y = Mathf.Abs(delta.y);
        var angle = Mathf.Atan2(y, x) * Mathf.Rad2Deg;
        return (angle < maxAngle) ? DragDirection.Horizontal : DragDirection.Vertical;
    }
    #endregion
}
