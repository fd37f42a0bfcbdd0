/*
 * Reports Unity's game time in seconds through UnityEngine.Time.time.
 */
using UnityEngine;

namespace BridaFen.TimeModule
{
    public class UnityTimeProvider : MonoBehaviour, ITimeProvider
    {
        public float Time { get { return UnityEngine.Time.time; } }
    }
}
