/*
 * Shows one dropped loot entry as an item icon and a count, with a button that only dismisses the
 * popup. UpdateUI reads both the injected item database and the stored loot data, so Init must be
 * called after injection has run.
 */
using Core.Data;
using Core.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class DroppedLootPopup : UiPopupController
    {
        [SerializeField] private Image _itemIconImage;
        [SerializeField] private TextMeshProUGUI _itemsCountText;
        [SerializeField] private Button _collectButton;
     
        /// <summary>
        /// Stays unset until Init, and UpdateUI dereferences it, so Init must receive loot data
        /// before anything reads the UI.
        /// </summary>
        private DroppedLootData _lootData;
        private ItemDatabase _itemDatabase;

        [Inject]
        private void Construct(ItemDatabase itemDatabase)
        {
            _itemDatabase = itemDatabase;
        }

        protected override void Start()
        {
            _collectButton.onClick.AddListener(OnCollectClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _collectButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Stores the data and shows its icon and count.
        /// </summary>
        public void Init(DroppedLootData lootData)
        {
            _lootData = lootData;
            UpdateUI();
        }

        private void UpdateUI()
        {
            // The loot Id is the database key, and the entry is read as an InventoryItemBase only
            // for its inventory icon.
            _itemIconImage.sprite = _itemDatabase.GetItem<InventoryItemBase>(_lootData.Id).InventoryIcon;
            _itemsCountText.text = _lootData.Count.ToString();
        }

        /// <summary>
        /// Collecting only closes the popup; no collect request is sent from here.
        /// </summary>
        private void OnCollectClicked()
        {
            ClosePopup();
        }
    }
}
