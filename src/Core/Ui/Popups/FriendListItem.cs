/*
 * Displays one friend entry in a pooled list: the name, the online status with its colour, and the
 * friend's current location name when known. Clicks on the info and remove buttons are re-raised
 * as events carrying this item, so the owning list can act on that friend. The location text is
 * filled from a stream of session-to-location-name maps, matched by the friend's session id. The
 * subscription is disposed when the object is destroyed.
 */
using System;
using System.Collections.Generic;
using Core.Pool;
using Core.Player;
using GameCommonLibrary.MessagePackContent.User.Friends;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;

namespace Core.Ui.Popups
{
    public class FriendListItem : MonoBehaviour, IPoolable
    {
        public event Action<FriendListItem> OnItemClickedEvent;
        public event Action<FriendListItem> OnCancelClickedEvent;

        [SerializeField] private Image _avatarImage;
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private TextMeshProUGUI _locationText;
        [SerializeField] private TextMeshProUGUI _statusText;
        [SerializeField] private Button _showPlayerInfoButton;
        [SerializeField] private Button _removeButton;
        [SerializeField] private Color _onlineTextColor;
        [SerializeField] private Color _offlineTextColor;
        [Inject] public LocationDataContext _locationContext;
        

        public FriendInfo FriendInfo { get; private set; }

        private IDisposable _disposable;
        
        private void Start()
        {
            _removeButton.onClick.AddListener(OnCancelClicked);
            _showPlayerInfoButton.onClick.AddListener(OnShowPlayerInfoClicked);
            // Start runs once per object, so this subscription survives pooling and serves
            // whichever friend SetModel assigns later.
            _disposable = _locationContext.OnPlayersLocationChanged().Subscribe(OnPlayerLocationNameChanged);
        }

        private void OnDestroy()
        {
            OnCancelClickedEvent = null;
            _removeButton.onClick.RemoveAllListeners();
            _disposable?.Dispose();
        }

        private void OnShowPlayerInfoClicked()
        {
            OnItemClickedEvent?.Invoke(this);
        }

        private void OnCancelClicked()
        {
            OnCancelClickedEvent?.Invoke(this);
        }

        public void SetModel(FriendInfo model)
        {
            FriendInfo = model;
            UpdateUI();
        }

        private void UpdateUI()
        {
            _nameText.text = FriendInfo.FriendName;
            // Cleared on each new model so a reused item doesn't show the previous friend's
            // location. It stays empty until a later location update contains this friend's
            // session.
            _locationText.text = string.Empty;
            _statusText.text = FriendInfo.IsOnline ? "Online" : "Offline";
            _statusText.color = FriendInfo.IsOnline ? _onlineTextColor : _offlineTextColor;
        }

        private void OnPlayerLocationNameChanged(Dictionary<Guid?, string> locationNames)
        {
            // Friends without a session id, or whose session is absent from the map, keep their
            // current location text.
            if (FriendInfo.SessionId.HasValue && locationNames.ContainsKey((Guid) FriendInfo.SessionId))
            {
                _locationText.text = locationNames[(Guid)FriendInfo.SessionId];
            }
        }
        
        public void OnPoolPop() => gameObject.SetActive(true);

        public void OnPoolPush() => gameObject.SetActive(false);
    }
 }
