// Game server stand-in: the shared world. Objects are placed around the positions players report; each
// player is told (60/61/62) as objects enter, move in or leave its view, and gets location names (90).
// Damage lowers health (63/64), a kill removes the object and drops loot (62/70/40, sometimes 45).
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.DbEntityModels.Code;
using GameCommonLibrary.MessagePackContent.Inventory;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.User.UserLocationName;
using GameCommonLibrary.MessagePackContent.World.Damage;
using GameCommonLibrary.MessagePackContent.World.Health;
using GameCommonLibrary.MessagePackContent.World.SOI;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
using UnityEngine;

namespace GameServer
{
    internal sealed class WorldObject
    {
        public Guid Id;
        public ItemId ItemId;
        public WorldPosition Position;
        public int Health;
        public ItemId? Weapon;
        /// <summary>Set for a player's own object (its Id is the account id).</summary>
        public Account Player;

        public SessionObjectInfo Info => new SessionObjectInfo(Id, ItemId);

        public WorldObjectInfo WorldInfo => new WorldObjectInfo(Info, Position, new HealthInfo(Health), Weapon);
    }

    internal sealed partial class Game
    {
        private const double MetresPerDegree = 111320;

        private readonly Dictionary<Guid, WorldObject> _objects = new Dictionary<Guid, WorldObject>();

        private IEnumerable<Session> InWorld => Online.Select(a => a.Session).Where(s => s.Player != null);

        private void Move(Session s, WorldPosition position)
        {
            if (!s.InWorld) return;
            var a = s.Account;
            if (s.Player == null)
            {
                s.Player = new WorldObject { Id = a.Id, ItemId = Catalogue.User(a.Class), Health = a.Health, Weapon = a.Weapon, Player = a };
                _objects[a.Id] = s.Player;
            }
            s.Player.Position = position;

            // Every move tells the player its location name (a menu opened anew shows none until then).
            a.Location = LocationName(position);
            s.Push(EventCode.UpdateUserLocationName,
                new UserLocationContainer(new Dictionary<Guid?, string> { { a.Id, a.Location } }));

            if (_objects.Values.Count(o => Catalogue.IsCreature(o.ItemId) && Distance(o.Position, position) <= Catalogue.ViewMetres) < 3)
            {
                foreach (var (id, north, east) in Catalogue.Pack)
                    Spawn(id, Offset(position, north, east));
            }
            RefreshViews(s.Player);
        }

        private void LeaveWorld(Session s)
        {
            s.InWorld = false;
            s.Visible.Clear();
            if (s.Player == null) return;
            Remove(s.Player);
            s.Player = null;
        }

        private void Spawn(ItemId id, WorldPosition position)
        {
            var obj = new WorldObject { Id = Guid.NewGuid(), ItemId = id, Position = position, Health = Catalogue.Get(id)?.Health ?? 1 };
            _objects[obj.Id] = obj;
        }

        private void Remove(WorldObject obj)
        {
            _objects.Remove(obj.Id);
            foreach (var viewer in InWorld.Where(v => v.Visible.Remove(obj.Id)))
                viewer.Push(EventCode.WorldObjectRemove, new SessionObjectInfoContainer(new[] { obj.Info }));
        }

        /// <summary>
        /// Brings every player's view up to date: objects that came within reach enter (60), ones
        /// that left it go (62), and the moved object, where already seen, moves (61).
        /// </summary>
        private void RefreshViews(WorldObject moved)
        {
            foreach (var viewer in InWorld.ToList())
            {
                var enter = new List<WorldObjectInfo>();
                var move = new List<WorldObjectInfo>();
                var leave = new List<SessionObjectInfo>();
                foreach (var obj in _objects.Values)
                {
                    if (obj == viewer.Player) continue;
                    var near = Distance(viewer.Player.Position, obj.Position) <= Catalogue.ViewMetres;
                    var seen = viewer.Visible.Contains(obj.Id);
                    if (near && !seen)
                    {
                        viewer.Visible.Add(obj.Id);
                        enter.Add(obj.WorldInfo);
                    }
                    else if (!near && seen)
                    {
                        viewer.Visible.Remove(obj.Id);
                        leave.Add(obj.Info);
                    }
                    else if (near && obj == moved)
                    {
                        move.Add(obj.WorldInfo);
                    }
                }
                if (enter.Count > 0) viewer.Push(EventCode.WorldObjectEnter, new WorldObjectInfoContainer(enter.ToArray()));
                if (move.Count > 0) viewer.Push(EventCode.WorldObjectMove, new WorldObjectInfoContainer(move.ToArray()));
                if (leave.Count > 0) viewer.Push(EventCode.WorldObjectRemove, new SessionObjectInfoContainer(leave.ToArray()));
            }
        }

        /// <summary>
        /// Sends the object's current state (61 move or 64 health) to every player that sees it.
        /// </summary>
        private void PushToViewers(WorldObject obj, EventCode code)
        {
            foreach (var viewer in InWorld.Where(v => v.Visible.Contains(obj.Id)))
                viewer.Push(code, new WorldObjectInfoContainer(new[] { obj.WorldInfo }));
        }

        private void SetHealth(Account a, int health)
        {
            a.Health = Math.Max(0, health);
            a.Session?.Push(EventCode.UpdateUserHealth, new HealthInfo(a.Health));
            var player = a.Session?.Player;
            if (player == null) return;
            player.Health = a.Health;
            PushToViewers(player, EventCode.UpdateHealth);
        }

