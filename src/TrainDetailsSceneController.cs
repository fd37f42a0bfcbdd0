/*
 * Runs a commander's training screen: XP progress, the gold cost of reaching the next level, the
 * gold held, and a train request when the player can pay. UpdateInfo recomputes the level bounds
 * from the model and caches cost and gold in fields, which OnTrainClick compares. A successful
 * request starts the level-up sequence, which animates the bar and text, plays the animation and
 * calls UpdateInfo again.
 */
using System;
using System.Collections;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

public class TrainDetailsSceneController : CommanderSceneControllerBase
{
	public BBProgressBar xpBar;
	public UILabel trainingValue;
	public UILabel necessaryGold;
	public UILabel goldLabel;
	public UIButton trainButton;

	public LevelUpAnimationHandler levelUpAnimationHandler;

	private int gold;
	private int cost;
	private int startXp;
	private int nextXp;
	private int level;

	private void Start ()
	{
		InitializeTrainingData();
	}

	private void InitializeTrainingData ()
	{
		CharacterDetailModel sceneModel = this.sceneModel as CharacterDetailModel;
		Initialize(sceneModel);

		backgroundProxy.SetData(Core.UIBackgroundLayer.Type.Race, sceneModel.CharacterStats.Character.Race);

		UpdateInfo();

		Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);
	}

	private int GetCost (int requiredXp, int rarity)
	{
		// TrainingCost is indexed by rarity minus one, so rarity 1 reads entry 0. With 150 XP
		// required and a multiplier of 3, the cost is 450 gold.
		int goldPerXp = ModelManager.Instance.Get<MasterData>().TrainingCost[rarity - 1].TrainMult;

		return (requiredXp * goldPerXp);
	}

	private void UpdateInfo ()
	{
		model.CharacterStats.GetLevelFromXp(model.CharacterStats.Xp, out level, out startXp, out nextXp);

		int currentMaxXp = nextXp - startXp;
		int currentXp = (int)model.CharacterStats.XpGainCurrentLevel;

		// The bar fills by the XP gained within this level divided by the level's span. The text
		// shows that gain against nextXp.
		xpBar.SetValue(((float)currentXp / (float)currentMaxXp));
		trainingValue.text = currentXp.ToString("F0") + "/" + nextXp.ToString("F0");

		bool isMaximumLevel = (level >= model.CharacterStats.LevelMax);

		if (isMaximumLevel) {
			necessaryGold.text = string.Empty;
		} else {
			cost = GetCost((int)model.CharacterStats.XpToNextLevel, model.CharacterStats.Character.Rarity);
			necessaryGold.text = cost.ToString("F0");
		}

		Gamer.Item gamerItem;
		int gold = 0;
		// Gold is the quantity of item key "1", or 0 when the gamer has no such item.
		if (ModelManager.Instance.Get<Gamer>().Items.TryGetValue("1", out gamerItem)) {
			gold = gamerItem.Quantity;
		}
		
		this.gold = gold;
		goldLabel.text = gold.ToString("F0");

		// Training is blocked while the character is in combat; otherwise it is blocked only at
		// maximum level.
		if (model.CharacterStats.IsInCombat) {
			trainButton.isEnabled = false;
		} else {
			trainButton.isEnabled = !isMaximumLevel;
		}
	}

	private void LevelUp ()
	{
		if (levelUpAnimationHandler != null) {
			levelUpAnimationHandler.ShowBackgroundParticle(true);
			StartCoroutine(StartLevelUpAnimationSequence());
		} 
	}

	private IEnumerator StartLevelUpAnimationSequence ()
	{
		// The text count runs alongside the bar fill without being awaited. Only the bar's
		// 0.2-second fill is waited on before the level-up animation.
		StartCoroutine(UpdateXpText(startXp, nextXp, 0.2f));
		yield return StartCoroutine(xpBar.UpdateValue(1.0f, 0.2f));

		CharacterDetailModel model = this.sceneModel as CharacterDetailModel;

		levelUpAnimationHandler.PlayLevelUpAnimation(model.CharacterStats, stats);
		
		UpdateInfo();
	}

	private IEnumerator UpdateXpText (int oldXp, int newXp, float duration)
	{
		float timeElapsed = 0.0f;
		while (timeElapsed < duration) {
			timeElapsed += Time.deltaTime;

			// Mathf.Lerp clamps its fraction, so the last frame, where timeElapsed passes
			// duration, shows newXp exactly.
			int xp = (int)Mathf.Lerp(oldXp, newXp, timeElapsed / duration);
			trainingValue.text = xp.ToString() + "/" + newXp.ToString();

			yield return null;
		}
	}
	
	public void OnTrainClick()
	{
		// Uses the cost and gold cached by the last UpdateInfo. On success the callback only
		// starts LevelUp, which does nothing when no levelUpAnimationHandler is set.
		if (cost <= gold) {			
			string paramStr = "{\"char_id\":" + character.Character.Id + "}";
			StartCoroutine(BBRequest.Post<SupernovaResponseData<GamerSyncResponse>>("/character/train", paramStr, delegate(SupernovaResponseData<GamerSyncResponse> response) {
				LevelUp();
			}));
		} else {
			string desc = "You need " + cost + " gold to train again, but you only have " + gold;
			PopupManager.Show(StandardPopupDataModel.Ok("Not Enough Gold",  desc));
		}
	}
}
