/*
 * Drives the battlefield camera with HOTween tweens for three kinds of action: moving it, changing
 * its field of view, and shaking it. Awake registers the component as the static Instance and
 * records the camera's starting position and field of view. TriggerAction then routes each
 * ActionParams to a handler for its kind. Each kind keeps its own coroutine and tweener, so a new
 * request of one kind stops and kills the running one of that kind while the other kinds keep
 * going.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

namespace BattleCameraComponents
{
    public class BattleCameraDirector : MonoBehaviour
    {
        public enum ActionType
        {
            Movement,
            Zoom,
            Shake
        }

        [System.Serializable]
        public class ActionParams
        {
            public ActionType ActionType;
            public bool IsResetAction = false;
            public float ActionValue;
            public Vector3 Offset;
            public float Time;
            public EaseType EaseType;
        }

        [SerializeField] private Camera battleFieldCamera = null;

        private Vector3 battleFieldCameraInitialPosition;
        private float battleFieldCameraInitialFoV;

        private Tweener currentCameraMovementTweener = null;
        private Tweener currentCameraZoomTweener = null;
        private Tweener currentCameraShakeTweener = null;

        private Coroutine currentCameraMovementCoroutine = null;
        private Coroutine currentCameraZoomCoroutine = null;
        private Coroutine currentCameraShakeCoroutine = null;

        public static BattleCameraDirector Instance { get; private set; }

        private void Awake()
        {
            // The last director created wins: a second one takes over Instance and only logs the
            // replacement.
            if (Instance != null)
            {
                Log.Error(this, "Existing BattleCameraDirector instance was found. Replacing existing one with this instance ... ");
            }

            Instance = this;
            Initialize();
        }

        /// <summary>
        /// Movement and zoom targets are built from these captured values rather than from the
        /// camera's current state, so successive moves do not add up.
        /// </summary>
        private void Initialize()
        {
            battleFieldCameraInitialPosition = battleFieldCamera.transform.position;
            battleFieldCameraInitialFoV      = battleFieldCamera.fieldOfView;
        }

        public void TriggerAction(ActionParams parms)
        {
            switch (parms.ActionType)
            {
                case ActionType.Movement:
                    TriggerCameraMovement(parms);
                    break;
                case ActionType.Zoom:
                    TriggerCameraZoom(parms);
                    break;
                case ActionType.Shake:
                    TriggerCameraShake(parms);
                    break;
            }
        }

        private void TriggerCameraMovement(ActionParams parms)
        {
            if (currentCameraMovementCoroutine != null)
            {
                StopCoroutine(currentCameraMovementCoroutine);
                currentCameraMovementCoroutine = null;

                currentCameraMovementTweener.Kill();
            }

            // A reset writes a zero offset into the passed params, so the tween returns to the
            // initial position, and the caller's object keeps that zero.
            if (parms.IsResetAction)
                parms.Offset = Vector3.zero;

            currentCameraMovementCoroutine = StartCoroutine(BattleFieldCameraStartMovement(parms));
        }

        private void TriggerCameraZoom(ActionParams parms)
        {
            if (currentCameraZoomCoroutine != null)
            {
                StopCoroutine(currentCameraZoomCoroutine);
                currentCameraZoomCoroutine = null;

                currentCameraZoomTweener.Kill();
            }

            // This works the same way for zoom: with an ActionValue of 0, the target is the
            // initial field of view.
            if (parms.IsResetAction)
                parms.ActionValue = 0.0f;

            currentCameraZoomCoroutine = StartCoroutine(BattleFieldCameraStartZoom(parms));
        }

        /// <summary>
        /// Shake has no reset branch; a new shake simply replaces any shake that is running.
        /// </summary>
        public void TriggerCameraShake(ActionParams parms)
        {
            if (currentCameraShakeCoroutine != null)
            {
                StopCoroutine(currentCameraShakeCoroutine);
                currentCameraShakeCoroutine = null;

                currentCameraShakeTweener.Kill();
            }

            currentCameraShakeCoroutine = StartCoroutine(BattleFieldCameraStartShake(parms));
        }

        private IEnumerator BattleFieldCameraStartMovement(ActionParams parameters)
        {
            var parms = new TweenParms();
            // This is an absolute target: an initial position of (0, 10, -20) with an Offset of
            // (0, 0, 5) moves the camera to (0, 10, -15) over Time seconds.
            parms.Prop ("position", battleFieldCameraInitialPosition + parameters.Offset);
            parms.Ease (parameters.EaseType);

            currentCameraMovementTweener = HOTween.To
            (
                battleFieldCamera.transform
              , parameters.Time
              , parms
            );

            // Waiting on completion keeps this coroutine, and so its stored handle, alive for the
            // tween's lifetime.
            yield return StartCoroutine (currentCameraMovementTweener.WaitForCompletion());
        }

        private IEnumerator BattleFieldCameraStartZoom(ActionParams parameters)
        {
            var parms = new TweenParms();
            // ActionValue is added to the starting value: an initial 60 with an ActionValue of -15
            // tweens fieldOfView to 45.
            parms.Prop ("fieldOfView", battleFieldCameraInitialFoV + parameters.ActionValue);
            parms.Ease (parameters.EaseType);

            currentCameraZoomTweener = HOTween.To
            (
                battleFieldCamera
              , parameters.Time
              , parms
            );

            yield return StartCoroutine (currentCameraZoomTweener.WaitForCompletion());
        }

        private IEnumerator BattleFieldCameraStartShake(ActionParams parameters)
        {
            var parms = new TweenParms();
            // The offset is passed as relative, so it applies to localPosition from wherever the
            // camera currently is, unlike movement's absolute target.
            parms.Prop ("localPosition", parameters.Offset, true);
            parms.Ease (parameters.EaseType);

            // ActionValue and a fixed 0.12 are passed as the two trailing shake arguments.
            currentCameraShakeTweener = HOTween.Shake
            (
                battleFieldCamera.transform
              , parameters.Time
              , parms
              , parameters.ActionValue
              , 0.12f
            );

            yield return StartCoroutine (currentCameraShakeTweener.WaitForCompletion());
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            // Clearing Instance makes triggers that fire after destruction find no director and
            // skip their action.
            Instance = null;
        }
    }
}
