/*
 * Click handler that only writes an info log line.
 */
using UnityEngine;
using Core;

public class Blocker : MonoBehaviour
{
	public void OnClick()
	{
		Log.Info("blocker clicked");
	}
}
