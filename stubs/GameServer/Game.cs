// Game server stand-in: the in-memory game state and the answer to every operation of PROTOCOL.md §2
// (accounts, inventory, store, friends, party, rating here; the world in World.cs). Called under one lock.
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.DbEntityModels.Code;
using GameCommonLibrary.MessagePackContent.Equipment;
using GameCommonLibrary.MessagePackContent.Inventory;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.Shop;
using GameCommonLibrary.MessagePackContent.User.Account;
using GameCommonLibrary.MessagePackContent.User.Character;
using GameCommonLibrary.MessagePackContent.User.Friends;
using GameCommonLibrary.MessagePackContent.User.Party;
using GameCommonLibrary.MessagePackContent.User.Rating;
using GameCommonLibrary.MessagePackContent.User.Recover;
using GameCommonLibrary.MessagePackContent.User.Search;
using GameCommonLibrary.MessagePackContent.User.UserLocationName;
using GameCommonLibrary.MessagePackContent.World.Health;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;

namespace GameServer
{
    internal sealed class Account
    {
        public Guid Id;
        public string Name = string.Empty;
        public CharacterType Class;
        public int Money = Catalogue.StartMoney;
        public readonly Dictionary<ItemId, int> Items = new Dictionary<ItemId, int>();
        public ItemId? Weapon;
        public ItemId? Dog;
        public int Health = Catalogue.MaxHealth;
        public int Score;
        public int ZombieKills;
        public int People;
        public int PendingRescue;
        public float Hunger;
        /// <summary>Friend relations as this account sees them, keyed by the other account.</summary>
        public readonly Dictionary<Guid, FriendStatus> Friends = new Dictionary<Guid, FriendStatus>();
        public string Location = string.Empty;
        public Session Session;
        public Party Party;
        public Party InvitedTo;

        /// <summary>The account Guid is also the session and world-object id while online.</summary>
        public Guid? SessionId => Session != null ? Id : (Guid?) null;
    }

    internal sealed class Party
    {
        public readonly List<Account> Members = new List<Account>();
        public readonly List<Account> Invited = new List<Account>();
        public Account VoteTarget;
        public readonly Dictionary<Account, bool> Votes = new Dictionary<Account, bool>();
    }

    internal sealed partial class Game
    {
        private readonly Server _server;
        private readonly Dictionary<string, Account> _accountsByIdentifier = new Dictionary<string, Account>();
        private readonly Dictionary<Guid, Account> _accounts = new Dictionary<Guid, Account>();

        public Game(Server server)
        {
            _server = server;
        }

        private IEnumerable<Account> Online => _accounts.Values.Where(a => a.Session != null);

        public void Handle(Session s, byte opCode, Dictionary<byte, object> parameters)
        {
            parameters.TryGetValue((byte) ParameterCode.SyncCode, out var sync);
            parameters.TryGetValue((byte) ParameterCode.ClientData, out var data);
            s.BeginRequest(opCode, sync is short code ? code : (short) 0);
            var op = (OperationCode) opCode;
            var bytes = data as byte[];
            try
            {
                // Leaving the world and logging out also end a connection that is not logged in (the
                // reconnect flow sends both on a fresh connection).
                if (op != OperationCode.Login && op != OperationCode.Logout && op != OperationCode.ClientWorldExit && s.Account == null)
                {
                    if (ExpectsReply(op)) s.Fail("Not logged in");
                    return;
                }
                Dispatch(s, op, bytes);
                if (!s.Replied && ExpectsReply(op)) s.Fail("Unknown operation " + opCode);
            }
            catch (Exception e)
            {
                _server.Write("op " + op + " failed: " + e.Message);
                if (!s.Replied && ExpectsReply(op)) s.Fail(e.Message);
            }
        }

        /// <summary>
        /// Operations the client sends as a MessageBase get no response.
        /// </summary>
        private static bool ExpectsReply(OperationCode op)
        {
            switch (op)
            {
                case OperationCode.PlayerMove:
                case OperationCode.PlayerDamage:
                case OperationCode.AddFriend:
                case OperationCode.RemoveFriend:
                case OperationCode.ApproveFriend:
                case OperationCode.RevokeFriend:
                case OperationCode.RecoverPerson:
                    return false;
                default:
                    return true;
            }
        }

