using System;
using System.Collections;
using ThriftMasterData;
using UnityEngine;

/// <summary>
/// Plays a raid boss's animations (intro, idle, skills, damage, death, leaving) on its prefab, and
/// gives the battle music an intensity from the boss's remaining HP.
/// </summary>
public class RaidBossCharacterAnimController : MonoBehaviour
{
    private const string IdleAnimation = "idle";
    private const float AnimationTime = 0.5f;

    public Func<float> GetCurrentRaidBossHpPercentCb = () => 1f;
    public Action<string> onSkinChangeCb = skin => { };

    public string CurrentAnimation { get; private set; }
    public CharacterProxy Proxy { get; private set; }
    public RaidBossAssetDefinition Definition { get; private set; }

    public bool IsPlayingIdleAnimation
    {
        get { return string.IsNullOrEmpty(CurrentAnimation) || CurrentAnimation == IdleAnimation; }
    }

    /// <summary>
    /// 1 while the boss has more than two thirds of its HP, 2 above one third, 3 below.
    /// </summary>
    public int CurrentIntensityValue
    {
        get
        {
            float hp = GetCurrentRaidBossHpPercentCb();
            return hp > 2f / 3f ? 1 : (hp > 1f / 3f ? 2 : 3);
        }
    }

    public void Config(CharacterProxy proxy, RaidBossAssetDefinition definition)
    {
        Proxy = proxy;
        Definition = definition;
        onSkinChangeCb("default");
    }

    /// <summary>
    /// An empty name goes back to idle.
    /// </summary>
    public void PlayCharacterAnimation(string animationName, bool loop, bool reset)
    {
        CurrentAnimation = string.IsNullOrEmpty(animationName) ? IdleAnimation : animationName;
    }

    public IEnumerator PlayIntroAnimation()
    {
        return Play("intro");
    }

    public IEnumerator PlaySkillAnim(int skillId)
    {
        return Play(skillId > 0 ? "skill_" + skillId : "attack");
    }

    public IEnumerator PlayTakeDamageAnimation()
    {
        return Play("damage");
    }

    public IEnumerator PlayTakeDamageSideAnimation()
    {
        return Play("damage_side");
    }

    public IEnumerator PlayDeathAnim()
    {
        PlayCharacterAnimation("death", false, true);
        yield return new WaitForSeconds(AnimationTime);
    }

    public IEnumerator PlayByeByeAnim()
    {
        PlayCharacterAnimation("byebye", false, true);
        yield return new WaitForSeconds(AnimationTime);
    }

    private IEnumerator Play(string animationName)
    {
        PlayCharacterAnimation(animationName, false, true);
        yield return new WaitForSeconds(AnimationTime);
        PlayCharacterAnimation(IdleAnimation, true, false);
    }
}
