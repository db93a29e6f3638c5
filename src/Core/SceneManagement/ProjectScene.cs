/*
 * The three project scenes: Preloader at 0, followed by Menu and Game.
 */
namespace Core.SceneManagement
{
    public enum ProjectScene
    {
        Preloader = 0,
        Menu = 1,
        Game = 2
    }
}
