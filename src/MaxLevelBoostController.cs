/*
 * Shows a before-and-after view of a character's max level, with the same base max level on both
 * sides and the old and new boost amounts prefixed with "+".
 */
using UnityEngine;
using UnityEngine.UI;

public class MaxLevelBoostController : MonoBehaviour {

    [SerializeField] private Text origBaseMaxLevel;

    [SerializeField] private Text origBoostedLevel;

    [SerializeField] private Text newBaseMaxLevel;

    [SerializeField] private Text newBoostedLevel;

    public void Init(IGamerCharacterStats characterStats, int origMaxLevelBoost, int newMaxLevelBoost) {

        int origBaseMaxLv = characterStats.BaseMaxLevel;

        this.origBaseMaxLevel.text = origBaseMaxLv.ToString();

        this.newBaseMaxLevel.text = origBaseMaxLv.ToString();

        this.origBoostedLevel.text = "+" + origMaxLevelBoost.ToString();

        this.newBoostedLevel.text = "+" + newMaxLevelBoost.ToString();

        // The old boost label is hidden when there was no earlier boost (zero or less); the new
        // boost label is always shown.
        this.origBoostedLevel.gameObject.SetActive(origMaxLevelBoost > 0);

    }

}
