using FPS;
using UnityEngine;

namespace SessionActions
{
    /// <summary>
    /// The gyroscope counterpart of ComputerController: turns the player as the device turns.
    /// Shooting and reloading come from the HUD buttons.
    /// </summary>
    public class GyroRotator : IPlayerController
    {
        /// <summary>
        /// The device attitude is right-handed with z up; this turn makes an upright device look
        /// forward.
        /// </summary>
        private static readonly Quaternion _baseRotation = Quaternion.Euler(90f, 0f, 0f);

        public void Start(PlayerController controller)
        {
            Input.gyro.enabled = true;
        }

        public void Update(PlayerController controller)
        {
            var attitude = Input.gyro.attitude;
            controller.transform.localRotation = _baseRotation * new Quaternion(attitude.x, attitude.y, -attitude.z, -attitude.w);
        }
    }
}