        private void Dispatch(Session s, OperationCode op, byte[] data)
        {
            var a = s.Account;
            switch (op)
            {
                case OperationCode.Login: Login(s, Wire.Unpack<string>(data)); break;
                case OperationCode.Logout:
                    // Reply, then end the connection; the client waits for the disconnect.
                    s.Reply(true);
                    Disconnected(s);
                    s.Shutdown();
                    break;
                case OperationCode.NameChange: ChangeName(s, Wire.Unpack<string>(data)); break;
                case OperationCode.SelectCharacterClass:
                    a.Class = Wire.Unpack<CharacterUserType>(data).CharacterType;
                    s.Reply(true);
                    s.Push(EventCode.UserCharacterUpdate, new CharacterUserInfo(new CharacterUserType(a.Class), a.Health));
                    break;
                case OperationCode.Rating: s.Reply(Rating(Wire.Unpack<RangeRating>(data))); break;
                case OperationCode.ClientWorldEnter: s.InWorld = true; s.Reply(true); break;
                case OperationCode.ClientWorldExit: LeaveWorld(s); s.Reply(true); break;
                case OperationCode.PlayerMove: Move(s, Wire.Unpack<WorldPosition>(data)); break;
                case OperationCode.PlayerDamage: Damage(s, Wire.Unpack<GameCommonLibrary.MessagePackContent.World.Damage.DamageInfoContainer>(data)); break;
                case OperationCode.AddItemToInventory:
                {
                    var info = Wire.Unpack<NetworkItemModelInfo>(data);
                    s.Reply(info.ItemCount > 0 && Change(a, info.ModelId, info.ItemCount));
                    break;
                }
                case OperationCode.SubItemFromInventory:
                {
                    var info = Wire.Unpack<NetworkItemModelInfo>(data);
                    s.Reply(info.ItemCount > 0 && Count(a, info.ModelId) >= info.ItemCount && Change(a, info.ModelId, -info.ItemCount));
                    break;
                }
                case OperationCode.EquipItem: s.Reply(Equip(a, Wire.Unpack<ItemId>(data), true)); break;
                case OperationCode.UnEquipItem: s.Reply(Equip(a, Wire.Unpack<ItemId>(data), false)); break;
                case OperationCode.RemoveItem: s.Reply(RemoveItem(a, Wire.Unpack<ItemInfo>(data).ItemId)); break;
                case OperationCode.AddFriend: AddFriend(a, Wire.Unpack<Guid>(data)); break;
                case OperationCode.RemoveFriend: EndFriendship(a, Wire.Unpack<Guid>(data), FriendStatus.None); break;
                case OperationCode.ApproveFriend: ApproveFriend(a, Wire.Unpack<Guid>(data)); break;
                case OperationCode.RevokeFriend: EndFriendship(a, Wire.Unpack<Guid>(data), FriendStatus.Revoked); break;
                case OperationCode.SearchUser:
                case OperationCode.ShowUserInfo:
                    if (_accounts.TryGetValue(Wire.Unpack<Guid>(data), out var other)) s.Reply(PlayerInfo(other));
                    else s.Fail("Unknown player");
                    break;
                case OperationCode.AddToParty: s.Reply(new PartyRequestInfo(InviteToParty(a, Wire.Unpack<Guid>(data)))); break;
                case OperationCode.RemoveFromParty: s.Reply(new PartyRequestInfo(RemoveFromParty(a, Wire.Unpack<Guid>(data)))); break;
                case OperationCode.ApproveJoinToParty: s.Reply(new PartyRequestInfo(AnswerInvite(a, true))); break;
                case OperationCode.RevokeJoinToParty: s.Reply(new PartyRequestInfo(AnswerInvite(a, false))); break;
                case OperationCode.ApproveDeleteFromParty: s.Reply(new PartyRequestInfo(Vote(a, true))); break;
                case OperationCode.RevokeDeleteFromParty: s.Reply(new PartyRequestInfo(Vote(a, false))); break;
                case OperationCode.MakePurchase: s.Reply(new PurchaseInfo(Purchase(a, Wire.Unpack<ShopModelInfo>(data)))); break;
                case OperationCode.ShowProductInfo:
                    s.Reply(new ProductInfoContainer(Catalogue.Entries.Where(e => e.Price > 0)
                        .Select(e => new ProductInfo(e.Id, e.Price)).ToArray()));
                    break;
                case OperationCode.IAPStorePurchase:
                {
                    var product = Catalogue.InAppProducts.FirstOrDefault(p => p.Id == Wire.Unpack<string>(data));
                    if (product.Id != null) ChangeMoney(a, product.Gold);
                    s.Reply(product.Id != null);
                    break;
                }
                case OperationCode.IAPStorePriceInfo:
                    s.Reply(true);
                    s.Push(EventCode.UpdateIAPStorePriceInfo, new IAPStorePriceInfoContainer(Catalogue.InAppProducts.ToDictionary(
                        p => p.Id, p => new IAPProductInfo(p.Id, p.Price, p.Gold, p.Id, p.Id, IAPProductType.Consumable))));
                    break;
                case OperationCode.RecoverPerson: Rescue(a, Wire.Unpack<bool>(data)); break;
                case OperationCode.FeedPeople: s.Reply(Feed(a, Wire.Unpack<ItemId>(data))); break;
                case OperationCode.PickUpItem: s.Reply(PickUp(s, Wire.Unpack<Guid>(data))); break;
                case OperationCode.CureYorself: s.Reply(Cure(a, Wire.Unpack<ItemId>(data))); break;
                case OperationCode.GetLocationName:
                    s.Reply(true);
                    s.Push(EventCode.UpdateUserLocationName, new UserLocationContainer(
                        (Wire.Unpack<UserSessionIdContainer>(data).UserSessionIdArray ?? new Guid?[0])
                        .Where(id => id.HasValue && _accounts.ContainsKey(id.Value)).Distinct()
                        .ToDictionary(id => id, id => _accounts[id.Value].Location)));
                    break;
                case OperationCode.CreateWorldObjectAdmin:
                {
                    var info = Wire.Unpack<WorldObjectInstantiateInfo>(data);
                    Spawn(info.ObjectId, info.ObjectPosition);
                    RefreshViews(null);
                    s.Reply(true);
                    break;
                }
                case OperationCode.AdvertisingAward: ChangeMoney(a, Catalogue.AdAward); s.Reply(true); break;
            }
        }

