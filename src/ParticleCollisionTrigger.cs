/*
 * Raises onCollide, with no details, whenever Unity reports a particle collision on this object.
 */
using UnityEngine;
using BridaFen.MVP;

public class ParticleCollisionTrigger : MonoBehaviour
{
    public event System.Action onCollide;
    void OnParticleCollision(GameObject other)
    {
        if (this.onCollide != null)
        {
            this.onCollide();
        }
    }
}
