/*
 * Streams the default webcam into the background material's emission map and starts playback when
 * the component starts.
 */
using UnityEngine;

public class ARCameraRender : MonoBehaviour
{
	[SerializeField]
	private MeshRenderer _background;
	private WebCamTexture _cameraTexture;

	private Vector3 _rotationCorrection;

	void Start()
	{
		_cameraTexture = new WebCamTexture();
		_background.material.SetTexture("_EmissionMap", _cameraTexture);
		_cameraTexture.Play();
	}
}
