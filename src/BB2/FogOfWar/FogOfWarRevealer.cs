/*
 * Tracks a revealer inside a FogOfWar2D. Each frame it reads the center of its RevealerShape, and
 * when that center has moved it registers the revealed area with the fog under its instance ID. It
 * also sets the shape's reveal state from its own enabled flag and from whether the fog reports
 * its spot as visible. Awake turns on per-frame state updates only for persistent fog, replacing
 * the serialized value.
 */
namespace BB2.FogOfWar
{
    using UnityEngine;

    public class FogOfWarRevealer : MonoBehaviour
    {
        [SerializeField]
        protected bool _updateEveryFrame;

        public RevealedStatus RevealType = RevealedStatus.Visible;
        public RevealerShape RevealerShape;

        [SerializeField]
        protected float _radius;

        protected Vector3 _lastPosition;

        protected FogOfWar2D _fogOfWar;


        private void Awake()
        {
            _fogOfWar = FindObjectOfType<FogOfWar2D>();
            // This replaces any value set in the inspector, and it is false when no FogOfWar2D is
            // found.
            _updateEveryFrame = _fogOfWar != null && _fogOfWar.Type == FogOfWarType.Persistant;
        }

        /// <summary>
        /// Hides MonoBehaviour.enabled so that toggling the component also pushes the new reveal
        /// state to the shape at once, because Update no longer runs once the component is
        /// disabled.
        /// </summary>
        public new bool enabled
        {
            get
            {
                return base.enabled;
            }

            set
            {
                base.enabled = value;
                RevealerShape.SetActiveState(CurrentVisibilityType);
            }
        }

        private RevealedStatus CurrentVisibilityType
        {
            get
            {
                // Disabled gives Hidden, and enabled in a visible spot gives Visible; otherwise
                // RevealType is used. For example, with RevealType Revealed in a spot no Visible
                // entity covers, the result is Revealed.
                return enabled ? (IsVisible ? RevealedStatus.Visible : RevealType) : RevealedStatus.Hidden;
            }
        }

        public void UpdatePosition()
        {
            if (_fogOfWar != null)
            {
                // Registers the stored _lastPosition rather than the shape's live center, so a
                // call before the first Update uses the zero vector.
                _fogOfWar.UpdateRevealedPosition(this.GetInstanceID(), _lastPosition, _radius, RevealType);
            }
        }

        public bool IsVisible
        {
            get
            {
                // While disabled, Update no longer refreshes _lastPosition, so the shape's live
                // center is checked instead.
                var position = enabled ? _lastPosition : RevealerShape.CenterPosition;
                return _fogOfWar != null && _fogOfWar.IsVisible(position, _radius);
            }
        }

        public bool IsFogOfWarEnabled
        {
            get
            {
                return _fogOfWar != null && _fogOfWar.isActiveAndEnabled;
            }
        }

        private void Update()
        {
            // Setting base.enabled bypasses the overriding setter, so the shape's state is left
            // untouched when the component turns itself off.
            if (_fogOfWar == null)
            {
                base.enabled = false;
                return;
            }

            // The shape is resized every frame, whether or not it has moved.
            RevealerShape.SetShapeRadius(_radius);
            var currentPosition = RevealerShape.CenterPosition;
            if (currentPosition != _lastPosition)
            {
                _lastPosition = currentPosition;
                if (_updateEveryFrame)
                {
                    RevealerShape.SetActiveState(CurrentVisibilityType);
                }

                // The fog's tiles are rebuilt only when the center has moved.
                _fogOfWar.UpdateRevealedPosition(this.GetInstanceID(), currentPosition, _radius, RevealType);
            }
            else if (_updateEveryFrame)
            {
                // For a stationary revealer in persistent mode, the shape is set to Hidden and
                // then straight away to the computed state below, so the later call decides the
                // final state.
                RevealerShape.SetActiveState(RevealedStatus.Hidden);
            }

            RevealerShape.SetActiveState(CurrentVisibilityType);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            // The gizmo uses half of _radius, the same halving that
            // MapInstance.GetLocationFromPosition applies.
            Gizmos.DrawWireSphere(_lastPosition, _radius * 0.5f);
        }
    }
}
