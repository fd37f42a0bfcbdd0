/*
 * Holds the character ids of the tutorial gacha results.
 */
using System.Collections.Generic;

public class TutorialGachaResultsModel
{
	public List<int> CharacterIds { get; set; }
}
