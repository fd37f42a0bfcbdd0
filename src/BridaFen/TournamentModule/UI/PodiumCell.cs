/*
 * Shows one podium slot for a tournament placement: with no player the slot is hidden, otherwise
 * it shows the player's name and turns its particle effect on.
 */
using BridaFen.TournamentModule.Model;

using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.TournamentModule.UI
{
    public class PodiumCell : MonoBehaviour
    {
    #region MEMBERS

        [SerializeField]
        private Text playerName;
        [SerializeField]
        private GameObject particles;
        public void Init(TournamentUser player)
        {
            gameObject.SetActive(player != null);
            if (player != null)
            {
                playerName.text = player.userName;
                particles.SetActive(true);
            }
        }
    #endregion // MEMBERS
    }
}
