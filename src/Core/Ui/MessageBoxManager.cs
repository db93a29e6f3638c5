/*
 * Creates message box handlers through Zenject when it is constructed and keeps one instance of
 * each, keyed by its type. Only DisconnectMessageHandler is registered.
 */
using System;
using System.Collections.Generic;
using Core.Ui.Popups;
using UniRx;
using Zenject;

namespace Core.Ui
{
    public sealed class MessageBoxManager
    {
        #region Properties
        private readonly DiContainer _diContainer;
        private readonly Dictionary<Type, MessageBoxHandler> _messageBoxHandlers = new Dictionary<Type, MessageBoxHandler>();
        #endregion
        
        #region Constructor
        private MessageBoxManager(DiContainer diContainer)
        {
            _diContainer = diContainer;
            BindMessageBoxHandlers();
        }
        #endregion
        
        #region Methods

        /// <summary>
        /// Binds the handler as transient and resolves one instance at once. Dictionary.Add would
        /// throw if this ran twice on one manager; only the constructor calls it.
        /// </summary>
        private void BindMessageBoxHandlers()
        {
            _diContainer.Bind<DisconnectMessageHandler>().ToSelf().AsTransient();
            _messageBoxHandlers.Add(typeof(DisconnectMessageHandler), _diContainer.Resolve<DisconnectMessageHandler>());
        }
        #endregion
    }
}
