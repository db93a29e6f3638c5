/*
 * Settings popup that shows the player's user id and build version, steps the total volume up or
 * down, toggles the sound-effect and music channels, and closes on the back button. All state
 * lives in the injected sound manager. Each click handler writes to the manager and then redraws
 * from it, so after a change the labels and volume bar show what the manager reports. Listeners
 * are added in Start and removed in OnDestroy.
 */
using System;
using Core.Player;
using Core.Sound;
using ExitGames.Client.Photon;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class OptionsPopup : UiPopupController
    {
        [SerializeField] private Button _backButton;
        [SerializeField] private TextMeshProUGUI _playerId;
        [SerializeField] private TextMeshProUGUI _soundStatusText;
        [SerializeField] private Button _soundButton;
        [SerializeField] private TextMeshProUGUI _musicStatusText;
        [SerializeField] private Button _musicButton;
        [SerializeField] private Button _increaseVolumeButton;
        [SerializeField] private Button _decreaseVolumeButton;
        [SerializeField] private Image _volumeValueImageMask;
        [SerializeField] private Color _disabledTextColor;
        [SerializeField] private Color _enabledTextColor;
        [SerializeField] private TextMeshProUGUI _buildVersionText;
        
        private PlayerDataContext _playerContext;
        private ISoundManager _soundManager;
        /// <summary>
        /// Step per volume click; from 0.4, two increases give 0.6 and a later decrease gives 0.5,
        /// as far as the sound manager accepts the value.
        /// </summary>
        private float VolumeValueDelta = 0.1f;

        /// <summary>
        /// Reads and writes go straight to the sound manager, so += and -= read its TotalVolume and
        /// write it back.
        /// </summary>
        private float Volume
        {
            get => _soundManager.TotalVolume;
            set => _soundManager.TotalVolume = value;
        }

        /// <summary>
        /// Zenject injection; Start reads both fields, so injection has to happen before Start
        /// runs.
        /// </summary>
        [Inject]
        private void Construct(PlayerDataContext playerContext, ISoundManager soundManager)
        {
            _playerContext = playerContext;
            _soundManager = soundManager;
        }

        protected override void Start()
        {
            base.Start();
            _playerId.text = $"User ID: {_playerContext.Account.UserId}";
            _buildVersionText.text =$"Version {Application.version}";
            _backButton.onClick.AddListener(OnBackButtonClicked);
            _increaseVolumeButton.onClick.AddListener(OnIncreaseVolumeClicked);
            _decreaseVolumeButton.onClick.AddListener(OnDecreaseVolumeClicked);
            _soundButton.onClick.AddListener(OnChangeSoundClicked);
            _musicButton.onClick.AddListener(OnChangeMusicClicked);
            
            // Draws the initial state once; after that only the click handlers redraw.
            UpdateChannelsUi();
            UpdateVolumeUi();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _backButton.onClick.RemoveListener(OnBackButtonClicked);
            _increaseVolumeButton.onClick.RemoveListener(OnIncreaseVolumeClicked);
            _decreaseVolumeButton.onClick.RemoveListener(OnDecreaseVolumeClicked);
            _soundButton.onClick.RemoveListener(OnChangeSoundClicked);
            _musicButton.onClick.RemoveListener(OnChangeMusicClicked);
        }

        private void OnIncreaseVolumeClicked()
        {
            Volume += VolumeValueDelta;
            UpdateVolumeUi();
        }

        private void OnDecreaseVolumeClicked()
        {
            Volume -= VolumeValueDelta;
            UpdateVolumeUi();
        }

        private void OnChangeMusicClicked()
        {
            // Flips the music channel based on its current state, then redraws the labels.
            bool enabled = _soundManager.GetChannelStatus(AudioChannel.Background);
            _soundManager.SetChannelStatus(AudioChannel.Background, !enabled);
            UpdateChannelsUi();
        }

        private void OnChangeSoundClicked()
        {
            // Both reads happen before either write, so both writes store the same value and the
            // SFX channel ends up flipped once.
            bool enabled = _soundManager.GetChannelStatus(AudioChannel.SFX);
            bool enabledVoice = _soundManager.GetChannelStatus(AudioChannel.SFX);
            _soundManager.SetChannelStatus(AudioChannel.SFX, !enabled);
            _soundManager.SetChannelStatus(AudioChannel.SFX, !enabledVoice);
            UpdateChannelsUi();
        }

        private void UpdateVolumeUi()
        {
            // The bar fills in proportion to the volume read back from the manager, so 0.7 fills
            // 70% of the mask; Image clamps fill amount to the 0 to 1 range.
            _volumeValueImageMask.fillAmount = _soundManager.TotalVolume;
        }

        private void UpdateChannelsUi()
        {
            // Each label shows On or Off and takes the enabled or disabled color to match its
            // channel.
            bool soundEnabled = _soundManager.GetChannelStatus(AudioChannel.SFX);
            bool backgroundEnabled = _soundManager.GetChannelStatus(AudioChannel.Background);
            
            _soundStatusText.text = soundEnabled ? "On" : "Off";
            _soundStatusText.color = soundEnabled ? _enabledTextColor : _disabledTextColor;
            
            _musicStatusText.text = backgroundEnabled ? "On" : "Off";
            _musicStatusText.color = backgroundEnabled ? _enabledTextColor : _disabledTextColor;
        }

        private void OnBackButtonClicked()
        {
            ClosePopup();
        }
    }
}
