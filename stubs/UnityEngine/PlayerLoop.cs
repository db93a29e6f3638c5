// Stand-in for Unity's player loop (Unity engine), stand-in only: one call runs one frame. See stubs/README.md.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static float FrameStep = 1f / 30f;

        /// <summary>Every live root GameObject (all scenes and DontDestroyOnLoad), in creation order.</summary>
        public static IEnumerable<GameObject> RootObjects => Engine.RootObjects();

        /// <summary>Time, Start, the player's input (where Unity's EventSystem reads it), Update, coroutines,
        /// LateUpdate, WaitForEndOfFrame, deferred Destroy, scene load.</summary>
        public static void RunFrame(System.Action input = null)
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            Engine.RunStarts();
            input?.Invoke();
            Engine.RunMessage("Update");
            Coroutines.RunScheduled();
            Engine.RunMessage("LateUpdate");
            Coroutines.RunEndOfFrame();
            Engine.RunDestroyQueue();
            SceneManager.RunPendingLoads();
        }

        /// <summary>For tests: destroys every live object, clears coroutines and pending loads, sets Time back
        /// to 0 and the active scene to none; keeps registered scenes and Resources.SearchPaths.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Coroutines.Clear();
            SceneManager.Reset();
            Time.Reset();
            Resources.ClearCache();
            Input.Reset();
            Application.IsQuitting = false;
        }
    }

    public static class Time
    {
        private static double _time;
        public static float time => (float)_time;
        public static double timeAsDouble => _time;
        public static float deltaTime { get; private set; } = PlayerLoop.FrameStep;

        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            _time += step;
            deltaTime = step;
            frameCount++;
        }

        internal static void Reset()
        {
            _time = 0;
            frameCount = 0;
            deltaTime = PlayerLoop.FrameStep;
        }
    }
}
