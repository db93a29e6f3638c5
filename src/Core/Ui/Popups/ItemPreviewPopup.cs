/*
 * Shows a world item's icon, name and description, and lets the player collect it when standing
 * close enough. SetItemInfo must be called before any collect click. It looks up the world object
 * by instance id, which both CanCollect and the collect request rely on, and it reads display data
 * from the item database by the object's item id. A collect click either warns the player to walk
 * closer, or opens a loading popup and asks the player data context to collect the object. Both
 * popups close when that callback fires.
 */
using System;
using Core.Database;
using Core.GPS;
using Core.Player;
using Core.Utility;
using GameCommonLibrary.MessagePackContent.Item;
using Map;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public class ItemPreviewPopup : UiPopupController
    {
        [SerializeField] private TextMeshProUGUI _itemNameText;
        [SerializeField] private TextMeshProUGUI _descriptionText;
        [SerializeField] private Image _itemImage;
        [SerializeField] private Button _collectButton;
        [SerializeField] private Button _closeButton;

        private WorldObject _itemWorldObject;
        private ItemDatabase _database;
        private PlayerDataContext _playerContext;
        private LocationDataContext _locationContext;
        private WorldObjectManager _worldObjectManager;
        /// <summary>
        /// Upper limit on the distance returned by MapMathUtility for a collect to be allowed. Its
        /// name gives the unit as kilometres, which makes the limit 20 metres.
        /// </summary>
        private const float COLLECT_DISTANCE_KM = 0.02f;
        
        /// <summary>
        /// Evaluated on each access against the latest player location, with longitude passed
        /// before latitude for both points.
        /// </summary>
        private bool CanCollect => MapMathUtility.DistanceBetweenPoints(_itemWorldObject.Longitude, _itemWorldObject.Latitude,
                                       _locationContext.Location.Longitude, _locationContext.Location.Latitude) <=
                                   COLLECT_DISTANCE_KM;

        [Inject]
        private void Construct(ItemDatabase database, PlayerDataContext playerContext, WorldObjectManager worldManager, LocationDataContext locationContext)
        {
            _database = database;
            _playerContext = playerContext;
            _worldObjectManager = worldManager;
            _locationContext = locationContext;
        }

        protected override void Start()
        {
            _closeButton.onClick.AddListener(OnCloseClicked);
            _collectButton.onClick.AddListener(OnCollectClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _closeButton.onClick.RemoveAllListeners();
            _collectButton.onClick.RemoveAllListeners();
        }

        public void SetItemInfo(Guid itemInstanceId)
        {
            _itemWorldObject = _worldObjectManager.WorldObjects[itemInstanceId];
            var itemData = _database.GetItem<InventoryItemBase>(_itemWorldObject.ItemId);
            _itemImage.sprite = itemData.InventoryIcon;
            _itemNameText.text = itemData.Name;
            _descriptionText.text = itemData.Description;
        }

        private void OnCollectClicked()
        {
            if (!CanCollect)
            {
                var popup = OpenPopup<InfoMessagePopup>();
                popup.Init("Problem", "Walk closer to collect this item", "OK");
                return;
            }

            var loadingDataPopup = OpenPopup<LoadingDataPopup>();
            Action<bool> collectCallback = b =>
            {
                loadingDataPopup.ClosePopup();
                ClosePopup();
            };
            
            // The request sends the world object's own Id, not its ItemId, and the result flag is
            // ignored.
            _playerContext.CollectWorldItem(_itemWorldObject.Id, collectCallback);
        }

        private void OnCloseClicked()
        {
            ClosePopup();
        }
    }
}
