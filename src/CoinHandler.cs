/*
 * Animates the coin that shows which side attacks, using HOTween tweens. The coin's facing is
 * tracked in _isAttacker: a full turn keeps the same face and a half turn flips it over.
 * PlayTossAnimation records the first attacker and tosses the coin, Flip turns it when the
 * attacker changes, Show places it without animation, and SetAttacker only updates the stored
 * side.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using BridaFen.MVP;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CoinHandler : MonoBehaviour
{
    private const float HalfRound = 180;
    private const float FullRound = 360;

    public GameObject coin;

    public Vector3 tossPosition;
    public Vector3 retractPosition;

    public Transform retractTo;
    public Transform beginTossFrom;
    public Transform tossTo;

    private bool _isAttacker = false;

	public IEnumerator PlayTossAnimation(bool firstAttacker, System.Action onTossDone = null)
    {
        _isAttacker          = firstAttacker;

        coin.transform.position = beginTossFrom.position;

        // 360 * 7 * 2 = 5040 degrees, which is 14 whole turns, so the coin lands on its starting
        // face. For a non-attacker it becomes 5220, which ends turned over.
        float rotation       = 360 * 7 * 2;
        
        // Make a half toss if player is not attacker so it can face away from player
        if (firstAttacker == false)
        {
            rotation += HalfRound;
        }

		// throw
        var parms = new TweenParms(); 
        parms.Prop("position", tossTo.position);

        parms.Ease(EaseType.EaseOutBack);    

        // This position tween is not awaited. It runs alongside the 2-second rotation tween, and
        // the coroutine waits on the rotation tween instead.
        Tweener tweener = HOTween.To(coin.transform, 2f, parms);
        
        var rotationPara = new TweenParms();
        // The true flag makes the rotation relative, so it is added to the coin's current angles.
        rotationPara.Prop("rotation", new Vector3(rotation, 0, 0), true);

        rotationPara.Ease(EaseType.EaseOutCubic);

        yield return StartCoroutine(HOTween.To(coin.transform, 2f, rotationPara).WaitForCompletion());

        if (onTossDone != null)
        {
            onTossDone();
        }

        // fly back
        parms = new TweenParms(); 
        parms.Prop("position", retractTo.position);
        parms.Prop ("localScale", Vector3.one);

        tweener = HOTween.To(coin.transform, 0.5f, parms);

        yield return StartCoroutine(tweener.WaitForCompletion());

        yield break;
    }

    /// <summary>
    /// Example: if attacker was stored as true and isAttacker is false, the coin turns 180 degrees
    /// to the other face. If the side stays the same, it spins a full 360 and keeps its face.
    /// </summary>
    public IEnumerator Flip(bool isAttacker)
    {
        float rotation = 0;
		if (_isAttacker != isAttacker)
		{
			rotation = HalfRound;
		}
		else
		{
			rotation = FullRound;
		}
        _isAttacker = isAttacker;
        
        var rotationPara = new TweenParms();
        rotationPara.Prop("rotation", new Vector3(rotation, 0, 0), true);
        rotationPara.Ease(EaseType.EaseOutCubic);
        yield return StartCoroutine(HOTween.To(coin.transform, 1f, rotationPara).WaitForCompletion());
    }

    public IEnumerator Rotate(Vector3 rotation, float duration)
    {
        var rotationPara = new TweenParms();
        // The false flag makes rotation an absolute target rather than an offset.
        rotationPara.Prop("rotation", rotation, false);
        rotationPara.Ease(EaseType.EaseOutCubic);
        yield return StartCoroutine(HOTween.To(coin.transform, duration, rotationPara).WaitForCompletion());
    }

    public void Show(bool isAttacker)
    {
        coin.transform.position = retractTo.position;
        coin.transform.localScale = Vector3.one;

        // The attacker face uses 360, which looks the same as 0. The other side uses 180.
        float rotation = isAttacker ? FullRound : HalfRound;
        _isAttacker = isAttacker;
        coin.transform.localEulerAngles = new Vector3(rotation, 0, 0);
    }

    public void SetAttacker (bool flag) 
    {
        _isAttacker = flag;
    }
}
