/*
 * Sets up the first-person scene. On construction it subscribes to the session manager's
 * ObjectCreate event and hands itself to FpsManager, which calls StartScene. StartScene
 * initializes the player, spawns the equipped weapon, places each world object already in range,
 * and spawns the equipped dog, in that order. World objects are positioned from the difference
 * between their Mercator coordinates and the user's, scaled by DistanceCoefficient, and spawned as
 * creatures, other users or loot according to item type. Objects announced later arrive through
 * the event and take the same path.
 */
using Core.Database;
using Core.Inventory;
using Core.Logging;
using Core.Player;

using Map;
using GameCommonLibrary.MessagePackContent.Item;

using UnityEngine;

namespace FPS
{
    public class FpsGameManager
    {
        private readonly SpawnSystem _spawnSystem;

        private readonly FpsManager _fpsManager;
        private readonly PlayerController _player;
        private readonly IEquipment _equipment;
        private readonly ItemDatabase _itemDatabase;
        private readonly ModelDatabase _modelDatabase;
        private readonly SessionAgentManager _sessionManager;
        private readonly LocationDataContext _locationContext;
        private readonly PlayerDataContext _playerContext;
        private readonly FpsSettings _fpsSettings;

        public FpsGameManager(FpsManager fpsManager, SpawnSystem spawnSystem, PlayerController player, IEquipment equipment, ItemDatabase itemDatabase, SessionAgentManager sessionManager, PlayerDataContext playerContext, LocationDataContext locationContext, ModelDatabase modelDatabase, FpsSettings fpsSettings)
        {
            _fpsManager = fpsManager;
            _spawnSystem = spawnSystem;
            _player = player;
            _equipment = equipment;
            _itemDatabase = itemDatabase;
            _modelDatabase = modelDatabase;
            _sessionManager = sessionManager;
            _fpsSettings = fpsSettings;
            // The location and player contexts are assigned after this subscription but before
            // GameLevelLoaded, which matters because StartScene reads both.
            _sessionManager.ObjectCreate += OnCreateObject;
            _locationContext = locationContext;
            _playerContext = playerContext;
            _fpsManager.GameLevelLoaded(this);
        }

        public void StartScene()
        {
            UniLogger.Log("Game begin! Initialize player!");
            // PlayerSet must come first so the weapon and dog attach to an initialized player.
            PlayerSet();
            GiveWeapon();
            CreateSceneObject();
            GiveDog();
        }

        private void PlayerSet()
        {
            // The local player is identified by the User item id with index 0.
            _player.Initialize(_playerContext.SessionGuid, new ItemId(ItemType.User, 0), _sessionManager);
            _player.InitializeController(this);
        }

        private void GiveWeapon()
        {
            if (!_equipment.IsEquip(ItemType.Weapon))
            {
                UniLogger.LogError("Equipment not contains weapon itemS.");
                return;
            }

            ClientItem item = new ClientItem(_equipment[ItemType.Weapon], 1);
            // The account's CharacterType selects a UserItem whose Female flag picks the female or
            // male weapon prefab, which is then spawned under the player's WeaponParent.
            UserItem userItem = _itemDatabase.GetItem<UserItem>(new ItemId(ItemType.User, (byte)_playerContext.Account.CharacterType));
            FpsWeaponItem weaponItem = _itemDatabase.GetItem<FpsWeaponItem>(item.Id);
            Weapon weaponPrefab = userItem.Female ? weaponItem.FemaleWeaponPrefab : weaponItem.MaleWeaponPrefab;
            Weapon weapon = _spawnSystem.Spawn<Weapon>(weaponPrefab, _player.WeaponParent);
            _player.SetCurrentWeapon(weapon, item);
        }

        private void GiveDog()
        {
            if (!_equipment.IsEquip(ItemType.Dog))
            {
                UniLogger.LogError("Equipment not contains dog item.");
                return;
            }

            ClientItem item = new ClientItem(_equipment[ItemType.Dog], 1);
            ItemId itemId = item.Id;
            DogItem dogItem = _itemDatabase.GetItem<DogItem>(itemId);
            // The dog spawns 10 units along world forward, scaled by DistanceCoefficient (20 units
            // with coefficient 2), whatever the player's position.
            Dog dog = _spawnSystem.Spawn<Dog>(dogItem.DogPrefab, Vector3.forward * 10 * _fpsSettings.DistanceCoefficient);
            dog.Initialize(_playerContext.SessionGuid, itemId, _sessionManager, _fpsSettings);
            _player.SetDog(dog);
        }

