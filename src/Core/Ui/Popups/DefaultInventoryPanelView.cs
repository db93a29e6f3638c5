/*
 * Wires the remove button to the inherited RemoveItemFromInventory once the base panel has
 * started, and drops all of the button's listeners when the panel is destroyed.
 */
using UnityEngine;

namespace Core.Ui.Popups
{
    public sealed class DefaultInventoryPanelView : InventoryInfoPanelView
    {
        [SerializeField] private UnityEngine.UI.Button _removeItemButton;
        
        protected override void Start()
        {
            base.Start();
            _removeItemButton.onClick.AddListener(RemoveItemFromInventory);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _removeItemButton.onClick.RemoveAllListeners();
        }
    }
}
