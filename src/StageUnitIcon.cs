/*
 * Shows a unit marker on the map: HP text, a team halo, a portrait loaded asynchronously, and
 * fog-of-war settings. SetTeam must run before SetHighlightType, because SetHighlightType picks
 * ally or enemy highlight rules from the stored team. IsVisible and RevealCoroutine work through
 * the visibility checker and revealer components.
 */
using System.Collections;
using System.Collections.Generic;
using BB2.FogOfWar;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class StageUnitIcon : MonoBehaviour
{
	public const float HpChangeTime = 0.5f;
	public const float UnitAppearTime = 0.25f;
	public const float UnitDisappearTime = 0.25f;

	public Text hpLabel;
	public GameObject haloPlayer;
	public GameObject haloEnemy;
	public Renderer portrait;
	public FogOfWarRevealer fogOfWarRevealer;
	public FogOfWarVisibilityChecker fogOfWarVisibilityChecker;
	Const.Team _team;
	ItemThumbnail itemThumbnail;

	public void SetHp(int hp)
	{
		hpLabel.text = hp.ToString();
	}

	public void SetTeam(Const.Team team)
	{
		_team = team;
		// Team values other than Player and Enemy leave both halos as they were.
		switch (_team)
		{
			case Const.Team.Player:
				haloPlayer.SetActive(true);
				haloEnemy.SetActive(false);
				break;
			case Const.Team.Enemy:
				haloPlayer.SetActive(false);
				haloEnemy.SetActive(true);
				break;
		}
	}

	public void SetPortrait(int characterId)
	{
		// The thumbnail component is added once and reused; each call replaces its completion
		// callback.
		if (itemThumbnail == null)
			itemThumbnail = portrait.gameObject.AddComponent<ItemThumbnail>();
		
		itemThumbnail.OnCompleteCb = (objectType, imageObject) =>
		{
			if (imageObject == null)
			{
				Log.Error(this, "Unable to load battle commander texture for characterId {0} because imageObject is null", characterId);
				return;
			}

			RawImage rawImage = ItemThumbnail.GetRawImageFromItemThumbnail(objectType, imageObject);

			if (rawImage != null)
			{
				// Copies the shader, main texture and _MaskTex texture from the loaded image onto
				// the portrait material, then clears the thumbnail.
				portrait.material.shader = rawImage.material.shader;
				portrait.material.mainTexture = rawImage.material.mainTexture;
				portrait.material.SetTexture("_MaskTex", rawImage.material.GetTexture("_MaskTex"));
			}
			itemThumbnail.Clear();
		};

		itemThumbnail.LoadThumbnail(Const.ProductType.Character, characterId, Const.CharacterAssetType.BattleCommander);
	}

	public void SetHighlightType(ThriftMasterData.StageInfo stageInfo)
	{
		if (stageInfo.MapVisibilityEnumType == Const.MapVisibilityType.NONE)
		{
			// With no map visibility, both fog components are turned off.
			fogOfWarRevealer.enabled = fogOfWarVisibilityChecker.enabled = false;
			return;
		}

		Const.MapVisibilityHighlightType visibilityHighlightType = _team == Const.Team.Player ?
																   stageInfo.AllyMapVisibilityHighlightEnumType :
																   stageInfo.EnemyMapVisibilityHighlightEnumType;

		// UNITS or ALL reveals the unit and stops visibility checks; any other type leaves it
		// Visible with the checker on. The revealer's enabled flag is not changed on this path.
		bool shouldReveal = visibilityHighlightType == Const.MapVisibilityHighlightType.UNITS || visibilityHighlightType == Const.MapVisibilityHighlightType.ALL;
		fogOfWarRevealer.RevealType           = shouldReveal ? RevealedStatus.Revealed : RevealedStatus.Visible;
		fogOfWarVisibilityChecker.enabled = !shouldReveal;
	}

	public bool IsVisible
	{ 
		get
		{
            return fogOfWarVisibilityChecker.IsVisible;
		}
	}

	public void UpdateStatus(List<GamerCurrentStage.GamerStageUnit> units)
	{
		string hpText = string.Empty;
		// Joins the totals in reverse order with commas: totals 10, 20 and 30 show "30,20,10", and
		// an empty list shows an empty label.
		for (int i = (units.Count - 1); i >= 0; i--)
		{
			hpText += units[i].GetTotalHp().ToString();
			if (i > 0) hpText += ",";
		}
		hpLabel.text = hpText;
	}

	public IEnumerator RevealCoroutine()
	{
		// The checker is disabled and two frames pass before the revealer switches to Revealed.
		fogOfWarVisibilityChecker.enabled = false;
		yield return null;
		yield return null;

		fogOfWarRevealer.RevealType = RevealedStatus.Revealed;
		fogOfWarRevealer.enabled    = true;
	}
}
