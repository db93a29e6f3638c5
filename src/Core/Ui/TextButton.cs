/*
 * Button subclass that exposes the text of a TextMeshPro label through its Text property.
 */
using Core.Logging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui
{
    public class TextButton : Button
    {
        [SerializeField] 
        private TextMeshProUGUI _buttonText;

        protected override void Awake()
        {
            base.Awake();

            // If no label is assigned in the inspector, it takes the first TextMeshProUGUI on this
            // object or its children, and it logs an error if there is none.
            if (_buttonText == null)
            {
                _buttonText = GetComponentInChildren<TextMeshProUGUI>();

                if (_buttonText == null)
                {
                    UniLogger.LogError(UniLogCategory.UI, "Text button not found any TextMeshProUGUI component on gameobjects and it`s childrens.", gameObject);
                }
            }
        }

        public string Text
        {
            get => _buttonText.text;
            set => _buttonText.text = value;
        }
    }
}
