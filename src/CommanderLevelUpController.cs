/*
 * Trains the current character by spending gold for levels. ResyncWithGamer takes a snapshot of
 * cost, gold and level from the character and the Gamer model, and fills the bar and labels. The
 * long-press trainButton reports press, quick-train ticks and release through the callbacks given
 * in Start. Quick training only simulates level-ups in the temp fields, deducting gold on screen.
 * The model is changed on release, when DoTrain commits levelUpCount, or after a short tap's bar
 * animation, when it trains one level. The model's completion callback replays the effects,
 * resyncs, and then calls afterTrain.
 */
using UnityEngine;
using System.Collections;
using BridaFen.Common;
using UnityEngine.UI;
using BridaFen.MVP;

public class CommanderLevelUpController : MonoBehaviour 
{
	[SerializeField] private CharacterInfoInitializer statsInitializer;
	[SerializeField] private GameObject levelUpEffect;
	[SerializeField] private GameObject stasIncreaseEffect;
	[SerializeField] private Text expValue;
	[SerializeField] private GameObject balance;
	[SerializeField] private GameObject costObj;
	[SerializeField] private SliderWrapper sliderWrapper;
	[SerializeField] private Text trainCost;
	[SerializeField] private Text balanceLabel;
	[SerializeField] private LongPressButton trainButton;

	[SerializeField] private float quickTrainButtonThreshold;
	[SerializeField] private float quickTrainLevelUpTime;
	
	[SerializeField] private GameObject trainHint;
	[SerializeField] private BBButton maxLevelBoostButton;
	[SerializeField] private Text detailedMaxLevelLabel;
	[SerializeField] private GameObject levelHint;
	
	[SerializeField] private float levelupEffectDuration = 1.5f;


	/// <summary>
	/// gold and cost are snapshots from the last ResyncWithGamer, not live values.
	/// </summary>
	private int gold;
	private long cost;
	private int level;
	private bool quickTrainStarted;
	/// <summary>
	/// Number of levels simulated during the current quick train. It is committed in one DoTrain
	/// call on release.
	/// </summary>
	private int levelUpCount;
	/// <summary>
	/// Simulated gold, level and required xp for the current quick train. They are seeded on the
	/// first tick and zeroed by every resync.
	/// </summary>
	private long tempGoldLeft;
	private int tempCurrLevel;
	private long tempRequiredXp;
	
	private event System.Action beforeTrain;
	private event System.Action afterTrain;
	private event System.Action onTrainPress;
	private event System.Action onInvalidTrain;

	private CommanderDetailModel _model;

	private bool trainPressed;
	
	/// <summary>
	/// Counts manual single-level trains. The third one shows the train hint, and any quick-train
	/// tick resets the count.
	/// </summary>
	private int clickTrainCount;

	public bool HasGoldToTrain
	{
		get { return cost <= gold; }
	}

	public bool CharacterCanTrain
	{
		// level comes from the xp lookup in ResyncWithGamer, not from CurrentCharacter.Level.
		get { return _model != null && !_model.CurrentCharacter.IsInCombat && level < _model.CurrentCharacterMaxTrainableLevel && HasGoldToTrain; }
	}

	public bool ShowBalanceAndCost
	{
		get { return _model != null && _model.ShowInteractiveComponents && level < _model.CurrentCharacterMaxTrainableLevel; }
	}

	public bool ShowMaxLevelBoost
	{
		get { return _model != null && _model.ShowInteractiveComponents && _model.CurrentCharacterCanBoostMaxLevel; }
	}

	public bool ShowTrainButton
	{
		// Hidden while the character can absolve or is already at LevelMax.
		get { return _model.ShowInteractiveComponents && _model != null && !_model.CurrentCharacterCanAbsolve && _model.CurrentCharacter.Level < _model.CurrentCharacter.LevelMax; }
	}

	public void Start()
	{
		sliderWrapper.OnValueChange += OnExpBarValueChange;
		trainButton.Init(quickTrainButtonThreshold, quickTrainLevelUpTime, DoQuickTrain, OnTrainPress, OnTrainButtonRelease);
	}
	
