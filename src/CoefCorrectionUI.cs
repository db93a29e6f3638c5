/*
 * Exposes five debug slider values as read-only properties through a static instance, and shows or
 * hides the panel that holds them. Start sets the instance, so Instance is null until this
 * component has started, and Start also hides the panel.
 */
using UnityEngine;
using FPS.CoefficientDebug;

public class CoefCorrectionUI : MonoBehaviour
{
	private static CoefCorrectionUI _instance;
	[SerializeField]
	private GameObject _controllPanel;
	[SerializeField]
	private ValueSlider _positionSlider;
	[SerializeField]
	private ValueSlider _scaleCoefSlider;
	[SerializeField]
	private ValueSlider _scaleSlider;
	[SerializeField]
	private ValueSlider _fovSlider;
	[SerializeField]
	private ValueSlider _heigthSlider;

	public static CoefCorrectionUI Instance
	{
		get
		{
			return _instance;
		}
	}

	public float PositionCoef
	{
		get
		{
			return _positionSlider.Value;
		}
	}

	public float ScaleCoef
	{
		get
		{
			return _scaleCoefSlider.Value;
		}
	}

	public float Scale
	{
		get
		{
			return _scaleSlider.Value;
		}
	}

	public float FOV
	{
		get
		{
			return _fovSlider.Value;
		}
	}

	public float Heigth
	{
		get
		{
			return _heigthSlider.Value;
		}
	}

	void Start()
	{
		_instance = this;
		_controllPanel.SetActive(false);
	}

	public void ChangeControllPanelState()
	{
		// Flips the panel between shown and hidden, based on its own active flag.
		_controllPanel.SetActive(!_controllPanel.activeSelf);
	}
}
