/*
 * Lists the player's friends under three toggle tabs, each showing the entries of one
 * FriendStatus. Row clicks lead to a profile view or to yes/no popups that call PlayerContext.
 * UpdateFriendsList rebuilds the rows from PlayerContext.Friends whenever the tab changes or the
 * friend status event fires. It reuses pooled rows, then asks the Photon service for the location
 * names of the shown friends' sessions. Start creates the pool and row list and attaches every
 * handler, so nothing here works before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Logging;
using Core.Network;
using Core.Network.Messages;
using Core.Pool;
using Core.Player;
using GameCommonLibrary.MessagePackContent.User.Friends;
using GameCommonLibrary.MessagePackContent.User.UserLocationName;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Object = UnityEngine.Object;

namespace Core.Ui.Popups
{
    public class FriendsPopup : UiPopupController
    {
        [SerializeField] private RectTransform _friendItemsContainer;
        [SerializeField] private FriendListItem _friendItemPrefab;
        [SerializeField] private Toggle _friendsTab;
        [SerializeField] private Toggle _waitingApproveTab;
        [SerializeField] private Toggle _requestsTab;
        [SerializeField] private Button _backButton;
        
        [Zenject.Inject] private PlayerDataContext PlayerContext { get; set; }
        /// <summary>
        /// Starts on Approval, the status the friends tab selects, so the first build in Start
        /// shows friends. The tab handlers overwrite it, and both row click handlers branch on it.
        /// </summary>
        private FriendStatus _currentFilter = FriendStatus.Approval;
        /// <summary>
        /// Rows currently shown, in display order; after UpdateFriendsList, row i holds
        /// filteredFriends[i].
        /// </summary>
        private List<FriendListItem> _friendItemsList;
        /// <summary>
        /// Removed rows are pushed here and added rows are popped from it, so UpdateFriendsList
        /// never instantiates rows itself.
        /// </summary>
        private UnityPool<FriendListItem> _friendItemsPool;
        [Zenject.Inject] private Zenject.DiContainer DiContainer { get; set; }
        [Zenject.Inject] private PhotonService _photonService;
        [Zenject.Inject] private LocationDataContext _locationContext;
        /// <summary>
        /// Holds the location-change subscription made in Start until OnDestroy disposes it.
        /// </summary>
        private IDisposable _disposable;
        
        protected override void Start()
        {
            // Pool creates items through InstantiateFriendItem, which wires injection and events
            // once per instance.
            _friendItemsPool = new UnityPool<FriendListItem>(InstantiateFriendItem, 3);
            _friendItemsList = new List<FriendListItem>();
            
            _backButton.onClick.AddListener(OnBackButtonClicked);
            _friendsTab.onValueChanged.AddListener(OnFriendsTabClicked);
            _waitingApproveTab.onValueChanged.AddListener(OnSentRequestsTabClicked);
            _requestsTab.onValueChanged.AddListener(OnRequestsTabClicked);
            // Any friend status change rebuilds the list under the current filter, whichever tab
            // the changed friend belongs to.
            PlayerContext.OnFriendStatusChangedEvent += OnFriendStatusChanged;
            _disposable = _locationContext.OnPlayersLocationChanged().Subscribe(OnPlayersLocationChanged);
            UpdateFriendsList();
        }

        private void OnLocationUpdated(Dictionary<Guid?, string> locationNames)
        {
        }


        private void OnFriendStatusChanged(FriendInfo friendInfo)
        {
            UpdateFriendsList();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _backButton.onClick.RemoveListener(OnBackButtonClicked);
            // Detaches from PlayerContext so a destroyed popup stops rebuilding on friend changes;
            // disposing the subscription ends location updates the same way.
            PlayerContext.OnFriendStatusChangedEvent -= OnFriendStatusChanged;
            _disposable.Dispose();
        }

        /// <summary>
        /// Reuses existing rows by index, pops extra ones from the pool and returns surplus rows to
        /// the pool.
        /// </summary>
        private void UpdateFriendsList()
        {
            var filteredFriends = GetFilteredFriends(_currentFilter);
            try
            {
                // The loop runs to the larger of both counts so both growing and shrinking the
                // list are handled.
                for (int i = 0; i < _friendItemsList.Count || i < filteredFriends.Length; i++)
                {
                    // Surplus rows: with 5 rows and 3 friends, i = 3 removes row 3 (4 left), steps
                    // back, then removes the next one (3 left). The loop then ends, since i = 3 is
                    // below neither count.
                    if (i >= filteredFriends.Length)
                    {
                        var itemToDelete = _friendItemsList[i];
                        _friendItemsList.Remove(itemToDelete);
                        _friendItemsPool.Push(itemToDelete);
                        // Removing shrinks _friendItemsList, so the index steps back to look at
                        // the same position again.
                        i--;
                        continue;
                    }

                    FriendListItem friendItem;
                    // Growing: with 1 row and 3 friends, i = 1 and i = 2 pop rows and append them,
                    // keeping the list index aligned with the friend index.
                    if (i >= _friendItemsList.Count)
                    {
                        friendItem = _friendItemsPool.Pop();
                        _friendItemsList.Add(friendItem);
                    }
                    else
                    {
                        friendItem = _friendItemsList[i];
                    }

                    // Reused rows are rebound too, since their position may now map to a different
                    // friend.
                    friendItem.SetModel(filteredFriends[i]);
                }
                // The rows' location texts follow the names this asks for.
                GetFriendLocations();
            }
            catch (Exception e)
            {
                // Exceptions are logged, not rethrown, so a failure mid-loop can leave rows partly
                // updated and skips the location request.
                UniLogger.LogException(e);
            }
        }

        /// <summary>
        /// Collects the session id of every shown row in display order, nulls included, and sends
        /// them in one reliable request. Because it runs after the loop, rows just pushed to the
        /// pool are left out.
        /// </summary>
        private void GetFriendLocations()
        {
            var sessionIdsList = new List<Guid?>();
            foreach (var friendListItem in _friendItemsList)
            {
                sessionIdsList.Add(friendListItem.FriendInfo.SessionId);
            }

            _photonService.SendReliableRequest(new GetLocationNameRequest(new UserSessionIdContainer(sessionIdsList.ToArray()), null));
        }

        /// <summary>
        /// Order follows the Friends dictionary enumeration, so rows may reorder between updates.
        /// </summary>
        private FriendInfo[] GetFilteredFriends(FriendStatus filter) =>
            (from valuePair in PlayerContext.Friends
                where valuePair.Value.Status == filter
                select valuePair.Value).ToArray();
        
        private void OnItemCancelClicked(FriendListItem item)
        {
            // Only friends and incoming requests offer removal; the sent-requests tab does nothing
            // here. The account is read now: the row may be reused for another friend before the
            // answer.
            var accountId = item.FriendInfo.AccountId;
            switch (_currentFilter)
            {
                // Approval is the friends tab's status, so this removes an existing friend, and
                // RemoveFriend runs only if the popup answer is yes.
                case FriendStatus.Approval:
                    System.Action<bool> removeCallback = result =>
                    {
                        if (result)
                        {
                            PlayerContext.RemoveFriend(accountId);
                        }
                    };
                
                    var removePopup = OpenPopup<AcceptMessagePopup>();
                    removePopup.Init("Friend removing", "Are you sure to remove this friend?", "Yes", "No", removeCallback);
                    break;
                // Unconfirmed is the requests tab's status; a yes answer revokes that player's
                // request.
                case FriendStatus.Unconfirmed:
                    System.Action<bool> revokeCallback = result =>
                    {
                        if (result)
                        {
                            PlayerContext.RevokeFriend(accountId);
                        }
                    };
                
                    var revokePopup = OpenPopup<AcceptMessagePopup>();
                    revokePopup.Init("Decline invite", "Remove invitation from this player?", "Yes", "No", revokeCallback);
                    break;
            }
        }

        private void OnBackButtonClicked()
        {
            ClosePopup();
        }

        /// <summary>
        /// Factory given to the pool in Start; each row it makes is parented under the container.
        /// </summary>
        private FriendListItem InstantiateFriendItem()
        {
            var newItem = Object.Instantiate(_friendItemPrefab, _friendItemsContainer);
            // Injection must precede Start, because FriendListItem subscribes through its injected
            // context there.
            DiContainer.InjectGameObject(newItem.gameObject);
            // Handlers are attached once per instance and stay on through pool reuse.
            newItem.OnCancelClickedEvent += OnItemCancelClicked;
            newItem.OnItemClickedEvent += OnFriendItemClicked;
            return newItem;
        }

        /// <summary>
        /// On the sent-requests tab clicks do nothing.
        /// </summary>
        private void OnFriendItemClicked(FriendListItem item)
        {
            // Captured before the popup opens, so the approve callback acts on the friend that was
            // clicked even if the row is rebound before the answer.
            var accountId = item.FriendInfo.AccountId;
            switch (_currentFilter)
            {
                case FriendStatus.Approval:
                    // On the friends tab, the profile opens at once, with no confirmation.
                    var playerProfilePopup = OpenPopup<PlayerProfilePopup>();
                    playerProfilePopup.SetAccountIdAndUpdate(item.FriendInfo.AccountId);
                    break;
                case FriendStatus.Unconfirmed:
                    System.Action<bool> approveCallback = result =>
                    {
                        if (result)
                        {
                            PlayerContext.ApproveFriend(accountId);
                        }
                    };
                    var approvePopup = OpenPopup<AcceptMessagePopup>();
                    approvePopup.Init("Friend invitation", "Add this player to friends?", "Yes", "No", approveCallback);
                    break;
            }
        }

        /// <summary>
        /// Toggles also fire with false for the tab being switched off; only the newly selected tab
        /// rebuilds the list.
        /// </summary>
        private void OnFriendsTabClicked(bool isOn)
        {
            if (!isOn)
            {
                return;
            }
            
            // Each tab sets its own status and rebuilds; that same filter decides which action a
            // row click takes.
            _currentFilter = FriendStatus.Approval;
            UpdateFriendsList();
        }

        private void OnRequestsTabClicked(bool isOn)
        {
            if (!isOn)
            {
                return;
            }
            
            _currentFilter = FriendStatus.Unconfirmed;
            UpdateFriendsList();
        }

        private void OnSentRequestsTabClicked(bool isOn)
        {
            if (!isOn)
            {
                return;
            }
            
            _currentFilter = FriendStatus.AwaitingApproval;
            UpdateFriendsList();
        }
        
        private void OnPlayersLocationChanged(Dictionary<Guid?, string> playersLocations)
        {
        }
    }
}
