/*
 * Shows a one-row guild summary: name, description, member count out of the fixed maximum, icon
 * and gift count. It reports a click by guild id rather than by the whole guild object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GuildCell : MonoBehaviour {

	[SerializeField]
	private Text _name;

	[SerializeField]
	private Text _description;

	[SerializeField]
	private Text _memberCount;

	[SerializeField]
	private TextureProxy _iconProxy;

	[SerializeField]
	private Text _amberCount;

	private Guild _guild;

	private Action<long> _onClick;


	public void Initialize(Guild guild, Action<long> onClick) {
		_guild = guild;
		_onClick = onClick;
		_name.text = _guild.DisplayName;
		_description.text = _guild.DisplayDescription;
		// The capacity shown is Const.MaxGuildMembers, as in the guild detail screens.
		_memberCount.text = string.Format("{0}/{1}", _guild.MemberCount, Const.MaxGuildMembers);
		_iconProxy.ChangeAsset(AssetPath.GetGuildIconAssetPath(_guild.Icon));
		_amberCount.text = _guild.GiftCount.ToString();
	}


	public void Click() {
		// A click before Initialize finds _onClick null and does nothing.
		if (_onClick != null) {
			_onClick(_guild.Id);
		}
	}
}
