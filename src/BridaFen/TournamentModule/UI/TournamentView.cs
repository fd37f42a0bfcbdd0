/*
 * Builds the on-screen bracket from the first round of a zone. The final and an optional
 * consolation match are drawn as trees of cell prefabs, growing out from two fixed top cells, and
 * the podium cells are filled. DrawSubTree places one cell for one side of a match on its parent's
 * connecter. It then recurses through DrawSubTrees into the match that fed that side, one level
 * deeper. Recursion ends when a side has no earlier match or the level passes the configured
 * maximum, since the prefab path then comes back empty and no cell is made.
 */
using BridaFen.TournamentModule.Model;
using System;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

namespace BridaFen.TournamentModule.UI
{
    public class TournamentView : MonoBehaviour
    {

    #region MEMBERS
        [SerializeField]
        private TournamentCell mainTreeTopCell;
        [SerializeField]
        private TournamentCell consolationTreeTopCell;

        [SerializeField]
        private PodiumCell goldMedal;
        [SerializeField]
        private PodiumCell silverMedal;
        [SerializeField]
        private PodiumCell bronzeMedal;

        [SerializeField]
        private int maxMainTreeLevel = 3;
        [SerializeField]
        private int maxConsolationTreeLevel = 1;
    #endregion // MEMBERS

    #region METHODS
        public void CreateView(TournamentBracketZone zone)
        {
            TournamentBracket bracket = zone.rounds[0].bracket;
            TournamentMatch matchTree = bracket.matchTree;
            TournamentMatch consolationMatch = bracket.consolationMatch;
            // The final's two sides: the left half is flipped vertically and the right half is
            // not, so the main tree grows in two mirrored halves.
            DrawSubTree(mainTreeTopCell, TournamentCell.ConnecterType.LeftChild, matchTree, 1, 0, false, true, GetMainTreePrefabPath);
            DrawSubTree(mainTreeTopCell, TournamentCell.ConnecterType.RightChild, matchTree, 1, 1, false, false, GetMainTreePrefabPath);
            if(consolationMatch != null && consolationMatch.HasAnyUsers())
            {
                DrawSubTree(consolationTreeTopCell, TournamentCell.ConnecterType.LeftChild, consolationMatch, 1, 0, false, false, GetConsolationTreePrefabPath);
                // Only the consolation tree's right side starts mirrored horizontally; neither
                // consolation side is flipped vertically.
                DrawSubTree(consolationTreeTopCell, TournamentCell.ConnecterType.RightChild, consolationMatch, 1, 1, true, false, GetConsolationTreePrefabPath);
            }
            else
            {
                // With no consolation match, or one without users, its top cell is hidden and no
                // consolation cells are drawn.
                consolationTreeTopCell.gameObject.SetActive(false);
            }

            // Gold and silver come from the final by result true and false; bronze comes from the
            // consolation match, and a null there hides the bronze cell.
            TournamentUser player1 = matchTree.GetUserByResult(true);
            TournamentUser player2 = matchTree.GetUserByResult(false);
            TournamentUser player3 = consolationMatch != null ? consolationMatch.GetUserByResult(true) : null;
            goldMedal.Init(player1);
            silverMedal.Init(player2);
            bronzeMedal.Init(player3);
        }

        private void DrawSubTree(TournamentCell parentCell, TournamentCell.ConnecterType connecterType, TournamentMatch match, int treeLevel, int prevMatchIndex, bool flipX, bool flipY, Func<int, string> getPrefabPath)
        {
            // prevMatchIndex picks the side, 0 for left and 1 for right; the same index selects
            // both the user shown and the earlier match that fed this side.
            TournamentUser user = match.GetUser(prevMatchIndex);
            TournamentMatch previousMatch = match.GetPreviousMatch(prevMatchIndex);
            Vector3 connecterPosition = parentCell.GetChildConnecterPosition(connecterType);
            bool matchEnded = match.HasEnded();
            bool isWinner = match.IsUserWinner(user);
            string prefabPath = getPrefabPath(treeLevel);
            // New cells are parented to the parent cell's parent, not to the cell itself, so one
            // cell's mirrored scale never carries into its children.
            TournamentCell child = DrawCell(parentCell.transform.parent, connecterPosition, prefabPath, flipX, flipY, user, matchEnded, isWinner);
            // child is null once the level exceeds the maximum, which stops the recursion even
            // when earlier matches exist.
            if (child != null && previousMatch != null)
            {
                DrawSubTrees(child, previousMatch, treeLevel + 1, flipY, getPrefabPath);
            }
        }

        private void DrawSubTrees(TournamentCell parentCell, TournamentMatch match, int treeLevel, bool flipY, Func<int, string> getPrefabPath)
        {
            // Below the top, left children are never mirrored horizontally and right children
            // always are, while the vertical flip passes down unchanged from the top-level side.
            DrawSubTree(parentCell, TournamentCell.ConnecterType.LeftChild, match, treeLevel, 0, false, flipY, getPrefabPath);
            DrawSubTree(parentCell, TournamentCell.ConnecterType.RightChild, match, treeLevel, 1, true, flipY, getPrefabPath);
        }

        private TournamentCell DrawCell(Transform parent, Vector3 connecterPosition, string prefabPath, bool flipX, bool flipY, TournamentUser player, bool matchEnded, bool isWinner)
        {
            TournamentCell prefabInstance = InstantiateTreeCell(prefabPath);
            if (prefabInstance != null)
            {
                // An empty slot still gets a cell, just with an empty name.
                string playerName = player == null ? string.Empty : player.userName;
                // Parenting happens before Init, so Init's world-space placement is done under the
                // final parent.
                prefabInstance.transform.SetParent(parent);
                prefabInstance.Init(connecterPosition, playerName, flipX, flipY, matchEnded, isWinner);

                return prefabInstance;
            }

            return null;
        }

        private string GetMainTreePrefabPath(int treeLevel)
        {
            // Example: with maxMainTreeLevel 3, level 2 gives "tournament_tree_cell_2" and level 4
            // gives an empty path, so no fourth level is drawn.
            return treeLevel <= maxMainTreeLevel ? String.Format("tournament_tree_cell_{0}", treeLevel) : string.Empty;
        }

        private string GetConsolationTreePrefabPath(int treeLevel)
        {
            return treeLevel <= maxConsolationTreeLevel ? string.Format("tournament_consolation_cell_{0}", treeLevel) : string.Empty;
        }

        private TournamentCell InstantiateTreeCell(string prefabPath)
        {
            // An empty path is the stop signal for the recursion, so no load is tried.
            if (string.IsNullOrEmpty(prefabPath)) { return null; }

            GameObject prefab = Resources.Load(prefabPath) as GameObject;
            GameObject instance = Instantiate(prefab);
            TournamentCell tournamentCell = instance.GetComponent<TournamentCell>();
            return tournamentCell;
        }
    #endregion // METHODS
    }
}
