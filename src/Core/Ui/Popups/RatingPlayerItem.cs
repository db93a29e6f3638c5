/*
 * One row of the rating list: it shows a player's name and list position and forwards its two
 * buttons to the owner as events that carry the row's model. The info button raises
 * OnShowPlayerEvent and the profile button raises OnShowPlayerProfileEvent. RatingPopup subscribes
 * once, when it creates the row, and then reuses the row through its pool.
 */
using System;
using Core.Ui.Common;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine;

namespace Core.Ui.Popups
{
    public sealed class RatingPlayerItem : UiController, Pool.IPoolable
    {
        [SerializeField] private Image _avatarImage;
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private TextMeshProUGUI _rankText;
        [SerializeField] private Button _showInfoButton;
        [SerializeField] private Button _showPlayerProfileButton;
        [SerializeField] private Sprite _defaultAvatarSprite;

        private RatingItemModel Model { get; set; }

        public event Action<RatingItemModel> OnShowPlayerProfileEvent;
        public event Action<RatingItemModel> OnShowPlayerEvent;

        protected override void Start()
        {
            _showInfoButton.onClick.AddListener(OnShowPlayerClicked);
            _showPlayerProfileButton.onClick.AddListener(OnShowPlayerProfileClicked);
        }

        protected override void OnDestroy()
        {
            _showPlayerProfileButton.onClick.RemoveAllListeners();
        }

        public void SetModelAndUpdate(RatingItemModel model)
        {
            Model = model;
            UpdateUI();
        }

        private void UpdateUI()
        {
            _nameText.text = Model.RatingInfo.UserName;
            // Shows Index with a leading #, so 3 becomes "#3"; the rating score is not shown in
            // the row.
            _rankText.text = $"#{Model.RatingInfo.Index}";
            // The avatar is reset to the default sprite on every update.
            _avatarImage.sprite = _defaultAvatarSprite;
        }

        private void OnShowPlayerProfileClicked()
        {
            OnShowPlayerProfileEvent?.Invoke(Model);
        }

        private void OnShowPlayerClicked()
        {
            OnShowPlayerEvent?.Invoke(Model);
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
