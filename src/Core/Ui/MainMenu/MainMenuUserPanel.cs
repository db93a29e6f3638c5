/*
 * Shows the player's name, city, health and cash in the main menu. Name and city come from UniRx
 * observables whose subscriptions are disposed on destroy. Health and cash come from C# events
 * that are detached on destroy. Start also writes the current cash, health and name at once, so
 * the panel is filled before any change arrives.
 */
using System;
using System.Collections.Generic;
using Core.Inventory;
using Core.Player;
using Core.Ui.Common;
using GameCommonLibrary.MessagePackContent.World.Health;
using TMPro;
using UniRx;
using UnityEngine;
using Zenject;

namespace Core.Ui.MainMenu
{
    internal class MainMenuUserPanel : UiController
    {
        [SerializeField]
        private TextMeshProUGUI _userNameText;
        [SerializeField]
        private TextMeshProUGUI _userLocationText;
        [SerializeField]
        private TextMeshProUGUI _userHealthText;
        [SerializeField]
        private TextMeshProUGUI _userCashText;
        
        private IDisposable _playerNameDisposer;
        private IDisposable _locationNameDisposer;
        private LocationDataContext _locationContext;
        private PlayerDataContext _playerDataContext;
        private IInventory _inventory;

        [Inject]
        private void Construct(LocationDataContext locationContext, PlayerDataContext playerContext, IInventory inventory)
        {
            _locationContext = locationContext;
            _playerDataContext = playerContext;
            _inventory = inventory;
        }
        
        protected override void Start()
        {
            _playerNameDisposer = _playerDataContext.WhenPlayerNameChanged().Subscribe(OnUserNameChanged);
            _locationNameDisposer = _locationContext.OnPlayersLocationChanged().Subscribe(OnUserLocationNameChanged);
            _inventory.OnCashChanged += SetUserCashText;
            _playerDataContext.OnHealthChanged += SetUserHealthText;
            
            SetUserCashText(_inventory.Money);
            SetUserHealthText(_playerDataContext.CurrentHealth);
            
            _userNameText.text = _playerDataContext.PlayerName;
            // The city stays blank until the location stream reports one for this player's
            // session.
            _userLocationText.text = string.Empty;
        }

        protected override void OnDestroy()
        {
            // Null-conditional so that a destroy before Start has run does not throw on the unset
            // disposers.
            _playerNameDisposer?.Dispose();
            _locationNameDisposer?.Dispose();
            _inventory.OnCashChanged -= SetUserCashText;
            _playerDataContext.OnHealthChanged -= SetUserHealthText;
        }
        
        private void OnUserNameChanged(string userName)
        {
            _userNameText.text = userName;
        }

        private void OnUserLocationNameChanged(Dictionary<Guid?, string> playersLocation)
        {
            // The dictionary maps several sessions to cities; only the entry keyed by this
            // player's SessionGuid is used, and a dictionary without it leaves the old text in
            // place.
            if (playersLocation.TryGetValue(_playerDataContext.SessionGuid, out var cityName))
            {
                _userLocationText.text = cityName;
            }
        }

        private void SetUserHealthText(HealthInfo userHealth)
        {
            // Only the Health field of HealthInfo is shown, as a plain number.
            _userHealthText.text = userHealth.Health.ToString();
        }

        private void SetUserCashText(int currentCashValue)
        {
            _userCashText.text = currentCashValue.ToString();
        }
    }
}
