/*
 * Declares a scene controller type that adds nothing to UiSceneController.
 */
namespace Core.Ui
{
	public class PreloaderUiSceneController : UiSceneController
	{
	}
}
