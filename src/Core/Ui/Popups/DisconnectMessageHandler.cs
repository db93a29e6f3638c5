/*
 * Watches the Photon status stream for its whole lifetime and opens a ReconnectPopup when the
 * connection drops, either by a plain disconnect or by a server timeout. A flag allows at most one
 * such popup from this handler at a time. The flag is set when a popup opens and cleared by that
 * popup's close event, so repeated drop notices are ignored while a popup is showing.
 */
using System;
using Core.Logging;
using Core.Network;
using ExitGames.Client.Photon;
using UniRx;

namespace Core.Ui.Popups
{
    public class DisconnectMessageHandler : MessageBoxHandler, UniRx.IObserver<StatusCode>
    {
        private readonly PhotonService _photonService;
        /// <summary>
        /// True from opening a reconnect popup until that popup closes.
        /// </summary>
        private bool _isReconnecting;

        public DisconnectMessageHandler(PhotonService photonService, UiManager uiManager) : base(uiManager)
        {
            _photonService = photonService;
            _photonService.WhenStatusChanged().Subscribe(this);
        }

        public void OnCompleted() { }

        public void OnError(Exception error)
        {
            UniLogger.LogException(error);
        }

        /// <summary>
        /// Status codes other than the two disconnect cases fall through the switch and do nothing.
        /// </summary>
        public void OnNext(StatusCode value)
        {
            switch (value)
            {
                case StatusCode.Disconnect:
                {
                    if (_isReconnecting)
                        break;

                    _isReconnecting = true;
                    ReconnectPopup popup = UiManager.OpenPopup<ReconnectPopup>();
                    popup.OnPopupClosedEvent += () => _isReconnecting = false;
                    popup.Init($"You disconected");
                    break;
                }
                case StatusCode.DisconnectByServerTimeout:
                    if (_isReconnecting)
                        break;
                    _isReconnecting = true;
                    ReconnectPopup reconnectPopup = UiManager.OpenPopup<ReconnectPopup>();
                    reconnectPopup.OnPopupClosedEvent += () => _isReconnecting = false;
                    reconnectPopup.Init($"You disconected by server");
                    break;
            }
        }
    }
}
