/*
 * Drives two buttons on the in-game bottom panel from PlayerDataContext events. Recovery events
 * show or hide the recovery button and count the people waiting. Clicking it opens a popup with
 * that count, and closing the popup resets it. Dropped loot items queue up and open one popup per
 * click, oldest first, and the loot button stays visible while any remain.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Data;
using Core.Player;
using Core.Ui.Common;
using Core.Ui.Popups;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Game
{
    public sealed class GameBottomPanel : UiController
    {
        [SerializeField]
        private Button _recoveryButtonPrefab;
        [SerializeField]
        private Button _droppedLootButton;
        
        private PlayerDataContext _playerContext;

        /// <summary>
        /// _canRecovery mirrors the latest recovery event, and _personsCount counts the true events
        /// since the last reset; for example, three true events open the popup with 3.
        /// </summary>
        private bool _canRecovery;
        private int _personsCount;
        private readonly List<DroppedLootData> _droppedLootDataList = new List<DroppedLootData>();
        
        [Inject]
        private void Construct(PlayerDataContext playerContext)
        {
            _playerContext = playerContext;
        }

        protected override void Start()
        {
            base.Start();
            
            _recoveryButtonPrefab.onClick.AddListener(OnRecoveryClicked);
            _droppedLootButton.onClick.AddListener(OnDroppedLootClicked);
            
            _playerContext.OnRecoveryPersonEvent += OnRecoveryPerson;
            _playerContext.OnDropLootItemEvent += OnDropLootItem;

            // Both buttons start hidden until an event shows them.
            _recoveryButtonPrefab.gameObject.SetActive(false);
            _droppedLootButton.gameObject.SetActive(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _recoveryButtonPrefab.onClick.RemoveListener(OnRecoveryClicked);
            _droppedLootButton.onClick.RemoveListener(OnDroppedLootClicked);

            _playerContext.OnRecoveryPersonEvent -= OnRecoveryPerson;
            _playerContext.OnDropLootItemEvent -= OnDropLootItem;
        }

        private void ClearRecoveryInfo()
        {
            _canRecovery = false;
            _personsCount = 0;
            // Passing false hides the button and, being false, adds nothing to the count.
            OnRecoveryPerson(_canRecovery);
        }

        private  void OnRecoveryPerson(bool canRecovery)
        {
            _canRecovery = canRecovery;
            _recoveryButtonPrefab.gameObject.SetActive(canRecovery);
            if (canRecovery) _personsCount++;
        }

        private void OnDroppedLootClicked()
        {
            if (_droppedLootDataList.Any() == false) return;

            // Taken from the front and removed after the popup is set up, so items are shown in
            // the order they arrived.
            DroppedLootData lootData = _droppedLootDataList.First();
            var lootPopup = OpenPopup<DroppedLootPopup>();
            lootPopup.Init(lootData);
            _droppedLootDataList.Remove(lootData);

            UpdateDroppedLootButton();
        }
        
        private void OnRecoveryClicked()
        {
            if(!_canRecovery) return;
            var recoveryPopup = OpenPopup<RecoveryPersonPopup>();
            recoveryPopup.Init(_personsCount);
            // Each click subscribes ClearRecoveryInfo to the newly opened popup, so closing it
            // hides the button and sets the count back to zero.
            recoveryPopup.OnPopupClosedEvent += ClearRecoveryInfo;
        }

        private void OnDropLootItem(DroppedLootData lootData)
        {
            _droppedLootDataList.Add(lootData);
            UpdateDroppedLootButton();
        }

        private void UpdateDroppedLootButton()
        {
            _droppedLootButton.gameObject.SetActive(_droppedLootDataList.Any());
        }
    }
}
