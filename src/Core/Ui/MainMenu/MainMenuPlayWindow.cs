/*
 * Provides the in-world menu window, where each button opens a popup through OpenPopup, starts FPS
 * mode, or raises OnBackButtonClickedEvent. The scene controller handles that event by leaving the
 * game world. Start wires the button handlers, and showing or hiding the window only toggles its
 * GameObject.
 */
using System;
using Core.Network;
using Core.Network.Messages;
using Core.Ui.Popups;
using FPS;
using GoogleAds;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.MainMenu
{
    public class MainMenuPlayWindow : UiWindowController
    {
        /// <summary>
        /// Raised by the back button; MainMenuUiSceneController subscribes ExitGameworld to it.
        /// </summary>
        public event Action OnBackButtonClickedEvent;
        
        [SerializeField]
        private Button _scanButton;
        [SerializeField]
        private Button _socialButton;
        [SerializeField]
        private Button _storeButton;
        [SerializeField]
        private Button _ratingButton;
        [SerializeField]
        private Button _backButton;
        [SerializeField]
        private Button _partyButton;
        [SerializeField]
        private Button _rescuredPeople;
        [SerializeField]
        private Button _inventoryButton;
        
        [Inject]
        private FpsManager _fpsManager;

        protected override void Start()
        {
            _scanButton.onClick.AddListener(OnScanClicked);
            _storeButton.onClick.AddListener(OnStoreClicked);
            _socialButton.onClick.AddListener(OnSocialClicked);
            _ratingButton.onClick.AddListener(OnRatingClicked);
            _backButton.onClick.AddListener(OnBackClicked);
            _inventoryButton.onClick.AddListener(OnInventoryClicked);
            _partyButton.onClick.AddListener(OnPartyClicked);
            _rescuredPeople.onClick.AddListener(OnRescuredPeopleClicked);
        }

        protected override void OnDestroy()
        {
            _scanButton.onClick.RemoveAllListeners();
            _storeButton.onClick.RemoveAllListeners();
            _socialButton.onClick.RemoveAllListeners();
            _ratingButton.onClick.RemoveAllListeners();
            _backButton.onClick.RemoveAllListeners();
            _inventoryButton.onClick.RemoveAllListeners();
            _partyButton.onClick.RemoveAllListeners();
            
            // Setting the event to null drops every subscriber, so none of them keeps a reference
            // to this window after it is destroyed.
            OnBackButtonClickedEvent = null;
        }

        protected override void OnShow()
        {
            // Visibility is only the GameObject's active flag, with no tween, unlike the title
            // window's ads button.
            gameObject.SetActive(true);
        }

        protected override void OnHide()
        {
            gameObject.SetActive(false);
        }

        private void OnStoreClicked()
        {
            OpenPopup<StorePopup>();
        }
        
        private void OnSocialClicked()
        {
            OpenPopup<FriendsPopup>();
        }

        private void OnRatingClicked()
        {
            OpenPopup<RatingPopup>();
        }

        private void OnScanClicked()
        {
            // Unlike the other buttons, scan opens no popup and hands control to FpsManager
            // instead.
            _fpsManager.StartFpsMode();
        }

        private void OnBackClicked()
        {
            // The null-conditional invoke does nothing when no one has subscribed.
            OnBackButtonClickedEvent?.Invoke();
        }

        private void OnInventoryClicked()
        {
            OpenPopup<InventoryPopup>();
        }

        private void OnPartyClicked()
        {
            OpenPopup<PartyPopup>();
        }

        private void OnRescuredPeopleClicked()
        {
            OpenPopup<RescuedPeoplePopup>();
        }
    }
}
