using System.Collections.Generic;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;

/// <summary>
/// An event's leaderboard, solo or guild as the model's point type says: the server's ranking of
/// the event, one row per ranked gamer, the player's own row highlighted (LeaderboardContentModel).
/// </summary>
public class LeaderboardListSceneController : SceneController<LeaderboardListModel>
{
    [SerializeField]
    private UITableView _tableView;

    [SerializeField]
    private GameObject _cellPrefab;

    protected override void SceneController_OnModelChanged()
    {
        string path = string.Format("/event/leaderboard?eventId={0}&type={1}", model.Event.Id, model.EPTModel.Type);
        BBRequest.Instance.Get<SupernovaResponseData<LeaderboardResponse>>(path, response =>
        {
            var content = new LeaderboardContentModel(model.Event.Id);
            content.CellPrefab = _cellPrefab;
            content.Rows = new List<LeaderboardResponse.LeaderboardRow>(response.Result.Rows);
            _tableView.DataSource = content;
        });
    }
}
