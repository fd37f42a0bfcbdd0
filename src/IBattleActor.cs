/*
 * A battle participant that reports death and team, gives a particle node, and takes damage as a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public interface IBattleActor
{
	bool IsDead { get; }
	IEnumerator TakeDamage(BattleUnit attacker, HpChange hpChange, int damageValue, bool success, ActiveSkillEffectWrapper skillEffect = null, BattleActionEffect action = null);
	GameObject GetParticleNode();
	Const.Team GetTeam();
}
