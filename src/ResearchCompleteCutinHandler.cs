/*
 * Fills the research-complete cutin from its parameter. The icon comes from IconPath, the name
 * goes into both the label and its shadow, and the description goes into the result text.
 */
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class ResearchCompleteCutinHandler : CutinHandler<ResearchCompleteParam>
{
	[SerializeField]
	Text researchNameLabel;
	[SerializeField]
	Text researchNameShadow;
	[SerializeField]
	Text researchResult;
	[SerializeField]
	TextureProxy researchIcon;

	protected override void OnParamSet ()
	{
		researchIcon.ChangeAsset (cutinParam.IconPath);
		researchNameLabel.text =  cutinParam.ResearchName;
		researchNameShadow.text = cutinParam.ResearchName;
		researchResult.text = cutinParam.Description;
	}
}
