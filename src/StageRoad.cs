/*
 * Draws the road between two tiles as a line and gives the same endpoints to a fog-of-war revealer
 * shape. SetRoadData must run first, because it stores the trimmed endpoints and the road data
 * that SetHighlight reads. SetHighlight then grows a coloured line from the origin tile over one
 * second.
 */
using System.Collections;
using BB2.FogOfWar;
using UnityEngine;

public class StageRoad : MonoBehaviour
{
	public GameObject normalLine;

	public GameObject highlightLine;

	[SerializeField]
	private FogOfWarRevealer _fogOfWarRevealer;

	private Vector3 startPos;

	private Vector3 endPos;

	private RoadData roadData;

	public void SetHighlight(Color color, TileData originTile)
	{
		_fogOfWarRevealer.enabled = true;
		highlightLine.SetActive(true);

		LineRenderer lineRenderer = highlightLine.GetComponent<LineRenderer>();
		lineRenderer.SetColors(color, color);

		Vector3 start = startPos;
		Vector3 end = endPos;
		// The ends are swapped so the highlight grows away from originTile whenever that tile is
		// the road's end tile.
		if (roadData.StartTile != originTile)
		{
			start = endPos;
			end = startPos;
		}
		StartCoroutine(AnimateLine(1.0f, lineRenderer, start, end));
	}

	public void UnsetHighlight(bool enableRevealer)
	{
		// This can only keep the revealer on or turn it off; it stays on only if it was already on
		// and enableRevealer is true.
		_fogOfWarRevealer.enabled = enableRevealer && _fogOfWarRevealer.enabled;
		highlightLine.SetActive(false);
	}

	public void SetRoadData(RoadData roadData)
	{
		Vector2 startPos = StageField.KeyToPos(roadData.StartTile.Pos);
		Vector2 endPos = StageField.KeyToPos(roadData.EndTile.Pos);

		// Each end is pulled 0.8 units toward the other: a start of (0,0) and an end of (10,0)
		// become (0.8,0) and (9.2,0), both at z -2.
		Vector2 dirNormal = startPos - endPos;
		startPos = startPos - 0.8f * dirNormal.normalized;
		endPos = endPos + 0.8f * dirNormal.normalized;
		this.startPos = new Vector3(startPos.x, startPos.y, -2);
		this.endPos = new Vector3(endPos.x, endPos.y, -2);

		LineRenderer lineRenderer = normalLine.GetComponent<LineRenderer>();
		lineRenderer.SetPosition(0, this.startPos);
		lineRenderer.SetPosition(1, this.endPos);

		var revealerShape = _fogOfWarRevealer.RevealerShape as LineRendererRevealerShape;
		revealerShape.SetShapePositions(new Vector3[] { this.startPos, this.endPos });

		this.roadData = roadData;
	}

	public void SetUpVisibilityType(RevealedStatus revealType, bool turnOnRevealer = false)
	{
		_fogOfWarRevealer.RevealType = revealType;
		// The OR can switch the revealer on but never off.
		_fogOfWarRevealer.enabled |= turnOnRevealer;
	}

	private IEnumerator AnimateLine(float time, LineRenderer lineRenderer, Vector3 startPosition, Vector3 endPosition)
	{
		lineRenderer.SetPosition(0, startPosition);

		var revealerShape = _fogOfWarRevealer.RevealerShape as LineRendererRevealerShape;
		// In Visible mode the revealer shape keeps the full road set by SetRoadData; otherwise the
		// shape grows along with the line.
		if (_fogOfWarRevealer.RevealType != RevealedStatus.Visible)
		{
			revealerShape.SetPosition(0, startPosition);
		}

		float startTime = Time.time;
		float progress = 0.0f;
		do
		{
			// On the last frame progress goes past 1, but Vector3.Lerp clamps it, so the line ends
			// exactly at endPosition before the loop exits.
			progress = (Time.time - startTime) / time;
			Vector3 pos = Vector3.Lerp(startPosition, endPosition, progress);
			lineRenderer.SetPosition(1, pos);
			if (_fogOfWarRevealer.RevealType != RevealedStatus.Visible)
			{
				revealerShape.SetPosition(1, pos);
			}

			yield return 0;
		}
		while (progress < 1.0f);
	}
}
