/*
 * Shows a disconnect message; the reconnect button listens for the next Photon status change and
 * starts connecting if needed. That first status is shown as text. If it is Connect, a coroutine
 * run on UniRx's MainThreadDispatcher leaves the world, logs out and reconnects if logged in,
 * waits for a live connection, and then queues the Preloader and Menu scenes.
 */
using System;
using System.Collections;
using Core.Data;
using Core.Network;
using Core.SceneManagement;
using ExitGames.Client.Photon;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using World;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class ReconnectPopup : UiPopupController
    {
        [SerializeField] private TextMeshProUGUI _errorMessageText;
        [SerializeField] private Button _reconnectButton;
        
        private PhotonService PhotonService { get; set; }
        private DataContext DataContext { get; set; }
        private WorldDataContext WorldContext => DataContext.WorldDataContext;
        private ISceneLoader SceneLoader { get; set; }

        private IDisposable _onTryReconnectDispose;

        [Inject]
        private void Construct(DataContext dataContext, PhotonService photon, ISceneLoader sceneLoader)
        {
            DataContext = dataContext;
            PhotonService = photon;
            SceneLoader = sceneLoader;
        }

        public void Init(string message)
        {
            _errorMessageText.text = message;
        }

        protected override void Start()
        {
            _reconnectButton.onClick.AddListener(OnReconnectButtonClicked);
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _reconnectButton.onClick.RemoveAllListeners();
            _onTryReconnectDispose?.Dispose();
        }
        
        private void OnReconnectButtonClicked()
        {
            Debug.Log("OnReconnectButtonClicked");
            // The button stays disabled until a status change arrives, which blocks repeated
            // connect attempts in the meantime.
            _reconnectButton.interactable = false;
            var observer = Observer.Create<StatusCode>(OnTryReconnect);
            _onTryReconnectDispose = PhotonService.WhenStatusChanged().Subscribe(observer);

            if (!PhotonService.IsConnected)
                PhotonService.Connect();
        }
        
        private void OnTryReconnect(StatusCode photonStatus)
        {
            // Only the first status after a click is handled; disposing here ends the
            // subscription, so later changes, such as those caused by the logout below, are not
            // handled here.
            _onTryReconnectDispose?.Dispose();
            _reconnectButton.interactable = true;
            _errorMessageText.text = photonStatus.ToString();

            // Any other status leaves the popup open with that status name shown and the button
            // enabled for another try.
            if (photonStatus == StatusCode.Connect)
                MainThreadDispatcher.StartCoroutine(ReconnectCoroutine());
        }

        private IEnumerator ReconnectCoroutine()
        {
            // Each wait polls once per frame until the state it waits on has changed.
            if (WorldContext.InWorld)
            {
                WorldContext.ExitFromWorld();
                while (WorldContext.InWorld)
                    yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(1);
            
            if (DataContext.PlayerDataContext.IsLogged)
            {
                DataContext.PlayerDataContext.Logout();
                while (PhotonService.IsConnected)
                    yield return new WaitForEndOfFrame();

                PhotonService.Connect();
            }

            while (!PhotonService.IsConnected)
                yield return new WaitForEndOfFrame();

            // Preloader is queued before Menu so they load in that order.
            SceneLoader.EnqueueLoadScene(ProjectScene.Preloader);
            SceneLoader.EnqueueLoadScene(ProjectScene.Menu);
        }
    }
}
