/*
 * Scene controller for a scrollable selection list. On start it plays the home music, then fills
 * the title, item count, grid, optional remove cell and sort popup from rc. The sort choice is
 * kept in PlayerPrefs under "SortMode" and reused on later visits. RemoveAction hands removal to
 * rc's selection handler when rc is exactly a RosterModel or a ResearchSelectionModel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ThriftMasterData;

using BridaFen.SceneTransitionManager;

public class SelectionSceneController : BBSceneController<SelectionModel> {
	private const string SortModeKey = "SortMode";
	
	public UILabel title;
	public GameObject cellPrefab;
	public GameObject characterPrefab;
	public GameObject equipmentPrefab;
	public UILabel itemCount;
	public GameObject remove;
	public UIPopupList sortButton;

	public ReusableGrid reuseableGrid;

	// Use this for initialization
	void Start () { 
		Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);
		BuildList();
	}

	protected virtual void BuildList(){
		// rc is pointed back at this controller before anything else reads it.
		rc.SceneController = this;	
		title.text = rc.Title;

		string itemText = rc.ItemText;
		if(!string.IsNullOrEmpty(itemText)){
			itemCount.text = itemText;
		}else{
			// An empty item text hides the count label instead of showing a blank one.
			itemCount.gameObject.SetActive(false);
		}

		reuseableGrid.Model = rc;
	
		if(rc.ShowRemove){
			GameObject cell = UnityEngine.Object.Instantiate(remove) as GameObject;
			
			cell.SetActive(true);
			
			// The remove cell is a copy of the remove template, activated and added to the grid
			// with its button wired to RemoveAction.
			cell.GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(delegate() {
				RemoveAction();
			}));
			
			reuseableGrid.AddExtraCell(cell, true);
		}

		bool hasActiveMode = false;
		string lastSortMode = PlayerPrefs.GetString(SortModeKey);

		// Every mode is added to the popup, but only one becomes the value: the first mode when
		// nothing is saved, otherwise the first whose name matches the saved one ignoring case. A
		// saved name that matches no mode leaves the value unset.
		foreach(SelectionModel.SortMode sortMode in rc.SortModes){
			sortButton.items.Add(sortMode.Name);

			if (hasActiveMode)
				continue;

			if (string.IsNullOrEmpty(lastSortMode) || (string.Compare(sortMode.Name, lastSortMode, true) == 0))
			{
				sortButton.value = sortMode.Name;
				hasActiveMode = true;	
			}
		}
		
		UpdateItemCountText();
	}

	public override void OnPrepareTransitionOut(SceneTransitionManager.Type type)
	{
		base.OnPrepareTransitionOut(type);
		rc.OnPrepareTransitionOut();
	}
	
	public void OnSortClick(){
		string sortMode = sortButton.value;
		PlayerPrefs.SetString(SortModeKey, sortMode);
		reuseableGrid.SortMode = sortMode;
	}
	
	public virtual void ReloadItems(){
		reuseableGrid.ReloadItems();
		UpdateItemCountText();
	}

	protected void UpdateItemCountText(){
		string itemText = rc.ItemText;
		if(!string.IsNullOrEmpty(itemText)){
			itemCount.text = itemText;
		}else{
			itemCount.gameObject.SetActive(false);
		}
	}
	protected virtual void RemoveAction(){
		// The exact type comparison means subclasses of either model fall through and nothing is
		// removed.
		if(rc.GetType()==typeof(RosterModel)){
			RosterModel roaster = (RosterModel) rc;
			roaster.SelectionHandler.Remove();
		}else if(rc.GetType()==typeof(ResearchSelectionModel)){
			ResearchSelectionModel research = (ResearchSelectionModel) rc;
			research.SelectionHandler.Remove();
		}
	}
}
