/*
 * Fills a cutin showing a character's four unlock souls and awaken stats. Init must be run as a
 * coroutine, since nothing in it executes until it is iterated. It shows the character and loads
 * each unlock soul into both an animating thumbnail and a stat thumbnail marked sacrificed. It
 * then fills the awaken boost and cooldown labels, and activates the info panel after
 * uiAppearDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class SoulCompleteCutinHandler : MonoBehaviour {
	
	public float uiAppearDelay;
	public CharacterProxy characterProxy;
	
	/// <summary>
	/// Animating thumbnails 1 to 4 show the HP, attack, defense and wisdom souls, in that order.
	/// </summary>
	public LegacySoulThumbnail animatingSoulThumbnail1;
	public LegacySoulThumbnail animatingSoulThumbnail2;
	public LegacySoulThumbnail animatingSoulThumbnail3;
	public LegacySoulThumbnail animatingSoulThumbnail4;

	public LegacySoulThumbnail hpThumbnail;
	public LegacySoulThumbnail atkThumbnail;
	public LegacySoulThumbnail defThumbnail;
	public LegacySoulThumbnail wisThumbnail;
	
	public UILabel hpValue;
	public UILabel atkValue;
	public UILabel defValue;
	public UILabel wisValue;
	
	public UILabel cooldownBefore;
	public UILabel cooldownAfter;
	
	public GameObject info;
	
	public IEnumerator Init ( CharacterStats character ) {
		characterProxy.CharacterId = character.Id;

		int hpSoul = character.HpUnlockSoul;
		int atkSoul = character.AttackUnlockSoul;
		int defSoul = character.DefenseUnlockSoul;
		int wisSoul = character.WisdomUnlockSoul;
		
		animatingSoulThumbnail1.LoadImage( Const.ImageCategory.Product, Const.ProductType.Soul, hpSoul );
		animatingSoulThumbnail1.ChangeOverlay( Const.SacrificeSoulState.Sacrificed );
		
		hpThumbnail.LoadImage( Const.ImageCategory.Product, Const.ProductType.Soul, hpSoul );
		hpThumbnail.ChangeOverlay( Const.SacrificeSoulState.Sacrificed );
		
		animatingSoulThumbnail2.LoadImage( Const.ImageCategory.Product, Const.ProductType.Soul, atkSoul );
		animatingSoulThumbnail2.ChangeOverlay( Const.SacrificeSoulState.Sacrificed );
		
		atkThumbnail.LoadImage( Const.ImageCategory.Product, Const.ProductType.Soul, atkSoul );
		atkThumbnail.ChangeOverlay( Const.SacrificeSoulState.Sacrificed );
		
		animatingSoulThumbnail3.LoadImage( Const.ImageCategory.Product, Const.ProductType.Soul, defSoul );
		animatingSoulThumbnail3.ChangeOverlay( Const.SacrificeSoulState.Sacrificed );
		
		defThumbnail.LoadImage( Const.ImageCategory.Product, Const.ProductType.Soul, defSoul );
		defThumbnail.ChangeOverlay( Const.SacrificeSoulState.Sacrificed );
		
		animatingSoulThumbnail4.LoadImage( Const.ImageCategory.Product, Const.ProductType.Soul, wisSoul );
		animatingSoulThumbnail4.ChangeOverlay( Const.SacrificeSoulState.Sacrificed );
		
		wisThumbnail.LoadImage( Const.ImageCategory.Product, Const.ProductType.Soul, wisSoul );
		wisThumbnail.ChangeOverlay( Const.SacrificeSoulState.Sacrificed );
		
		hpValue.text = character.AwakenHpBoost.ToString();
		atkValue.text = character.AwakenAttackBoost.ToString();
		defValue.text = character.AwakenDefenseBoost.ToString();
		wisValue.text = character.AwakenWisdomBoost.ToString();
		
		// The before value is the base character's skill speed, and the after value is the
		// character's current cooldown.
		cooldownBefore.text = character.Character.SkillSpeed.ToString();
		cooldownAfter.text = character.Cooldown.ToString();
		
		// The info panel is only activated once this delay has passed.
		yield return new WaitForSeconds(uiAppearDelay);
		
		info.SetActive(true);
	}
}
