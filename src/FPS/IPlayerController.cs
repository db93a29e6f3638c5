/*
 * Internal Start and Update hooks, each of which is passed a PlayerController.
 */
namespace FPS
{
    internal interface IPlayerController
    {
        void Update(PlayerController controller);

        void Start(PlayerController controller);
    }
}
