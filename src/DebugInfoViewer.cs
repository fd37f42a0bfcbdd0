/*
 * Fills a label at start with the gamer tag, environment string, master data version and client
 * version joined by "|", taken from the loaded Gamer and MasterData models and from AppConfig.
 */
#pragma warning disable 0414 // private field assigned but not used.
using UnityEngine;

using BridaFen.Supernova.Client;
using ThriftMasterData;

public class DebugInfoViewer : MonoBehaviour {
	public UILabel label;

	// Use this for initialization
	void Start () {
		Gamer player = BridaFen.Supernova.Client.ModelManager.Instance.Get<Gamer>();
		MasterData master = BridaFen.Supernova.Client.ModelManager.Instance.Get<ThriftMasterData.MasterData>();
		var text = string.Format("{0}|{1}|{2}|{3}", player.GamerTag, AppConfig.EnvString, master.Version, AppConfig.clientVersion);
		label.text = text;
	}
}
