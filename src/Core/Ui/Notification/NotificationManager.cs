/*
 * Shows notices by taking a NotificationMessage from a pool, which instantiates one from the
 * prefab under the canvas notification container when it needs a new one. Each shown message gets
 * its close event hooked once. On close, it is unhooked and returned to the pool. Initialize,
 * called by Zenject after construction, creates the friend status handler.
 */
using System;
using Core.Pool;
using Zenject;
using UnityEngine;


namespace Core.Ui.Notification
{
    public sealed class NotificationManager : INotificationManager, IInitializable
    {
        #region Properties
        private readonly UiCanvas _uiCanvas;
        private readonly UnityPool<NotificationMessage> _messagesPool;

        private NotificationMessage _messagePrefab;
        private readonly DiContainer _diContainer;
        #endregion

        #region Constructor
        /// <summary>
        /// The pool factory reads _messagePrefab and _uiCanvas, and both are set before the pool is
        /// created.
        /// </summary>
        private NotificationManager(UiManager uiManager, UiSettings uiSettings, DiContainer diContainer)
        {
            _uiCanvas = uiManager.UiCanvas;
            _messagePrefab = uiSettings.NotificationMessage;
            _diContainer = diContainer;
            _messagesPool = new UnityPool<NotificationMessage>(InstantiateMessage, 1);
        }
        #endregion
        
        #region Methods

        private void BindNotificationHandlers()
        {
            _diContainer.Bind<FriendStatusNotificationHandler>().AsSingle();
            // The resolved instance is not stored. Resolving it runs its constructor, which hooks
            // it to friend status events.
            _diContainer.Resolve<FriendStatusNotificationHandler>();
        }

        private NotificationMessage InstantiateMessage()
        {
             return UnityEngine.Object.Instantiate(_messagePrefab, _uiCanvas.NotificationContainer);
        }

        public void ShowNotification(string text, string title = "")
        {
            NotificationMessage notificationMessage = _messagesPool.Pop();
            notificationMessage.Show(text, title);
            notificationMessage.OnCloseMessage += OnMessageClosed;
        }

        /// <summary>
        /// Unhooking before Push means a reused message does not call this twice on its next close.
        /// </summary>
        private void OnMessageClosed(NotificationMessage message)
        {
            message.OnCloseMessage -= OnMessageClosed;
            _messagesPool.Push(message);
        }

        public void Initialize()
        {
            BindNotificationHandlers();
        }
        #endregion
    }
}
