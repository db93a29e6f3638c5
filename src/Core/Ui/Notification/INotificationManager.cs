/*
 * Shows a notification text with an optional title, and is also a Zenject IInitializable.
 */
using Zenject;

namespace Core.Ui.Notification
{
    public interface INotificationManager : IInitializable
    {
        void ShowNotification(string text, string title = "");
    }
}