        private void Damage(Session s, DamageInfoContainer container)
        {
            var a = s.Account;
            if (s.Player == null) return;
            var changes = new List<InventoryItemModel>();
            foreach (var damage in container.DamageInfos ?? new DamageInfo[0])
            {
                if (damage.SourceInfo.SessionId != a.Id) continue;
                var weapon = Catalogue.Get(damage.SourceInfo.ItemId);
                if (weapon?.Ammo != null && Count(a, weapon.Ammo.Value) > 0) Change(a, weapon.Ammo.Value, -1, changes);

                // Other players see the hit (63); the shooter animated it already.
                var hit = new List<WorldObject>();
                foreach (var target in damage.TargetInfoArray ?? new SessionObjectInfo[0])
                {
                    if (_objects.TryGetValue(target.SessionId, out var obj) && obj.Player != a && !hit.Contains(obj)
                        && (Catalogue.IsCreature(obj.ItemId) || obj.Player != null))
                        hit.Add(obj);
                }
                foreach (var viewer in InWorld.Where(v => v != s && (v.Visible.Contains(a.Id) || hit.Any(h => v.Visible.Contains(h.Id)))))
                    viewer.Push(EventCode.WorldObjectDamaged, new DamageInfoContainer(new[] { damage }));

                foreach (var obj in hit)
                {
                    var loss = weapon?.Damage ?? 10;
                    if (obj.Player != null)
                    {
                        SetHealth(obj.Player, obj.Health - loss);
                        continue;
                    }
                    obj.Health = Math.Max(0, obj.Health - loss);
                    PushToViewers(obj, EventCode.UpdateHealth);
                    if (obj.Health <= 0) Kill(s, obj, changes);
                    else if (obj.ItemId.ItemType == ItemType.Zombie) StrikeBack(s, obj);
                }
            }
            if (changes.Count > 0) PushInventory(a, changes);
        }

        /// <summary>
        /// A zombie that survives a hit attacks the shooter.
        /// </summary>
        private void StrikeBack(Session s, WorldObject zombie)
        {
            var a = s.Account;
            var attack = new DamageInfo(zombie.Info, Vector3.forward, s.Player.Info);
            foreach (var viewer in InWorld.Where(v => v == s || v.Visible.Contains(zombie.Id)))
                viewer.Push(EventCode.WorldObjectDamaged, new DamageInfoContainer(new[] { attack }));
            SetHealth(a, a.Health - (Catalogue.Get(zombie.ItemId)?.Damage ?? 10));
        }

        /// <summary>
        /// Removes the creature and gives the shooter its loot: a walker drops ammo for the
        /// equipped weapon, a runner a med kit, an animal food. Every second zombie killed can be
        /// rescued (event 45).
        /// </summary>
        private void Kill(Session s, WorldObject obj, List<InventoryItemModel> changes)
        {
            var a = s.Account;
            Remove(obj);
            a.Score++;
            ItemId loot;
            int count;
            if (obj.ItemId == Catalogue.Walker)
            {
                loot = (a.Weapon.HasValue ? Catalogue.Get(a.Weapon.Value)?.Ammo : null) ?? Catalogue.PistolAmmo;
                count = 10;
            }
            else if (obj.ItemId.ItemType == ItemType.Zombie)
            {
                loot = Catalogue.MedKit;
                count = 1;
            }
            else
            {
                loot = Catalogue.Food;
                count = 2;
            }
            Change(a, loot, count, changes);
            s.Push(EventCode.SendDropLoot, new NetworkItemModelInfo(loot, count));

            if (obj.ItemId.ItemType == ItemType.Zombie && ++a.ZombieKills % 2 == 0)
            {
                a.PendingRescue++;
                s.Push(EventCode.RecoveryEvent, true);
            }
        }

        private bool PickUp(Session s, Guid id)
        {
            if (!_objects.TryGetValue(id, out var obj) || !Catalogue.IsLoot(obj.ItemId)) return false;
            Remove(obj);
            Change(s.Account, obj.ItemId, 1);
            return true;
        }

        private static double Distance(WorldPosition from, WorldPosition to)
        {
            var north = (to.Latitude - from.Latitude) * MetresPerDegree;
            var east = (to.Longitude - from.Longitude) * MetresPerDegree * Math.Cos(from.Latitude * Math.PI / 180);
            return Math.Sqrt(north * north + east * east);
        }

        private static WorldPosition Offset(WorldPosition from, double north, double east)
        {
            return new WorldPosition(
                (float) (from.Latitude + north / MetresPerDegree),
                (float) (from.Longitude + east / (MetresPerDegree * Math.Cos(from.Latitude * Math.PI / 180))));
        }

        /// <summary>
        /// A name for the 0.1° cell the position lies in, e.g. "Sector N52.5 E13.4".
        /// </summary>
        private static string LocationName(WorldPosition p)
        {
            var lat = Math.Floor(p.Latitude * 10) / 10;
            var lon = Math.Floor(p.Longitude * 10) / 10;
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Sector {0}{1:0.0} {2}{3:0.0}",
                lat < 0 ? "S" : "N", Math.Abs(lat), lon < 0 ? "W" : "E", Math.Abs(lon));
        }
    }
}
