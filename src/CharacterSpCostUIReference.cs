/*
 * Shows the SP cost of one commander for an event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using BridaFen.Common;
using ThriftMasterData;

public class CharacterSpCostUIReference : MonoBehaviour
{
	[SerializeField] GameObject container;
	[SerializeField] Text value;

	/// <summary>
	/// With no event the cost shows 0. Otherwise the first master-data entry matching this event
	/// and commander with a positive SpCost wins. If there is none, a positive event DefaultSpCost
	/// is used, and if that is missing too the cost is 0. Example: there is no entry and
	/// DefaultSpCost is 3, so the text is "3". An entry with SpCost 5 shows "5" instead.
	/// </summary>
	public void Set(int commanderId, EventStatus.Event currentEvent = null)
	{
		if (currentEvent == null)
		{
			SetDefaultValue();
			return;
		}

		var costValue = 0;
		var eventCost = SuperNovaModelManager.Instance.Get<MasterData>().EventPvpSPCost.Values.FirstOrDefault((c) => (currentEvent.Id == c.EventId) && (c.CharacterId == commanderId) && (c.SpCost > 0));
		if (eventCost != null)
			costValue = eventCost.SpCost;
		else if (currentEvent.DefaultSpCost > 0)
			costValue = currentEvent.DefaultSpCost;
		value.text = costValue.ToString();
	}

	void SetDefaultValue()
	{
		value.text = 0.ToString();
	}

	public void Show(bool state)
	{
		container.SetActive(state);
	}
}
