/*
 * Holds first-person tuning as a ScriptableObject: a distance coefficient that scales world
 * placement and ranges, two scale factors, field of view and player height.
 */
using UnityEngine;

namespace FPS
{
    [CreateAssetMenu(fileName = "FpsSettings", menuName = "GameSettings/FpsSettings", order = 0)]
    public class FpsSettings : ScriptableObject
    {
        [SerializeField] private float _distanceCoefficient = 1f;
        [SerializeField] private float _scaleCoefficient = 1f;
        [SerializeField] private float _basicScale = 1f;
        [SerializeField] private float _fieldOfView = 60f;
        [SerializeField] private float _playerHeigth = 1.5f;

        public float DistanceCoefficient { get { return _distanceCoefficient; } }
        public float ScaleCoefficient { get { return _scaleCoefficient; } }
        public float BasicScale { get { return _basicScale; } }
        public float FieldOfView { get { return _fieldOfView; } }
        public float PlayerHeigth { get { return _playerHeigth; } }
        /// <summary>
        /// One uniform scale is built from three factors; basic 1, distance 2 and scale 0.5 give
        /// (1, 1, 1).
        /// </summary>
        public Vector3 ScaleVector { get { return Vector3.one * (_basicScale * _distanceCoefficient * _scaleCoefficient); } }
    }
}
