/*
 * Holds the client-side player state (account, name, session id, friends, rescue counts and
 * health) and keeps it in step with the server through a PhotonService. The constructor registers
 * one handler per server event. Each handler stores the matching value or forwards items into the
 * injected inventory, then raises a C# event or pushes to a UniRx subject. Most public methods
 * only build and send a reliable request. Local state changes inside the handlers, the public
 * OnUpdateUserName, and Logout, which clears the session at once. Login is driven by
 * OnInitializeProcess, which waits until an account update sets a non-empty session id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Data;
using Core.Inventory;
using Core.SceneManagement;
using Core.Ui;
using GameCommonLibrary.MessagePackContent;
using GameCommonLibrary.MessagePackContent.DbEntityModels.Code;
using GameCommonLibrary.MessagePackContent.Inventory;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.User.Account;
using GameCommonLibrary.MessagePackContent.User.Character;
using GameCommonLibrary.MessagePackContent.User.Friends;
using GameCommonLibrary.MessagePackContent.User.Recover;
using GameCommonLibrary.MessagePackContent.World.Health;
using Core.Logging;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Network.Messages;
using UniRx;
using UnityEngine;

namespace Core.Player
{
    public sealed class PlayerDataContext : DataContextBase
    {
        /// <summary>
        /// PlayerPrefs key under which GetMyIdentifier stores the login identifier, so later
        /// launches send the same one.
        /// </summary>
        private const string PlayerAuthId = "PlayerAuthId";

        /// <summary>
        /// Backing subjects for WhenPlayerNameChanged and WhenSessionIdChanged; the property
        /// setters push every assignment, even when the value is unchanged.
        /// </summary>
        private readonly Subject<string> _playerNameSubject = new Subject<string>();
        private readonly Subject<Guid> _sessionIdSubject = new Subject<Guid>();

        private readonly PhotonService _photonService;
        private string _playerName;
        /// <summary>
        /// Guid.Empty here means "not logged in"; IsLogged is derived from it.
        /// </summary>
        private Guid _sessionGuid;
        private readonly IInventory _inventory;
        /// <summary>
        /// Created in the constructor from the same service and this context; cleared on logout.
        /// </summary>
        private readonly PartyDataContext _partyContext;
        
        public AccountInfo Account { get; private set; }
        
        public RescuedPeopleInfo RescuedPeople { get; private set; } // информация по скольки людям пользователь ранее делал реанимацию
        public HealthInfo CurrentHealth;
        
        /// <summary>
        /// Keyed by friend account id; filled from the account snapshot and kept current by
        /// OnFriendStatusChanged.
        /// </summary>
        public Dictionary<Guid, FriendInfo> Friends { get; private set; }

        public string PlayerName
        {
            get { return _playerName; }
            private set
            {
                _playerName = value;
                _playerNameSubject.OnNext(_playerName);
            }
        }

        /// <summary>
        /// Becomes true once OnAccountInfoUpdate sets a non-empty UserId as the session id; Logout
        /// sets it back to false.
        /// </summary>
        public bool IsLogged => Guid.Empty.Equals(SessionGuid) == false;

        /// <summary>
        /// Short-circuits on an empty name, so Account is read only after a name is set; a named
        /// player whose CharacterType is None still counts as a first launch.
        /// </summary>
        public bool IsFirstLaunch => 
            string.IsNullOrEmpty(PlayerName) || Account.CharacterType == CharacterType.None;

        public Guid SessionGuid
        {
            get { return _sessionGuid; }
            private set
            {
                _sessionGuid = value;
                _sessionIdSubject.OnNext(_sessionGuid);
            }
        }
        
        public PartyDataContext PartyContext => _partyContext;

        public event Action LoggedOut;

        public event Action<Guid> LoggedIn;

        public event Action<FriendInfo> OnFriendStatusChangedEvent;

        /// <summary>
        /// All server handlers are wired here, so they are in place before Login sends its first
        /// request.
        /// </summary>
        public PlayerDataContext(PhotonService photonService, IInventory inventory, UiManager uiManager) : base()
        {
            _photonService = photonService;
            _photonService.RegisterEventHandler(new InventoryUpdateEventHandler(OnUpdateInventory));
            _photonService.RegisterEventHandler(new FriendStatusEventHandler(OnFriendStatusChanged));
            _photonService.RegisterEventHandler(new RecoveryPersonHandler(OnRecoveryPerson));
            _photonService.RegisterEventHandler(new RescuedPeopleHandler(OnRescuedPeopleUpdate));
            _photonService.RegisterEventHandler(new DropLootItemHandler(OnDropLootItem));
            _photonService.RegisterEventHandler(new UserHealthHandler(OnUpdateUserHealth));
            _photonService.RegisterEventHandler(new AccountInfoHandler(OnAccountInfoUpdate));
            _photonService.RegisterEventHandler(new UserCharacterHandler(OnCharacterUpdate));
            _photonService.RegisterEventHandler(new UserNameUpdateHandler(OnUpdateUserName));
            _photonService.RegisterEventHandler(new UpdatePetHealthHandler(OnUpdatePetHealth));

            _inventory = inventory;
            // The party context receives this instance and the same service; OnLogoutSuccessful
            // clears it.
            _partyContext = new PartyDataContext(_photonService, this, uiManager);
            Friends = new Dictionary<Guid, FriendInfo>();
        }

        #region Login & Registration

        /// <summary>
        /// Sends the login request, then yields one frame at a time until IsLogged turns true,
        /// which happens only in OnAccountInfoUpdate; without that update the loop keeps waiting.
        /// If a session already exists, Login returns false and an error is logged instead.
        /// </summary>
        protected override IEnumerator OnInitializeProcess()
        {
            if (Login())
            {
                while (!IsLogged)
                    yield return null;
            }
            else
            {
                UniLogger.LogError(UniLogCategory.Network, "Login request is not possible");
            }
        }

        /// <summary>
        /// пробует залогиниться
        /// </summary>
        public bool Login()
        {
            // Returning false here is what makes OnInitializeProcess log an error when a session
            // already exists.
            if (IsLogged)
                return false;

            // The identifier is persisted in PlayerPrefs, so repeated logins from this client use
            // the same id.
            var myIdentifier = GetMyIdentifier();

            var loginRequest = new LoginRequest(myIdentifier);
            _photonService.SendReliableRequest(loginRequest);

            return true;
        }

        /// <summary>
        /// выходим из аккаунта
        /// </summary>
        public void Logout()
        {
            if (IsLogged == false)
                return;

            // Local state is reset right after sending, without waiting for a reply from the
            // server.
            _photonService.SendReliableRequest(new LogoutRequest());
            OnLogoutSuccessful(true);
        }

        /// <summary>
        /// Main login path. The account snapshot sets Account, then SessionGuid and PlayerName,
        /// each pushing to its subject. It then merges friends, applies the inventory and raises
        /// LoggedIn last. Because of this order, LoggedIn listeners already see IsLogged as true
        /// and the new name.
        /// </summary>
        private void OnAccountInfoUpdate(AccountInfo accountInfo)
        {
            Account = accountInfo;
            SessionGuid = accountInfo.UserId;
            PlayerName = accountInfo.UserName;
            
            // Entries are overwritten by account id, so a repeated snapshot updates rather than
            // duplicates. Friends missing from a later snapshot stay in the dictionary.
            foreach(var friend in accountInfo.Friends.Fiends)
                Friends[friend.AccountId] = friend;

            // The snapshot's inventory goes through the same path as incremental updates, so each
            // of its items must carry an Entered, Update or Removed state.
            OnUpdateInventory(accountInfo.InventoryItemModel);
            OnLoggedIn(SessionGuid);
            UniLogger.LogFormat(UniLogCategory.Player, "Logged in, user account: {0}", accountInfo.ToString());
        }

        /// <summary>
        /// Clears the session id and the party, then raises LoggedOut; Account is left as it was,
        /// which the log line reads.
        /// </summary>
        private void OnLogoutSuccessful(bool successful)
        {
            SessionGuid = Guid.Empty;
            _partyContext.Clear();
            OnLoggedOut();
            UniLogger.LogFormat(UniLogCategory.Player, "Logged out, user account: {0}", Account.ToString());
        }

        private void OnLoggedIn(Guid sessionGuid)
        {
            LoggedIn?.Invoke(sessionGuid);
        }

        private void OnLoggedOut()
        {
            LoggedOut?.Invoke();
        }

        #endregion

        #region PlayerName

        /// <summary>
        /// Only sends the request and passes the callback along with it; PlayerName changes through
        /// OnUpdateUserName.
        /// </summary>
        public void TryChangeUserName(string playerName, Action<bool> isSuccessCallback)
        {
            var changeUserNameRequest = new ChangeUserNameRequest(playerName, isSuccessCallback);
            _photonService.SendReliableRequest(changeUserNameRequest);
        }

        public void OnUpdateUserName(string newUserName)
        {
            PlayerName = newUserName;
        }

        /// <summary>
        /// A plain Subject keeps no last value, so subscribers see only later changes; read
        /// PlayerName for the current one.
        /// </summary>
        public UniRx.IObservable<string> WhenPlayerNameChanged()
        {
            return _playerNameSubject.AsObservable();
        }

        #endregion

        #region Inventory

        /// <summary>
        /// Добавляем предмет по прямому id
        /// </summary>
        public void TryAddInventoryItem(ItemId id, int count, Action<bool> callback)
        {
            // The local inventory is not touched here; in this class it changes only through
            // OnUpdateInventory.
            var networkItemModel = new NetworkItemModelInfo(id, count);
            var addInventoryItemRequest = new AddInventoryItemRequest(networkItemModel, callback);
            _photonService.SendReliableRequest(addInventoryItemRequest);
        }

        /// <summary>
        /// Удаляем предмет по прямому id
        /// </summary>
        public void RemoveInventoryItem(ItemId id, bool isEquipped, Action<bool> callback = null)
        {
            var itemInfo = new ItemInfo(id, isEquipped);
            var removeInventoryItemRequest = new RemoveInventoryItemRequest(itemInfo, callback);
            _photonService.SendReliableRequest(removeInventoryItemRequest);
        }

        /// <summary>
        /// Уменьшаем количеств предметов по прямому id
        /// </summary>
        public void SubInventoryItem(ItemId id, int count, Action<bool> callback = null)
        {
            var networkItemModel = new NetworkItemModelInfo(id, count);
            var subInventoryItemRequest = new SubInventoryItemRequest(networkItemModel, callback);
            _photonService.SendReliableRequest(subInventoryItemRequest);
        }

        /// <summary>
        /// Money is overwritten with the container's value, then each item model is applied in
        /// order.
        /// </summary>
        private void OnUpdateInventory(InventoryItemModelContainer inventoryItemModelContainer)
        {
            _inventory.Money = inventoryItemModelContainer.Money;

            foreach (var itemModel in inventoryItemModelContainer.InventoryItemModels)
                OnHandleItem(itemModel);
        }

        /// <summary>
        /// Entered adds the item with its count, Update passes the new count to UpdateItem, and
        /// Removed drops the item by id. Any other state throws ArgumentOutOfRangeException, which
        /// stops the remaining items in OnUpdateInventory's loop.
        /// </summary>
        private void OnHandleItem(InventoryItemModel itemModel)
        {
            switch (itemModel.InventoryItemState)
            {
                case InventoryItemState.Entered:
                    _inventory.AddItem(itemModel.ItemId, itemModel.InventoryItemCount);
                    break;
                case InventoryItemState.Update:
                    _inventory.UpdateItem(itemModel.ItemId, itemModel.InventoryItemCount);
                    break;
                case InventoryItemState.Removed:
                    _inventory.RemoveItem(itemModel.ItemId);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Friends

        /// <summary>
        /// начало дружбы
        /// </summary>
        public void AddFriend(Guid friendSessionId)
        {
            var friendRequest = new AddFriendRequest(friendSessionId);
            _photonService.SendReliableRequest(friendRequest);
        }

        /// <summary>
        /// одобряем дружбу
        /// </summary>
        public void ApproveFriend(Guid approvedAccountId)
        {
            var approveFriendRequest = new ApproveFriendRequest(approvedAccountId);
            _photonService.SendReliableRequest(approveFriendRequest);
        }

        /// <summary>
        /// отказаться от дружбы
        /// </summary>
        public void RevokeFriend(Guid revokedAccountId)
        {
            var revokeFriendRequest = new RevokeFriendRequest(revokedAccountId);
            _photonService.SendReliableRequest(revokeFriendRequest);
        }

        /// <summary>
        /// удаляем друга 
        /// </summary>
        public void RemoveFriend(Guid friendAccountId)
        {
            var removeFriendRequest = new RemoveFriendRequest(friendAccountId);
            _photonService.SendReliableRequest(removeFriendRequest);
        }

        /// <summary>
        /// AwaitingApproval, Unconfirmed and Approval add or replace the entry. Revoked and None
        /// remove it; removing a missing key does nothing. Any other status leaves Friends
        /// unchanged, but the event is still raised. Exceptions, including those thrown by
        /// subscribers, are logged here and are not passed back to the caller.
        /// </summary>
        private void OnFriendStatusChanged(FriendInfo friendInfo)
        {
            try
            {
                var friendAccountId = friendInfo.AccountId;

                switch (friendInfo.Status)
                {
                    case FriendStatus.AwaitingApproval:
                    case FriendStatus.Unconfirmed:
                    case FriendStatus.Approval:

                        if (Friends.ContainsKey(friendAccountId))
                            Friends[friendAccountId] = friendInfo;
                        else
                            Friends.Add(friendAccountId, friendInfo);
                        break;

                    case FriendStatus.Revoked:
                        Friends.Remove(friendAccountId);
                        break;
                    case FriendStatus.None:
                        Friends.Remove(friendAccountId);
                        break;
                }

                Debug.Log("FriendStatusName: " + friendInfo.FriendName + " status: " + friendInfo.Status);

                OnFriendStatusChangedEvent?.Invoke(friendInfo);
            }
            catch (Exception ex)
            {
                UniLogger.LogException(ex);
            }
        }

        #endregion

        #region Character

        /// <summary>
        /// AccountInfo is rebuilt rather than mutated. Only CharacterType comes from the update;
        /// the rest is copied from the current Account and PlayerName. Account must already be set
        /// by OnAccountInfoUpdate. No event is raised, so IsFirstLaunch can change without notice.
        /// </summary>
        private void OnCharacterUpdate(CharacterUserInfo characterInfo)
        {
            Account = new AccountInfo(
                // не изменяемые свойства
                Account.UserId,
                PlayerName,

                // изменяемое свойство
                characterInfo.CharacterUserType.CharacterType,

                // не изменяемые свойства
                Account.InventoryItemModel,
                Account.Friends);
        }

        /// <summary>
        /// выбрать класс персонажа у нового пользователя (без мутации)
        /// </summary>
        public void ChooseCharacterClass(CharacterType type, Action<bool> isSuccessCallback = null)
        {
            // Account is not updated here; the new class reaches it through OnCharacterUpdate.
            var chooseCharacterRequest = new ChooseCharacterRequest(new CharacterUserType(type), isSuccessCallback);
            _photonService.SendReliableRequest(chooseCharacterRequest);
        }

        /// <summary>
        /// попыткаиспользования предмета из инвентаря на лечение участника матча
        /// </summary>
        public void UseMedicalItem(ItemId itemId, Action<bool> callback = null)
        {
            var useMedicalItemRequest = new UseMedicalItemRequest(itemId, callback);
            _photonService.SendReliableRequest(useMedicalItemRequest);
        }

        #endregion

        #region Loot floor

        /// <summary>
        /// Событие когда пользователь получил предмет с дропа
        /// </summary>
        public event Action<DroppedLootData> OnDropLootItemEvent;

        /// <summary>
        /// Событие обновления данных о дропе пользователя
        /// </summary>
        private void OnDropLootItem(NetworkItemModelInfo dropInfo)
        {
            // Copies the model id and count into a DroppedLootData for subscribers; nothing is
            // stored.
            OnDropLootItemEvent?.Invoke(new DroppedLootData(dropInfo.ModelId, dropInfo.ItemCount));
        }

        #endregion

        #region Recovery zombie

        /// <summary>
        /// Событие ответа сервера о возможности восстановить зомби
        /// </summary>
        public event Action<bool> OnRecoveryPersonEvent;

        /// <summary>
        /// Событие ответа сервера о информации сколько раз пользователь возращал зомби
        /// </summary>
        public event Action<RescuedPeopleInfo> OnRescuedPeopleUpdateEvent;

        /// <summary>
        /// Ответ сервиса о возможности рекавери зомби
        /// </summary>
        private void OnRecoveryPerson(bool isPossible)
        {
            OnRecoveryPersonEvent?.Invoke(isPossible);
        }

        /// <summary>
        /// Ответ сервера о количестве попыток реанимации пользователя
        /// </summary>
        /// <param name="info"></param>
        private void OnRescuedPeopleUpdate(RescuedPeopleInfo info)
        {
            // Stored before the event is raised, so subscribers that read RescuedPeople see the
            // new value.
            RescuedPeople = info;
            OnRescuedPeopleUpdateEvent?.Invoke(info);
        }

        /// <summary>
        /// Попытка восстановления сущности.
        /// true - значит сущность вернулась в сознание.
        /// false - значит предмет пришлось забрать.
        /// </summary>
        public void RecoveryZombie(bool isRecovered)
        {
            _photonService.SendReliableRequest(new RecoveryPersonRequest(isRecovered));
        }

        #endregion

        #region Feed person

        /// <summary>
        /// Накормить персонажа предметом.
        /// </summary>
        public void FeedPeople(ItemId feedItem, Action<bool> callback = null)
        {
            _photonService.SendReliableRequest(new FeedPeopleRequest(feedItem, callback));
        }

        #endregion

        #region HealthBar

        public event Action<HealthInfo> OnHealthChanged;

        public event Action<HealthInfo> PetHealthChanged;

        private void OnUpdateUserHealth(HealthInfo userHealth)
        {
            // Same order as above: stored first, then announced.
            CurrentHealth = userHealth;
            OnHealthChanged?.Invoke(CurrentHealth);
        }

        private void OnUpdatePetHealth(HealthInfo petHealth)
        {
            // Pet health is only forwarded to subscribers, never stored.
            PetHealthChanged?.Invoke(petHealth);
        }

        #endregion

        #region other

        /// <summary>
        /// Like WhenPlayerNameChanged, this emits only later assignments, including Guid.Empty on
        /// logout.
        /// </summary>
        public UniRx.IObservable<Guid> WhenSessionIdChanged()
        {
            return _sessionIdSubject.AsObservable();
        }

        /// <summary>
        /// Получение уникального идентификатора
        /// </summary>
        private string GetMyIdentifier()
        {
            // если мы уже авторизовались со старым клиентом, то берем его идентификатор
            if (PlayerPrefs.HasKey(PlayerAuthId))
                return PlayerPrefs.GetString(PlayerAuthId);

            // если не было авторизации на этом клиенте, то берем идентификатор устройства
            var deviceIdentifier = SystemInfo.deviceUniqueIdentifier;

            // дополнительная проверка
            if (deviceIdentifier == "n/a")
                deviceIdentifier = Guid.NewGuid().ToString();

            // Saving the chosen id sends later launches down the PlayerPrefs branch, so a random
            // Guid fallback is generated only once.
            PlayerPrefs.SetString(PlayerAuthId, deviceIdentifier);

            return deviceIdentifier;
        }

        #endregion

        #region Collect Item

        public void CollectWorldItem(Guid itemId, Action<bool> isSuccess = null)
        {
            var collectRequest = new CollectItemRequest(itemId, isSuccess);
            _photonService.SendReliableRequest(collectRequest);
        }

        #endregion

    }
}
