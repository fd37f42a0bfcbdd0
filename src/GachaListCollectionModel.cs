/*
 * Lists the master-data characters whose ids are in a given set, each marked Collected, with
 * title, count text and help tip taken from an Options value. Filter modes from the base are
 * passed through minus the ignored names, and a Featured filter is appended that matches ids in
 * Options.Featured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaFen.MVP;
using Thrift.Collections;
using ThriftMasterData;
using BridaFen.Supernova.Client;
using BridaFen.Common;

public class GachaListCollectionModel : BaseCollectionModel
{
	/// <summary>
	/// These filter names are removed from the base filter list; they depend on the player's own
	/// roster state.
	/// </summary>
	private readonly string[] _ignoredFilterModes = new string[]
	{
		Const.CharacterFilterType.ASC_MAX.ToString(),
		Const.CharacterFilterType.Equipped.ToString(),
		Const.CharacterFilterType.Evolvable.ToString(),
		Const.CharacterFilterType.Assigned.ToString(),
		Const.CharacterFilterType.Trainable.ToString(),
		Const.CharacterFilterType.Owned.ToString(),
		Const.CharacterFilterType.Active.ToString(),
		Const.CharacterFilterType.Stored.ToString(),
		Const.CharacterFilterType.Missing.ToString()
	};

	private readonly string[] _ignoredSortModes = new string[]
	{
		"Newest"
	};
	public enum TipSourceType
	{
		None,
		SourceKey,
		NewsId
	}
	public struct Options
	{
		public string SceneTitleKey;
		public string SceneHelpTipKey;
		public int SceneNewsId;
		public bool showCollectionCount;
		public THashSet<int> Featured;

		/// <summary>
		/// A help tip key takes priority over a news id, and a news id counts only when it is
		/// positive.
		/// </summary>
		public TipSourceType CurrentTipSourceType
		{
			get
			{
				if (!string.IsNullOrEmpty(SceneHelpTipKey))
				{
					return TipSourceType.SourceKey;
				}
				else if (SceneNewsId > 0)
				{
					return TipSourceType.NewsId;
				}
				else
				{
					return TipSourceType.None;
				}
			}
		}

		public bool HasValidTipData
		{
			get
			{
				return CurrentTipSourceType != TipSourceType.None;
			}
		}
	}

	public GachaListCollectionModel(THashSet<int> charactersToDisplay, Options options)
	{
		// Ids in the set without a master-data entry are skipped, so the collection can be smaller
		// than the set.
		var characterFilterList = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Character.Values.Where(character=>charactersToDisplay.Contains(character.Id));
		foreach (var character in characterFilterList)
		{
			this.collection.Add(character.Id, Const.CharacterCollectionState.Collected);
		}
		_decks = null;
		ModelOptions = options;
	}

	public override string ItemCountText
	{
		// An empty string hides the count.
		get { return ModelOptions.showCollectionCount ? this.collection.Count.ToString() : string.Empty; }
	}

	public override string CollectionTitle
	{
		get { return BBLocalization.Get(ModelOptions.SceneTitleKey); }
	}

	public Options ModelOptions
	{
		get;
		private set;
	}
	
	public override string[] IgnoredFilterModes
	{
		get { return _ignoredFilterModes; }
	}

	public override string[] IgnoredSortModes
	{
		get { return _ignoredSortModes; }
	}
	public override IEnumerable<TableViewModel.FilterMode> FilterModes
	{
		get
		{
			string[] ignoredFilterModes = IgnoredFilterModes;
			foreach (TableViewModel.FilterMode filterMode in base.FilterModes)
			{
				// A null ignore list lets every base filter through.
				if (ignoredFilterModes == null || !ignoredFilterModes.ContainsItem(filterMode.Name))
				{
					yield return filterMode;
				}
			}

			// Appended after the base filters, so Featured is always the last mode offered.
			yield return new RosterTableViewModel.CharacterFilterMode(Const.CharacterFilterType.Featured.ToString(), character => IsFeatured(character.Id));
		}
	}

	public override bool IsFeatured(int characterId)
	{
		return ModelOptions.Featured.Contains(characterId);
	}

	protected override CharacterStats GetCharacterStats(int charId)
	{
		return new CharacterStats(charId, 0, -1);
	}


}
