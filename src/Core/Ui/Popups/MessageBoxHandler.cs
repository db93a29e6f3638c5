/*
 * Base for handlers that open popups, holding the UiManager given at construction.
 */
namespace Core.Ui.Popups
{
    public abstract class MessageBoxHandler
    {
        protected readonly UiManager UiManager;

        public MessageBoxHandler(UiManager uiManager)
        {
            UiManager = uiManager;
        }
    }
}