        public void Disconnected(Session s)
        {
            var a = s.Account;
            if (a == null) return;
            LeaveWorld(s);
            s.Account = null;
            if (a.Session != s) return;
            if (a.InvitedTo != null) AnswerInvite(a, false);
            if (a.Party != null) LeaveParty(a);
            a.Session = null;
            NotifyFriends(a);
            PushOnlineCount();
            _server.Write("logged out " + a.Name + " " + a.Id);
        }

        #region Account

        private void Login(Session s, string identifier)
        {
            identifier = identifier ?? string.Empty;
            if (!_accountsByIdentifier.TryGetValue(identifier, out var a))
            {
                a = new Account { Id = Guid.NewGuid() };
                foreach (var item in Catalogue.StarterKit) a.Items[item.Key] = item.Value;
                a.Weapon = Catalogue.StarterKit[0].Key;
                _accountsByIdentifier[identifier] = a;
                _accounts[a.Id] = a;
            }

            // One connection per account: a login from elsewhere drops the older connection.
            if (a.Session != null && a.Session != s)
            {
                var old = a.Session;
                Disconnected(old);
                old.Shutdown();
            }
            if (s.Account != null && s.Account != a) Disconnected(s);
            s.Account = a;
            a.Session = s;
            _server.Write("logged in " + a.Id);

            s.Reply(true);
            s.Push(EventCode.UserAccountUpdate, new AccountInfo(a.Id, a.Name, a.Class,
                new InventoryItemModelContainer(a.Id, a.Items.Select(i => new InventoryItemModel(i.Key, i.Value, InventoryItemState.Entered)).ToArray(), a.Money),
                new FriendsInfoContainer(a.Friends.Select(f => FriendInfo(_accounts[f.Key], f.Value)).ToArray())));
            s.Push(EventCode.EquipmentUpdate, new EquipmentContainer(a.Weapon, a.Dog));
            s.Push(EventCode.UpdateUserHealth, new HealthInfo(a.Health));
            PushRescued(a);
            PushOnlineCount();
            PushParty(a);
            NotifyFriends(a);
        }

