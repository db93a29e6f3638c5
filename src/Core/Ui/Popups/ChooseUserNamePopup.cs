/*
 * Lets the player type a user name and sends it to the player data context. The choose button is
 * enabled only while the text passes a validity check. Button state follows every keystroke
 * through onValueChanged, while the name submitted is the value captured when editing ends. A
 * successful change closes the popup; a failure opens an info popup saying the name is taken.
 */
using Core.Network;
using Core.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using System.Text.RegularExpressions;

namespace Core.Ui.Popups
{
    public sealed class ChooseUserNamePopup : UiPopupController
    {
        [SerializeField] private TMP_InputField _userNameInputField;
        [SerializeField] private Button _chooseButton;

        private PlayerDataContext _playerContext;
        private string _userName;

        [Inject]
        private void Construct(PlayerDataContext playerDataContext)
        {
            _playerContext = playerDataContext;
        }

        protected override void Start()
        {
            base.Start();
            _userNameInputField.onValueChanged.AddListener(UpdateButton);
            _userNameInputField.onEndEdit.AddListener(OnEditNameEnded);
            _chooseButton.onClick.AddListener(OnChooseClicked);
            // Checking an empty string makes the button start disabled.
            UpdateButton(string.Empty);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _userNameInputField.onEndEdit.RemoveListener(OnEditNameEnded);
        }

        private void OnChooseClicked()
        {
            _playerContext.TryChangeUserName(_userName, OnUserNameChanged);
        }

        private void OnEditNameEnded(string userName)
        {
            _userName = userName;
        }

        private bool IsValidName(string userName)
        {
            // Accepts 4 to 9 ASCII letters or digits: "Player1" passes, "abc" is too short and
            // "ab_cd" fails the pattern. The null check comes first because Regex.IsMatch throws
            // on null input.
            return
                !string.IsNullOrEmpty(userName) &&
                Regex.IsMatch(userName, "^[a-zA-Z0-9]+$") &&
                userName.Length >= 4 &&
                userName.Length <= 9;
        }

        private void UpdateButton(string userName)
        {
            _chooseButton.interactable = IsValidName(userName);
        }

        private void OnUserNameChanged(bool isSuccess)
        {
            if (isSuccess)
            {
                ClosePopup();
                return;
            }

            var infoPopup = OpenPopup<InfoMessagePopup>();
            infoPopup.Init("Invalid name", "Sorry but it name already exists", "OK");
        }
    }
}
