/*
 * Battle preview popup. SetBattleInfo fills the enemy name, picture, difficulty, numbers and
 * description, and the close button closes the popup. Start wires the join button to
 * OnJoinBattleClicked. SetBattleInfo does not depend on Start.
 */
using Core.Ui.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Popups
{
    public class JoinBattlePopup : UiPopupController
    {
        [SerializeField]
        private TextMeshProUGUI _enemyNameText;

        [SerializeField]
        private TextMeshProUGUI _difficultyText;

        [SerializeField]
        private TextMeshProUGUI _numbersText;

        [SerializeField]
        private TextMeshProUGUI _descriptionText;

        [SerializeField]
        private Image _enemyImage;

        [SerializeField]
        private Sprite _emptyEnemySprite;

        [SerializeField]
        private Button _joinBattleButton;

        [SerializeField]
        private Button _closeButton;

        protected override void Start()
        {
            _closeButton.onClick.AddListener(OnCloseClicked);
            _joinBattleButton.onClick.AddListener(OnJoinBattleClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _closeButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Every text is assigned as given, null included.
        /// </summary>
        public void SetBattleInfo(string enemyName, Sprite enemySprite, string difficulty, string numbers, string description)
        {
            // Uses _emptyEnemySprite when no sprite is given. The ?? only catches a true null
            // reference.
            _enemyImage.sprite = enemySprite ?? _emptyEnemySprite;

            _enemyNameText.text = enemyName;
            _difficultyText.text = difficulty;
            _numbersText.text = numbers;
            _descriptionText.text = description;
        }

        #region UI

        private void OnJoinBattleClicked()
        {
        }
        #endregion

        #region Actions

        private void OnCloseClicked()
        {
            ClosePopup();
        }
        #endregion
    }
}
