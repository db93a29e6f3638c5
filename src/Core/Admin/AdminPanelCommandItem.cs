/*
 * One row in the admin panel's command list. Initialize sets the shown name and the command, and
 * the button runs that command's Execute. Start wires the click and OnDestroy unwires it.
 */
using Core.Admin.Commands;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Admin
{
    public class AdminPanelCommandItem : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _commandNameText;

        [SerializeField]
        private Button _executeButton;

        private IDebugCommand _command;

        private void Start()
        {
            _executeButton.onClick.AddListener(OnExecuteButtonClicked);
        }

        private void OnDestroy()
        {
            _executeButton.onClick.RemoveAllListeners();
        }

        private void OnExecuteButtonClicked()
        {
            // Until Initialize supplies a command, a click does nothing.
            _command?.Execute();
        }

        public void Initialize(IDebugCommand command, string commandName)
        {
            _commandNameText.text = commandName;
            _command = command;
        }
    }
}
