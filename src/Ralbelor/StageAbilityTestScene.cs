/*
 * Offers three public methods, each starting a cooperative tile animation from one StageTile
 * toward another: A to B, B to C, then C back to A.
 */
using UnityEngine;

namespace Ralbelor
{
    public class StageAbilityTestScene : MonoBehaviour
    {
        public StageTile stageTileA; // Attacker
        public StageTile stageTileB; // Target
        public StageTile stageTileC; // Range 1

        public float time;                      // Time to complete the circle
        public float angle;                     // Degree of the circle

        public void PlayTileAnimation()
        {
            // Each call starts a separate coroutine, with no check for one already running.
            StartCoroutine(stageTileA.PlayCoopTileAnimation(1234, stageTileB));
        }

        public void PlayRangeTileAnimation1()
        {
            StartCoroutine (stageTileB.PlayCoopTileAnimation(1234, stageTileC));
        }

        public void PlayRangeTileAnimation2()
        {
            StartCoroutine(stageTileC.PlayCoopTileAnimation(1234, stageTileA)); 
        }
    }
}
