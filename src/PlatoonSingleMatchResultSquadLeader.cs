/*
 * One side of a match result: shows the leader's face and switches the win and lose markers so
 * only one of them is active.
 */
using UnityEngine;

public class PlatoonSingleMatchResultSquadLeader : MonoBehaviour {

    [SerializeField] private ItemThumbnail commanderFace;

    [SerializeField] private GameObject winObject;

    [SerializeField] private GameObject loseObject;

    public void Init(int charId) {

        // An id of zero or less leaves the face thumbnail unchanged.
        if (charId > 0) {
            commanderFace.LoadThumbnail(Const.ProductType.Character, charId, Const.CharacterAssetType.Face);
        }

    }

    public void ShowResult(bool win) {
        
        winObject.SetActive(win);
        loseObject.SetActive(!win);
    }

}
