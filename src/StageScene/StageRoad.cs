/*
 * Draws one road between two tiles as a line. SetRoadData computes fixed endpoints from both
 * tiles' grid keys, and SetHighlight shows a second, colored line that grows over one second from
 * the chosen origin tile toward the other end. StageField calls SetRoadData once per road and
 * toggles highlights as movable areas change.
 */
using Holoville.HOTween;
using ThriftMasterData;
using UnityEngine;
using System.Collections;

namespace StageScene
{

    public class StageRoad : MonoBehaviour
    {
        public GameObject normalLine;
        public GameObject highlightLine;

        private Vector3 startPos;
        private Vector3 endPos;

        private RoadData roadData;

        public void SetHighlight(Color color, TileData originTile)
        {
            highlightLine.SetActive(true);
            var lr = highlightLine.GetComponent<LineRenderer>();
            lr.SetColors(color, color);
            var animStartPos = startPos;
            var animEndPos = endPos;
            // When the origin is not the StartTile the animation runs from endPos back to
            // startPos, so a highlight from the EndTile grows from that end.
            if (roadData.StartTile != originTile)
            {
                animStartPos = endPos;
                animEndPos = startPos;
            }
            StartCoroutine(AnimateLine(1.0f, lr, animStartPos, animEndPos));
        }

        public void UnsetHighlight(Color color)
        {
            highlightLine.SetActive(false);
        }

        public void SetRoadData(RoadData roadData)
        {
            var fromPos = StageField.KeyToPos(roadData.StartTile.Pos);
            var toPos = StageField.KeyToPos(roadData.EndTile.Pos);
            // Each endpoint moves 0.8 units toward the other so the line stops short of the tiles:
            // from (0,0) to (3,0) the delta is (-3,0), and the ends become (0.8,0) and (2.2,0).
            var deltaVec = fromPos - toPos;
            fromPos -= 0.8f * deltaVec.normalized;
            toPos += 0.8f * deltaVec.normalized;
            startPos = new Vector3(fromPos.x, fromPos.y, -2f);
            endPos = new Vector3(toPos.x, toPos.y, -2f);
            var lr = normalLine.GetComponent<LineRenderer>();
            lr.SetPosition(0, startPos);
            lr.SetPosition(1, endPos);
            this.roadData = roadData;
        }

        private IEnumerator AnimateLine(float time, LineRenderer lineRenderer, Vector3 startPos, Vector3 endPos)
        {
            lineRenderer.SetPosition(0, startPos);
            float startTime = Time.time;
            float progress = 0f;
            do
            {
                // Vector3.Lerp clamps progress to 1, so the last frame draws exactly to endPos
                // even if time overshoots.
                progress = (Time.time - startTime) / time;
                var pos = Vector3.Lerp(startPos, endPos, progress);
                lineRenderer.SetPosition(1, pos);
                yield return 0;
            }
            while (progress < 1f);
        }

    }

}
