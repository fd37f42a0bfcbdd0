/*
 * Table-view data source for one event's leaderboard. Every row uses the single CellPrefab, whose
 * LayoutElement preferred size gives the cell width and height. Each cell is filled from Rows, and
 * the current gamer's row is highlighted.
 */
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using UnityEngine;
using ThriftMasterData;

public class LeaderboardContentModel : SceneModel, IUITableViewDataSource
{
	private long _gamerId;

	private LeaderboardContentModel() {}
	/// <summary>
	/// Reads the current gamer's id once here, so a Gamer model must already be in the model
	/// manager.
	/// </summary>
	public LeaderboardContentModel(int eventId) {
		_gamerId = ModelManager.Instance.Get<Gamer>().Id;
		EventId = eventId;
		Rows = new List<LeaderboardResponse.LeaderboardRow>();
	}

	public int EventId { get; private set; }

	public List<LeaderboardResponse.LeaderboardRow> Rows { get; set;}

	#region IUITableViewDataSource Properties

	public int NumberOfColumns {
		get {
			return 1;
		}
	}
	
	public int NumberOfCells {
		get {
			// One column, so the cell count equals the number of rows.
			return Rows.Count;
		}
	}
	
	public GameObject CellPrefab { get; set; }

	#endregion

	#region IUITableViewDataSource Methods
	public float GetCellWidth() 
	{
		return CellPrefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth;
	}
	
	public float GetCellHeightForRow(int row)
	{
		return CellPrefab.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight;
	}

	public string GetReusableIdForRow(int row) {
		// Every row shares one reuse id, the prefab's name.
		return CellPrefab.name;
	}
	
	public void InitializeCell(int row, int index, Transform cell)
	{
		// Rows are read by index, and a cell is highlighted when the row's Id equals the stored
		// gamer id.
		var leaderboardRow = Rows[index];
		var leaderboardCell = cell.GetComponent<LeaderboardCell>();
		leaderboardCell.HighlightUser(_gamerId == leaderboardRow.Id);
		leaderboardCell.LeaderboardRow = leaderboardRow;
	}
	
	public Transform InstantiateCell(int row, int index) {
		var go = Object.Instantiate(CellPrefab) as GameObject; 
		return go.transform;
	}
	#endregion
}
