/*
 * Shows the count and hunger state of the rescued people and lets the player feed them. The data
 * lives in PlayerDataContext.RescuedPeople. The popup draws it in Start and again on each
 * OnRescuedPeopleUpdateEvent, which OnDestroy unsubscribes. The hunger state selects a bar fill
 * and color from the inspector list, and feeding sends a fixed medical item to the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Logging;
using Core.Player;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.User.Recover;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    public sealed class RescuedPeoplePopup : UiPopupController
    {
        [SerializeField] private TextMeshProUGUI _peopleCountText;
        [SerializeField] private Image _hungryStatusImage;
        [SerializeField] private Button _feedButton;
        [SerializeField] private Button _closeButton;

        /// <summary>
        /// Inspector table that maps each StateOfRecovered to a bar fill amount and color. A state
        /// with no entry is logged, and the bar keeps its previous look.
        /// </summary>
        [SerializeField] private List<HungryProgressValue> _hungryProgressValues;
        private PlayerDataContext _playerContext;

        private RescuedPeopleInfo ResquedPeopleInfo => _playerContext.RescuedPeople;

        [Inject]
        private void Construct(PlayerDataContext playerContext)
        {
            _playerContext = playerContext;
        }

        protected override void Start()
        {
            _closeButton.onClick.AddListener(ClosePopup);
            _feedButton.onClick.AddListener(OnFeedClicked);
            _playerContext.OnRescuedPeopleUpdateEvent += OnRescuedPeopleUpdate;
            UpdateUi();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _closeButton.onClick.RemoveAllListeners();
            _feedButton.onClick.RemoveAllListeners();
            _playerContext.OnRescuedPeopleUpdateEvent -= OnRescuedPeopleUpdate;
        }

        private void UpdateUi()
        {
            _peopleCountText.text = ResquedPeopleInfo.PeopleAmount.ToString();
            // Every update enables the button only while someone is there to feed.
            _feedButton.interactable = ResquedPeopleInfo.PeopleAmount > 0;
            UpdateProgressBar(ResquedPeopleInfo.StateOfRecovered);
        }

        private void UpdateProgressBar(StateOfRecovered state)
        {
            // If a state is listed twice, the first matching entry wins.
            var progressValue = _hungryProgressValues.FirstOrDefault(c => c.State == state);
            if (progressValue == null)
            {
                UniLogger.LogError(UniLogCategory.UI, $"Can`t find progress bar value for state {state}");
                return;
            }

            _hungryStatusImage.fillAmount = progressValue.Value;
            _hungryStatusImage.color = progressValue.Color;
        }

        private void OnRescuedPeopleUpdate(RescuedPeopleInfo rescuedPeople)
        {
            UpdateUi();
        }

        private void OnFeedClicked()
        {
            // Always feeds with ItemId(Medical, 0). The popup does not redraw here; it waits for
            // OnRescuedPeopleUpdateEvent.
            _playerContext.FeedPeople(new ItemId(ItemType.Medical, 0));
        }

        /// <summary>
        /// Serializable so that Unity can edit the list in the inspector. The constructor sets only
        /// the value and the color, so State keeps its default.
        /// </summary>
        [Serializable]
        private class HungryProgressValue
        {
            [SerializeField] private StateOfRecovered _state;
            [SerializeField] private float _value;
            [SerializeField] private Color _color;

            public HungryProgressValue(float value, Color color)
            {
                _value = value;
                _color = color;
            }

            public float Value => _value;
            public StateOfRecovered State => _state;
            public Color Color => _color;
        }
    }
}
