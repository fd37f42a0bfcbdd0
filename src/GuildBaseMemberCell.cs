/*
 * Fills one guild member row. Initialize stores the member and the click callback, writes the name
 * and the time since last login, and fills five commander face thumbnails from the member's squad.
 * Click later hands that same stored member back to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GuildBaseMemberCell : MonoBehaviour {

	[SerializeField]
	private Text _name;

	[SerializeField]
	private Text _status;

	[SerializeField]
	private ItemThumbnail _commanderProxy1;

	[SerializeField]
	private ItemThumbnail _commanderProxy2;

	[SerializeField]
	private ItemThumbnail _commanderProxy3;

	[SerializeField]
	private ItemThumbnail _commanderProxy4;

	[SerializeField]
	private ItemThumbnail _commanderProxy5;


	protected GamerGuild _gamerGuild;

	private Action<GamerGuild> _onClick;


	public virtual void Initialize(GamerGuild gamerGuild, Action<GamerGuild> onClick) {
		_gamerGuild = gamerGuild;
		_onClick = onClick;
		_name.text = _gamerGuild.Name;
		_status.text = string.Format("Last Online {0}", TimeHelper.GetFormattedTimeSince(_gamerGuild.LastLogin));

		LoadCommanders(gamerGuild);
	}


	public void Click() {
		if (_onClick != null) {
			_onClick(_gamerGuild);
		}
	}

	/// <summary>
	/// Squad must hold at least five entries. Entry i feeds proxy i+1, and any entries past the
	/// fifth are ignored.
	/// </summary>
	private void LoadCommanders(GamerGuild gamerGuild) {
		LoadCommander(_commanderProxy1, gamerGuild.Squad[0]);
		LoadCommander(_commanderProxy2, gamerGuild.Squad[1]);
		LoadCommander(_commanderProxy3, gamerGuild.Squad[2]);
		LoadCommander(_commanderProxy4, gamerGuild.Squad[3]);
		LoadCommander(_commanderProxy5, gamerGuild.Squad[4]);
	}


	private void LoadCommander(ItemThumbnail proxy, int charId) {

		// An id of zero or below marks an empty slot, so that thumbnail is cleared. For example,
		// Squad {12, 0, 5, 0, 0} shows faces in slots 1 and 3 only.
		if (charId > 0) {
			proxy.LoadThumbnail(Const.ProductType.Character, charId, Const.CharacterAssetType.Face);
		}
		else {
			proxy.Clear();
		}
	}
}
