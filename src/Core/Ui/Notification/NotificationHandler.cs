/*
 * Base class for objects that turn game events into on-screen notices through
 * INotificationManager. FriendStatusNotificationHandler subscribes to the player's friend status
 * event when it is created. It shows a notice, titled with the friend's name, when a request is
 * approved.
 */
using Core.Player;
using GameCommonLibrary.MessagePackContent.User.Friends;
using UnityEngine;
using Zenject;

namespace Core.Ui.Notification
{
    public abstract class NotificationHandler
    {
        #region Properties
        /// <summary>
        /// Set once by the constructor and used for every notice this handler shows.
        /// </summary>
        private readonly INotificationManager _notificationManager;
        #endregion
        
        #region Constructor
        protected NotificationHandler(INotificationManager notificationManager)
        {
            _notificationManager = notificationManager;
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// The title defaults to empty, which NotificationMessage still renders as a blank bold
        /// line above the text.
        /// </summary>
        protected void ShowNotificationMessage(string text, string title = "")
        {
            _notificationManager.ShowNotification(text, title);
        }
        #endregion
    }
    
    public class FriendStatusNotificationHandler : NotificationHandler
    {
        #region Properties
        private PlayerDataContext _playerContext;
        #endregion
        
        #region Constructor
        /// <summary>
        /// Subscribing in the constructor means the handler starts listening as soon as the
        /// container creates it. NotificationManager resolves it during Initialize.
        /// </summary>
        protected FriendStatusNotificationHandler(INotificationManager notificationManager, PlayerDataContext playerContext) 
            :base(notificationManager)
        {
            _playerContext = playerContext;
            playerContext.OnFriendStatusChangedEvent += OnFriendStatusChanged;
        }
        #endregion
        
        #region Methods
        
        private void OnFriendStatusChanged(FriendInfo friendStatus)
        {
            Debug.Log($"Friend AccId: {friendStatus.AccountId} SesId: {friendStatus.SessionId}\nUser {_playerContext.Account.UserId} SesId: {_playerContext.SessionGuid}");
            
            // An entry about the player's own account is skipped.
            if (friendStatus.AccountId == _playerContext.Account.UserId)
                return;

            // Only Approval produces a notice; every other status is ignored.
            switch (friendStatus.Status)
            {
                case FriendStatus.Approval:
                    ShowNotificationMessage("Your friend request approved.", friendStatus.FriendName);
                    break;
            }
        }
        #endregion
    }
    
    public class PartyStatusNotificationHandler
    {
    }
}
