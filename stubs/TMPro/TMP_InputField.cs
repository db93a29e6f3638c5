// Stand-in for TMPro.TMP_InputField and TMP_Dropdown (TextMesh Pro): the edited text / chosen option and
// their events. The player types by setting `text` (raises onValueChanged) and ends the edit by invoking
// onEndEdit with the text.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string _text = String.Empty;
        [SerializeField] private OnChangeEvent _onValueChanged = new OnChangeEvent();
        /// <summary>
        /// Nothing in this stub raises onEndEdit, unlike TextMesh Pro, where TMP_InputField raises
        /// it itself when the edit ends.
        /// </summary>
        [SerializeField] private SubmitEvent _onEndEdit = new SubmitEvent();

        /// <summary>A change raises onValueChanged with the new text.</summary>
        public string text
        {
            get => _text;
            set
            {
                value = value ?? String.Empty;
                if (value == _text)
                {
                    return;
                }

                _text = value;
                _onValueChanged.Invoke(value);
            }
        }

        public OnChangeEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public SubmitEvent onEndEdit
        {
            get => _onEndEdit;
            set => _onEndEdit = value;
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData() { }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> _options = new List<OptionData>();
        [SerializeField] private int _value;
        [SerializeField] private DropdownEvent _onValueChanged = new DropdownEvent();

        public List<OptionData> options => _options;

        public DropdownEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        /// <summary>Index of the chosen option, clamped to the options; a change raises onValueChanged.</summary>
        public int value
        {
            get => _value;
            set
            {
                var clamped = Math.Max(0, Math.Min(value, _options.Count - 1));
                if (clamped == _value)
                {
                    return;
                }

                _value = clamped;
                _onValueChanged.Invoke(clamped);
            }
        }

        public void AddOptions(List<OptionData> options) => _options.AddRange(options);

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
        }
    }
}
