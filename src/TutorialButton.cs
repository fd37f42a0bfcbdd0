/*
 * Locks a scene's UI so that only one button can be clicked, then undoes the lock. The constructor
 * gives each Canvas under the button's root a CanvasGroup that is neither interactable nor
 * raycast-blocking, disables the ScrollRects, and lets the button's own group ignore its parents.
 * Groups that already existed are snapshotted and groups it adds are listed, so ReenableCanvas can
 * restore the scene. On the first click, SetOnClick runs ReenableCanvas before the caller's
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialButton
{
    private Button uGUIButton;

    private List<DisabledCanvasGroup> existingCanvasGroups = new List<DisabledCanvasGroup>();
    private List<CanvasGroup> addedCanvasGroups = new List<CanvasGroup>();
    private List<ScrollRect> disabledScrollRect = new List<ScrollRect>();
    private bool buttonClicked = false;

    public TutorialButton(GameObject rawButton)
    {
        // Without a Button, nothing is locked, IsValid is false, and SetEnabled and SetOnClick do
        // nothing.
        uGUIButton = rawButton.GetComponent<Button>();

        if (uGUIButton != null)
        {
            DisableAllCanvases();

            // Then override the target button
            var canvasGroup = GetOrAddCanvasGroup(uGUIButton.gameObject);
            // CanvasGroup flags pass down to child objects, so ignoring parent groups is what
            // keeps this button usable under the disabled groups above it.
            canvasGroup.ignoreParentGroups = true;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
    }

    private void DisableAllCanvases()
    {
        // Searching from the root locks sibling hierarchies too, and this overload skips inactive
        // objects.
        var canvases = uGUIButton.transform.root.GetComponentsInChildren<Canvas>();
        foreach (Canvas canvas in canvases)
        {
            if (canvas != null)
            {
                var canvasGroup = GetOrAddCanvasGroup(canvas.gameObject);
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }

        var scrollRects = uGUIButton.transform.root.GetComponentsInChildren<ScrollRect>();
        foreach (ScrollRect scrollRect in scrollRects)
        {
            if (scrollRect != null)
            {
                scrollRect.enabled = false;
                disabledScrollRect.Add(scrollRect);
            }
        }
    }

    public void ReenableCanvas()
    {
        foreach (var group in existingCanvasGroups)
        {
            group.Reset();
        }

        // Flags are restored before Destroy because Unity defers the removal to the end of the
        // frame, so the UI responds again at once.
        foreach (var group in addedCanvasGroups)
        {
            if (group != null)
            {
                group.ignoreParentGroups = false;
                group.interactable = true;
                group.blocksRaycasts = true;
                Component.Destroy(group);
            }
        }

        existingCanvasGroups.Clear();
        addedCanvasGroups.Clear();

        foreach (ScrollRect scrollRect in disabledScrollRect)
        {
            if (scrollRect != null)
            {
                scrollRect.enabled = true;
            }
        }

        disabledScrollRect.Clear();
    }

    private CanvasGroup GetOrAddCanvasGroup(GameObject target)
    {
        var group = target.GetComponent<CanvasGroup>();
        if (group != null)
        {
            // The snapshot is taken before the caller changes any flag, so Reset later restores
            // the values from before the lock.
            existingCanvasGroups.Add(new DisabledCanvasGroup(group));
            return group;
        }

        group = target.AddComponent<CanvasGroup>();
        group.ignoreParentGroups = true;
        group.interactable = true;
        group.blocksRaycasts = true;
        addedCanvasGroups.Add(group);
        return group;
    }

    public void SetEnabled(bool enabled)
    {
        if (uGUIButton != null)
        {
            uGUIButton.enabled = enabled;
        }
    }

    public void SetOnClick(Action onClick)
    {
        if (uGUIButton != null)
        {
            var backButton = uGUIButton.GetComponentInChildren<BackButton>();
            if (backButton != null)
            {
                // A BackButton keeps its existing listeners, and the buttonClicked flag makes the
                // tutorial callback run only on the first click.
                uGUIButton.onClick.AddListener(() => {
                    if(!buttonClicked) {
                        ReenableCanvas();
                        buttonClicked = true;
                        onClick();
                    }
                    return;
                });
            }
            else
            {
                // Other buttons have their listeners swapped for one wrapper. On the first click
                // it runs ReenableCanvas and onClick, then invokes the original listeners and puts
                // the original event back, so later clicks skip the wrapper.
                var originalClickEvent = uGUIButton.onClick;
                uGUIButton.onClick = new Button.ButtonClickedEvent();
                uGUIButton.onClick.AddListener(() => {
                    if(!buttonClicked) {
                        ReenableCanvas();
                        buttonClicked = true;
                        onClick();
                    }
                    // Restore and invoke the original event
                    originalClickEvent.Invoke();
                    uGUIButton.onClick = originalClickEvent;
                });
            }
        }
    }

    public bool IsValid
    {
        get { return uGUIButton != null; }
    }

    /// <summary>
    /// Holds a group that existed before the lock, together with its three flags as they were when
    /// first seen.
    /// </summary>
    private class DisabledCanvasGroup
    {
        private CanvasGroup canvasGroup;
        private bool ignoreParent;
        private bool interactable;
        private bool blocksRaycasts;

        public DisabledCanvasGroup(CanvasGroup canvasGroup)
        {
            this.canvasGroup = canvasGroup;
            this.ignoreParent = canvasGroup.ignoreParentGroups;
            this.interactable = canvasGroup.interactable;
            this.blocksRaycasts = canvasGroup.blocksRaycasts;
        }

        public void Reset()
        {
            // Skips a group that has been destroyed since the snapshot.
            if (canvasGroup != null)
            {
                canvasGroup.interactable = interactable;
                canvasGroup.ignoreParentGroups = ignoreParent;
                canvasGroup.blocksRaycasts = blocksRaycasts;
            }
        }
    }
}
