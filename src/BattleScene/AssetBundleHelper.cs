using System.Collections.Generic;
using ThriftMasterData;

namespace BattleScene {
	/// <summary>
	/// Lists the asset bundle paths a battle or a stage map needs, so they can be preloaded before
	/// the scene shows them.
	/// </summary>
	public static class AssetBundleHelper
	{
		public static HashSet<string> GetUniqueABPathsForCharacters(BattleCharacter[] characters)
		{
			HashSet<string> paths = new HashSet<string>();
			foreach (BattleCharacter character in characters)
			{
				if (character == null)
					continue;
				paths.Add(character.IsRaidBoss
					? AssetPath.GetRaidBossAssetPath(Const.CharacterAssetType.Full, character.characterId)
					: AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Full, character.characterId));
			}
			return paths;
		}

		public static List<string> GetABPathsForStage(Stage stage, GamerCurrentStage gamerCurrentStage)
		{
			List<string> paths = new List<string>();
			if (stage != null)
			{
				if (!string.IsNullOrEmpty(stage.StageBgImageId))
					paths.Add(AssetPath.GetStageBackgroundAssetPath(stage.StageBgImageId));
				if (!string.IsNullOrEmpty(stage.BattleBgImageId))
					paths.Add(AssetPath.GetBattleBackgroundAssetPath(stage.BattleBgImageId));
			}
			return paths;
		}
	}
}
