/*
 * Drives one character slot widget. Initialize fills rarity, affinity, race and portrait from a
 * character, or shows a placeholder for an empty slot; ChangeType switches the art asset type.
 * SetSkillCount shows a skill cooldown counter, and while one is shown Update alternates it with
 * the race icon every updateInterval seconds.
 */
#pragma warning disable 0414 // private field assigned but not used.
using UnityEngine;


public class SquadCharacterInitializer : MonoBehaviour {
	public Const.CharacterAssetType assetType;
	
	public UISprite affinityIcon;
	public UISprite raceIcon;
	public CharacterRarityContainer rarityContainer;
		
	public NGUITextureProxy commanderIcon;
	public UIWidget border;

	// skill
	public GameObject skillCounter;			// Icon for skill cooldown
	public GameObject skillReadyLabel;		// Icon to show up after skill cooldown
	private CharacterStats characterStats;

	// timer for the skill
	private bool skillCounterToggle = false;
	private float timeElapsed = 0;
	private float updateInterval = 1.5f;


	public void Update(){
		if(skillCounterToggle){
			// Blinks only while skillCounterToggle is set. The timer restarts after each toggle,
			// so with 1.5 s the counter shows for 1.5 s, hides for 1.5 s, and so on.
			timeElapsed += Time.deltaTime;
			if(timeElapsed >= updateInterval){
				ToggleSkillCounter();
				
				timeElapsed = 0;
			}
		}
	}

	public bool HasCharacter(){
		return (characterStats != null);
	}

	public void Initialize(CharacterStats characterStats){
		bool toggle = (characterStats != null);
	
		this.characterStats = characterStats;

		if(toggle){
			rarityContainer.SetRarity(characterStats.Rarity, (characterStats.EvolvesInto>0));
			affinityIcon.alpha = 1;
			characterStats.SetAffinity(affinityIcon);
			commanderIcon.ChangeAsset(AssetPath.GetCharacterAssetPath(assetType, characterStats.Id));
			characterStats.SetRace(raceIcon);
			raceIcon.alpha = 1;
		}else{
			// An empty slot hides affinity and race, sets rarity 0, and picks the face or portrait
			// placeholder by assetType before clearing the loaded asset path.
			rarityContainer.SetRarity(0, false);
			affinityIcon.alpha = 0;
			Texture portrait = null;

			if(assetType==Const.CharacterAssetType.Face){
				portrait = Resources.Load("Common/avatar_placeholder_face") as Texture;
			}else{
				portrait = Resources.Load("Common/avatar_placeholder_portrait") as Texture;
			}
			commanderIcon.GetComponent<UITexture>().mainTexture = portrait ;
			commanderIcon.ChangeAsset(string.Empty);
			raceIcon.alpha = 0;
		}
	}
	
	public void SetSkillCount(int count){
		if(skillCounter != null){
			// Zero or more shows the counter and starts blinking, and 0 also shows the ready
			// label. A negative count hides the counter, stops blinking and re-enables the race
			// icon.
			if(count >= 0){
				skillCounterToggle = true;
				skillCounter.SetActive(true);
				skillCounter.GetComponentInChildren<UILabel>().text = count.ToString();
				if(count == 0){
					skillReadyLabel.SetActive(true);
				}
			}else{
				skillCounterToggle = false;
				skillCounter.SetActive(false);
				raceIcon.enabled = true;
			}
		}
	}
	
	public void ChangeType(Const.CharacterAssetType type){
		// Reloads the art only when the type changes and a character is set; an empty slot just
		// stores the new type.
		if(assetType==type){
			return;
		}
		assetType=type;
		if(characterStats==null){
			return;
		}
		commanderIcon.ChangeAsset(AssetPath.GetCharacterAssetPath(type,characterStats.Id));
	} 
	
	private void ToggleSkillCounter(){
		bool toggle = skillCounter.activeSelf;
		skillCounter.SetActive(!toggle);
		// The race icon is enabled exactly when the counter has just been hidden, so the two
		// alternate.
		raceIcon.enabled = toggle;
	}
}
