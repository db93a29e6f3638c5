/*
 * Game scene HUD controller that connects the player's weapon, crosshair and health to the HUD
 * panels and turns button input into PlayerController calls. Start finds the PlayerController in
 * the scene, hands it the crosshair position, subscribes to the ammo, crosshair and health events
 * and wires up the buttons. OnDestroy removes those event subscriptions. Ammo counts pass straight
 * to HUDAmmoPanel, and health values from the injected player data context go to HUDHealthPanel.
 */
using Core.Ui.Popups;
using FPS;
using GameCommonLibrary.MessagePackContent.World.Health;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Game
{
    public class GameUiSceneController : UiSceneController
    {
        [SerializeField]
        private HUDAmmoPanel _hudAmmoPanel;
        [SerializeField]
        private HUDHealthPanel _hudHealthPanel;

        [SerializeField]
        private HUDCrosshairPanel _hudCrosshairPanel;

        [SerializeField]
        private UiButton _fireButton;
        [SerializeField]
        private Button _reloadWeaponButton;
        [SerializeField]
        private Button _inventoryButton;
        [SerializeField]
        private Button _settingsButton;

        private PlayerController _playerController;

        /// <summary>
        /// Injected field, read in Start for the first health value and then subscribed to for
        /// changes.
        /// </summary>
        [Inject]
        private Core.Player.PlayerDataContext _playerContext;
        
        protected override void Start()
        {
            _playerController = FindObjectOfType<PlayerController>();
            // Gives the player the crosshair position once at start. Later moves arrive through
            // OnCrosshairPositionChanged.
            _playerController.SetCrosshairPosition(_hudCrosshairPanel.GetCrosshairScreenPosition());

            // The two-argument ammo event goes to the handler that sets both counts, and the
            // magazine event goes to the single-count handler.
            _playerController.OnWeaponAmmoChangedEvent += OnWeaponAmmoChanged;
            _playerController.OnMagazineAmmoChanged += OnMagazineAmmoChanged;
            _playerController.OnTotalAmmoChanged += OnTotalAmmoChanged;

            _hudCrosshairPanel.OnCrosshairPositionChangedEvent += OnCrosshairPositionChanged;
            
            _settingsButton.onClick.AddListener(OnSettingsClicked);
            _inventoryButton.onClick.AddListener(OnInventoryClicked);
            _reloadWeaponButton.onClick.AddListener(OnReloadWeaponClicked);

            // Fire works on press and release rather than on click: ShootWeapon runs on pointer
            // down and ReleaseWeapon runs on pointer up.
            _fireButton.onButtonUp.AddListener(OnFireButtonPointerUp);
            _fireButton.onButtonDown.AddListener(OnFireButtonPointerDown);
            
            // Shows the current health before subscribing, so the panel is correct even if no
            // change event ever arrives.
            SetHealth(_playerContext.CurrentHealth.Health);
            _playerContext.OnHealthChanged += OnHealthChanged;
        }

        private void OnHealthChanged(HealthInfo userHealth)
        {
            SetHealth(userHealth.Health);
        }

        /// <summary>
        /// Removes the handlers that Start added to the player, the crosshair panel and the data
        /// context, so none of them calls into this controller after it is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            _playerController.OnWeaponAmmoChangedEvent -= OnWeaponAmmoChanged;
            _playerController.OnMagazineAmmoChanged -= OnMagazineAmmoChanged;
            _playerController.OnTotalAmmoChanged -= OnTotalAmmoChanged;

            _hudCrosshairPanel.OnCrosshairPositionChangedEvent -= OnCrosshairPositionChanged;
            
            _settingsButton.onClick.RemoveAllListeners();
            _inventoryButton.onClick.RemoveAllListeners();
            
            _playerContext.OnHealthChanged -= OnHealthChanged;
        }

        private void OnInventoryClicked()
        {
            // Each time the popup opens, PlayerController.OnInventoryPopupClose is added to the
            // returned popup's close event, so the player is told when that inventory popup
            // closes.
            InventoryPopup popup = OpenPopup<InventoryPopup>();
            popup.OnPopupClosedEvent += _playerController.OnInventoryPopupClose;
        }

        private void OnSettingsClicked()
        {
            OpenPopup<GameMenuPopup>();
        }

        private void OnReloadWeaponClicked()
        {
            _playerController.ReloadWeapon();
        }

        private void OnCrosshairPositionChanged(Vector3 crosshairPosition)
        {
            _playerController.SetCrosshairPosition(crosshairPosition);
        }

        private void OnFireButtonPointerDown()
        {
            _playerController.ShootWeapon();
        }
        
        private void OnFireButtonPointerUp()
        {
            _playerController.ReleaseWeapon();
        }

        private void OnWeaponAmmoChanged(int magazineAmmoCount, int totalAmmoCount)
        {
            _hudAmmoPanel.SetAmmo(magazineAmmoCount, totalAmmoCount);
        }

        private void OnMagazineAmmoChanged(int magazineAmmoCount)
        {
            _hudAmmoPanel.SetMagazineAmmo(magazineAmmoCount);
        }

        private void OnTotalAmmoChanged(int totalAmmoCount)
        {
            _hudAmmoPanel.SetTotalAmmo(totalAmmoCount);
        }

        public void SetHealth(int healthCount)
        {
            _hudHealthPanel.SetHealth(healthCount);
        }
    }
}
