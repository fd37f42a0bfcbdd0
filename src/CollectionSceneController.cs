/*
 * Scene controller for a character collection screen: each grid cell gets roster stats plus
 * overlay states from the BaseCollectionModel, and clicking a cell opens the commander detail
 * scene. The tips buttons and the title depend on the concrete model type, and gacha list models
 * get their own tip button fed from their options. Sort and filter choices are saved under
 * collection-specific keys.
 */
using UnityEngine;
using BridaFen.MVP;
using BridaFen.Common;
using ThriftMasterData;

public class CollectionSceneController : RosterSelectionSceneController
{
	[SerializeField] GameObject _secondaryTipsButton;
	[SerializeField] TipsButton _gachaTipsButton;

	private BaseCollectionModel _collectionModel;

	protected override string SortModeKey{get{return "CommanderCollectionSortMode";}}
	protected override string FilterModeKey{get{return "CommanderCollectionFilterMode";}}
	
	protected override void Init()
	{
		// The cast throws for a model not derived from BaseCollectionModel; it is set before
		// base.Init so overrides reached during base initialisation can use it.
		_collectionModel = (BaseCollectionModel) model;
		base.Init();
	}

	public override void InitializeCell(int row, int index, Transform cell)
	{
		RosterCommanderInitializer rosterCommanderInitializer = cell.GetComponent<RosterCommanderInitializer>();
		CharacterStats characterStats = CurrentCharacterList[index];
		if (rosterCommanderInitializer != null)
		{	
			rosterCommanderInitializer.Initialize(characterStats,
				CurrentSortMode,
				model.Decks,
				model.DeckType,
				null,
				OnCollectionClick,
				null,
				null,
				RefreshSlot,
				true);
			AddStatsReference(rosterCommanderInitializer);
		}

		CollectionItemController collectionItemController = cell.GetComponent<CollectionItemController>();
		// Each overlay flag is queried as the cell is initialised, so the cell reflects the
		// current roster and storage state.
		collectionItemController.UpdateUI(_collectionModel.GetCollectionState(characterStats.Id), _collectionModel.IsStored(characterStats.Id), _collectionModel.IsCurrentlyOwned(characterStats.Id), _collectionModel.IsFeatured(characterStats.Id));
	}

	protected override void UpdateTipsButton()
	{
		// The general tips button shows only for the player collection model.
		tipsButton.gameObject.SetActive(_collectionModel is CollectionModel);

		var gachaModel = _collectionModel as GachaListCollectionModel;
		UpdateGachaCollectionTipButtons(gachaModel);
	}

	private void UpdateGachaCollectionTipButtons(GachaListCollectionModel model)
	{
		_gachaTipsButton.gameObject.SetActive(model != null && model.ModelOptions.HasValidTipData);
		if(_secondaryTipsButton != null)
		{
			_secondaryTipsButton.SetActive(model != null);
		}
		// Without a gacha model or valid tip data the gacha button stays hidden and no source is
		// set.
		if(model == null || !model.ModelOptions.HasValidTipData)
		{
			return;
		}
		
		var modelOptions = model.ModelOptions;
		switch(modelOptions.CurrentTipSourceType)
		{
		case GachaListCollectionModel.TipSourceType.SourceKey:
			_gachaTipsButton.SetInfoSource(model.ModelOptions.SceneHelpTipKey);
			break;
		case GachaListCollectionModel.TipSourceType.NewsId:
			// News ids are passed to the button as strings.
			_gachaTipsButton.SetSourceTypeAndContent(Const.InfoSourceType.News, model.ModelOptions.SceneNewsId.ToString());
			break;
		}
	}

	protected override void UpdateTitle()
	{
		title.text = _collectionModel.CollectionTitle;
	}

	private void OnCollectionClick(CharacterStats characterStats)
	{
		// Clicks are ignored while a modal view is on top of the MVP stack.
		if (characterStats == null || Singleton<MVPStack>.Instance.Peek().IsModal)
		{
			return;
		}

		var characterIndex = GetCharacterIndex(CurrentCharacterList, characterStats);

		// The scroll position is saved before the detail scene is pushed over this one.
		SaveScrollPosition();

		CommanderDetailModel characterDetailModel;
		// Both detail models get the whole current list as an array plus the clicked index; player
		// collections open the storage detail model, others the visit detail model.
		if (_collectionModel.IsPlayerCollection)
		{
			characterDetailModel = new StorageDetailSceneModel(CurrentCharacterList.ToArray(), characterIndex);
		}
		else
		{
			characterDetailModel = new VisitDetailSceneModel(CurrentCharacterList.ToArray(), characterIndex);
		}

		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.CommanderDetailsScene, characterDetailModel), StackBehaviour.None);
	}
}
