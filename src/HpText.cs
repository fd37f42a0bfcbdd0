/*
 * Shows a hit point number on a label, either set at once or counted from the label's current
 * number to a new value over a given duration.
 */
using UnityEngine;
using System.Collections;

public class HpText : MonoBehaviour
{
    public UILabel hpText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator UpdateHP(int curHp,float duration)
    {
        // The start value is parsed from the label, so the label must already hold an integer,
        // such as one written by SetHP.
        int oldHp = int.Parse(hpText.text);

        float timeElapsed = 0;

        // Lerp clamps the fraction, so the frame that passes the duration shows exactly curHp. A
        // duration of zero or less leaves the text unchanged.
        while (timeElapsed < duration)
        {
            timeElapsed += Time.deltaTime;
            int hp = (int)Mathf.Lerp(oldHp, curHp, timeElapsed / duration);
            hpText.text = hp.ToString();

            yield return null;
        }
    }

    public void SetHP(int curHp)
    {
        hpText.text = curHp.ToString();
    }
}
