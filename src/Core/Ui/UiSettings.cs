/*
 * Asset that holds the UI canvas prefab, the popup prefabs and the notification message read by
 * UiManager. On load it logs an error if the popup list is null or has empty entries, since
 * UiManager fails on either when it binds popups.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Ui.Notification;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Core.Ui
{
	[CreateAssetMenu(fileName = "UiSettings", menuName = "GameSettings/UISettings")]
	public class UiSettings : ScriptableObject
	{
		[SerializeField]
		private UiCanvas _uiCanvas;
		[SerializeField]
		private List<UiPopupController> _uiPopups;
		[SerializeField]
		private NotificationMessage _notificationMessage;

		public UiCanvas UICanvas => _uiCanvas;
		public List<UiPopupController> UiPopups => _uiPopups;
		public NotificationMessage NotificationMessage => _notificationMessage;

		protected void Awake()
		{
			if (_uiPopups == null)
			{
				Debug.LogError($"UiPopups list in Ui Settings {name} is null.");
				return;
			}

			// Not reached for a null list, because Any would throw on it.
			if (_uiPopups.Any(c => c == null))
			{
				Debug.LogError("UiPopups list contains one or more nullable popups prefabs.");
			}
		}
	}
}
