/*
 * Nudges a scroll view along a fixed direction after it has sat idle. Each frame, while the panel
 * has children and nothing is being dragged, idle time accumulates as long as its SpringPanel is
 * inactive. Once that time passes _timeToPause, a spring move begins.
 */
using UnityEngine;

public class AutoScrollView : MonoBehaviour
{
    [SerializeField] UIScrollView _scrollView;

    [SerializeField] Vector3 _direction;
    [SerializeField] float _distance;
    [SerializeField] float _strength;

    [SerializeField] float _timeToPause;
    SpringPanel _springPanel;
    float _currentPauseTime;

    void Start ()
    {
        _springPanel = _scrollView.GetComponent <SpringPanel> ();
        // A SpringPanel is added if missing, so Update can always read its enabled state.
        if (_springPanel == null)
            _springPanel = _scrollView.gameObject.AddComponent <SpringPanel> ();
    }

    void Update ()
    {
        if (_springPanel.transform.childCount > 0 && UICamera.dragCount == 0)
        {
            if (!_springPanel.enabled)
            {
                _currentPauseTime += Time.deltaTime;

                if (_currentPauseTime > _timeToPause)
                {
                    // Direction is normalized, so only _distance sets the step; for example
                    // (0,3,0) with distance 100 targets 100 units up.
                    SpringPanel.Begin (_scrollView.gameObject, _scrollView.transform.localPosition + _direction.normalized * _distance, _strength);
                }
            }
            else
            {
                // A running spring resets the timer, so each new step waits a full pause after the
                // last one ends.
                _currentPauseTime = 0;
            }
        }
    }
}
