/*
 * Turns the awakened icon of one stat slot on or off.
 */
using UnityEngine;

public class SquadSacrificeSlot : MonoBehaviour
{
	[SerializeField] private GameObject AwakenIcon;

	public void SetAwaken(bool flag)
	{
		AwakenIcon.SetActive(flag);
	}
}
