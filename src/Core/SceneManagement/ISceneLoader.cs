/*
 * Queues scene loads by ProjectScene, exposes the current scene, and raises an event at the start
 * and end of each load.
 */
using System;

namespace Core.SceneManagement
{
    public interface ISceneLoader
    {
        event Action<ProjectScene> OnStartSceneLoading;

        event Action<ProjectScene> OnEndSceneLoading;

        ProjectScene Current { get; }

        void EnqueueLoadScene(ProjectScene scene);
    }
}
