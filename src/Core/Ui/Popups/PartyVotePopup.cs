/*
 * Yes/no vote popup with a countdown. Init sets the message and callback and starts a 10 second
 * tween that drains the timer image to zero; if the tween finishes first, the vote counts as no.
 * Either a button press or the timeout reports the choice and closes the popup.
 */
using System;
using Core.Data;
using Core.Player;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
    internal sealed class PartyVotePopup : UiPopupController
    {
        [SerializeField] private Image _timerImage;
        [SerializeField] private TextMeshProUGUI _messageText;
        [SerializeField] private Button _yesButton;
        [SerializeField] private Button _noButton;

        private PartyDataContext PartyContext { get; set; }

        /// <summary>
        /// Seconds for the timer image to drain.
        /// </summary>
        private float _fillingTime = 10f;
        private Tweener _fillingImageTweener;

        private Action<bool> _onVoteAction;

        [Inject]
        private void Construct(PlayerDataContext playerDataContext)
        {
            PartyContext = playerDataContext.PartyContext;
        }

        protected override void Start()
        {
            _yesButton.onClick.AddListener(() => OnChoiceClicked(true));
            _noButton.onClick.AddListener(() => OnChoiceClicked(false));
        }

        private void OnChoiceClicked(bool choise)
        {
            // Killing the timer first keeps its completion callback from casting a second vote
            // after a button press.
            _fillingImageTweener.Kill();
            _onVoteAction?.Invoke(choise);
            ClosePopup();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _yesButton.onClick.RemoveAllListeners();
            _noButton.onClick.RemoveAllListeners();
        }

        public void Init(string messageText, Action<bool> onVoteAction)
        {
            _onVoteAction = onVoteAction;
            _messageText.text = messageText;

            _fillingImageTweener = _timerImage.DOFillAmount(0, _fillingTime).OnComplete(() => OnChoiceClicked(false));
        }
    }
}
