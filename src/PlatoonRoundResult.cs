/*
 * Shows exactly one of the win and lose objects, chosen by the flag passed to Init.
 */
using UnityEngine;

public class PlatoonRoundResult : MonoBehaviour
{
	[SerializeField]
	GameObject winObject;
	[SerializeField]
	GameObject loseObject;

	public void Init (bool isWin )
	{
		winObject.SetActive (isWin);
		loseObject.SetActive (!isWin);
	}
}
