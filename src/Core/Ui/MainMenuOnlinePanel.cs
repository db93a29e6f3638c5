/*
 * Shows the online user count in the main menu, with the panel itself acting as the observer of
 * DataContext.OnlineUsersCount. Start writes the current value and subscribes, each OnNext
 * rewrites the text, and OnDestroy disposes the subscription. Completion and errors are only
 * logged and leave the last count on screen.
 */
using System;
using Core.Data;
using Core.Ui.Common;
using TMPro;
using UniRx;
using UnityEngine;
using Zenject;

namespace Core.Ui
{
    public class MainMenuOnlinePanel : UiController, UniRx.IObserver<int>
    {
        [SerializeField]
        private TextMeshProUGUI _currentOnlineText;
        
        [Inject]
        private DataContext _dataContext;

        private IDisposable _onlineUsersDisposable;
        
        protected override void Start()
        {
            _currentOnlineText.text = _dataContext.OnlineUsersCount.Value.ToString();
            _onlineUsersDisposable = _dataContext.OnlineUsersCount.Subscribe(this);
        }

        protected override void OnDestroy()
        {
            _onlineUsersDisposable?.Dispose();
        }

        public void OnCompleted()
        {
            Debug.Log("MainMenuOnlinePanel OnCompleted");
        }

        public void OnError(Exception error)
        {
            Debug.LogError("MainMenuOnlinePanel OnError");
        }

        public void OnNext(int value)
        {
            _currentOnlineText.text = value.ToString();
        }
    }
}
