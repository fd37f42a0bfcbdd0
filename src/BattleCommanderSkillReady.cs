/*
 * Reacts to a BattleCommander's skill-ready events. On show, it shifts a set of transforms by a
 * fixed offset, shows a label and switches a halo's scale and colour; the hide event undoes all of
 * this. Positions are captured in Awake, so the offset is relative to the layout at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleCommanderSkillReady : MonoBehaviour
{
    [SerializeField]
    private BattleCommander _battleCommander;

    [SerializeField]
    private UILabel _skillReadyLabel;

    [SerializeField]
    private Transform[] _transformsToOffset;

    [SerializeField]
    private Vector3 _offsetLocalPosition;

    [SerializeField]
    private Transform _haloObject;
    [SerializeField]
    private Vector3 _haloOrigScale;
    [SerializeField]
    private Vector3 _haloReadyScale;

    [SerializeField]
    private SpriteRenderer _haloSpriteRenderer;
    [SerializeField]
    private Color _haloOrigColor;
    [SerializeField]
    private Color _haloReadyColor;

    /// <summary>
    /// Both lists match _transformsToOffset by index: one holds each starting local position, the
    /// other that position plus _offsetLocalPosition.
    /// </summary>
    private List<Vector3> _origLocalPositions;
    private List<Vector3> _offsetLocalPositions;

    private void Awake()
    {
        _origLocalPositions = new List<Vector3>();
        _offsetLocalPositions = new List<Vector3>();

        foreach (Transform t in _transformsToOffset)
        {
            _origLocalPositions.Add(t.localPosition);
            _offsetLocalPositions.Add(t.localPosition + _offsetLocalPosition);
        }
    }

    private void Start()
    {
        _skillReadyLabel.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Subscriptions follow the enabled state, so a disabled component ignores the commander's
        // events, and re-enabling does not add duplicate handlers.
        _battleCommander.OnShowSkillReady += OnShowSkillReady;
        _battleCommander.OnHideSkillReady += OnHideSkillReady;
    }

    private void OnDisable()
    {
        _battleCommander.OnShowSkillReady -= OnShowSkillReady;
        _battleCommander.OnHideSkillReady -= OnHideSkillReady;
    }

    private void OnShowSkillReady()
    {
        Move(_offsetLocalPositions);
        _skillReadyLabel.gameObject.SetActive(true);
        _haloObject.localScale = _haloReadyScale;
        _haloSpriteRenderer.color = _haloReadyColor;
    }

    private void OnHideSkillReady()
    {
        Move(_origLocalPositions);
        _skillReadyLabel.gameObject.SetActive(false);
        _haloObject.localScale = _haloOrigScale;
        _haloSpriteRenderer.color = _haloOrigColor;
    }

    private void Move(List<Vector3> localPositions)
    {
        // Entry i of the list is applied to entry i of _transformsToOffset; both lists were built
        // from that array in Awake.
        for (int i = 0; i < localPositions.Count; i++)
        {
            _transformsToOffset[i].localPosition = localPositions[i];
        }
    }
}
