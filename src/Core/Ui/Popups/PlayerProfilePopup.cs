/*
 * Shows another player's profile and lets the local player change friendship and party membership
 * with them. A caller opens the popup and calls SetAccountIdAndUpdate or SetSessionIdAndUpdate.
 * That sends a request through PhotonService behind a loading popup, and the reply stores
 * _playerInfo and redraws the name, rank, status and both buttons. Friend-status events and
 * party-member updates, subscribed in Start, also lead to a full redraw, so the buttons follow
 * changes made elsewhere. Each button is rebuilt from scratch: its listeners are cleared, then at
 * most one action is attached according to the current status.
 */
using System;
using System.Collections.Generic;
using Core.Data;
using Core.Logging;
using Core.Network;
using Core.Network.Messages;
using Core.Player;
using GameCommonLibrary.MessagePackContent.User.Friends;
using GameCommonLibrary.MessagePackContent.User.Party;
using GameCommonLibrary.MessagePackContent.User.Search;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public class PlayerProfilePopup : UiPopupController
    {
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private Image _avatarImage;
        [SerializeField] private TextMeshProUGUI _statusText;
        [SerializeField] private TextMeshProUGUI _ratingText;
        [SerializeField] private TextMeshProUGUI _addRemoveButtonText;
        [SerializeField] private TextButton _partyButton;
        [SerializeField] private TextButton _friendButton;
        [SerializeField] private Button _closeButton;

        /// <summary>
        /// Profile from the latest server reply; every redraw and every button action reads it.
        /// </summary>
        private PlayerInfo _playerInfo;
        /// <summary>
        /// Subscription to party-member changes made in Start and disposed in OnDestroy.
        /// </summary>
        private IDisposable _partyDispose;

        private PlayerDataContext PlayerContext { get; set; }
        private PhotonService PhotonService { get; set; }
        private PartyDataContext PartyContext => PlayerContext.PartyContext;

        /// <summary>
        /// True only when the account has an entry in the local friends dictionary and that entry's
        /// IsFriend flag is set; an entry whose IsFriend is false still shows as "Stranger".
        /// </summary>
        private bool IsFriend =>
            PlayerContext.Friends.ContainsKey(_playerInfo.AccountId) && PlayerContext.Friends[_playerInfo.AccountId].IsFriend;

        /// <summary>
        /// Zenject method injection; the injected services are read from Start onward.
        /// </summary>
        [Inject]
        private void Construct(PlayerDataContext playerContext, PhotonService photon)
        {
            PlayerContext = playerContext;
            PhotonService = photon;
        }

        /// <summary>
        /// Both subscriptions end in UpdateUi, and OnDestroy undoes both of them.
        /// </summary>
        protected override void Start()
        {
            PlayerContext.OnFriendStatusChangedEvent += OnFriendStatusChanged;
            _partyDispose = PartyContext.PartyMembers.Subscribe(OnPartyMembersUpdated);
            _closeButton.onClick.AddListener(OnCloseClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayerContext.OnFriendStatusChangedEvent -= OnFriendStatusChanged;
            _partyDispose.Dispose();
            _friendButton.onClick.RemoveAllListeners();
            _closeButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Clears the UI, opens a loading popup and sends GetPlayerInfoRequest. The callback fills
        /// the UI first and then closes the loading popup. RatingPopup uses this entry point
        /// because it only has account ids.
        /// </summary>
        public void SetAccountIdAndUpdate(Guid accountId)
        {
            SetEmptyUi();
            var loadingPopup = this.OpenPopup<LoadingDataPopup>();
            Action<PlayerInfo> onCompleteCallback = (playerInfo) =>
            {
                OnSearchUserComplete(playerInfo);
                loadingPopup.ClosePopup();
            };
            Debug.Log("User account " + accountId);
            PhotonService.SendReliableRequest(new GetPlayerInfoRequest(accountId, onCompleteCallback));
        }

        /// <summary>
        /// Same flow as SetAccountIdAndUpdate, but it looks the player up by session id with
        /// SearchUserRequest.
        /// </summary>
        public void SetSessionIdAndUpdate(Guid sessionId)
        {
            SetEmptyUi();
            var loadingPopup = this.OpenPopup<LoadingDataPopup>();
            Action<PlayerInfo> onCompleteCallback = (playerInfo) =>
            {
                OnSearchUserComplete(playerInfo);
                loadingPopup.ClosePopup();
            };
            Debug.Log("User session Id." + sessionId);
            PhotonService.SendReliableRequest(new SearchUserRequest(sessionId, onCompleteCallback));
        }

        private void OnSearchUserComplete(PlayerInfo playerInfo)
        {
            _playerInfo = playerInfo;
            UpdateUi();
        }

        /// <summary>
        /// Rebuilds every field from _playerInfo and the local friend and party state. It runs
        /// after each reply, each relevant friend change and each party update.
        /// </summary>
        private void UpdateUi()
        {
            _nameText.text = _playerInfo.Name;
            _ratingText.text = _playerInfo.Rank.ToString();
            _statusText.text = IsFriend ? "Friend" : "Stranger";
            UpdateFriendButton();
            UpdatePartyButton();
        }

        /// <summary>
        /// Friend events for other accounts are ignored, so only a change to the shown player
        /// causes a redraw.
        /// </summary>
        private void OnFriendStatusChanged(FriendInfo friendInfo)
        {
            if (_playerInfo.AccountId == friendInfo.AccountId)
            {
                UpdateUi();
            }
        }

        /// <summary>
        /// A player who is missing from the friends dictionary is treated as FriendStatus.None,
        /// which offers "Add friend".
        /// </summary>
        private void UpdateFriendButton()
        {
            if (PlayerContext.Friends.TryGetValue(_playerInfo.AccountId, out  var friendInfo))
            {
                SetFriendButtonState(friendInfo.Status);
                return;
            }
            SetFriendButtonState(FriendStatus.None);
        }

        /// <summary>
        /// Listeners are removed first so that repeated redraws never stack handlers.
        /// AwaitingApproval disables the button, Approval offers removal and None offers adding.
        /// Any other status shows its enum name, keeps the button interactable and attaches no
        /// action.
        /// </summary>
        private void SetFriendButtonState(FriendStatus status)
        {
            string text;
            bool interactable = true;
            Action action = null;
            _friendButton.onClick.RemoveAllListeners();
            switch (status)
            {
                case FriendStatus.AwaitingApproval:
                    text = "On approval";
                    interactable = false;
                    break;
                case FriendStatus.Approval:
                    text = "Remove friend";
                    action = RemoveFromFriends;
                    break;
                case FriendStatus.None:
                    text = "Add friend";
                    action = AddToFriends;
                    break;
                default:
                    text = status.ToString();
                    break;
            }

            if (action != null)
                _friendButton.onClick.AddListener(action.Invoke);
            _friendButton.interactable = interactable;
            _addRemoveButtonText.text = text;
        }

        /// <summary>
        /// The friend request needs a session id, so a profile without one only logs an error. The
        /// button switches to "On approval" at once, without waiting for a server answer.
        /// </summary>
        private void AddToFriends()
        {
            if (!_playerInfo.SessionId.HasValue)
            {
                UniLogger.LogError(UniLogCategory.UI, "Cant't add player to friends. SessionId is null.");
                return;
            }
            PlayerContext.AddFriend(_playerInfo.SessionId.Value);
            SetFriendButtonState(FriendStatus.AwaitingApproval);
        }

        /// <summary>
        /// Opens a confirmation popup first. Only a Yes answer (result true) removes the account,
        /// resets the button to "Add friend" and closes this popup; a No answer leaves everything
        /// as it was.
        /// </summary>
        private void RemoveFromFriends()
        {
            Action<bool> onCompleteAction = (result) =>
            {
                if (result)
                {
                    PlayerContext.RemoveFriend(_playerInfo.AccountId);
                    SetFriendButtonState(FriendStatus.None);
                    ClosePopup();
                }
            };
            var acceptMessagePopup = this.OpenPopup<AcceptMessagePopup>();
            acceptMessagePopup.Init("Friend removing", "Are you sure to remove this friend?", "Yes", "No", onCompleteAction);
        }

        /// <summary>
        /// The dictionary argument is ignored; any party change triggers the full redraw.
        /// </summary>
        private void OnPartyMembersUpdated(Dictionary<Guid, PartyMemberInfo> partyMembers)
        {
            UpdateUi();
        }

        /// <summary>
        /// Outside a party every profile gets "Add to party". Inside one, the shown player's status
        /// comes from the party-members dictionary.
        /// </summary>
        private void UpdatePartyButton()
        {
            if (!PartyContext.InParty)
            {
                SetPartyButtonState(PartyMemberStatus.None);
                return;
            }

            // A player who is not a member of the party is offered "Add to party"; without a session id
            // the button sends nothing (OnAddToPartyClicked).
            if (_playerInfo.SessionId.HasValue)
            {
                // PartyMembers is keyed by session id, not by account id.
                if (PartyContext.PartyMembers.Value.TryGetValue(_playerInfo.SessionId.Value, out var partyMember))
                {
                    SetPartyButtonState(partyMember.StatusInfo);
                    return;
                }
            }
            SetPartyButtonState(PartyMemberStatus.None);
        }

        /// <summary>
        /// Follows the same rebuild pattern as SetFriendButtonState. None offers adding, InParty
        /// offers removal, and Unconfirmed shows "Waiting..." with the button off. Any other status
        /// is logged and shown by its name. It toggles the component's enabled flag rather than
        /// interactable.
        /// </summary>
        private void SetPartyButtonState(PartyMemberStatus statusInfo)
        {
            string text;
            bool interactable = true;
            Action action = null;
            _partyButton.onClick.RemoveAllListeners();
            switch (statusInfo)
            {
                case PartyMemberStatus.None:
                    text = "Add to party";
                    action = OnAddToPartyClicked;
                    break;
                case PartyMemberStatus.InParty:
                    text = "Remove from party";
                    action = OnRemoveFromPartyClicked;
                    break;
                case PartyMemberStatus.Unconfirmed:
                    text = "Waiting...";
                    interactable = false;
                    break;
                default:
                    UniLogger.LogError(UniLogCategory.UI, "PartyProfile text not updated. PartyMemberStatus is not correct");
                    text = statusInfo.ToString();
                    break;
            }

            if (action != null)
                _partyButton.onClick.AddListener(action.Invoke);
            _partyButton.enabled = interactable;
            _partyButton.Text = text;
        }

        /// <summary>
        /// Disables the button first. With a session id it sends the invite and shows the
        /// Unconfirmed state; without one the button stays disabled until the next redraw.
        /// </summary>
        private void OnAddToPartyClicked()
        {
            _partyButton.enabled = false;
            if (_playerInfo.SessionId.HasValue)
            {
                PartyContext.AddToParty(_playerInfo.SessionId.Value);
                SetPartyButtonState(PartyMemberStatus.Unconfirmed);
            }
        }

        /// <summary>
        /// Disables the button and asks the party to drop the member. No new state is set here; the
        /// next party-members update redraws the button.
        /// </summary>
        private void OnRemoveFromPartyClicked()
        {
            _partyButton.enabled = false;
            if (_playerInfo.SessionId.HasValue)
            {
                PartyContext.RemoveMember(_playerInfo.SessionId.Value);
            }
        }

        private void SetEmptyUi()
        {
        }

        private void OnCloseClicked()
        {
            ClosePopup();
        }
    }
}
