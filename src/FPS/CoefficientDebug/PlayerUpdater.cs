/*
 * Each frame, applies FpsSettings' field of view to this object's camera and moves it to (0,
 * height, 0).
 */
using UnityEngine;
using Zenject;

namespace FPS.CoefficientDebug
{
	public class PlayerUpdater : MonoBehaviour
	{
		Camera _camera;
		FpsSettings _fpsSettings;

		[Inject]
		void Initialize(FpsSettings fpsSettings)
		{
			_camera = GetComponent<Camera>();
			_fpsSettings = fpsSettings;
		}

		void Update()
		{
			_camera.fieldOfView = _fpsSettings.FieldOfView;
			transform.position = Vector3.up * _fpsSettings.PlayerHeigth;
		}
	}
}
