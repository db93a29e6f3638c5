/*
 * Detail view for medical items that adds a use button and a remove button to the base view. Use
 * opens a LoadingDataPopup, asks PlayerDataContext to use the current item, and closes that popup
 * when the request reports back, whatever the result. Remove goes through the base confirmation
 * flow.
 */
using Core.Player;
using Core.Ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class MedicalInventoryPanelView : InventoryInfoPanelView
    {
        [SerializeField]
        private TextButton _useButton;

        [SerializeField]
        private Button _removeItemButton;

        /// <summary>
        /// Filled by this class's own Construct. The base class's PlayerContext field is filled
        /// separately by its own Construct.
        /// </summary>
        private PlayerDataContext _playerContext;

        [Inject]
        private void Construct(PlayerDataContext playerDataContext)
        {
            _playerContext = playerDataContext;
        }

        protected override void Start()
        {
            base.Start();
            _removeItemButton.onClick.AddListener(RemoveItemFromInventory);
            _useButton.onClick.AddListener(OnUseClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _useButton.onClick.RemoveAllListeners();
            _removeItemButton.onClick.RemoveAllListeners();
        }

        private void OnUseClicked()
        {
            var popup = OpenPopup<LoadingDataPopup>();

            System.Action<bool> onUseRequestCompleted = b =>
            {
                popup.ClosePopup();
            };

            _playerContext.UseMedicalItem(CurrentItem.Id, onUseRequestCompleted);
        }
    }
}
