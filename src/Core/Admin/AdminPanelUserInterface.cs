/*
 * Runs an in-game admin panel that mirrors the debug console into a list of message items and
 * shows a chosen message's stack trace. It builds one button per entry of a fixed debug-command
 * table and lets an inventory item of a chosen type, id and count be added to the player's data.
 * Start wires the buttons, subscribes to the console listener and fills all three sections, and
 * OnDestroy removes the subscription. The back button destroys the panel's GameObject, which in
 * turn triggers OnDestroy.
 */
using System;
using System.Collections.Generic;
using Core.Admin.Commands;
using Core.Data;
using Core.Logging;
using Core.Network;
using Core.Network.Messages;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Admin
{
    public class AdminPanelUserInterface : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _consoleMessagesContainer;
        
        [SerializeField]
        private AdminConsoleMessageItem _consoleMessageItemSample;

        [SerializeField]
        private TextMeshProUGUI _stackTraceText;

        [SerializeField]
        private RectTransform _commandItemsContainer;
        
        [SerializeField]
        private AdminPanelCommandItem _commandItemSample;
        
        [SerializeField]
        private TMP_InputField _itemIdText;
        
        [SerializeField]
        private TMP_Dropdown _itemTypeDropdown;
        
        [SerializeField]
        private TMP_InputField _itemsCountText;
        
        [SerializeField]
        private Button _addInventoryItem;
        
        [SerializeField]
        private Button _backButton;

        [Inject]
        private DebugConsoleListener _consoleListener;

        [Inject]
        private DataContext _dataContext;

        [Inject]
        private PhotonService _photon;

        /// <summary>
        /// Every instantiated message item, in creation order; ShowFullConsoleLog reuses entries by
        /// index before it instantiates new ones.
        /// </summary>
        private List<AdminConsoleMessageItem> _cachedMessageItems;

        /// <summary>
        /// Each key is the label handed to a command button and each value is the command that
        /// button runs, so adding an entry here is enough to get a new button.
        /// </summary>
        private Dictionary<string, IDebugCommand> _commandsList = new Dictionary<string, IDebugCommand>
        {
            {"PrintSomeTextTest", new PrintSomeTextCommand()},
            {"Set new user Id", new SetNewUserIdCommand()},
            {"Remove PlayerPrefs", new RemovePlayerPrefsCommand()}
        };
        
        private void Start()
        {
            _backButton.onClick.AddListener(() => { Destroy(gameObject); });
            _addInventoryItem.onClick.AddListener(OnAddInventoryItemClicked);
            // Created before the console subscription and before ShowFullConsoleLog, because both
            // paths reach InstantiateMessageItem, which appends to this list.
            _cachedMessageItems = new List<AdminConsoleMessageItem>();
            _consoleListener.OnConsoleMessageReceivedEvent += OnLogMessageReceived;
            BuildInventoryItemsPanel();
            BuildCommandsPanel();
            // Runs after subscribing, so earlier messages come from ReceivedMessages and later
            // ones arrive through OnLogMessageReceived.
            ShowFullConsoleLog();
        }

        private void BuildInventoryItemsPanel()
        {
            // Default count, so a click with only an id entered adds one item.
            _itemsCountText.text = "1";
            // Enum.GetNames lists names in ascending value order, so option index i names the i-th
            // smallest ItemType value.
            var itemTypes = Enum.GetNames(typeof(ItemType));
            var dropdownOptions = new List<TMP_Dropdown.OptionData>();
            
            foreach (var type in itemTypes)
            {
                dropdownOptions.Add(new TMP_Dropdown.OptionData(type));
            }

            _itemTypeDropdown.ClearOptions();
            _itemTypeDropdown.AddOptions(dropdownOptions);
        }

        private void OnAddInventoryItemClicked()
        {
            // The dropdown index is cast straight to ItemType, so it matches the selected option
            // only while ItemType values run 0, 1, 2 and so on with no gaps; for example, index 2
            // becomes the value 2.
            var type = (ItemType) _itemTypeDropdown.value;
            // Convert throws FormatException for empty or non-numeric text and OverflowException
            // for out-of-range numbers such as -1, so the click stops before anything is sent.
            var id = Convert.ToUInt32(_itemIdText.text);
            var itemId = new ItemId(type,id);
            var count = Convert.ToInt32(_itemsCountText.text);
            
            // The callback only logs whether the add succeeded; the panel itself shows no result.
            _dataContext.PlayerDataContext.TryAddInventoryItem(itemId, count, (isAdded) =>
            {
                UniLogger.Log(UniLogCategory.Common, $"Inventory itemd add: {isAdded}");
            });
        }
        
        private void BuildCommandsPanel()
        {
            foreach (KeyValuePair<string,IDebugCommand> commandEntry in _commandsList)
            {
                // Each button is a clone of the sample placed under the container, and it is
                // activated explicitly so it shows even if the sample is kept inactive.
                var commandItem = Instantiate(_commandItemSample, _commandItemsContainer);
                commandItem.Initialize(commandEntry.Value, commandEntry.Key);
                commandItem.gameObject.SetActive(true);
            }
        }

        public void OnDestroy()
        {
            // Unsubscribing stops the console listener from calling back into this destroyed
            // panel.
            _consoleListener.OnConsoleMessageReceivedEvent -= OnLogMessageReceived;
            _backButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Each live console message gets a new item appended to the end of the container.
        /// </summary>
        private void OnLogMessageReceived(DebugConsoleMessage newMessage)
        {
            var messageItem = InstantiateMessageItem();
            messageItem.SetMessage(newMessage);
        }

        private void ShowFullConsoleLog()
        {
            for (var i = 0; i < _consoleListener.ReceivedMessages.Count; i++)
            {
                // On Start the cache is empty, so every stored message gets a fresh item; if the
                // cache already holds items, they are overwritten in order.
                var localMessageItem = i < _cachedMessageItems.Count
                    ? _cachedMessageItems[i]
                    : InstantiateMessageItem();
                
                localMessageItem.SetMessage(_consoleListener.ReceivedMessages[i]);
            }
        }

        private AdminConsoleMessageItem InstantiateMessageItem()
        {
            var item = Instantiate(_consoleMessageItemSample, _consoleMessagesContainer);
            item.gameObject.SetActive(true);
            // Whenever any item raises its show event, the single shared stack-trace text is
            // replaced with that message's trace.
            item.OnShowMessageEvent += c => { SetStacktraceText(c.Stacktrace); };
            _cachedMessageItems.Add(item);
            
            return item;
        }

        private void SetStacktraceText(string stackTrace)
        {
            _stackTraceText.text = stackTrace;
        }

        /// <summary>
        /// Asks the server to create the given item as a world object at the position, sent
        /// reliably with null as the request's second argument.
        /// </summary>
        private void SpawnEntityInPosition(ItemId entityId, WorldPosition position)
        {
            var request = new AdminCreateObjectRequest(new WorldObjectInstantiateInfo(entityId, position), null);
            _photon.SendReliableRequest(request);
        }
    }
}
