/*
 * Base for the visual that shows a revealer's state. SetActiveState records the status, then
 * either passes it as an integer parameter to an Animator on the revealer object or, when there is
 * no Animator, switches the object off for Hidden and on for any other status. Subclasses supply
 * the center position and decide how the radius changes the shape.
 */
namespace BB2.FogOfWar
{
    using UnityEngine;

    public abstract class RevealerShape : MonoBehaviour
    {
        private const string RevealParamName = "RevealType";

        [SerializeField]
        protected GameObject _revealerGameObject;

        [SerializeField]
        protected float _shapeSizeFactor = 1f;

        private Animator _revealerAnimator;
        private int _revealParamHash;

        public RevealedStatus CurrentRevealState { get; private set; }

        private Animator revealerAnimator
        {
            get
            {
                // A missing Animator compares equal to null, so when the object has none, the
                // lookup and the hash are repeated on every access.
                if (_revealerAnimator == null)
                {
                    _revealerAnimator = _revealerGameObject.GetComponent<Animator>();
                    _revealParamHash = Animator.StringToHash(RevealParamName);
                }
                return _revealerAnimator;
            }
        }

        public abstract Vector3 CenterPosition { get; }

        public virtual void SetActiveState(RevealedStatus revealType)
        {
            CurrentRevealState = revealType;
            if (revealerAnimator != null)
            {
                // The animator receives the enum's integer value, so the animator's RevealType
                // conditions must follow the RevealedStatus numbering.
                revealerAnimator.SetInteger(_revealParamHash, (int)CurrentRevealState);
            }
            else
            {
                _revealerGameObject.SetActive(CurrentRevealState != RevealedStatus.Hidden);
            }
        }

        public abstract void SetShapeRadius(float radius);
    }
}
