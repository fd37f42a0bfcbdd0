using System;
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using ThriftMasterData;

/// <summary>
/// Asks whether a commander should work on a research. There is nothing to ask when the commander
/// already works on it; a commander working on another research is moved (the message says so).
/// Assigning sends /research/assign and runs onAssigned once the server has it.
/// </summary>
public class ResearchAssignPopupModel : PopupModel
{
	readonly int researchId;
	readonly Action onAssigned;

	public ResearchAssignPopupModel(CharacterStats stats, int researchId) : this(stats, researchId, null, null)
	{
	}

	public ResearchAssignPopupModel(CharacterStats stats, int researchId, string squadText, Action onAssigned)
	{
		this.scene = SceneName.CommanderDetailedPopupScene;
		this.researchId = researchId;
		this.onAssigned = onAssigned;
		CharacterStats = stats;

		int current = Research.GetAssignedResearch(stats.Id);
		ShowPopup = current != researchId;
		var masterData = SuperNovaModelManager.Instance.Get<MasterData>();
		Research research;
		string researchName = masterData.Research != null && masterData.Research.TryGetValue(researchId, out research) ? research.Name : string.Empty;
		Title = researchName;
		Message = string.Format(BBLocalization.Get("research_assign_confirm", "Assign {0} to {1}?"), stats.Name, researchName);
		if (current > 0)
		{
			Message += "\n" + BBLocalization.Get("research_assign_moves", "The commander's current research will be paused.");
		}
		if (!string.IsNullOrEmpty(squadText))
		{
			Message += "\n" + squadText;
		}
	}

	public CharacterStats CharacterStats { get; private set; }
	public bool ShowPopup { get; private set; }
	public string Title { get; private set; }
	public string Message { get; private set; }

	public void OnAssignClick()
	{
		var parameters = new Dictionary<string, object> { { "research_id", researchId }, { "char_id", CharacterStats.Id } };
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/research/assign", parameters, response =>
		{
			if (response.Success && onAssigned != null)
			{
				onAssigned();
			}
		});
	}

	/// <summary>The commander's details, over the roster.</summary>
	public void OnDetailsClick()
	{
		var detailModel = new CommanderDetailModel(new IGamerCharacterStats[] { CharacterStats }, 0, null, SuperNovaModelManager.Instance.Get<Gamer>().Decks);
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.CommanderDetailsScene, detailModel));
	}
}