	public void Init(CommanderDetailModel model, System.Action onTrainPress, System.Action onInvalidTrain, System.Action beforeTrain, System.Action afterTrain)
	{
		this._model = model;
		this.beforeTrain = beforeTrain;
		this.afterTrain = afterTrain;
		this.onTrainPress = onTrainPress;
		this.onInvalidTrain = onInvalidTrain;
		
		_model.AddCharacterChangeSubscriber(UpdateUI);
		UpdateUI();
	}

	public void UpdateUI()
	{
		ResyncWithGamer();
		trainButton.gameObject.SetActive(ShowTrainButton);
		SetBalanceAndCostActive(ShowBalanceAndCost);
		maxLevelBoostButton.gameObject.SetActive(ShowMaxLevelBoost);
	}

	private void SetBalanceAndCostActive(bool active)
	{
		balance.SetActive(active);
		costObj.SetActive(active);
	}

	/// <summary>
	/// Recomputes cost for the remaining xp and reads gold, then derives level and the span of the
	/// current level's xp from total Xp. The temp fields are zeroed so that the next quick train
	/// seeds itself from fresh values.
	/// </summary>
	private void ResyncWithGamer()
	{
		cost = _model.CurrentCharacter.GetTrainingCost(_model.CurrentCharacter.XpToNextLevel);
		trainCost.text = cost.ToString("F0");

		gold = SuperNovaModelManager.Instance.Get<Gamer>().Gold;
		balanceLabel.text = gold.ToString("F0");
		
		SetDetailedMaxLevelLabelText(_model.CurrentCharacter);

		long xpCurrentLevel, xpNextLevel;

		ThriftMasterData.CharacterLevel.GetLevelFromXp(_model.CurrentCharacter.Xp, out level, out xpCurrentLevel, out xpNextLevel);

		long xpNextToCur = xpNextLevel - xpCurrentLevel;
		// Clamp a negative span to 1 so the slider range stays positive.
		if (xpNextToCur < 0)
		{
			xpNextToCur = 1;
		}
		// A character that cannot earn xp shows a full bar, with current equal to max.
		long currentXpValue = _model.CurrentCharacterCanEarnExp ? _model.CurrentCharacter.XpGainCurrentLevel : xpNextToCur;
		OnExpBarValueChange(0, xpNextToCur, currentXpValue);
		sliderWrapper.SetValues(0, xpNextToCur, currentXpValue);

		levelUpCount = 0;
		tempGoldLeft = 0;
		tempCurrLevel = 0;
		tempRequiredXp = 0;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Force release button if popup has raised mid-train
		if (pauseStatus && trainPressed)
		{
			// Ends the hold so that a pause during a quick train does not leave the button held.
			trainButton.ForceButtonRelease();
		}
	}

	private void OnExpBarValueChange(float min, float max, float current)
	{
		// NOTE: To prevent showing long xp value(Float precision bug)
		int currentXp = Mathf.FloorToInt(current);
		int maxXp = Mathf.FloorToInt(max);

		expValue.text = BuildXpString(_model.CurrentCharacter, currentXp, maxXp);
	}

	private string BuildXpString(IGamerCharacterStats stats, int current, int max)
	{
		// At LevelMax the label reads MAX whatever the numbers are.
		if (stats.Level == stats.LevelMax)
		{
			return "MAX";
		}
		return current + "/" + max;
	}

	
	private void UpdateLevelText(int cur, int max, int maxBoost)
	{
		statsInitializer.ShowLevel(cur, max, maxBoost);
	}

	private void OnTrainPress()
	{
		// Read by OnApplicationPause to decide whether a forced release is needed.
		trainPressed = true;
		if (onTrainPress != null && CharacterCanTrain)
		{
			onTrainPress();
		}
	}

