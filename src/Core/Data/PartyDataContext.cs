/*
 * Keeps the client's view of its party and sends party requests through PhotonService. Two server
 * event handlers drive it: party-state updates replace the reactive member dictionary, and
 * per-member events open a popup whose yes or no answer is sent back as a vote or join request.
 * Each remaining public method sends one reliable request, optionally with a callback, and only
 * LeaveParty also changes local state. Initialization has nothing to load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Network.Messages;
using Core.Player;
using Core.Ui;
using Core.Ui.Popups;
using GameCommonLibrary.MessagePackContent.User.Party;
using UniRx;
using UnityEngine;

namespace Core.Data
{
    public sealed class PartyDataContext : DataContextBase
    {
        /// <summary>
        /// Keyed by session Guid; readers are notified when Value is replaced, not when the
        /// dictionary is changed in place.
        /// </summary>
        public readonly ReactiveProperty<Dictionary<Guid, PartyMemberInfo>> PartyMembers =
            new ReactiveProperty<Dictionary<Guid, PartyMemberInfo>>();

        public PartyDataContext(
            PhotonService photonService,
            PlayerDataContext playerContext,
            UiManager uiManager)
        {
            UiManager = uiManager;
            PhotonService = photonService;
            PlayerContext = playerContext;
            // Both handlers are registered at construction, so party events are handled even
            // before Load.
            PhotonService.RegisterEventHandler(new UpdatePartyStateHandler(OnPartyUpdated));
            PhotonService.RegisterEventHandler(new SendPartyMemberHandler(OnSendPartyEvent));
            // Starts as an empty dictionary so that InParty and IsPartyMember can read it before
            // any update arrives.
            PartyMembers.Value = new Dictionary<Guid, PartyMemberInfo>();
        }

        private PhotonService PhotonService { get; set; }
        private PlayerDataContext PlayerContext { get; set; }
        private UiManager UiManager { get; set; }

        /// <summary>
        /// True only when some entry other than the local session has a status other than None; a
        /// dictionary holding just the local player gives false.
        /// </summary>
        public bool InParty => PartyMembers.Value != null 
                               && PartyMembers.Value.Any(c => c.Key != PlayerContext.SessionGuid && !(c.Value.StatusInfo == PartyMemberStatus.None));
        
        private void OnSendPartyEvent(PartyMemberInfo memberInfo)
        {
            Debug.Log($"Send party event. Status: {memberInfo.Status} Name: {memberInfo.Name}");

            // Only AwaitingVote and AwaitingApproval open a popup; any other status is only
            // logged.
            switch (memberInfo.StatusInfo)
            {
                case PartyMemberStatus.AwaitingVote:
                    var votePopup = UiManager.OpenPopup<PartyVotePopup>();
                    var voteMessage = $"Vote for remove {memberInfo.Name} from party";
                    // The popup's bool answer is sent as the removal vote, with no callback.
                    votePopup.Init(voteMessage, state => { VoteRemove(state); });
                    break;

                case PartyMemberStatus.AwaitingApproval:
                    var invitePopup = UiManager.OpenPopup<PartyVotePopup>();
                    var inviteMessage = $"Player {memberInfo.Name} invite you to party";
                    // The answer is sent as approval or refusal to join the party.
                    invitePopup.Init(inviteMessage, state => { JoinToParty(state); });
                    break;
            }
        }

        private void OnPartyUpdated(PartyMemberInfoContainer partyInfo)
        {
            Debug.Log("Party Updated");
            foreach (var member in partyInfo.PartyMembers)
            {
                Debug.Log($"Name: {member.Name} status: {member.StatusInfo}");
            }

            // Members with status None are dropped, and the rest replace the dictionary as a new
            // instance, which notifies subscribers; a repeated SessionId makes ToDictionary throw.
            PartyMembers.Value = partyInfo.PartyMembers
                    .Where(c => c.StatusInfo != PartyMemberStatus.None)
                    .ToDictionary(info => info.SessionId, info => info);
        }

        public void AddToParty(Guid sessionId, Action<PartyRequestInfo> callback = null)
        {
            PhotonService.SendReliableRequest(new AddToPartyRequest(sessionId, callback));
        }

        public void RemoveMember(Guid sessionId, Action<PartyRequestInfo> callback = null)
        {
            PhotonService.SendReliableRequest(new RemoveFromPartyRequest(sessionId, callback));
        }
        
        public void LeaveParty()
        {
            PhotonService.SendReliableRequest(new RemoveFromPartyRequest(PlayerContext.SessionGuid));
            // Local members are cleared right after the request is sent, without waiting for the
            // server's reply.
            PartyMembers.Value = new Dictionary<Guid, PartyMemberInfo>();
        }

        public void VoteRemove(bool removePlayer, Action<PartyRequestInfo> callback = null)
        {
            PhotonService.SendReliableRequest(new PartyVoteRequest(removePlayer, callback));
        }

        public void JoinToParty(bool approveJoin, Action<PartyRequestInfo> callback = null)
        {
            PhotonService.SendReliableRequest(new JoinToPartyRequest(approveJoin, callback));
        }
        
        public bool IsPartyMember(Guid sessionId)
        {
            // True only for a known session whose status is InParty; a pending status such as
            // AwaitingApproval gives false.
            return PartyMembers.HasValue
                   && PartyMembers.Value.ContainsKey(sessionId)
                   && PartyMembers.Value[sessionId].StatusInfo == PartyMemberStatus.InParty;
        }

        protected override IEnumerator OnInitializeProcess()
        {
            // With nothing to load, the base coroutine marks the context initialized as soon as
            // this empty routine ends.
            yield break;
        }

        public void Clear()
        {
            // Clears the dictionary in place, so Value keeps the same dictionary and PartyMembers
            // subscribers get no notification, unlike with LeaveParty.
            PartyMembers.Value.Clear();
        }
    }
}
