/*
 * Resets the BBUIScrollView one frame after being asked. ResetPosition starts a coroutine that
 * waits a frame, then resets the position and records the origin. Start triggers this once
 * automatically.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BBUIScrollView))]
public class UIScrollViewPositionResetter : MonoBehaviour
{
    BBUIScrollView scrollView;

    public void ResetPosition()
    {
        StartCoroutine(ResetScrollViewPosition());
    }

    void Awake()
    {
        scrollView = GetComponent<BBUIScrollView>();
    }

    void Start()
    {
        ResetPosition();
    }

    IEnumerator ResetScrollViewPosition()
    {
        yield return 0;
        scrollView.ResetPosition();
        scrollView.SetOrigin();
    }
}
