/*
 * Shows one round tab in the reward list. Init puts the tab under the toggle group at unit scale,
 * shows the round name and sets its on state. OnRoundSelected passes the stored round to the
 * callback, and PlaySoundEffect plays the OK sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TournamentRewardTab : MonoBehaviour
{
    [SerializeField]
    private Text _name;

    [SerializeField]
    public Toggle _toggle;

    private ThriftMasterData.TournamentRound _round;

    private Action<ThriftMasterData.TournamentRound> _onRoundSelected;

    public void Init(ToggleGroup group, ThriftMasterData.TournamentRound round, Action<ThriftMasterData.TournamentRound> onRoundSelected, bool isHighlighted)
    {
        _round = round;
        _onRoundSelected = onRoundSelected;
        _name.text = round.Name;
        base.transform.SetParent(group.transform);
        base.transform.localScale = Vector3.one;
        _toggle.group = group;
        _toggle.isOn = isHighlighted;
    }

    public void PlaySoundEffect()
    {
        SoundManager instance = SoundManager.Instance;
        instance.PlaySoundEffect(SoundManager.SoundEffect.OK, 0f);
    }

    public void OnRoundSelected()
    {
        _onRoundSelected(_round);
    }
}
