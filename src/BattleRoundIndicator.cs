/*
 * Shows the current role, attacker or defender, beside a coin. TossCoin and FlipRoles hide the old
 * role, animate the coin, then reveal the new one. ShowCoinImmediate jumps straight to that end
 * state, and HideAll clears everything.
 */
using UnityEngine;
using System.Collections;

public class BattleRoundIndicator : MonoBehaviour
{
	[SerializeField] private GameObject _bg;
	[SerializeField] private GameObject _attack;
	[SerializeField] private GameObject _defend;
	[SerializeField] private CoinHandler _coinHandler;

	public IEnumerator TossCoin(bool isAttacker)
	{
		HideRoles();
		_coinHandler.gameObject.SetActive (true);
		// The role is revealed from the coin handler's callback, while FlipRoles reveals it only
		// after its coroutine returns.
		yield return StartCoroutine(_coinHandler.PlayTossAnimation (isAttacker, () => {
			ShowRole(isAttacker);
		}));
	}

	public IEnumerator FlipRoles(bool isAttacker)
	{
		HideRoles ();
		_bg.SetActive (true);
		_coinHandler.gameObject.SetActive (true);
		yield return StartCoroutine (_coinHandler.Flip (isAttacker));
		ShowRole (isAttacker);
	}

	public void ShowCoinImmediate(bool isAttacker)
	{
		_coinHandler.gameObject.SetActive (true);
		_coinHandler.Show (isAttacker);
		ShowRole(isAttacker);
	}

	public void HideAll()
	{
		HideRoles ();
		_coinHandler.gameObject.SetActive (false);
	}

	/// <summary>
	/// Leaves exactly one of the attack and defend markers active, together with the background.
	/// </summary>
	private void ShowRole(bool isAttacker)
	{
		_bg.SetActive (true);

		var target = isAttacker ? _attack : _defend;
		var empty = isAttacker ? _defend : _attack;

		target.SetActive (true);
		empty.SetActive (false);
	}

	private void HideRoles()
	{
		_bg.SetActive (false);
		_attack.SetActive (false);
		_defend.SetActive (false);
	}
}
