/*
 * Exposes the crosshair RectTransform's position and raises an event carrying that position so
 * listeners can follow it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Ui.Game
{
    public class HUDCrosshairPanel : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _crosshairRectTransform;

        public event Action<Vector3> OnCrosshairPositionChangedEvent;

        /// <summary>
        /// Returns the transform's world-space position, not its anchored position.
        /// </summary>
        public Vector3 GetCrosshairScreenPosition()
        {
            return _crosshairRectTransform.position;
        }

        public void SetCrosshairPosition(Vector3 newPosition)
        {
            OnCrosshairPositionChangedEvent?.Invoke(GetCrosshairScreenPosition());
        }
    }
}
