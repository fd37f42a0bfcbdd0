/*
 * Each frame, shows or hides a container object depending on whether the scene's FogOfWar2D
 * reports the revealer transform's position as visible within Radius. If no fog exists, the
 * component disables itself.
 */
namespace BB2.FogOfWar
{
    using UnityEngine;

    public class FogOfWarVisibilityChecker : MonoBehaviour
    {
        [SerializeField]
        private GameObject _container;

        [SerializeField]
        private Transform _revealerTransform;

        [SerializeField]
        public float Radius;

        private FogOfWar2D _fogOfWar;

        public bool IsVisible
        {
            get
            {
                return _fogOfWar != null && _fogOfWar.IsVisible(_revealerTransform.position, Radius);
            }
        }

        private void Awake()
        {
            _fogOfWar = FindObjectOfType<FogOfWar2D>();
        }

        private void Update()
        {
            if (_fogOfWar == null)
            {
                // Once the component is disabled Update stops, so the container keeps whatever
                // active state it last had.
                enabled = false;
                return;
            }

            SetContainerState(IsVisible);
        }

        public void SetContainerState(bool state)
        {
            _container.SetActive(state);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;

            var position = _revealerTransform.position;

            // Draws half of Radius, matching the halved radius used for tile lookups.
            Gizmos.DrawWireSphere(position, Radius * 0.5f);
        }
    }
}