	private void DoQuickTrain()
	{

		// Stop developer error
		if (!CharacterCanTrain)
		{
			trainButton.ForceButtonRelease();
			clickTrainCount = 0;
			return;
		}
		
		// calculate quick train cost
		
		// store the initial values
		if (!quickTrainStarted)
		{
			tempRequiredXp =  _model.CurrentCharacter.XpToNextLevel;
			tempCurrLevel = level;
			tempGoldLeft = gold;
		}

		
		bool releaseButton = true;

		if (tempCurrLevel < _model.CurrentCharacterMaxTrainableLevel)
		{
			
			quickTrainStarted = true;

			// Cost is for the xp still missing to the next level. The pre-increment on the
			// following line advances the simulated level.
			long trainCost = _model.CurrentCharacter.GetTrainingCost(tempRequiredXp);

			long curLevelXp = ThriftMasterData.CharacterLevel.GetXpForLevel(tempCurrLevel);
			long nextLevelXp = ThriftMasterData.CharacterLevel.GetXpForLevel(++tempCurrLevel);
		
			// For example, GetXpForLevel(5)=100 and GetXpForLevel(6)=250 give xpDiffToNext 150.
			// With tempRequiredXp 40, the bar starts at 110 of 150 and animates to 150.
			long xpDiffToNext = nextLevelXp - curLevelXp;
		
			this.trainCost.text = trainCost.ToString("F0");
			
			// When the level is affordable, the button stays held and the gold shown drops.
			// Otherwise the button is released.
			if (tempGoldLeft >= trainCost)
			{
				releaseButton = false;
				sliderWrapper.SetValues(0, xpDiffToNext, xpDiffToNext - tempRequiredXp);
				StartCoroutine(sliderWrapper.AnimateValueChange(xpDiffToNext, quickTrainLevelUpTime));
		
				SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.LevelUp);
				tempGoldLeft -= trainCost;
				balanceLabel.text = tempGoldLeft.ToString("F0");
					
				UpdateLevelText(tempCurrLevel, _model.CurrentCharacter.LevelMax, _model.CurrentCharacter.BoostedMaxLevel);
				if (tempCurrLevel < _model.CurrentCharacter.LevelMax)
				{
					// After the first level, a full level's span is required. At LevelMax the old
					// value is kept.
					tempRequiredXp = ThriftMasterData.CharacterLevel.GetXpForLevel(tempCurrLevel + 1) - nextLevelXp;
				}
				levelUpCount++;
			}
			else
			{
				releaseButton = true;
			}

		}
		
		if (releaseButton)
		{
			trainButton.ForceButtonRelease();
		}

