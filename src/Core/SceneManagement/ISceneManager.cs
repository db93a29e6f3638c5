/*
 * Takes a SceneController and sets it as the current one.
 */
namespace Core.SceneManagement
{
    public interface ISceneManager
    {
        void SetCurrentSceneController(SceneController sceneController);
    }
}
