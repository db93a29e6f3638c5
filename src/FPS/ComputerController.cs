/*
 * Drives the player from mouse and buttons. Each Update first checks the SwitchMode button, which
 * toggles between steering the view and a free, visible cursor. While steering is on, mouse
 * movement turns the controller's transform, and Fire1 and Fire2 are forwarded to the weapon.
 */
using UnityEngine;

namespace FPS
{
    public class ComputerController : IPlayerController
    {
        [SerializeField]
        private float _rotateSpeedX = 50f;
        [SerializeField]
        private float _rotateSpeedY = 40f;

        private bool _updateInput = true;

        public void Start(PlayerController controller)
        {
        }

        public void Update(PlayerController controller)
        {
            UpdateSwitch();

            if (_updateInput)
            {
                UpdateInput(controller);
            }
        }

        private void UpdateInput(PlayerController controller)
        {
            // Pitch comes from Mouse Y, negated so moving the mouse up tilts the view up, and yaw
            // from Mouse X, both scaled by deltaTime; the next line zeroes the roll that composing
            // rotations can build up.
            controller.transform.localRotation *= Quaternion.Euler(-_rotateSpeedY * Input.GetAxis("Mouse Y") * Time.deltaTime, _rotateSpeedX * Input.GetAxis("Mouse X") * Time.deltaTime, 0);
            controller.transform.localEulerAngles = new Vector3(controller.transform.localEulerAngles.x, controller.transform.localEulerAngles.y, 0);
            // Pressing Fire1 starts shooting and releasing it calls ReleaseWeapon; Fire2 reloads
            // on release, not on press.
            if (Input.GetButtonDown("Fire1"))
            {
                controller.ShootWeapon();
            }
            else if (Input.GetButtonUp("Fire1"))
            {
                controller.ReleaseWeapon();
            }
            if (Input.GetButtonUp("Fire2"))
            {
                controller.ReloadWeapon();
            }
        }

        private void UpdateSwitch()
        {
            if (Input.GetButtonDown("SwitchMode"))
            {
                _updateInput = !_updateInput;
                // The cursor is hidden and locked while input is on, and shown and free while it
                // is off.
                Cursor.visible = !_updateInput;
                Cursor.lockState = _updateInput ? CursorLockMode.Locked : CursorLockMode.None;
            }
        }
    }
}
