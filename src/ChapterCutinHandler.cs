using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The new chapter cut-in: its title, the chapter's name, the character shown and the background;
/// it ends on a tap.
/// </summary>
public class ChapterCutinHandler : CutinHandler<ChapterCutinParam>
{
	[SerializeField]
	private Text title;

	[SerializeField]
	private Text chapterName;

	[SerializeField]
	private CharacterProxy characterProxy;

	[SerializeField]
	private PrefabProxy background;

	protected override void OnParamSet()
	{
		title.text = cutinParam.title;
		chapterName.text = cutinParam.name;
		// An id of zero or less shows no character.
		if (cutinParam.charId > 0)
		{
			characterProxy.CharacterId = cutinParam.charId;
		}
		background.ChangeAsset(cutinParam.bgPath);
	}
}
