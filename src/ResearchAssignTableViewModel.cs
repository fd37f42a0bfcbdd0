using BridaFen.Common;
using ThriftMasterData;

/// <summary>
/// The roster opened from a research: a tap picks the commander who works on it, and the commander
/// already assigned (if any) can be removed.
/// </summary>
public class ResearchAssignTableViewModel : RosterTableViewModel
{
	public ResearchAssignTableViewModel(Research research)
	{
		_decks = SuperNovaModelManager.Instance.Get<Gamer>().Decks;
		Research = research;
	}

	public Research Research { get; private set; }

	public override RosterSelectionMode Mode
	{
		get { return RosterSelectionMode.ResearchAssign; }
	}

	/// <summary>The commander working on the research, or null when no one is.</summary>
	public CharacterStats AssignedCharacter
	{
		get
		{
			int characterId = Research.GetAssignedCommander(Research.Id);
			Gamer.Character character;
			return characterId > 0 && SuperNovaModelManager.Instance.Get<Gamer>().Characters.TryGetValue(characterId.ToString(), out character)
				? new CharacterStats(character) : null;
		}
	}
}
