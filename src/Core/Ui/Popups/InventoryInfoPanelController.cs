/*
 * Chooses which detail view shows the selected item: the weapon, medical or companion view by the
 * item's ItemType, or the default view for any other type. At most one view is tracked as current.
 * It is hidden before another is shown, and a null item hides it and leaves none current.
 */
using Core.Database;
using Core.Ui.Common;
using GameCommonLibrary.MessagePackContent.Item;
using UnityEngine;

namespace Core.Ui.Popups
{
    public sealed class InventoryInfoPanelController : UiController
    {
        [SerializeField]
        private InventoryInfoPanelView _weaponView;

        [SerializeField]
        private InventoryInfoPanelView _medicalView;

        [SerializeField]
        private InventoryInfoPanelView _companionView;

        [SerializeField]
        private InventoryInfoPanelView _defaultView;


        private InventoryInfoPanelView _currentView;

        /// <summary>
        /// itemConfig is passed through unchecked, so a non-null item with a null config reaches
        /// the view as it is.
        /// </summary>
        public void ShowItemInfo(ClientItem item, InventoryItemBase itemConfig, bool isEquipped)
        {
            if (item == null)
            {
                ShowEmptyUi();
                return;
            }

            // Showing the same type twice hides and then shows the same view again, which
            // refreshes it.
            if (_currentView != null)
            {
                _currentView.Hide();
            }

            switch (item.ItemType)
            {
                case ItemType.Weapon:
                    _currentView = _weaponView;
                    break;
                case ItemType.Medical:
                    _currentView = _medicalView;
                    break;
                case ItemType.Dog:
                    _currentView = _companionView;
                    break;
                default:
                    _currentView = _defaultView;
                    break;
            }

            _currentView.Show(item, itemConfig, isEquipped);
        }

        private void ShowEmptyUi()
        {
            // Nothing is hidden if no view has been shown yet.
            if(_currentView == null)
            {
                return;
            }

            _currentView.Hide();
            _currentView = null;
        }
    }
}
