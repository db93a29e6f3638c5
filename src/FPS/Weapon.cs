/*
 * Fires hitscan shots from the main camera and tracks one magazine, with reloading timed across
 * frames. TriggerPress and TriggerRelease set flags, and Update turns them into Shoot calls or
 * advances a reload. Status moves from Ready to MagazineEmpty when the last round is fired, to
 * Reloading on ForceReload, and back to Ready when the reload ends. Initialize must run before the
 * first Update, because shooting and reloading use the cached child components and the
 * PlayerController, which holds the ammo inventory and applies damage. Every change to the
 * magazine is reported through OnMagazineChanged.
 */
using Core.Inventory.Data;
using Core.Logging;
using GameCommonLibrary.MessagePackContent.Item;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FPS
{
    public sealed class Weapon : MonoBehaviour
    {
        /// <summary>
        /// Source of capacity, cooldown, spread, damage, reload timings and sounds; SetAmmo writes
        /// the chosen ammo into it.
        /// </summary>
        [SerializeField] private WeaponData _weaponData;

        public int MagazineCapacity => WeaponData.MagazineCapacity;
        public int CurrentAmmoCount => _currentAmmoCount;

        /// <summary>
        /// Absolute Time.time of the next allowed shot.
        /// </summary>
        private float _currentCooldown;
        /// <summary>
        /// Absolute Time.time at which the current reload step ends.
        /// </summary>
        private float _currentReloadTimer;
        /// <summary>
        /// Set by any shot attempt and cleared on release; for non-automatic weapons it allows one
        /// attempt per press.
        /// </summary>
        private bool _shootTrigger;
        private bool _triggerPressed;
        /// <summary>
        /// A tap still gets one Shoot call on the next Update even if it is released before that
        /// frame.
        /// </summary>
        private bool _shootRequest;
        /// <summary>
        /// Set by pressing the trigger, it ends a partial reload before the next round is added.
        /// </summary>
        private bool _reloadBreak;

        private ParticleSystem _particleSystem;
        private AudioSource _audioSource;
        private Animator _animator;
        private Ray _ray;
        private RaycastHit _hit;

        private WeaponStatus _status;
        /// <summary>
        /// Starts at zero and is filled only by reloading.
        /// </summary>
        private int _currentAmmoCount;

        private PlayerController _playerController;
        private ItemId _itemId;

        public WeaponData WeaponData => _weaponData;
        public BulletData AmmoData => _weaponData.Ammo;
        public ItemId ItemId => _itemId;
        public WeaponStatus Status => _status;

        /// <summary>
        /// Arguments are the rounds in the magazine and the player's total ammo.
        /// </summary>
        public event Action<int, int> OnMagazineChanged;
        public event Action OnMagazineEmptyEvent;  

        public void Initialize(PlayerController playerController, ItemId itemId)
        {
            _particleSystem = GetComponentInChildren<ParticleSystem>();
            _audioSource = GetComponentInChildren<AudioSource>();
            _animator = GetComponentInChildren<Animator>();
            _playerController = playerController;
            _itemId = itemId;
        }

        private void Update()
        {
            // While reloading, a pending request is not served, and it stays pending only while
            // the trigger is held.
            if (Status == WeaponStatus.Reloading)
            {
                ProcessReloading();
            }
            else if (_shootRequest)
            {
                Shoot();
            }

            // The request survives only while the trigger is held, which keeps automatic fire
            // going frame after frame.
            if (!_triggerPressed)
            {
                _shootRequest = false;
            }
        }

        public void TriggerPress()
        {
            _triggerPressed = true;
            _shootRequest = true;
            _reloadBreak = true;
        }

        public void TriggerRelease()
        {
            _shootTrigger = false;
            _triggerPressed = false;
        }

        public void Shoot()
        {
            // && binds tighter than ||: a shot is blocked during cooldown, or when a non-automatic
            // weapon has already been tried on this press.
            if (_currentCooldown > Time.time || !_weaponData.AutoFire && _shootTrigger)
            {
                return;
            }

            // Set even when empty, so a semi-automatic weapon raises the empty event once per
            // press; an automatic one raises it every frame, because no cooldown is set.
            _shootTrigger = true;
            var canShoot = _currentAmmoCount > 0;
            
            if (canShoot)
            {
                _currentCooldown = Time.time + _weaponData.FireCooldown;
                DamageObject();
                DecreseAmmo();
                
                // Status records the empty magazine, but Shoot itself only checks the round count.
                if (_currentAmmoCount == 0)
                {
                    _status = WeaponStatus.MagazineEmpty;
                }
            }

            else
            {
                OnMagazineEmptyEvent?.Invoke();
            }
        }

        private void DamageObject()
        {
            try
            {
                var bulletsPerShoot = _weaponData.BulletPerShoot;
                var bulletSpread = _weaponData.BulletSpread;
                // One entry is added per pellet hit, so an agent struck by several pellets appears
                // several times.
                List<SessionAgent> targets = new List<SessionAgent>();

                // With BulletPerShoot at 8, one shot casts 8 independently spread rays.
                for (var i = 0; i < bulletsPerShoot; i++)
                {
                    _ray = CreateRay();

                    if (Physics.Raycast(_ray, out _hit))
                    {
                        var agent = _hit.collider.GetComponent<SessionAgent>();
                        if(agent != null && !agent.AgentDead) 
                        {
                            targets.Add(_hit.collider.GetComponent<SessionAgent>());
                            _playerController.OnWeaponHitToEnemy(_hit.point, agent, _weaponData.Damage);
                        }
                    }
                }

                // Called even with an empty array; the fire animation and effects play whether or
                // not anything was hit.
                _playerController.DamageOtherAgent(targets.ToArray(), _itemId);
                _animator.SetTrigger("Fire");
                PlayEffects();
            }
            catch (Exception ex)
            {
                Debug.Log(ex.ToString());
            }
        }

        private Ray CreateRay()
        {
            // Rays start at the main camera, not at the weapon.
            Vector3 position = Camera.main.transform.position;
            Vector3 forwardDirection = Camera.main.transform.forward;
            forwardDirection = RandomVector(forwardDirection, Camera.main.transform.up);
            forwardDirection = RandomVector(forwardDirection, Camera.main.transform.right);
            return new Ray(position, forwardDirection);
        }

        private Vector3 RandomVector(Vector3 vector, Vector3 direction)
        {
            // BulletSpread 0.1 gives up to ±4.5 degrees toward camera up and again toward camera
            // right; a negative angle rotates away from that axis.
            float maxAngle = 45 * _weaponData.BulletSpread;
            return Vector3.RotateTowards(vector, direction, Mathf.Deg2Rad * UnityEngine.Random.Range(-maxAngle, maxAngle), 0);
        }

        public void ForceReload()
        {
            // With no ammo left the weapon does not reload, and the click sound is skipped if a
            // shot was tried during this press.
            if (_playerController.AllAmmoCount == 0)
            {
                if (!_shootTrigger)
                {
                    PlayQuedSound(_weaponData.EmptyMagSound);
                }
                return;
            }

            // Clears any earlier interruption so a partial reload can run until the trigger is
            // pressed again.
            _reloadBreak = false;

            if (_weaponData.PartialReload)
            {
                // The first round arrives after start + loop − shift: 0.5, 0.4 and 0.2 give 0.7
                // seconds.
                float firstMagazineOffset = _weaponData.PartialReloadStartTime + _weaponData.PartialReloadLoopTime - _weaponData.PartialReloadShift;
                _currentReloadTimer = Time.time + firstMagazineOffset;
            }
            else
            {
                _currentReloadTimer = Time.time + _weaponData.NonPartialReloadTime;
            }

            // Dropping the pending shot keeps it from firing as soon as the reload ends.
            _shootRequest = false;
            _animator.SetTrigger("Reload");
            _status = WeaponStatus.Reloading;
        }

        public void SetAmmo(BulletData ammoData)
        {
            _weaponData.SetAmmo(ammoData);
        }

        private void ProcessReloading()
        {
            if (_currentReloadTimer >= Time.time)
            {
                return;
            }

            if (_weaponData.PartialReload)
            {
                // False means a round was added and another is due; true means full, out of ammo
                // or interrupted, so the end animation plays.
                if (!PartialReload())
                {
                    return;
                }
                _currentReloadTimer = Time.time + _weaponData.PartialReloadEndTime;
                _animator.SetTrigger("ReloadEnd");
            }
            else
            {
                ReloadAmmo();
            }

            _status = WeaponStatus.Ready;
            CallOnMagazineChanged();
        }

        private bool PartialReload()
        {
            var complete = false;
            // The inventory count includes the rounds already in the magazine.
            var newAmmoAvaible = _playerController.GetAmmo(_currentAmmoCount + 1) > _currentAmmoCount;
           
            // Adds one round per loop step and stops at capacity, when the inventory holds no
            // spare round, or after a trigger press.
            if (_currentAmmoCount < _weaponData.MagazineCapacity && newAmmoAvaible && !_reloadBreak)
            {
                _currentAmmoCount++;
                CallOnMagazineChanged();
                if (_currentAmmoCount == _weaponData.MagazineCapacity)
                {
                    complete = true;
                }
                else
                {
                    // The next round is added after one loop interval.
                    _currentReloadTimer = Time.time + _weaponData.PartialReloadLoopTime;
                }
            }
            else
            {
                complete = true;
            }
            
            return complete;
        }

        private void DecreseAmmo()
        {
            // Shoot calls this only after checking that the count is above zero.
            _currentAmmoCount--;
            CallOnMagazineChanged();
        }
        
        private void ReloadAmmo()
        {
            // The inventory count includes the rounds already in the magazine, so the magazine is
            // filled up to its capacity or to what the inventory holds: capacity 30 with 12 rounds
            // in the inventory gives 12.
            _currentAmmoCount = _playerController.GetAmmo(MagazineCapacity);
        }
        
        public bool CanReload()
        {
            // Reloading is refused while a reload is in progress or when the magazine is already
            // full.
            return (Status == WeaponStatus.Ready || Status == WeaponStatus.MagazineEmpty)
                   && _currentAmmoCount < MagazineCapacity;
        }

        private void CallOnMagazineChanged()
        {
            // The total is read from the player on each call.
            OnMagazineChanged?.Invoke(_currentAmmoCount, _playerController.AllAmmoCount);
        }

        private void PlayEffects()
        {
            if(_particleSystem != null)
            {
                _particleSystem.Play();
            }

            PlaySound(_weaponData.ShootSound);
        }

        private void PlaySound(AudioClip clip)
        {
            if (_audioSource != null && clip != null)
            {
                // PlayOneShot lets rapid shots overlap instead of cutting each other off.
                _audioSource.PlayOneShot(clip);
            }
        }

        private void PlayQuedSound(AudioClip clip)
        {
            if (_audioSource != null && clip != null)
            {
                _audioSource.clip = clip;
                // Playback starts only when the source is idle, so repeated empty clicks do not
                // restart the sound.
                if (!_audioSource.isPlaying)
                {
                    _audioSource.Play();
                }
            }
        }

        public override string ToString()
        {
            return $"Weapon status {Status} ammo now {_currentAmmoCount}";
        }

        public enum WeaponStatus
        {
            Ready,
            MagazineEmpty,
            Reloading
        }
    }
}
