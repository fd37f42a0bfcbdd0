/*
 * Singleton component that runs coroutines for watchers on its own GameObject and keeps a
 * start-minus-stop count in _running, visible in the Inspector. Once OnDestroy clears the cached
 * GameObject reference, every start or stop call returns without effect.
 */
using System.Collections;
using UnityEngine;

namespace BridaFen.Vellenex.Watcher
{
    /// <summary>
    /// Watcherシステム用の代理用ヘルパ
    /// </summary>
    public class WatcherHelper : SingletonComponent<WatcherHelper>
    {
        [SerializeField]
        private int _running;

        private GameObject _gameObjectRef;


        /// /////////////////////////////////
        /// Monobehavior
        /// /////////////////////////////////
        private void Awake()
        {
            this._gameObjectRef = gameObject;
        }


        private void OnDestroy()
        {
            // Clearing the reference first turns later start and stop calls into no-ops; then all
            // running coroutines are halted.
            this._gameObjectRef = null;
            StopAllCoroutines();
        }


        /// /////////////////////////////////
        /// Basic
        /// /////////////////////////////////
        public Coroutine StartDiscreteUpdate(IEnumerator ienumerator)
        {
            if (ienumerator == null) { return null; }
            if (this._gameObjectRef == null) { return null; }

            this._running++;

            return StartCoroutine(ienumerator);
        }


        public void StopDiscreteUpdate(Coroutine coroutine)
        {
            if (coroutine == null) { return; }
            if (this._gameObjectRef == null) { return; }

            // The count drops on every stop call, whether or not the coroutine was still running.
            this._running--;

            StopCoroutine(coroutine);
        }


        public void StopDiscreteUpdate(IEnumerator ienumerator)
        {
            if (ienumerator == null) { return; }
            if (this._gameObjectRef == null) { return; }

            this._running--;
            StopCoroutine(ienumerator);
        }
    }
}
