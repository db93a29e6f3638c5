/*
 * Runs the local player in first-person mode. It forwards trigger, reload and dog commands to the
 * current Weapon and Dog, and counts ammo from the injected inventory. It relays magazine changes,
 * hits and damage to UI listeners and the SessionAgentManager. After SessionAgent.Initialize,
 * InitializeController must run: it starts the injected IPlayerController and hooks it into the
 * per-frame update. SetCurrentWeapon then rewires the weapon events, refreshes the ammo type and
 * reloads. When the inventory popup closes, the weapon is re-equipped through FpsGameManager
 * whenever the cached weapon item no longer matches the equipment slot.
 */
using System;
using System.Linq;
using Core.Inventory.Data;
using Core.Database;
using Core.Inventory;
using Core.Logging;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.Damage;
using GameCommonLibrary.MessagePackContent.World.Health;
using UnityEngine;
using Zenject;

namespace FPS
{
    public sealed class PlayerController : SessionAgent
    {
        /// <summary>
        /// Start is called once in InitializeController, and Update is called every frame through
        /// SessionAgent's updateAction.
        /// </summary>
        [Inject] private IPlayerController _controller;

        [Inject] private ItemDatabase _itemDatabase;

        [SerializeField] private Transform _weaponParent;
        public Transform WeaponParent => _weaponParent;

        public event Action OnWeaponChanged;

        public event Action<int, int> OnWeaponAmmoChangedEvent;
        public event Action<int> OnMagazineAmmoChanged;
        public event Action<int> OnTotalAmmoChanged;

        private Weapon _currentWeapon;
        public Weapon CurrentWeapon
        {
            get => _currentWeapon;
            private set
            {
                _currentWeapon = value;
                OnWeaponChanged?.Invoke();
            }
        }

        private Dog _currentDog;
        public Dog CurrentDog => _currentDog;
        /// <summary>
        /// Counts the inventory stacks of whatever ammo type UpdateWeaponAmmo last stored.
        /// </summary>
        public int AllAmmoCount => GetAmmoCount(_ammoItemId);
        [Inject]
        public IInventory Inventory { get; private set; }

        [Inject]
        private IEquipment Equipment { get; set; }

        private ClientItem CurrentWeaponClientItem { get; set; }
        public event Action<Vector3, HealthInfo> OnHit;

        private ItemId _ammoItemId;
        private Vector3 _currentCrosshairPosition;

        private FpsGameManager _gameManager;

        public bool autoReload;
        
        /// <summary>
        /// _sessionManager is only assigned by SessionAgent.Initialize, so that call has to come
        /// first. OnUpdate is added to updateAction, which SessionAgent.Update invokes after its
        /// own movement step.
        /// </summary>
        public void InitializeController(FpsGameManager gameManager)
        {
            _controller.Start(this);
            updateAction += OnUpdate;
            _gameManager = gameManager;
            _sessionManager.SetPlayerSessionAgent(this);

            Debug.Log("Player controller redy");
        }

        private void OnUpdate()
        {
            _controller.Update(this);
        }

        public void ShootWeapon()
        {
            if (_currentWeapon == null)
                return;

            _currentWeapon.TriggerPress();
        }

        /// <summary>
        /// Does nothing when no dog has been set through SetDog. A state not listed in the switch
        /// is ignored.
        /// </summary>
        public void DogComand(DogState command)
        {
            if (_currentDog == null)
                return;

            switch (command)
            {
                case DogState.AttackTarget:
                    SendDogOnTarget();
                    break;
                case DogState.Follow:
                    CallbackDog();
                    break;
                case DogState.Idle:
                    StopDog();
                    break;
            }
        }

        public void ReleaseWeapon()
        {
            if (_currentWeapon == null)
                return;

            _currentWeapon.TriggerRelease();
        }

        /// <summary>
        /// When CanReload is false, the call only logs and the magazine stays as it is.
        /// </summary>
        public void ReloadWeapon()
        {
            if (_currentWeapon == null)
                return;

            if (CurrentWeapon.CanReload())
            {
                UniLogger.Log("Reload Weapon!");
                ReloadWeaponMagazine();
            }
            else                   
            {
                UniLogger.Log("Can't reload weapon! " + CurrentWeapon);
            }
        }

        private void ReloadWeaponMagazine()
        {
            CurrentWeapon.ForceReload();
        }

        /// <summary>
        /// Clamps a request to what the inventory holds. For example, asking for 30 with 12 in
        /// stock returns 12, and asking for 10 with 12 returns 10.
        /// </summary>
        public int GetAmmo(int amount)
        {
            var inventoryAmmo = AllAmmoCount;
            return inventoryAmmo >= amount ? amount : inventoryAmmo;
        }

        private void UpdateWeaponAmmo()
        {
            // _ammoItemId decides which inventory items AllAmmoCount and GetAmmo count.
            _ammoItemId = _itemDatabase.GetItemId(CurrentWeapon.AmmoData, ItemType.Ammo);
            var bullet = CurrentWeapon.AmmoData;
            CurrentWeapon.SetAmmo(bullet);
        }

        private int GetAmmoCount(ItemId ammoId)
        {
            var ammoCount = 0;
            // Several inventory entries can share one ammo ItemId, so their counts are summed. No
            // matching entry gives 0.
            var allAmmo = Inventory.Items.Where(c => ammoId.Equals(c.Value.Id)).ToList();
            ammoCount = allAmmo.Sum(itemKeyPair => itemKeyPair.Value.Count);
            return ammoCount;
        }

        private void OnWeaponMagazineEmpty()
        {
            // Only the autoReload flag decides whether an empty magazine triggers a reload.
            if (autoReload)
                ReloadWeaponMagazine();
        }

