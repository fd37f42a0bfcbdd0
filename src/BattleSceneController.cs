using BridaFen;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.PerfLib;
using System;
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;
using BattleScene;

/// <summary>
/// Sets up the battle scene for the raid boss, story or versus model, runs the chosen controller
/// each frame and owns the faster-play toggle.
/// </summary>
public class BattleSceneController : SceneController<BattleSceneModel> 
{
	// The default alternative time scale if things go wrong
	private const float DEFAULT_ALTERNATIVE_TIMESCALE = 2.0f;

	// UI
	public CanvasGroup uiCanvasGroup;
	public CanvasGroup battleFieldCanvasGroup;

	public GameObject affinityChart;
	public EMTransition emTransition;

	// Data
	public BattleUnit[] playerUnits;
	public BattleUnit[] opponentUnits;
	public HorizontalLayoutGroup playerSelectorLayout;
	public HorizontalLayoutGroup opponentSelectorLayout;
	public BattleBackgroundProxy bgProxy;

	public PlayerHud playerHud;

	// Camera
	public Camera transitionCamera;

	// Selectors
	public GameObject playerSelectorPrefab;
	public GameObject opponentSelectorPrefab;

	// Animation
	public BattleAnimationController animationController;

	// Team Synchronization
	public BBButton sameSelectionButton;
	private Action sendSameFormationAction;

	public GameObject opponentHud;
    public ForfeitController forfeitController;
    public PvpEmotionController pvpEmotionController;

	// PvP Element
	public GameObject pvpUI;

	// Battle Sub-Systems
	public BattleRoundIndicator roundIndicator;
    public BattleTimer timer;

	// The battle being controlled
	private BattleBaseController battleController;

	// RaidBoss Contents
	[Header("RaidBoss Contents")]
	public RaidBossBattleUnit raidBossBattleUnitPrefab;

	public GameObject raidBossBattleTurnsContainer;
	public Text raidBossBattleTurnsLabel;

	// Performance measurement
	private float totalTimeElapsed = 0f;
	private float totalFrames = 0f;

	public BBButton timescaleButton;
	public GameObject timescaleIconOn;
	public GameObject timescaleIconOff;
	
	private void Update()
	{
		if (battleController != null)
		{
			battleController.Update();
		}

		totalFrames++;
		totalTimeElapsed += Time.deltaTime;
	}

	public override void Unload()
	{
		Reporting.ReportBattleBreadcrumbs();

		// Destroy the battle controller
		if (this.battleController != null)
		{
			this.battleController.OnDestroy();
			this.battleController = null;
		}
	}
	
	public void OnApplicationPause(bool paused)
	{
		if (battleController != null) 
		{
			if (paused)
			{
				battleController.Suspend();
			}
			else
			{
				battleController.Resume();
			}
		}
	}

	/// <summary>
	/// Only raid boss battles enable faster play. Raid boss and story battles move the opponent HUD
	/// 1000 units up to hide it. Versus sets no same-formation action, so SendSameFormation does
	/// nothing there.
	/// </summary>
	protected override void SceneController_OnModelChanged()
	{
		// Decide the arena layout based on the gameMode and sceneMode
		if (model.battleModel is RaidBossSceneModel)
		{
			// Initialize the layout for Raid Boss
			// Disable pvpUI
			this.pvpUI.SetActive(false);
			// Enable the timescale button
			this.timescaleButton.gameObject.SetActive(true);
			this.SetTimeScaleIcon();
			// Cache the opponentHud's initial position
			Vector3 opponentHudPosition = opponentHud.transform.localPosition;
			// Moves opponentHud along y-axis to hide the opponent avatar.
			opponentHud.transform.localPosition = opponentHudPosition + new Vector3(0, 1000, 0);

			// Instantiate the RaidBoss arena
			RaidBossBattleController raidBossBattleController = new RaidBossBattleController();
			this.sendSameFormationAction = raidBossBattleController.SendSameFormation;
			raidBossBattleController.Init(this.model.battleModel as RaidBossSceneModel, this);
			this.battleController = raidBossBattleController;
		}
		else if (model.battleModel is PvESceneModel)
		{
			// Initialize the layout for PvE
			// Disable pvpUI
			this.pvpUI.SetActive(false);
			// Disable the timescale button
			this.timescaleButton.gameObject.SetActive(false);
			// Cache the opponentHud's initial position
			Vector3 opponentHudPosition = opponentHud.transform.localPosition;
			// Moves opponentHud along y-axis to hide the opponent avatar.
			opponentHud.transform.localPosition = opponentHudPosition + new Vector3(0, 1000, 0);

			// Instantiate the PvE arena
			PvEController controller = new PvEController();
			sendSameFormationAction = controller.SendSameFormation;
			controller.Init(this.model.battleModel as PvESceneModel, this);
			this.battleController = controller;
		}
		else if (model.battleModel is PvPSceneModel)
		{
			// Initialize the layout for PvP
			// Enable pvpUI
			this.pvpUI.SetActive(true);
			// Disable the timescale button
			this.timescaleButton.gameObject.SetActive(false);
		
			// Instantiate the PvP Arena
			PvPController controller = new PvPController();
			controller.Init(this.model.battleModel as PvPSceneModel, this);
			this.battleController = controller;
		}

		if (Reporting.IsPerfLibEnabled())
		{
			PerfLibController perfLibController = BridaFen.Common.Singleton.Singleton<PerfLibController>.instance;
			Reporting.StartRecordingBattleBreadcrumbs(perfLibController.FrameTimeDetector, 
			                                          perfLibController.HeapDetector);
		}

		// Start loading battle arena
		this.StartLoading(this.battleController.BeginStartupSequence());
	}

	public void SendSameFormation()
	{
		if (this.sendSameFormationAction != null)
		{
			this.sendSameFormationAction();
		}
	}

	public override void OnForceExit () 
	{
		// just leave this battle
		if (model.battleModel is PvPSceneModel && battleController != null)
		{
			battleController.OnForceQuit();
		}
	}

	/// <summary>
	/// Toggles between normal speed and the configured alternative scale, which falls back to 2.0
	/// when no value is configured; any scale other than 1 counts as on.
	/// </summary>
	public void OnTimescaleButton()
	{
		bool isNormalSpeed = Time.timeScale == 1f;
		if (isNormalSpeed)
		{
			Time.timeScale = ThriftMasterData.KeyValue.GetFloatValue("battle_alternative_timescale", DEFAULT_ALTERNATIVE_TIMESCALE);
			this.SetTimeScaleIcon();
		}
		else
		{
			Time.timeScale = 1f;
			this.SetTimeScaleIcon();
		}
	}

	private void SetTimeScaleIcon()
	{
		this.timescaleIconOn.SetActive(Time.timeScale != 1f);
		this.timescaleIconOff.SetActive(Time.timeScale == 1f);
	}

	/// <summary>
	/// Forces normal speed and locks the button so faster play cannot continue past the end of the
	/// battle.
	/// </summary>
	public void OnBattleEnded()
	{
		Time.timeScale = 1f;
		this.SetTimeScaleIcon();
		this.timescaleButton.interactable = false;
	}

	private void OnDestroy()
	{
		// Restore the timescale in case the battle ends with the timescale modified.
		Time.timeScale = BridaFen.Common.GameStats.debugTimescale;
	}
}
