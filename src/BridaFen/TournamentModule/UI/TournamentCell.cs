/*
 * Places and mirrors one bracket cell so that it hangs off a point on its parent cell. Init resets
 * the scale and mirrors the whole cell by the flip flags. On a horizontal flip it swaps the child
 * connecters, and it flips the name and lose visual back. Last, it moves the cell so that its own
 * line connecter lands on the given point, and then shows the name and the result visuals. Callers
 * read GetChildConnecterPosition only after Init, so the next level is placed from the flipped and
 * moved cell.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BridaFen.TournamentModule.UI
{
    public class TournamentCell : MonoBehaviour
    {
        public enum ConnecterType
        {
            LeftChild,
            RightChild
        }

        #region MEMBERS
        [SerializeField]
        private GameObject lineConnecter;
        [SerializeField]
        private GameObject leftChildConnecter;
        [SerializeField]
        private GameObject rightChildConnecter;

        [SerializeField]
        private GameObject image;
        [SerializeField]
        private Text playerName;

        [SerializeField]
        private GameObject winVisual;
        [SerializeField]
        private GameObject loseVisual;
        #endregion // MEMBERS

        #region METHODS

        public void Init(Vector3 connecterPosition, string name, bool flipX, bool flipY, bool matchEnded, bool isWinner)
        {
            float scaleX = !flipX ? 1 : -1;
            float scaleY = !flipY ? 1 : -1;

            // Resetting to one first matters because FlipComponent multiplies the current scale,
            // so repeated Init calls would otherwise compound earlier flips.
            transform.localScale = Vector3.one;
            // The whole cell is mirrored; the text is flipped back afterwards so it keeps reading
            // the right way.
            FlipComponent(transform, scaleX, scaleY);
            AdjustComponentsPosition(scaleX, scaleY);

            // Placement runs after the flips because mirroring moves the line connecter's world
            // position; placing first would leave the connecter off the parent's point.
            AttachLineConnecterAt(connecterPosition);
            playerName.text = name;
            SetState(matchEnded, isWinner);
        }

        public Vector3 GetChildConnecterPosition(ConnecterType type)
        {
            return type == ConnecterType.LeftChild ? leftChildConnecter.transform.position : rightChildConnecter.transform.position;
        }

        private void SetState(bool matchEnded, bool isWinner)
        {
            // Before the match ends both visuals stay hidden, whatever isWinner says.
            winVisual.SetActive(matchEnded && isWinner);
            loseVisual.SetActive(matchEnded && !isWinner);
        }

        private void AttachLineConnecterAt(Vector3 parentConnecterPosition)
        {
            // Example: cell at (0,0) with its connecter at (-50,0) gives offset (50,0); a parent
            // point of (200,10) moves the cell to (250,10), putting the connecter exactly on that
            // point.
            Vector3 offset = transform.position - lineConnecter.transform.position;
            Vector3 vector3 = parentConnecterPosition + offset;
            transform.position = vector3;
        }

        private void AdjustComponentsPosition(float scaleX, float scaleY)
        {
            // Under a horizontal mirror the left connecter would appear on screen right, so
            // swapping their local positions keeps LeftChild on the visual left.
            if (scaleX < 0)
            {
                SwapChildConnecterPositions();
            }

            // The name and lose visual are flipped with the same factors as the cell. Flipping
            // twice restores the original scale.
            FlipComponent(playerName.transform, scaleX, scaleY);
            FlipComponent(loseVisual.transform, scaleX, scaleY);
        }

        private void SwapChildConnecterPositions()
        {
            Vector3 localPosition = leftChildConnecter.transform.localPosition;
            leftChildConnecter.transform.localPosition = rightChildConnecter.transform.localPosition;
            rightChildConnecter.transform.localPosition = localPosition;
        }

        private void FlipComponent(Transform component, float scaleX, float scaleY)
        {
            Vector3 localScale = component.localScale;
            // z is left unchanged so mirroring never touches depth.
            component.localScale = new Vector3(localScale.x * scaleX, localScale.y * scaleY, localScale.z);
        }

        #endregion //METHODS
    }
}
