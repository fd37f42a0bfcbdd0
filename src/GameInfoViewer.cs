/*
 * Each frame writes the gamer id, master data version and environment string into the label as
 * "id, version, env". The label is left untouched until both models are loaded.
 */
using UnityEngine;

using BridaFen.Supernova.Client;
using ThriftMasterData;

public class GameInfoViewer : MonoBehaviour
{
	public UILabel label;

	// Update is called once per frame
	void Update ()
	{
		Gamer gamer = ModelManager.Instance.Get<Gamer>();
		MasterData masterData = ModelManager.Instance.Get<MasterData>();

		if (gamer == null || masterData == null) {
			return;
		}

		label.text = string.Format("{0}, {1}, {2}", gamer.Id, masterData.Version, AppConfig.EnvString);
	}
}