        private void ChangeName(Session s, string name)
        {
            name = (name ?? string.Empty).Trim();
            var taken = _accounts.Values.Any(o => o != s.Account && string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
            if (name.Length == 0 || taken)
            {
                s.Reply(false);
                return;
            }
            s.Account.Name = name;
            s.Reply(true);
            s.Push(EventCode.UserNameUpdate, name);
        }

        private void PushOnlineCount()
        {
            var count = Online.Count();
            foreach (var a in Online) a.Session.Push(EventCode.UserOnlineEvent, count);
        }

        private List<Account> Ranking() => _accounts.Values.OrderByDescending(a => a.Score)
            .ThenBy(a => a.Name, StringComparer.Ordinal).ToList();

        private UserRatingInfoContainer Rating(RangeRating range)
        {
            var ranking = Ranking();
            var rows = new List<UserRatingInfo>();
            for (var i = (int) Math.Min(range.Index, (uint) ranking.Count); i < ranking.Count && rows.Count < range.Length; i++)
                rows.Add(new UserRatingInfo(i + 1, ranking[i].Name, ranking[i].Score, ranking[i].Id));
            return new UserRatingInfoContainer(rows.ToArray());
        }

        private PlayerInfo PlayerInfo(Account a) => new PlayerInfo(a.Id, a.SessionId, a.Name, a.Location, Ranking().IndexOf(a) + 1);

        #endregion

        #region Inventory

        private static int Count(Account a, ItemId id) => a.Items.TryGetValue(id, out var count) ? count : 0;

        /// <summary>
        /// Adds (or with a negative delta takes) items, capped at the item's maximum, and pushes
        /// event 40. Returns false when nothing changed.
        /// </summary>
        private bool Change(Account a, ItemId id, int delta, int money = 0)
        {
            var changes = new List<InventoryItemModel>();
            if (!Change(a, id, delta, changes) && money == 0) return false;
            a.Money += money;
            PushInventory(a, changes);
            return true;
        }

        private static bool Change(Account a, ItemId id, int delta, List<InventoryItemModel> changes)
        {
            var had = Count(a, id);
            var now = Math.Max(0, Math.Min(Catalogue.MaxCount(id), had + delta));
            if (now == had) return false;
            if (now == 0)
            {
                a.Items.Remove(id);
                changes.Add(new InventoryItemModel(id, 0, InventoryItemState.Removed));
            }
            else
            {
                a.Items[id] = now;
                changes.Add(new InventoryItemModel(id, now, had == 0 ? InventoryItemState.Entered : InventoryItemState.Update));
            }
            return true;
        }

        private void ChangeMoney(Account a, int money)
        {
            a.Money += money;
            PushInventory(a, new List<InventoryItemModel>());
        }

        private static void PushInventory(Account a, List<InventoryItemModel> changes)
        {
            a.Session?.Push(EventCode.InventoryUpdate, new InventoryItemModelContainer(a.Id, changes.ToArray(), a.Money));
        }

        private bool Equip(Account a, ItemId id, bool equip)
        {
            if (id.ItemType != ItemType.Weapon && id.ItemType != ItemType.Dog) return false;
            var slot = id.ItemType == ItemType.Weapon ? a.Weapon : a.Dog;
            if (equip ? Count(a, id) == 0 : slot != id) return false;
            SetSlot(a, id.ItemType, equip ? id : (ItemId?) null);
            return true;
        }

        private void SetSlot(Account a, ItemType slot, ItemId? id)
        {
            if (slot == ItemType.Weapon) a.Weapon = id;
            else a.Dog = id;
            a.Session?.Push(EventCode.EquipmentUpdate, new EquipmentContainer(a.Weapon, a.Dog));
            var player = a.Session?.Player;
            if (player != null && slot == ItemType.Weapon)
            {
                player.Weapon = id;
                PushToViewers(player, EventCode.WorldObjectMove);
            }
        }

        private bool RemoveItem(Account a, ItemId id)
        {
            if (!Change(a, id, -Count(a, id))) return false;
            if (a.Weapon == id) SetSlot(a, ItemType.Weapon, null);
            if (a.Dog == id) SetSlot(a, ItemType.Dog, null);
            return true;
        }

        private PurchaseState Purchase(Account a, ShopModelInfo order)
        {
            var entry = Catalogue.Get(order.ItemId);
            if (entry == null || entry.Price <= 0 || order.InventoryItemCount <= 0) return PurchaseState.LimitExceeded;
            var cost = entry.Price * order.InventoryItemCount;
            var amount = entry.PerPurchase * order.InventoryItemCount;
            if (a.Money < cost) return PurchaseState.NotEnoughMoney;
            if (Count(a, entry.Id) + amount > entry.MaxCount) return PurchaseState.LimitExceeded;
            Change(a, entry.Id, amount, -cost);
            return PurchaseState.Purchased;
        }

        private bool Cure(Account a, ItemId id)
        {
            var entry = Catalogue.Get(id);
            if (id.ItemType != ItemType.Medical || entry == null || Count(a, id) == 0) return false;
            Change(a, id, -1);
            SetHealth(a, Math.Min(Catalogue.MaxHealth, a.Health + entry.Heal));
            return true;
        }

        #endregion

        #region Rescued people

        private void Rescue(Account a, bool recovered)
        {
            if (recovered && a.PendingRescue > 0)
            {
                a.People += a.PendingRescue;
                a.Hunger = Math.Min(100f, a.Hunger + 10f * a.PendingRescue);
                ChangeMoney(a, Catalogue.RescueAward * a.PendingRescue);
            }
            a.PendingRescue = 0;
            PushRescued(a);
        }

        private bool Feed(Account a, ItemId food)
        {
            if (a.People == 0 || Count(a, food) == 0) return false;
            Change(a, food, -1);
            a.Hunger = 0;
            PushRescued(a);
            return true;
        }

        private static void PushRescued(Account a)
        {
            var state = (StateOfRecovered) (int) Math.Round(a.Hunger / 100f * (int) StateOfRecovered.Famine);
            a.Session?.Push(EventCode.UpdateRescuedPeople, new RescuedPeopleInfo(a.People, state, a.Hunger));
        }

        #endregion

        #region Friends

        private FriendInfo FriendInfo(Account other, FriendStatus status) => new FriendInfo(other.Id, other.SessionId, status, other.Name);

        private void AddFriend(Account a, Guid sessionId)
        {
            if (!_accounts.TryGetValue(sessionId, out var other) || other == a || other.Session == null) return;
            a.Friends.TryGetValue(other.Id, out var status);
            if (status == FriendStatus.Unconfirmed)
            {
                ApproveFriend(a, other.Id);
                return;
            }
            if (status != FriendStatus.None) return;
            SetFriendship(a, other, FriendStatus.AwaitingApproval, FriendStatus.Unconfirmed);
        }

        private void ApproveFriend(Account a, Guid accountId)
        {
            if (!_accounts.TryGetValue(accountId, out var other)) return;
            if (a.Friends.TryGetValue(other.Id, out var status) && status == FriendStatus.Unconfirmed)
                SetFriendship(a, other, FriendStatus.Approval, FriendStatus.Approval);
        }

        /// <summary>
        /// Declining a request or removing a friend ends the relation on both sides.
        /// </summary>
        private void EndFriendship(Account a, Guid accountId, FriendStatus mine)
        {
            if (!_accounts.TryGetValue(accountId, out var other) || !a.Friends.ContainsKey(other.Id)) return;
            SetFriendship(a, other, mine, FriendStatus.Revoked);
        }

        private void SetFriendship(Account a, Account other, FriendStatus mine, FriendStatus theirs)
        {
            SetFriend(a, other, mine);
            SetFriend(other, a, theirs);
        }

        private void SetFriend(Account a, Account other, FriendStatus status)
        {
            if (status == FriendStatus.None || status == FriendStatus.Revoked) a.Friends.Remove(other.Id);
            else a.Friends[other.Id] = status;
            a.Session?.Push(EventCode.UpdateFriendStatus, FriendInfo(other, status));
        }

        /// <summary>
        /// Tells the friends of an account that logged in or out its current session id.
        /// </summary>
        private void NotifyFriends(Account a)
        {
            foreach (var friend in a.Friends)
            {
                var other = _accounts[friend.Key];
                if (other.Friends.TryGetValue(a.Id, out var status))
                    other.Session?.Push(EventCode.UpdateFriendStatus, FriendInfo(a, status));
            }
        }

        #endregion

        #region Party

        private PartyRequestStatus InviteToParty(Account a, Guid sessionId)
        {
            if (sessionId == a.Id) return PartyRequestStatus.YouCantAddYourself;
            if (!_accounts.TryGetValue(sessionId, out var other) || other.Session == null) return PartyRequestStatus.UserIsAbsentInTheWorld;
            if (other.Party != null || other.InvitedTo != null) return PartyRequestStatus.UserAlreadyInTheParty;
            var party = a.Party;
            if (party == null)
            {
                party = new Party();
                party.Members.Add(a);
                a.Party = party;
            }
            party.Invited.Add(other);
            other.InvitedTo = party;
            other.Session.Push(EventCode.SendPartyMemberMessage,
                new PartyMemberInfo(a.Id, a.Name, new PartyMemberStatusInfo(PartyMemberStatus.AwaitingApproval)));
            PushParty(party);
            return PartyRequestStatus.RequestHasBeenSent;
        }

        private PartyRequestStatus AnswerInvite(Account a, bool approve)
        {
            var party = a.InvitedTo;
            if (party == null) return PartyRequestStatus.PartyDoesNotExist;
            party.Invited.Remove(a);
            a.InvitedTo = null;
            if (approve && party.Members.Count > 0)
            {
                if (a.Party != null) LeaveParty(a);
                party.Members.Add(a);
                a.Party = party;
            }
            if (party.Members.Count == 1 && party.Invited.Count == 0) Dissolve(party);
            else PushParty(party);
            return PartyRequestStatus.RequestHasBeenSent;
        }

        private PartyRequestStatus RemoveFromParty(Account a, Guid sessionId)
        {
            var party = a.Party;
            if (party == null) return PartyRequestStatus.PartyDoesNotExist;
            if (sessionId == a.Id)
            {
                LeaveParty(a);
                return PartyRequestStatus.YouRemovedYourself;
            }
            var target = party.Members.Concat(party.Invited).FirstOrDefault(m => m.Id == sessionId);
            if (target == null) return PartyRequestStatus.UserIsAbsentInTheWorld;
            if (party.Invited.Contains(target))
            {
                AnswerInvite(target, false);
                return PartyRequestStatus.RequestHasBeenSent;
            }
            if (party.VoteTarget != null) return PartyRequestStatus.RequestHasBeenSent;

            // The others vote on the removal; the one asking counts as a yes.
            party.VoteTarget = target;
            party.Votes.Clear();
            party.Votes[a] = true;
            foreach (var voter in party.Members.Where(m => m != a && m != target))
                voter.Session?.Push(EventCode.SendPartyMemberMessage,
                    new PartyMemberInfo(target.Id, target.Name, new PartyMemberStatusInfo(PartyMemberStatus.AwaitingVote)));
            CountVotes(party);
            return PartyRequestStatus.RequestHasBeenSent;
        }

        private PartyRequestStatus Vote(Account a, bool remove)
        {
            var party = a.Party;
            if (party?.VoteTarget == null || party.VoteTarget == a) return PartyRequestStatus.PartyDoesNotExist;
            party.Votes[a] = remove;
            CountVotes(party);
            return PartyRequestStatus.RequestHasBeenSent;
        }

        /// <summary>
        /// Once every member but the target voted, a majority of yes removes the target.
        /// </summary>
        private void CountVotes(Party party)
        {
            var target = party.VoteTarget;
            var voters = party.Members.Where(m => m != target).ToList();
            if (voters.Any(v => !party.Votes.ContainsKey(v)))
            {
                PushParty(party);
                return;
            }
            var remove = voters.Count(v => party.Votes[v]) * 2 > voters.Count;
            party.VoteTarget = null;
            party.Votes.Clear();
            if (remove) LeaveParty(target);
            else PushParty(party);
        }

        private void LeaveParty(Account a)
        {
            var party = a.Party;
            party.Members.Remove(a);
            a.Party = null;
            if (party.VoteTarget == a)
            {
                party.VoteTarget = null;
                party.Votes.Clear();
            }
            party.Votes.Remove(a);
            PushParty(a);
            if (party.Members.Count <= 1) Dissolve(party);
            else if (party.VoteTarget != null) CountVotes(party);
            else PushParty(party);
        }

        private void Dissolve(Party party)
        {
            foreach (var invited in party.Invited) invited.InvitedTo = null;
            party.Invited.Clear();
            foreach (var member in party.Members.ToList())
            {
                member.Party = null;
                PushParty(member);
            }
            party.Members.Clear();
        }

        private void PushParty(Party party)
        {
            foreach (var member in party.Members) PushParty(member);
        }

        /// <summary>
        /// Event 66: the account's party roster (empty when it has none).
        /// </summary>
        private static void PushParty(Account a)
        {
            var party = a.Party;
            var roster = new List<PartyMemberInfo>();
            if (party != null)
            {
                foreach (var member in party.Members)
                    roster.Add(new PartyMemberInfo(member.Id, member.Name, new PartyMemberStatusInfo(
                        member == party.VoteTarget ? PartyMemberStatus.AwaitingVote : PartyMemberStatus.InParty)));
                foreach (var invited in party.Invited)
                    roster.Add(new PartyMemberInfo(invited.Id, invited.Name, new PartyMemberStatusInfo(PartyMemberStatus.Unconfirmed)));
            }
            a.Session?.Push(EventCode.UpdatePartyState, new PartyMemberInfoContainer(roster.ToArray()));
        }

        #endregion
    }
}
