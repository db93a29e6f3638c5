/*
 * Base for windows. ShowWindow and HideWindow only call the OnShow and OnHide hooks that
 * subclasses implement.
 */
namespace Core.Ui
{
    public abstract class UiWindowController : Common.UiController
    {
        public void ShowWindow()
        {
            OnShow();
        }

        public void HideWindow()
        {
            OnHide();
        }

        protected abstract void OnShow();
        protected abstract void OnHide();
    }
}
