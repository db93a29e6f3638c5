/*
 * One pooled notice that shows a sized bold title above its text and closes after 4.5 s or when
 * tapped. Closing only raises OnCloseMessage. The pool owner returns the notice, and the pool
 * hooks activate or deactivate its game object.
 */
using System;
using Core.Pool;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Notification
{
    public class NotificationMessage : MonoBehaviour, IPoolable
    {
        #region Fields
        [SerializeField] private TextMeshProUGUI _messageText;
        [SerializeField] private int _titleTextSize = default;
        [SerializeField] private Button _messageButton;
        #endregion
        
        #region Events
        public event Action<NotificationMessage> OnCloseMessage;
        #endregion
        
        #region Properties
        /// <summary>
        /// Example: size 32, title "News" and text "Hi" give
        /// "&lt;size=32&gt;&lt;b&gt;News&lt;/b&gt;&lt;/size&gt;", a line break, then "Hi", as
        /// TextMeshPro rich text.
        /// </summary>
        private readonly string NotificationFormat = "<size={0}><b>{1}</b></size>\n{2}";
        #endregion
        
        #region UnityMethods

        protected void Start()
        {
            // The listener is added once per instance in Start, so a reused notice keeps a single
            // listener.
            _messageButton.onClick.AddListener(OnMessageClicked);
        }

        protected void OnDestroy()
        {
            _messageButton.onClick.RemoveListener(OnMessageClicked);
        }
        
        #endregion
        
        #region Methods

        public void Show(string messageText, string titleText = "")
        {
            _messageText.text =  string.Format(NotificationFormat, _titleTextSize, titleText, messageText);
            // Invoke looks the method up by name, so renaming CloseMessage silently stops the
            // auto-close. CloseMessage cancels it, so a notice closed early by a tap and reused
            // gets no stale call.
            Invoke("CloseMessage",4.5f);
        }

        public void OnPoolPop()
        {
            this.gameObject.SetActive(true);
        }

        public void OnPoolPush()
        {
            this.gameObject.SetActive(false);
        }

        private void OnMessageClicked()
        {
            CloseMessage();
        }

        public void CloseMessage()
        {
            CancelInvoke("CloseMessage");
            OnCloseMessage?.Invoke(this);
        }
        #endregion
    }
}
