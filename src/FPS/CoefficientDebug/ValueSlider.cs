/*
 * Adds an integer base, stepped by the minus and plus buttons, to a slider's value, and shows the
 * sum in a label. Value returns that sum, so a base of 3 and a slider at 0.5 give 3.5.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FPS.CoefficientDebug
{
	public class ValueSlider : MonoBehaviour
	{
		[SerializeField]
		private Slider _slider;
		[SerializeField]
		private Text _sliderValueLabel;
		[SerializeField]
		private Text _baseValueLabel;
		[SerializeField]
		private Button _minusButton;
		[SerializeField]
		private Button _plusButton;
		[SerializeField]
		private int _defaultSliderValue;
		[SerializeField]
		private int _defaultBaseValue;

		private int _baseValue;
		[SerializeField]
		private bool _useBaseField = true;

		public float Value
		{
			get
			{
				return _baseValue + _slider.value;
			}
		}

		void Start()
		{
			_baseValue = _defaultBaseValue;
			_slider.onValueChanged.AddListener(OnSliderValueChange);
			// The listener is added first, so this assignment refreshes the sum label whenever it
			// changes the slider's value.
			_slider.value = _defaultSliderValue;
			if (!_useBaseField)
			{
				// Hides the whole base row. The buttons stay unwired, so the base keeps its
				// default.
				_baseValueLabel.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				_minusButton.onClick.AddListener(DecreseBase);
				_plusButton.onClick.AddListener(IncreseBase);
			}
		}

		void OnSliderValueChange(float value)
		{
			_sliderValueLabel.text = (_baseValue + value).ToString();
		}

		void DecreseBase()
		{
			// The base never goes below zero through this button.
			if (_baseValue > 0)
				_baseValue--;
			UpdateBaseLabel();
		}

		void IncreseBase()
		{
			_baseValue++;
			UpdateBaseLabel();
		}

		void UpdateBaseLabel()
		{
			_sliderValueLabel.text = (_baseValue + _slider.value).ToString();
			_baseValueLabel.text = _baseValue.ToString();
		}
	}
}
