/*
 * Base for popups. ClosePopup runs OnClose, which by default asks UiManager to close the popup,
 * and then raises OnPopupClosedEvent.
 */
using System;

namespace Core.Ui
{
    public abstract class UiPopupController : Common.UiController
    {
        public event Action OnPopupClosedEvent;
        
        public void ClosePopup()
        {
            OnClose();

            OnPopupClosedEvent?.Invoke();
        }

        public void OpenPopup()
        {
            OnOpen();
        }

        protected virtual void OnClose()
        {
            Manager.ClosePopup();
        }
        
        protected virtual void OnOpen()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Drops every subscriber so none is left attached to a destroyed popup.
            OnPopupClosedEvent = null;
        }
    }
}