		clickTrainCount = 0;
	}

	/// <summary>
	/// If a quick train leveled up at least once, all those levels are committed. A quick train
	/// with no level-ups commits nothing. A tap with no quick train animates the remaining xp and
	/// trains one level when the animation finishes. Every release clears both flags.
	/// </summary>
	private void OnTrainButtonRelease()
	{
		if (CharacterCanTrain)
		{
			if (quickTrainStarted && levelUpCount > 0)
			{
				DoTrain(levelUpCount);
			}
			else if (!quickTrainStarted)
			{
				long nextTime = _model.CurrentCharacter.XpToNextLevel;
				long curLevelXP = ThriftMasterData.CharacterLevel.GetXpForLevel(level);
				long nextLevelXP = ThriftMasterData.CharacterLevel.GetXpForLevel(level + 1);
				
				long xpDiff = nextLevelXP - curLevelXP;
		
				sliderWrapper.SetValues(0, xpDiff, xpDiff - nextTime);
				StartCoroutine(sliderWrapper.AnimateValueChange(xpDiff, quickTrainLevelUpTime, () => { DoTrain(1); }));
				
				// Show train hint if the user trains manually.
				if(++clickTrainCount >= 3)
				{
					clickTrainCount = 0;
					ShowTrainHint(true);
				}
			}
		}
		else
		{
			// When training is invalid and the character is not in combat, the player is offered
			// the gold purchase if short of gold. Otherwise, at max trainable level, a max-level
			// popup is shown. onInvalidTrain and a resync follow in every invalid case.
			if (!_model.CheckCurrentCharacterInCombat())
			{
				if (!HasGoldToTrain)
				{
					// Direct to purchase gold popup
					string title = BBLocalization.Get("not_enough_gold_title");
					// The message is formatted with the snapshot cost and gold.
					string content = string.Format(BBLocalization.Get("not_enough_gold_msg"), cost, gold);

					var model = StandardPopupDataModel.NoYes(title, content, ShowGoldPurchasePopup);
					MVPStack.Instance.Push(new Popup(model, model.scene, true));
				}
				else if (_model.CurrentCharacter.Level >= _model.CurrentCharacterMaxTrainableLevel) //commander reached max level
				{
					ShowMaxLevelReachedPopup();
				}				
			}
			
			if (onInvalidTrain != null)
			{
				onInvalidTrain();
			}
			
			ResyncWithGamer();
		}

		quickTrainStarted = false;
		trainPressed = false;
	}

	/// <summary>
	/// beforeTrain runs before the model request. StartLevelUpAnimation is passed as the completion
	/// callback.
	/// </summary>
	private void DoTrain(int requestedLevelUpCount)
	{
		if (beforeTrain != null)
		{
			beforeTrain();
		}
		_model.TrainCurrentCharacter(requestedLevelUpCount, StartLevelUpAnimation);
	}
	
	private void ShowGoldPurchasePopup()
	{
		CurrencyPopupManager.Show(null, null, CurrencyPopupModel.TabCategory.Gold);
	}
	
	private void ShowMaxLevelReachedPopup()
	{
		string title = BBLocalization.Get("popup_title_cannot_train_further");
		string content = BBLocalization.Get("popup_message_cannot_train_further");
		
		StandardPopupDataModel model = StandardPopupDataModel.Ok(title, content);
		MVPStack.Instance.Push(new Popup(model, model.scene, true));
	}

	private void StartLevelUpAnimation()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null.
		if (this == null)
		{
			// HACK scene can be released before animation is started
			return;
		}
		StartCoroutine(StartLevelUpAnimationSequence());
		// The resync runs right after the coroutine starts, so the labels update while the effects
		// play.
		ResyncWithGamer();
	}

	private IEnumerator StartLevelUpAnimationSequence()
	{
		SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.LevelUp);
		// afterTrain waits for the level-up effects to finish.
		yield return StartCoroutine(PlayLevelupEffects());
		if (afterTrain != null)
		{
			afterTrain();
		}
	}

	private IEnumerator PlayLevelupEffects()
	{
		levelUpEffect.SetActive(true);
		
		yield return StartCoroutine(statsInitializer.UpdateLevelUpStats(_model.CurrentCharacter, stasIncreaseEffect, levelupEffectDuration));
		
		levelUpEffect.SetActive(false);
	}
	
	/// <summary>
	/// For example, BaseMaxLevel 50 with BoostedMaxLevel 10 shows "50" followed by a colored "+10".
	/// A boost of 0 or less shows only the base.
	/// </summary>
	private void SetDetailedMaxLevelLabelText(IGamerCharacterStats character)
	{
		string labelText = character.BaseMaxLevel.ToString();
		if (character.BoostedMaxLevel > 0)
		{
			labelText += BBUtils.GetColoredText("+" + character.BoostedMaxLevel, Const.BoostedMaxLevelTextColor);
		}
		
		detailedMaxLevelLabel.text = labelText;
	}
	
	public void ShowTrainHint(bool show)
	{
		trainHint.SetActive(show);
	}
	
	public void ToggleLevelHint()
	{
		bool show = levelHint.activeSelf;
		levelHint.SetActive(!show);
	}
	
	public void OnMaxLevelBoostClick()
	{
		// The boost selection scene is not opened when CheckCurrentCharacterInCombat returns true.
		if (!_model.CheckCurrentCharacterInCombat())
		{
			var model = new MaxLevelBoostSelectionSceneModel(_model.CurrentCharacter, _model);
			MVPStack.Instance.Push(new Scene(SceneName.MaxLevelBoostSelectionScene, model));
		}
	}
		
}
