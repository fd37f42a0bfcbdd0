/// <summary>
/// The master data's names for a stage's map visibility (StageInfo.MapVisibilityEnumType).
/// </summary>
public static class MasterDataMapVisibility
{
	public static class ENUM
	{
		/// <summary>The whole map is shown: no darkness, no fog.</summary>
		public const Const.MapVisibilityType show = Const.MapVisibilityType.NORMAL;
	}
}
