/*
 * Popup that fills its name, health, difficulty and description texts and its image from a
 * creature item looked up in the item database. It closes through its close button.
 */
using Core.Database;
using GameCommonLibrary.MessagePackContent.Item;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Popups
{
	public class EnemyPreviewPopup : UiPopupController
	{
		#region Fields

		[SerializeField] private TextMeshProUGUI _enemyNameText;
		[SerializeField] private TextMeshProUGUI _enemyHealth;
		[SerializeField] private TextMeshProUGUI _difficultyText;
		[SerializeField] private TextMeshProUGUI _descriptionText;
		[SerializeField] private Image _enemyImage;

		[SerializeField] private Sprite _emptyEnemySprite;

		[SerializeField] private Button _closeButton;

		#endregion

		#region Properties

		/// <summary>
		/// Zenject property injection. SetEnemyInfo reads from it.
		/// </summary>
		[Inject]
		private ItemDatabase Database { get; set; }
		#endregion


		protected override void Start()
		{
			_closeButton.onClick.AddListener(OnCloseClicked);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_closeButton.onClick.RemoveAllListeners();
		}

		#region Commands

		public void SetEnemyInfo(ItemId id)
		{
			var enemy = Database.GetItem<CreatureItem>(id);

			// When the lookup gives null, the popup keeps whatever it showed before.
			if (enemy == null) 
				return;
			
			var creatcherData = enemy.CreatcherData;

			// Falls back to _emptyEnemySprite when the creature has no avatar.
			_enemyImage.sprite = creatcherData.Avatar ?? _emptyEnemySprite;
			_enemyNameText.text = creatcherData.CreatcherName;
			_difficultyText.text = creatcherData.Dificult.ToString();
			_enemyHealth.text = creatcherData.Health.ToString();
			_descriptionText.text = creatcherData.CreatcherDescription;
		}
		#endregion    
		
		#region UiCommand

		private void OnCloseClicked()
		{
			ClosePopup();
		}
		#endregion
	}
}
