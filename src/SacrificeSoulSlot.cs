/*
 * Holds one sacrifice slot. UpdateSlot stores the soul id, state and target stat, and OnClick
 * hands those stored values to the registered callback.
 */
using UnityEngine;
using ThriftMasterData;

public class SacrificeSoulSlot : MonoBehaviour 
{
	[SerializeField] private SacrificeSoulComponent sacrificeSoulComponent;
	[SerializeField] private BBButton button;

	private Const.SacrificeSoulState soulState;
	private CharacterAwakening awakeningRequirements;
	private Const.Stats targetStats;
	private int soulId;

	private event System.Action<Const.Stats, Const.SacrificeSoulState, int> onClick;

	public void Init(System.Action<Const.Stats, Const.SacrificeSoulState, int> onClick)
	{
		this.onClick = onClick;
	}
	
	public void UpdateSlot(CharacterAwakening requirements, int soulId, Const.SacrificeSoulState state, Const.Stats targetStats, bool hasMatchingSoul)
	{
		this.soulId = soulId;
		this.soulState = state;
		this.targetStats = targetStats;
		
		// A slot has data when its soul id is positive or requirements exist. Without data the
		// button is disabled and the soul view hidden.
		bool hasData = soulId > 0 || requirements != null;
		button.interactable = hasData;
		sacrificeSoulComponent.gameObject.SetActive(hasData);
		if (hasData)
		{
			sacrificeSoulComponent.Init(requirements, soulId, state, targetStats, hasMatchingSoul);
		}
	}

	/// <summary>
	/// Changes only visibility and interactivity. The stored click values stay as the last
	/// UpdateSlot left them.
	/// </summary>
	public void ShowIcon(bool flag)
	{
		button.interactable = flag;
		sacrificeSoulComponent.gameObject.SetActive(flag);
	}

	public void OnClick()
	{
		if(onClick != null)
		{
			onClick(targetStats, soulState, soulId);
		}
	}


}
