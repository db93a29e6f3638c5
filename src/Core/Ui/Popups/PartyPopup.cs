/*
 * Shows the party in a fixed list of member slots, leaving out the local player, and offers leave,
 * back and open-friends buttons. The party members stream is observed through a DictionaryObserver
 * whose event triggers a full redraw. The subscription made in Start is disposed in OnDestroy.
 * Each redraw rebuilds every slot's model from the current dictionary, so no slot keeps data from
 * an earlier update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Data;
using Core.Player;
using GameCommonLibrary.MessagePackContent.User.Party;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class PartyPopup : UiPopupController
    {
        [SerializeField] private RectTransform _partyMembersParent;
        [SerializeField] private Button _showFriendsPopup;
        [SerializeField] private Button _leaveParty;
        [SerializeField] private Button _backButton;
        /// <summary>
        /// Fixed slots set up in the scene; members beyond this count are not shown.
        /// </summary>
        [SerializeField] private List<PartyMemberItem> _partyMembersList;
        [SerializeField] private Sprite _defaultAvatarSprite;

        private PartyDataContext PartyContext => PlayerContext.PartyContext;
        private PlayerDataContext PlayerContext { get; set; }

        private IDisposable _partyMembersDisposable;

        [Inject]
        private void Construct(PlayerDataContext playerContext)
        {
            PlayerContext = playerContext;
        }

        protected override void Start()
        {
            DictionaryObserver<Guid, PartyMemberInfo> observer = new DictionaryObserver<Guid, PartyMemberInfo>();
            observer.OnDictionaryChanged += OnPartyMembersChanged;
            _partyMembersDisposable = PartyContext.PartyMembers.Subscribe(observer);
            
            _leaveParty.onClick.AddListener(OnLeavePartyClicked);
            _backButton.onClick.AddListener(ClosePopup);
            _showFriendsPopup.onClick.AddListener(OnShowFriendsPopup);
            
            // Draws once in Start as well as on every dictionary change.
            UpdateUi();
        }

        private void OnPartyMembersChanged(Dictionary<Guid, PartyMemberInfo> partyMembers)
        {
            UpdateUi();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _backButton.onClick.RemoveAllListeners();
            _showFriendsPopup.onClick.RemoveAllListeners();
            _partyMembersDisposable.Dispose();
        }

        private void UpdateUi()
        {
            // Disabling the component leaves the button visible but stops it reacting to clicks
            // when not in a party.
            _leaveParty.enabled = PartyContext.InParty;

            if (!PartyContext.InParty)
            {
                UpdateEmptyUi();
                return;
            }

            PartyMemberInfo[] filteredPartyMembers = GetFilteredPartyMembers();
            // Slots are filled in order from the filtered array and the rest are emptied; with
            // four slots and two other members, slots 0 and 1 show members and slots 2 and 3 show
            // the empty view.
            for (int i = 0; i < _partyMembersList.Count; i++)
            {
                PartyMemberItem memberItem = _partyMembersList[i];
                if (filteredPartyMembers.Length > i)
                {
                    PartyMemberInfo info = filteredPartyMembers[i];
                    // Every member gets the same default avatar sprite.
                    memberItem.SetModelAndUpdateUi(new PartyMemberItemModel(info, _defaultAvatarSprite));
                }
                else
                {
                    memberItem.SetModelAndUpdateUi(null);
                }
            }
        }

        private void UpdateEmptyUi()
        {
            foreach (PartyMemberItem memberItem in _partyMembersList)
            {
                memberItem.SetModelAndUpdateUi(null);
            }
        }


        private void OnShowFriendsPopup()
        {
            OpenPopup<FriendsPopup>();
        }

        private void OnLeavePartyClicked()
        {
            PartyContext.LeaveParty();
            // Redraws right away instead of waiting for the members stream to report the change.
            UpdateUi();
        }

        private PartyMemberInfo[] GetFilteredPartyMembers()
        {
            // Drops the local player by comparing each member's session id with the player's
            // session guid.
            return PartyContext.PartyMembers.Value.Values
                .Where(c => c.SessionId != PlayerContext.SessionGuid).ToArray();
        }
        
    }
}
