/*
 * HUD panel for the companion. One button slides a commands strip in and out with DOTween, and the
 * attack, idle and back buttons send DogState commands to the PlayerController found in the scene
 * at Start. Listeners added in Start are removed in OnDestroy.
 */
using DG.Tweening;
using FPS;
using Core.Ui.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Game
{
    public class CompanionHudPanel : UiController
    {
        [SerializeField] 
        private Image _avatarImage;
        [SerializeField] 
        private TMPro.TextMeshProUGUI _healthText;

        [Header("Commands panel")] 
        [SerializeField]
        private Button _openPanelButton;
        [SerializeField]
        private Button _attackButton;
        [SerializeField]
        private Button _idleButton;
        [SerializeField]
        private Button _backButton;
        
        [SerializeField] 
        private RectTransform _commandsContainerTransform;
        [SerializeField] 
        private RectTransform _commandsPanelMaskTransform;

        /// <summary>
        /// Flipped on each toggle click as soon as the tween starts, not when it ends.
        /// </summary>
        private bool _isCommandsPanelOpened;
        /// <summary>
        /// The open position is half the mask rect's xMax to the left, and the closed position is
        /// one full mask width to the left. For a mask 400 wide with a centred pivot, xMax is 200,
        /// so open is x = -100 and closed is x = -400.
        /// </summary>
        private Vector2 CommandPanelOpenPosition => new Vector2(-0.5f * _commandsPanelMaskTransform.rect.xMax, 0);
        private Vector2 CommandPanelClosePosition => new Vector2(-1 * _commandsPanelMaskTransform.rect.size.x, 0);

        private PlayerController _playerController;

        protected override void Start()
        {
            _playerController = FindObjectOfType<PlayerController>();
            
            _attackButton.onClick.AddListener(OnAttackButtonClicked);
            _idleButton.onClick.AddListener(OnIdleButtonClicked);
            _backButton.onClick.AddListener(OnFollowButtonClicked);
            _openPanelButton.onClick.AddListener(OnCommandsButtonClicked);
        }

        protected override void OnDestroy()
        {
            _attackButton.onClick.RemoveAllListeners();
            _idleButton.onClick.RemoveAllListeners();
            _backButton.onClick.RemoveAllListeners();
            _openPanelButton.onClick.RemoveAllListeners();
        }

        private void OnCommandsButtonClicked()
        {
            Vector2 destination = _isCommandsPanelOpened ? CommandPanelClosePosition : CommandPanelOpenPosition;
            // OutBack overshoots past the open position before it settles. InBack pulls back a
            // little before the strip slides away.
            Ease ease = _isCommandsPanelOpened ? Ease.InBack : Ease.OutBack;

            _commandsContainerTransform.DOAnchorPos(destination, 1f).SetEase(ease);
            
            _isCommandsPanelOpened = !_isCommandsPanelOpened;
        }

        private void OnAttackButtonClicked()
        {
            _playerController.DogComand(DogState.AttackTarget);
        }

        private void OnIdleButtonClicked()
        {
            _playerController.DogComand(DogState.Idle);
        }

        /// <summary>
        /// The back button issues the Follow command.
        /// </summary>
        private void OnFollowButtonClicked()
        {
            _playerController.DogComand(DogState.Follow);
        }
    }
}
