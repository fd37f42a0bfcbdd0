/*
 * Holds the event id, character id and an on-use callback for the permanence-item popup, and
 * carries out its item-use and unequip actions. The constructor looks the character up among the
 * player's owned characters, keyed by the id as a string; if it is not found, it logs an error and
 * CharacterStats stays null.
 */
using System;
using BridaFen.Supernova.Client;
using BridaFen.MVP;

public class PermanenceItemsPopupModel : PopupModel {
	private int eventId;
	private int characterId;
	private Action onItemUse;

	private PermanenceItemsPopupModel(){}

	public PermanenceItemsPopupModel(int eventId, int characterId, Action cb){
		scene = BridaFen.MVP.SceneName.PermanenceItemsPopupScene;

		this.eventId = eventId;
		this.characterId = characterId;
		this.onItemUse = cb;
		var character = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Characters.TryGetValue(characterId.ToString(), null);
		if(character == null){
			Log.Error("PermanenceItemsPopupModel: Gamer doesn't own this character {0}", characterId);
			return;
		}

		this.CharacterStats = new CharacterStats(character);
	}

	public IGamerCharacterStats CharacterStats { get; private set; }

	public void UseItem(int itemId, Action cb){
		var param = new System.Collections.Generic.Dictionary<string,object>{
			{ "eventId", eventId },
			{ "characterId", characterId },
			{ "itemId", itemId },
		};
		BridaFen.MVP.Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/item/usePermanenceItem", param, (response) => {
			// On a failed response nothing runs; on success the use is reported, then the caller's
			// cb runs, then onItemUse.
			if(response.Success){
                Reporting.ReportPermanenceItemUse(eventId, itemId, characterId);
				cb();
				if(onItemUse != null)
					onItemUse();
			}
		});
	}

	public void Unequip(Action cb){
		EquipmentManager.UnequipAll(this.CharacterStats, cb);
	}
}
