/*
 * A revealer shape whose center comes from a separate transform and whose size follows the radius
 * through a uniform scale of the revealer object.
 */
namespace BB2.FogOfWar
{
    using UnityEngine;

    public class QuadRevealerShape : RevealerShape
    {
        [SerializeField]
        private Transform _centerPosition;

        private Transform _revealerTransform;

        private Transform revealerTransform
        {
            get
            {
                // Cached on first use from _revealerGameObject, which must be assigned by then.
                if (_revealerTransform == null)
                {
                    _revealerTransform = _revealerGameObject.transform;
                }
                return _revealerTransform;
            }
        }

        public override Vector3 CenterPosition
        {
            get { return _centerPosition.position; }
            }

        public override void SetShapeRadius(float radius)
        {
            // For example, a _shapeSizeFactor of 1.5 and a radius of 4 give a scale of 6 on each
            // axis.
            revealerTransform.localScale = Vector3.one * _shapeSizeFactor * radius;
        }
    }
}
