/*
 * Each frame, writes the current gamer's tag followed by a space into this Text, and leaves the
 * text unchanged while no Gamer model exists.
 */
using UnityEngine;
using UnityEngine.UI;

using BridaFen.MVP;
using BridaFen.Common;

[RequireComponent(typeof(Text))]
public class UserId : MonoBehaviour
{
    #region Constants

    const string userString = "{0} ";
	#endregion

    #region Fields

	private Text text;
	#endregion

	#region Mono

	private void Awake()
	{
		text = GetComponent<Text>();
	}

    private void Update()
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		if (gamer != null)
		{
            text.text = string.Format(userString, gamer.GamerTag);
		}
	}
	#endregion
}
