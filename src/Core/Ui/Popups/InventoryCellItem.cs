/*
 * One cell of the inventory grid. It holds an optional InventoryCellModel and draws either the
 * item icon with an "x{count}" label or an empty-cell look. It shows a selection highlight on
 * request and raises OnCellItemClicked with itself when its button is pressed. A null model marks
 * the cell as empty.
 */
using Core.Logging;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Popups
{
    public class InventoryCellItem : MonoBehaviour
    {
        private const string ItemsCountFormat = "x{0}";

        [SerializeField]
        private Image _itemIconImage;

        [SerializeField]
        private TextMeshProUGUI _itemsCountText;

        [SerializeField]
        private Sprite _emptyCellSprite;

        [SerializeField]
        private Sprite _noItemIconSprite;

        [SerializeField]
        private Button _cellButton;

        [SerializeField]
        private Image _selectedImage;

        /// <summary>
        /// Passes the cell itself, so a listener can read its Model and toggle its selection.
        /// </summary>
        public event Action<InventoryCellItem> OnCellItemClicked;

        public InventoryCellModel Model { get; private set; }
        public bool IsEmpty => Model == null;

        private void Start()
        {
            _cellButton.onClick.AddListener(OnItemClicked);
        }

        private void OnDestroy()
        {
            _cellButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Passing null turns the cell into an empty cell.
        /// </summary>
        public void SetModelAndUpdate(InventoryCellModel model)
        {
            Model = model;

            UpdateUI();
        }

        private void UpdateUI()
        {
            try
            {
                if (Model == null)
                {
                    SetEmptyUI();
                    return;
                }

                // Uses _noItemIconSprite when the config has no icon, though ?? only catches a
                // true null reference. A Count of 3 becomes "x3".
                _itemIconImage.sprite = Model.ItemConfig.InventoryIcon ?? _noItemIconSprite;
                SetItemsCountText(string.Format(ItemsCountFormat, Model.Count));
            }
            catch (Exception e)
            {
                UniLogger.LogException(e);
            }
        }

        private void SetEmptyUI()
        {
            _itemIconImage.sprite = _emptyCellSprite;
            SetItemsCountText(string.Empty);
        }

        private void OnItemClicked()
        {
            OnCellItemClicked?.Invoke(this);
        }

        public void SetSelected(bool isSelected)
        {
            _selectedImage.enabled = isSelected;
        }

        private void SetItemsCountText(string text)
        {
            // The count label is optional. Without it, only the icon changes.
            if (_itemsCountText == null)
                return;

            _itemsCountText.text = text;
        }
    }
}
