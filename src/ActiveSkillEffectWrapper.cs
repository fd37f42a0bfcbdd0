/// <summary>
/// One effect of an active skill: the skill animation and the effect animation it plays, and
/// whether it is a buff (a failed buff shows "fail", a failed hit "miss").
/// </summary>
public class ActiveSkillEffectWrapper
{
	public ActiveSkillEffectWrapper(int animationId, int effectId, bool isBuffEffect)
	{
		AnimationId = animationId;
		EffectId = effectId;
		IsBuffEffect = isBuffEffect;
	}

	public int AnimationId { get; private set; }
	public int EffectId { get; private set; }
	public bool IsBuffEffect { get; private set; }
}
