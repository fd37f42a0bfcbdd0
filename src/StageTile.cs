/*
 * Runs a board tile's visuals: ability effects, damage popups, the enemy reveal, highlight states,
 * and forwarding taps to its callbacks. The effect coroutines first check the fog-of-war revealer
 * and do nothing while the tile is hidden under enabled fog. The setters near the end switch the
 * highlight, the target animation and the revealer's enabled flag together.
 */
using System;
using System.Collections;
using BB2.FogOfWar;
using BridaFen.Common;
using UnityEngine;
using UnityEngine.UI;

public class StageTile : MonoBehaviour
{
	public int TileId;
	public GameObject TargetAnimation;
	public GameObject HighlightObject;
    public GameObject DamagePopupPrefab;
	public GameObject enemyRevealPrefab;
	public Action Touch;

	[SerializeField]
	private FogOfWarRevealer _fogOfWarRevealer;

	public Action<int> onClick;

	public IEnumerator PlayTileAnimation(string effectName, int angle)
	{
		// A tile hidden by fog, or an empty effect name, produces no effect.
		if ((_fogOfWarRevealer.IsFogOfWarEnabled && !_fogOfWarRevealer.IsVisible) ||
			effectName.Length == 0)
		{
			yield break;
		}

		var effect = Instantiate(Resources.Load(string.Format("stage/ability/{0}", effectName))) as GameObject;

		// The effect sits under this extra parent so that rotating the parent turns the effect
		// around the tile centre; destroying the parent later removes the effect as well.
		GameObject emptyObject = new GameObject("ParticleParent");
		Transform emptyTransform = emptyObject.transform;
		emptyTransform.SetParent(transform);  
		emptyTransform.localScale = Vector3.one;
		emptyTransform.localPosition = Vector3.zero;
		emptyTransform.localEulerAngles = Vector3.zero;

		effect.transform.parent = emptyTransform;
		effect.transform.localPosition = new Vector3(0, 0, -5);
		effect.transform.localScale = new Vector3(1, 1, 1);

		emptyTransform.Rotate(0,0,angle);

		var goLifeTime = effect.GetComponent<GameObjectLifetime>();

		if (goLifeTime != null)
		{
      // If there is no GameObjectLifetime, the parent is destroyed in the same frame, right after
      // the warning.
      yield return new WaitForSeconds(goLifeTime.duration);
    }
    else
    {
      Log.Warning("Ability Game Object has no GameObjectLifetime Component");
    }

    Destroy(emptyObject);
  }

  public IEnumerator PopupDamage(int effectValue)
  {
    if ((_fogOfWarRevealer.IsFogOfWarEnabled && !_fogOfWarRevealer.IsVisible))
    {
      yield break;
    }

    GameObject damagePopup = Instantiate(DamagePopupPrefab) as GameObject;
    damagePopup.transform.SetParent(this.transform);
    damagePopup.transform.localPosition = new Vector3(0f, 2f, -5f);
    damagePopup.transform.localScale = new Vector3(1, 1, 1);

    yield return StartCoroutine(damagePopup.GetComponent<DamagePopupController>().Play(effectValue));
  }

  public IEnumerator PlayEnemyRevealAnim()
  {
	// Waits one frame before switching the revealer on.
	yield return null;

	SetUpVisibilityType(RevealedStatus.Visible, true);
	_fogOfWarRevealer.UpdatePosition();

	GameObject enemyRevealAnim = GameObject.Instantiate(enemyRevealPrefab) as GameObject;
	this.transform.MakeChild(enemyRevealAnim.transform);
	enemyRevealAnim.transform.localPosition = new Vector3(0f, 0f, -2f);
	yield return new WaitForSeconds(0.25f);
  }

  public IEnumerator PlayTileEffect(string effectName, int effectValue, bool showValue)
  {
    yield return StartCoroutine(PlayTileAnimation(effectName, 0));
    if (showValue && effectValue != 0)
    {
      // This is not yielded: the popup keeps running while the caller continues.
      StartCoroutine(PopupDamage(effectValue));
    }
  }
		
  public IEnumerator PlayCoopTileAnimation(int effectValue, StageTile to)
  {
    var effectName = "co_ops";
  
    Vector2 startPos = transform.position;
    Vector2 finishPos = to.transform.position;
    // Distance is measured in the XY plane; more than 5 units selects the long effect.
    if (Vector3.Distance(startPos, finishPos) > 5f)
      effectName = "co_ops_long";
  
    int angle = (int)CalculateCoopTileAnimationRotation(startPos, finishPos);
    Log.Info("effectName={0}", effectName);
    yield return StartCoroutine(PlayTileAnimation(effectName, angle));
    yield return StartCoroutine(to.PopupDamage(effectValue));
  }


  private float CalculateCoopTileAnimationRotation(Vector3 orig, Vector3 target)
  {
    // Returns an angle in degrees where 0 points up. A target straight above gives 90-90=0, and a
    // target to the right gives 0-90=-90; the caller truncates the result to an int.
    return ((Mathf.Atan2(target.y - orig.y, target.x - orig.x)) * (180 / Mathf.PI)) - 90;
  }

  public void SetUpVisibilityType(RevealedStatus revealType, bool turnOnRevealer = false)
  {
	_fogOfWarRevealer.RevealType = revealType;
	_fogOfWarRevealer.enabled |= turnOnRevealer;
  }

  public void SetHighlight(Color color)
  {
	HighlightObject.SetActive(true);
	_fogOfWarRevealer.enabled = true;
	HighlightObject.GetComponent<Image>().color = color;
  }

  public void UnsetHighlight(Color color)
  {
	HighlightObject.SetActive(false);
	HighlightObject.GetComponent<Image>().color = color;
	// SetTargetAnimation also hides the target animation and disables the revealer again.
	_fogOfWarRevealer.enabled = false;
	SetTargetAnimation(false);
  }

  /// <summary>
  /// Hides both visuals but leaves the revealer unchanged.
  /// </summary>
  public void SetAsNormal()
  {
    HighlightObject.SetActive(false);
    TargetAnimation.SetActive(false);
  }

  public void SetTargetAnimation(bool enabled)
  {
    TargetAnimation.SetActive(enabled);
    _fogOfWarRevealer.enabled = enabled;
  }

  public void OnTouch()
  {
    // Touch fires first, then onClick with this tile's Id; either callback may be null.
    if (Touch != null)
    {
      Touch();
    }
 
    if (onClick != null)
    {
      onClick(TileId);
    }
  }
}