        public Ray GetCrossRay()
        {
            // A crosshair at (0,0,0) counts as unset, and the screen centre is used instead. On a
            // 1920×1080 screen that is (960, 540, 0). Camera.main must exist.
            var point = _currentCrosshairPosition != default(Vector3) ? _currentCrosshairPosition : new Vector3(Screen.width/2f, Screen.height/2f, 0);
            return Camera.main.ScreenPointToRay(point);
        }

        /// <summary>
        /// newWeapon must not be null. Its events are subscribed before it becomes current.
        /// </summary>
        public void SetCurrentWeapon(Weapon newWeapon, ClientItem weaponClientItem)
        {
            //Cahce clientItem for curent weapon
            CurrentWeaponClientItem = weaponClientItem;

            //Remove old weapon event
            var oldWeapon = CurrentWeapon;
            // Unhooking the old weapon stops its empty-magazine and magazine-changed events from
            // still reaching this controller.
            if (oldWeapon != null) {
                oldWeapon.OnMagazineEmptyEvent -= OnWeaponMagazineEmpty;
                oldWeapon.OnMagazineChanged -= OnMagazineChanged;
            }

            //Add event for new weapon
            newWeapon.OnMagazineEmptyEvent += OnWeaponMagazineEmpty;
            newWeapon.OnMagazineChanged += OnMagazineChanged;

            //Innit new weapon
            CurrentWeapon = newWeapon;
            // The CurrentWeapon setter has already raised OnWeaponChanged at this point, so
            // listeners see the new weapon before Initialize runs.
            var weaponId = _itemDatabase.GetItemId(CurrentWeapon.WeaponData, ItemType.Weapon);
            CurrentWeapon.Initialize(this, weaponId);

            // The ammo type is refreshed before the reload, so _ammoItemId already names the new
            // weapon's ammo when the magazine is refilled.
            UpdateWeaponAmmo();
            ReloadWeaponMagazine();
        }

        public void SetDog(Dog dog)
        {
            _currentDog = dog;
            _currentDog.Initialize(this);
        }

        private void SendDogOnTarget()
        {
            var ray = GetCrossRay();

            // Targets beyond 800 units, or a hit with no SessionAgent on the collider or its
            // parents, leave the dog's orders unchanged.
            if (Physics.Raycast(ray, out var hit, 800))
            {
                SessionAgent enemy = null;
                if (this.GetComponentFromHit(hit, out enemy))
                    CurrentDog.SendOnTarget(enemy);
            }
        }

        private void CallbackDog()
        {
            CurrentDog.Regroup();
        }

        private void StopDog()
        {
            CurrentDog.Stop();
        }

        public void SetCrosshairPosition(Vector3 crosshairPosition)
        {
            _currentCrosshairPosition = crosshairPosition;
        }

        #region Messages

        /// <summary>
        /// Passes the weapon's magazine count and remaining count straight to
        /// OnWeaponAmmoChangedEvent listeners.
        /// </summary>
        private void OnMagazineChanged(int magazineAmmoCount, int leftAmmoCount)
        {
            OnWeaponAmmoChangedEvent?.Invoke(magazineAmmoCount, leftAmmoCount);
        }

        /// <summary>
        /// The player agent has no local reaction to heal or damage events from the manager.
        /// </summary>
        public override void HealAgentReaction()
        {
        }

        public override void DamageAgentReaction()
        {
        }

        public override void DamageOtherAgent(SessionAgent[] targets, ItemId itemId)
        {
            // The caller is identified by this agent's Guid together with the item used. Each
            // receiver is identified by its target's SessionInfo, and an empty target array gives
            // an empty receiver array.
            var caller = new GameCommonLibrary.MessagePackContent.World.SOI.SessionObjectInfo(Guid, itemId);
            var reciver = new GameCommonLibrary.MessagePackContent.World.SOI.SessionObjectInfo[targets.Length];
            for (int i = 0; i < reciver.Length; i++)
            {
                reciver[i] = targets[i].SessionInfo;
            }
            _sessionManager.DamageOtherAgent(caller, reciver, Vector3.forward);
        }

        #endregion
        
        public void OnInventoryPopupClose()
        {
            //Check if player is equiped weapon (before inventory open window)
            ItemId? equipmentFirearmId = null;
            //is not null after inventory open and item was equiped
            if(CurrentWeaponClientItem != null)
                equipmentFirearmId = CurrentWeaponClientItem.Id;
            // The condition reduces to: no weapon item is cached, or the cached id differs from
            // the equipment's weapon slot. Only then are the cache and the ammo UI reset and the
            // weapon re-equipped.
            if (!equipmentFirearmId.HasValue || (equipmentFirearmId.HasValue && equipmentFirearmId.GetValueOrDefault() != Equipment[ItemType.Weapon]))
            {
                //Remove  cache item
                CurrentWeaponClientItem = null;
                //remove ammo counter ui
                OnMagazineAmmoChanged?.Invoke(0);
                OnTotalAmmoChanged?.Invoke(0);
                //update weapon
                _gameManager.ReEquipWeapon(CurrentWeapon);
            }
        }

        private bool GetComponentFromHit<T>(RaycastHit hit, out T result)
        {
            // The collider itself is checked first, then its parents, because the component can
            // sit on a parent of the hit collider.
            result = hit.collider.GetComponent<T>();
            if (result == null)
            {
                result = hit.collider.GetComponentInParent<T>();
            }

            return result != null;
        }

        /// <summary>
        /// Only the hit point and damage reach OnHit. The damage is wrapped in a HealthInfo.
        /// </summary>
        public void OnWeaponHitToEnemy(Vector3 hit, SessionAgent enemy, int damage)
        {
            OnHit?.Invoke(hit, new HealthInfo(damage));
        }
    }
}
