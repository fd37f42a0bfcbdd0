using System;
using BridaFen.Common;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class RaidBossListItem : MonoBehaviour
{
	#region UnityEngine
	[SerializeField]
	private TimerLabelController expiresAtController;

	[SerializeField]
	private ItemThumbnail portrait;

	[SerializeField]
	private GameObject defeatedContainer;

	[SerializeField]
	private GameObject notDefeatedContainer;

	[SerializeField]
	private GameObject expiredContainer;

	[SerializeField]
	private GameObject newContainer;

	[SerializeField]
	private GameObject helpContainer;

	[SerializeField]
	private Text helpText;

	[SerializeField]
	private TextureProxy guildIcon;

	private void Awake()
	{
		statsController = GetComponent<RaidBossStatsController>();
	}

	public void Configure(RaidBossInstance rbInstance, Action<RaidBossInstance> _onAttackHandler, Action<RaidBossInstance> _onDetailHandler, Action<RaidBossInstance> _onRewardHandler, Action<RaidBossInstance> _onRemoveHandler)
	{
		// A reused cell drops the previous boss's expiry handler before taking a new one.
		if (raidBossTimerSet)
		{
			expiresAtController.OnTimeExpired -= OnTimeExpired;
			raidBossTimerSet = false;
		}

		this.rbInstance = rbInstance;

		onAttackHandler = _onAttackHandler;
		onDetailHandler = _onDetailHandler;
		onRewardHandler = _onRewardHandler;
		onRemoveHandler = _onRemoveHandler;

		UpdateContainers(rbInstance.Status);

		ThriftMasterData.RaidBoss raidBossDM = rbInstance.raidDM;

		// Check to see if we already have the raid boss view assigned
		if (lastRaidbossDmId < 0 || lastRaidbossDmId != raidBossDM.Id)
		{
			// Raid Boss portrait
			portrait.LoadThumbnail(
				Const.ImageCategory.RaidBoss,
				Const.ProductType.Character, raidBossDM.Id,
				Const.CharacterAssetType.Face
				);
		}
		lastRaidbossDmId = raidBossDM.Id;

		statsController.Init(raidBossDM);
		statsController.UpdateInstance(rbInstance);
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();

		RaidBossAttacker scout = rbInstance.GetScout();
		// No scout means the player found it first, so it is marked new with no helper name.
		if (scout == null)
		{
			// You encountered for the first time
			newContainer.SetActive(true);
			helpContainer.SetActive(false);
		}
		else
		{
			bool wasAttackedByMe = rbInstance.WasAttackedByMe();
			newContainer.SetActive(!wasAttackedByMe && gamer.Id == scout.Id);
			helpContainer.SetActive(!wasAttackedByMe && !(gamer.Id == scout.Id));
			helpText.text = scout.Nickname;
		}

		bool guildScout = rbInstance.WasScoutedByMyGuild();
		guildIcon.gameObject.SetActive(guildScout);
		if (guildScout)
		{
			// Assumes a guild is present whenever the boss was scouted by my guild.
			guildIcon.ChangeAsset(AssetPath.GetGuildIconAssetPath(SuperNovaModelManager.Instance.Get<Guild>().Icon));
		}
	}

	private void UpdateContainers(RaidBossStatus rbStatus)
	{
		defeatedContainer.SetActive(rbStatus == RaidBossStatus.DEFEATED);
		notDefeatedContainer.SetActive(rbStatus == RaidBossStatus.ALIVE);
		expiredContainer.SetActive(rbStatus == RaidBossStatus.EXPIRED);
		// Configure the timer
		if (rbStatus == RaidBossStatus.ALIVE && !raidBossTimerSet)
		{
			// The `expiresAtController` pass 1000 as the refreshTimeInMS which is the time in millis for when to check for expiration.
			// This scene is hooked into the `OnChange` process so the timer will be updated when a new sync update is received, meaning it does not
			// need to be optimized for refresh every x seconds, so just giving a larger amount which is also aligned with the configuration of
			// other places using this control.
			expiresAtController.Init(1000.0f);
			expiresAtController.StartTimer(rbInstance.ExpireAt);
			expiresAtController.OnTimeExpired += OnTimeExpired;
			raidBossTimerSet = true;
		}
	}

	private void OnTimeExpired()
	{
		// Expiry updates only the local display; the instance status itself is unchanged.
		UpdateContainers(RaidBossStatus.EXPIRED);
	}

    #endregion

	#region Actions

	public void OnAttack()
	{
		if (onAttackHandler != null)
		{
			onAttackHandler.Invoke(rbInstance);
		}
	}

	public void OnDetail()
	{
		if (onDetailHandler != null)
		{
			onDetailHandler.Invoke(rbInstance);
		}

	}

	public void OnRewards()
	{
		if (onRewardHandler != null)
		{
			onRewardHandler.Invoke(rbInstance);
		}

	}

	public void OnRemove()
	{
		if (onRemoveHandler != null)
		{
			onRemoveHandler.Invoke(rbInstance);
		}
	}
	#endregion

	private void OnDestroy()
	{
		expiresAtController.OnTimeExpired -= OnTimeExpired;
	}

	private RaidBossInstance rbInstance;

	private Action<RaidBossInstance> onAttackHandler;
	private Action<RaidBossInstance> onDetailHandler;
	private Action<RaidBossInstance> onRewardHandler;
	private Action<RaidBossInstance> onRemoveHandler;

	private RaidBossStatsController statsController;

	private bool raidBossTimerSet = false;
	private int lastRaidbossDmId = -1;
}
