/*
 * A reusable party slot that shows either an empty placeholder or a member's name and avatar,
 * depending on whether its model is null. Clicks on the slot and on its remove button are
 * re-raised as events carrying this item, so a parent can tell which slot was used. Pool pop and
 * push only toggle the whole object's active state.
 */
using System;
using Core.Pool;
using Core.Ui.Common;
using GameCommonLibrary.MessagePackContent.User.Party;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Popups
{
    public sealed class PartyMemberItem : UiController, IPoolable
    {
        public event Action<PartyMemberItem> OnItemClickedEvent;
        public event Action<PartyMemberItem> OnRemoveClickedEvent;
        
        [SerializeField] private Button _clickItemButton;
        
        [Header("Empty View")]
        [SerializeField] private GameObject _emptyView;
        [SerializeField] private TextMeshProUGUI _emptyMemberText;
        
        [Header("Player View")]
        [SerializeField] private GameObject _playerInfoView;
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private Image _avatarImage;
        [SerializeField] private Button _removeFromPartyButton;

        /// <summary>
        /// Null means an empty slot; set it through SetModelAndUpdateUi so the view stays in step
        /// with it.
        /// </summary>
        public PartyMemberItemModel Model;
        /// <summary>
        /// The view shown last, which is hidden before the next one is shown; it is null until the
        /// first update.
        /// </summary>
        private GameObject _currentViewGameobject;
        
        protected override void Start()
        {
            _clickItemButton.onClick.AddListener(OnItemClicked);
            _removeFromPartyButton.onClick.AddListener(OnRemoveClicked);
        }

        protected override void OnDestroy()
        {
            _clickItemButton.onClick.RemoveAllListeners();
            _removeFromPartyButton.onClick.RemoveAllListeners();
        }

        private void OnRemoveClicked()
        {
            OnRemoveClickedEvent?.Invoke(this);
        }

        private void OnItemClicked()
        {
            OnItemClickedEvent?.Invoke(this);
        }

        public void SetModelAndUpdateUi(PartyMemberItemModel model)
        {
            Model = model;
            UpdateUi();
        }

        private void UpdateUi()
        {
            // An empty slot also clears the name and avatar, so nothing from a previous member
            // stays on the hidden player view.
            if (Model == null)
            {
                ShowView(_emptyView);
                _nameText.text = string.Empty;
                _avatarImage.sprite = null;
            }
            else
            {
                ShowView(_playerInfoView);
                _nameText.text = Model.Info.Name;
                _avatarImage.sprite = Model.AvatarSprite;
            }
        }

        /// <summary>
        /// Showing the same view twice deactivates it and then reactivates it, leaving it visible.
        /// </summary>
        private void ShowView(GameObject viewGameObject)
        {
            if (_currentViewGameobject != null)
                _currentViewGameobject.SetActive(false);
            
            _currentViewGameobject = viewGameObject;
            viewGameObject.SetActive(true);
        }
        
        public void OnPoolPop()
        {
            gameObject.SetActive(true);
        }

        public void OnPoolPush()
        {
            gameObject.SetActive(false);
        }
        
    }
}
