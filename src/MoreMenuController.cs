/*
 * Slides a rollout widget between its starting position and a hidden spot one widget-height above
 * it, and handles the menu's scene and link buttons. Start records both positions and hides the
 * rollout; ToggleMoreButton flips the state and restarts the animation from wherever the rollout
 * is now. The Facebook button opens an app link and falls back to a browser link if the game was
 * not paused within a second.
 */
using UnityEngine;
using System.Collections;
using BridaFen.SceneTransitionManager;

/// <summary>
/// Shows and hids the more menu
/// </summary>
public class MoreMenuController : MonoBehaviour
{
    public UIWidget rollout;
    public float animationDurationSeconds = 0.2f;

    float fullAnimationDelta;
    Vector3 topPosition;
    Vector3 bottomPosition;
    /// <summary>
    /// True means the rollout is shown, at bottomPosition.
    /// </summary>
    bool isRolledOut = false;

    Vector3 start;
    Vector3 end;
	/// <summary>
	/// Set by OnApplicationPause and read by OpenFacebook to tell whether the app link took the
	/// player out of the game.
	/// </summary>
	bool leftApp = false;
    
    void Start()
    {
        bottomPosition = rollout.transform.localPosition;

        topPosition = bottomPosition;
        float height = rollout.height;
        topPosition.y += height;

        fullAnimationDelta = height;

        SetPosition(topPosition);
    }

    public void OnClick()
    {
        // Toggles only when this object's own button fired, not when the handler is reached from
        // another button.
        if (UIButton.current == null || UIButton.current.gameObject != gameObject)
        {
            return;
        }

        ToggleMoreButton();
    }
	
	void OnApplicationPause()
	{
		leftApp = true;
	}

    private void ToggleMoreButton()
    {
        // The coroutine is stopped by name because it was started by name; without this, two
        // animations would move the rollout at once.
        StopCoroutine("AnimationPosition");

        start = rollout.transform.localPosition;

        isRolledOut = !isRolledOut;

        if (isRolledOut)
        {
            end = bottomPosition;
        }
        else
        {
            end = topPosition;
        }

        StartCoroutine("AnimationPosition");
    }

    public void OnSettingsClick()
    {
        SceneTransitionManager.PushScene(SceneRegistry.Scene.SettingsScene,null);
    }

    public void OnCommunityClick()
    {
        if (UIButton.current == null)
        {
            return;
        }
        ToggleMoreButton();
    }

    public void OnFacebookClick()
    {
        if (UIButton.current == null)
        {
            return;
        }
		string webUrl = BBUtils.GetKeyValue("facebook_url");
		string appLink = BBUtils.GetKeyValue("facebook_app_link");
		StartCoroutine(OpenFacebook(appLink, webUrl));
        ToggleMoreButton();
    }
	
	private IEnumerator OpenFacebook(string appLink, string browserLink)
	{
		leftApp = false;
		Application.OpenURL(appLink);
		
		yield return new WaitForSeconds(1);
		
		// A pause within the second means the app link opened, so only the flag is reset;
		// otherwise the browser link is tried.
		if (leftApp == false)
		{
			Application.OpenURL(browserLink);
		}
		else
		{
			leftApp = false;
		}
		yield return 0;
	}
	
    public void OnHelpClick()
    {
		string help = BBUtils.GetKeyValue("help_url");
		Application.OpenURL(help);
    }

	public void OnCreditClick()
    {
		SceneTransitionManager.ReplaceScene(SceneRegistry.Scene.CreditsScene, null);
    }
	
	public void OnForumClick()
	{
		string forum = BBUtils.GetKeyValue("forum_url");
		Application.OpenURL(forum);
	}

    public void OnInviteClick()
    {
        SELLEVANController.OpenInvitationUI();
    }

    IEnumerator AnimationPosition()
    {
        float delta = Mathf.Abs(start.y - end.y);
        // Time scales with distance: with height 200 and 0.2 s, a 100-unit move from mid-animation
        // takes 0.1 s.
        float animationTime = (delta / fullAnimationDelta) * animationDurationSeconds;
        float startTime = Time.time;
        float progress = 0;

        do
        {
            // Progress can pass 1 on the last frame; Vector3.Lerp clamps it, so the rollout stops
            // exactly at end.
            progress = (Time.time - startTime) / animationTime;
            SetPosition(Vector3.Lerp(start, end, progress));
            yield return 0;
        } while (progress < 1f);

        RefreshContents();
    }

    void RefreshContents()
    {
        // Because animating the position does not correctly refresh the UILabel, we
        // have to manually do it when the animation is complete.
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        for (int i=0;i<labels.Length; i++)
        {
            labels[i].Invalidate(true);
        }
    }

    void SetPosition(Vector3 position)
    {
        rollout.transform.localPosition = position;
    }

}
