// Stand-in for UniRx's MainThreadDispatcher (UniRx): StartCoroutine runs a routine on the engine loop from
// a hidden DontDestroyOnLoad object, made on first use and made again if it was destroyed.
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher _instance;

        public new static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_instance == null)
            {
                var gameObject = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.AddComponent<MainThreadDispatcher>();
            }
            return ((MonoBehaviour)_instance).StartCoroutine(routine);
        }
    }
}
