/// <summary>
/// Const members of the commander and equipment screens.
/// </summary>
public static partial class Const
{
	/// <summary>A soul's affinity as the equipment filters name it: the values of Affinity.</summary>
	public enum SoulType
	{
		Melee = Affinity.Melee,
		Range = Affinity.Range,
		Cavalry = Affinity.Cavalry
	};
}
