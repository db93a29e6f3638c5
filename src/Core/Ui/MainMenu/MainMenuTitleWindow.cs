/*
 * Provides the main title window, whose buttons open popups, quit the app, raise
 * OnPlayButtonClickedEvent or run the rewarded-ad flow. For ads, a click shows a video that is
 * already loaded, or requests one and shows it once it loads. When GoogleAdsManager reports a
 * completed video, a reward request goes to the server through PhotonService, and a message popup
 * reports whether the reward was granted. Showing the window slides the ads button in with a
 * tween, and hiding it snaps the button aside so the next show can slide it in again.
 */
using System;
using Core.Network;
using Core.Network.Messages;
using Core.Ui.Popups;
using Core.Utility;
using DG.Tweening;
using GoogleAds;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.MainMenu
{
    public class MainMenuTitleWindow : UiWindowController
    {
        /// <summary>
        /// MainMenuUiSceneController subscribes EnterGameworld to this event.
        /// </summary>
        public event Action OnPlayButtonClickedEvent;
        
        [SerializeField]
        private Button _playButton;
        [SerializeField]
        private Button _friendsButton;
        [SerializeField]
        private Button _storeButton;
        [SerializeField]
        private Button _optionsButton;
        [SerializeField]
        private Button _exitButton;
        [SerializeField]
        private Button _inventoryButton;
        [SerializeField]
        private Button _watchAdsButton;
        
        [Inject]
        private GoogleAdsManager _adsManager;
        [Inject]
        private PhotonService _photonService;

        protected override void Start()
        {
            _playButton.onClick.AddListener(OnPlayButtonClicked);
            _friendsButton.onClick.AddListener(OnFriendsButtonClicked);
            _storeButton.onClick.AddListener(OnStoreButtonClicked);
            _optionsButton.onClick.AddListener(OnOptionsButtonClicked);
            _exitButton.onClick.AddListener(OnExitButtonClicked);
            _inventoryButton.onClick.AddListener(OnInventoryClicked);
            _watchAdsButton.onClick.AddListener(OnWatchAdsClicked);
            
            // Subscribed for the window's whole life rather than only while it is shown, so a
            // video that completes while the window is hidden still sends the reward request.
            _adsManager.OnRewardVideoComplete += OnRewardVideoComplete;
        }

        protected override void OnDestroy()
        {
            _playButton.onClick.RemoveListener(OnPlayButtonClicked);
            _friendsButton.onClick.RemoveListener(OnFriendsButtonClicked);
            _storeButton.onClick.RemoveListener(OnStoreButtonClicked);
            _optionsButton.onClick.RemoveListener(OnOptionsButtonClicked);
            _exitButton.onClick.RemoveListener(OnExitButtonClicked);
            _inventoryButton.onClick.RemoveListener(OnInventoryClicked);
            _watchAdsButton.onClick.RemoveListener(OnWatchAdsClicked);
            
            _adsManager.OnRewardVideoComplete -= OnRewardVideoComplete;
            
            OnPlayButtonClickedEvent = null;
        }

        protected override void OnShow()
        {
            gameObject.SetActive(true);
            ShowAdsButton();
        }

        protected override void OnHide()
        {
            gameObject.SetActive(false);
            var rectTransform = (RectTransform)_watchAdsButton.transform;
            var pos = rectTransform.anchoredPosition;
            // Moves the button right by its own width with no tween; for example, a width of 200
            // puts it at x = 200, and ShowAdsButton later slides it back to x = 0.
            pos.x = rectTransform.rect.width;
            rectTransform.anchoredPosition = pos;
        }

        private void OnRewardVideoComplete(string rewardType, double rewardCount)
        {
            // This loading popup stays open until the response callback below closes it.
            var loadingPopup = OpenPopup<LoadingDataPopup>();
            // The thanks message appears only when the server grants the reward.
            Action<bool> responseCallback = (isGranted) =>
            {
                loadingPopup.ClosePopup();
                var infoMessagePopup = OpenPopup<InfoMessagePopup>();
                // One popup serves both outcomes; only the title and body text change with
                // isGranted.
                infoMessagePopup.Init(isGranted ? "Thanks!" : "Sorry", isGranted ? "The award will now be credited" : "The award was not granted", "OK");
            };

            GetAdRewardRequest request = new GetAdRewardRequest(responseCallback);
            _photonService.SendReliableRequest(request);
        }

        private void OnPlayButtonClicked()
        {
            OnPlayButtonClickedEvent?.Invoke();
        }
        
        private void OnWatchAdsClicked()
        {
            // With no video loaded, one is requested and a loading popup covers the wait; a loaded
            // video is shown at once.
            if (_adsManager.IsLoaded == false)
            {
                _adsManager.RequestRewardVideo();
                var loadingPopup = OpenPopup<LoadingDataPopup>();
                // Kept in a local so each click's lambda unsubscribes itself once the ad loads,
                // showing it only once.
                Action adLoadAction = null;
                adLoadAction = () =>
                {
                    loadingPopup.ClosePopup();
                    _adsManager.ShowAd();
                    _adsManager.OnRewardVideoLoaded -= adLoadAction;
                };
                // Every click while not loaded requests another video, opens another loading popup
                // and adds another handler; the first to run shows the ad.
                _adsManager.OnRewardVideoLoaded += adLoadAction;
            }
            else
            {
                _adsManager.ShowAd();
            }
        }

        private void OnStoreButtonClicked()
        {
            OpenPopup<StorePopup>();
        }

        private void OnFriendsButtonClicked()
        {
            OpenPopup<FriendsPopup>();
        }

        private void OnOptionsButtonClicked()
        {
            OpenPopup<OptionsPopup>();
        }

        private void OnExitButtonClicked()
        {
            ApplicationUtility.Quit();
        }

        private void OnInventoryClicked()
        {
            OpenPopup<InventoryPopup>();
        }

        private void ShowAdsButton()
        {
            var rectTransform = (RectTransform)_watchAdsButton.transform;
            // Tweens x to 0 over one second with OutBack easing, which overshoots a little before
            // settling; y is kept as it is.
            rectTransform.DOAnchorPos(new Vector2(0f, rectTransform.anchoredPosition.y), 1.0f).SetEase(Ease.OutBack);
        }
        
        private void HideAdsButton()
        {
            var rectTransform = (RectTransform)_watchAdsButton.transform;
            // The mirror of ShowAdsButton: it tweens x out to the button's own width with InBack
            // easing.
            rectTransform.DOAnchorPos(new Vector2(rectTransform.rect.width, rectTransform.anchoredPosition.y), 1.0f).SetEase(Ease.InBack);
        }
    }
}
