/*
 * Decides at Start whether this badge object should show, and wires the parent Button so that a
 * click clears the badge. Start takes the first active badge whose Feature equals featureName,
 * ignoring case, and shows the object only if the feature is enabled and the stage check passes;
 * otherwise it hides itself. A shown badge goes to AddBadge. AddBadge swaps the button's onClick
 * for a listener that posts the badge id to "/badge/mark". When the response arrives, the listener
 * hides the badge and then runs the button's earlier click handlers.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

public class BadgeSystem : MonoBehaviour
{
	private bool IsFeatureEnabled = true;

	private const int highestStageUnlocked = 0;

	public string featureName;

	private UnityEngine.UI.Button.ButtonClickedEvent clickEvent;

	protected virtual void Start()
	{
		var activeBadges = SuperNovaModelManager.Instance.Get<Gamer>().GetActiveBadgeList();

		IsFeatureEnabled = TutorialFeatureDisabler.GetFeatureEnabled(featureName);

		// One above the highest cleared stage. For example, HighestStage 4 gives 5, which meets a
		// badge that requires stage 5.
		int progress_status = SuperNovaModelManager.Instance.Get<Gamer>().HighestStage + 1;

		bool hasBadge = false;

		for (int index = 0; index < activeBadges.Count; ++index)
		{
			if (string.Compare(activeBadges[index].Feature, featureName, true) == 0)
			{
				if (IsFeatureEnabled && progress_status >= activeBadges[index].RequiredStageUnlocked)
				{
					hasBadge = true;

					AddBadge(activeBadges[index]);
				}

				// Only the first matching badge is checked. A later badge with the same feature is
				// ignored even when this one fails the condition.
				break;
			}
		}

		gameObject.SetActive(hasBadge);
	}

	private void AddBadge(Badge badge)
	{
		if (badge == null)
		{
			Log.Error(this, "Unable to add badge because badge to add is null");

			return;
		}

		var button = GetComponentInParent<UnityEngine.UI.Button>();

		if (button == null)
		{
			Log.Error("Unable to add badge onclick action because current component doesn't have a Button component");

			return;
		}

		// The old event is kept so that the new listener can forward to it. Listeners added to
		// button.onClick after this go on the new event.
		var original = button.onClick;

		button.onClick = new UnityEngine.UI.Button.ButtonClickedEvent();

		button.onClick.AddListener(() =>
		{
			if (!IsFeatureEnabled && 0 >= badge.RequiredStageUnlocked)
			{
				original.Invoke();

				return;
			}

			Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/badge/mark", new BadgeRemoveRequest(badge.Id), (result) =>
			{
				// Unity's null check also catches a destroyed object, because the response can
				// arrive after this object is gone.
				if (gameObject != null)
				{
					gameObject.SetActive(false);
				}

				if (original != null)
				{
					original.Invoke();
				}
			}, true, 1f);
		});
	}
}