        private void CreateSceneObject()
        {
            WorldObject[] objects = _sessionManager.WorldObjectInRange;

            // Nothing is placed when the list is null or empty.
            if (objects == null || objects.Length <= 0)
            {
                return;
            }

            Debug.Log("World objects on scene beside player: " + objects.Length);

            WorldObject worldObject;
            Vector3 placementDelta = Vector3.zero;

            for (int i = 0; i < objects.Length; i++)
            {
                worldObject = objects[i];
                // Example: an object at Mercator (105, 210) with the user at (100, 200) and
                // coefficient 2 gives (10, 0, 20); Mercator Y maps to world Z and height is always
                // 0.
                placementDelta = new Vector3(worldObject.MercatorX - _locationContext.UserMercator.x, 0, worldObject.MercatorY - _locationContext.UserMercator.y) * _fpsSettings.DistanceCoefficient;
                Debug.Log("Placement delta is " + placementDelta.ToString());
                CreateObject(placementDelta, worldObject);
            }
        }

        /// <summary>
        /// Handles objects announced after startup, computing the position exactly as
        /// CreateSceneObject does.
        /// </summary>
        private void OnCreateObject(WorldObject worldObject)
        {
            Vector3 placementDelta = new Vector3(worldObject.MercatorX - _locationContext.UserMercator.x, 0, worldObject.MercatorY - _locationContext.UserMercator.y) * _fpsSettings.DistanceCoefficient;
            CreateObject(placementDelta, worldObject);
        }

        private void CreateObject(Vector3 position, WorldObject worldObject)
        {
            // Item types outside the creature, user and loot groups fall through and nothing is
            // spawned.
            ItemType type = worldObject.ItemId.ItemType;

            if (IsCreature(type))
            {
                CreateCreature(position, worldObject);
                return;
            }
            else if (IsUser(type))
            {
                CreateUser(position, worldObject);
                return;
            }
            else if (IsLoot(type))
            {
                CreateLoot(position, worldObject);
                return;
            }
        }

        private void CreateCreature(Vector3 position, WorldObject worldObject)
        {
            Creature prefab = _itemDatabase.GetItem<CreatureItem>(worldObject.ItemId).CreaturePrefab;
            // The variable named prefab is reassigned to the spawned instance, so scaling and
            // Initialize apply to the instance.
            prefab = _spawnSystem.Spawn<Creature>(prefab, position);
            prefab.transform.localScale = _fpsSettings.ScaleVector;
            prefab.Initialize(worldObject.Id, worldObject.ItemId, _sessionManager);
        }

        private void CreateUser(Vector3 position, WorldObject worldObject)
        {
            UserSessionAgent prefab = _itemDatabase.GetItem<UserItem>(worldObject.ItemId).UserPrefab;
            prefab = _spawnSystem.Spawn<UserSessionAgent>(prefab, position);
            prefab.transform.localScale = _fpsSettings.ScaleVector;
            prefab.Initialize(worldObject.Id, worldObject.ItemId, _sessionManager);
            SetWeaponToUser(prefab, worldObject.ConcreteWeaponID);
        }

        private void SetWeaponToUser(UserSessionAgent user, ItemId? weaponId)
        {
            // Without a weapon id the user gets no weapon model; otherwise the model comes from
            // ModelDatabase, is spawned at the origin, and is handed to the user with its
            // arguments.
            if (weaponId == null)
            {
                return;
            }

            ItemId id = weaponId.Value;
            ModelItem item = _modelDatabase.GetItem<ModelItem>(id);
            GameObject go = item.WeaponPrefab;
            UniLogger.Log("Set weapon to user");
            go = _spawnSystem.Spawn<GameObject>(go, Vector3.zero);
            user.SetWeapon(go, id, item.Arguments);
        }

        private void CreateLoot(Vector3 position, WorldObject worldObject)
        {
            GameObject prefab;

            // Weapons lying in the world use the FpsWeaponItem entry, and other loot types
            // (Medical, AmmoPack) use the InventoryItem entry.
            if (worldObject.ItemId.ItemType == ItemType.Weapon)
            {
                prefab = _itemDatabase.GetItem<FpsWeaponItem>(worldObject.ItemId).WorldItemPrefab;
            }
            else
            {
                prefab = _itemDatabase.GetItem<InventoryItem>(worldObject.ItemId).WorldItemPrefab;
            }

            prefab = _spawnSystem.Spawn<GameObject>(prefab, position);
            prefab.transform.localScale = _fpsSettings.ScaleVector;
        }

        public void ReEquipWeapon(Weapon currentWeapon)
        {
            // Any current weapon is destroyed with no delay, then GiveWeapon reads the equipment
            // afresh and spawns the new one.
            if (currentWeapon != null)
            {
                _spawnSystem.DestroyObj(currentWeapon.gameObject, 0f);
            }

            GiveWeapon();
        }

        /// <summary>
        /// Zombie and Animal count as creatures, and Medical, Weapon and AmmoPack count as loot.
        /// </summary>
        public bool IsCreature(ItemType type) { return type == ItemType.Zombie || type == ItemType.Animal; }

        public bool IsUser(ItemType type) { return type == ItemType.User; }

        public bool IsLoot(ItemType type) { return type == ItemType.Medical || type == ItemType.Weapon || type == ItemType.AmmoPack; }
    }
}
