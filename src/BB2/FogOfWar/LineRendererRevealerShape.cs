/*
 * A revealer shape drawn by a LineRenderer, whose center is the midpoint of its two points; radius
 * changes are ignored. The points are kept in an array next to the renderer, so the center is
 * computed from that array rather than read back from the renderer.
 */
namespace BB2.FogOfWar
{
    using UnityEngine;

    public class LineRendererRevealerShape : RevealerShape
    {
        [SerializeField]
        private LineRenderer _lineRenderer;

        protected Vector3[] _positions;

        /// <summary>
        /// The first time it is read, this fills the base class's _revealerGameObject from the line
        /// renderer if the inspector left it empty.
        /// </summary>
        private GameObject cacheGameObject
        {
            get
            {
                if (_revealerGameObject == null)
                {
                    _revealerGameObject = _lineRenderer.gameObject;
                }
                return _revealerGameObject;
            }
        }

        public override Vector3 CenterPosition
        {
            get
            {
                // Any count other than exactly two points, including no points set yet, gives the
                // zero vector.
                if (_positions == null || _positions.Length != 2)
                {
                    return Vector3.zero;
                }

                // For example, points (0,0,0) and (4,2,0) give a center of (2,1,0).
                return Vector3.Lerp(_positions[0], _positions[1], 0.5f);
            }
        }

        public void SetShapePositions(params Vector3[] positions)
        {
            _positions = positions;
            for (var i = 0; i < _positions.Length; ++i)
            {
                _lineRenderer.SetPosition(i, _positions[i]);
            }
        }

        public void SetPosition(int positionIndex, Vector3 position)
        {
            // SetShapePositions must have run first with an array that reaches positionIndex;
            // otherwise _positions is null or the index is out of range.
            _positions[positionIndex] = position;
            _lineRenderer.SetPosition(positionIndex, position);
        }

        /// <summary>
        /// Does nothing, so the line's look does not follow the revealer radius.
        /// </summary>
        public override void SetShapeRadius(float radius)
        {
        }
    }
}
