using UniRx;
using UnityEngine;

namespace Core.GPS
{
    /// <summary>
    /// Location service settings
    /// </summary>
    [CreateAssetMenu(fileName = "GpsSettings", menuName = "GameSettings/Gps")]
    public class GpsSettings : ScriptableObject
    {
        /// <summary>
        /// Desired location service precision in meters
        /// </summary>
        [SerializeField]
        private float _desiredAccuracyInMeters = 10f;
        /// <summary>
        /// Passed to the device location service as its desired accuracy when the service is
        /// started with default values.
        /// </summary>
        public float DesiredAccuracyInMeters
        {
            get { return _desiredAccuracyInMeters; }
        }
        /// <summary>
        /// Minimum distance (measured in meters) a device must move before update event generated.
        /// </summary>
        [SerializeField]
        private float _updateDistanceInMeters = 10f;
        /// <summary>
        /// Passed to the device location service as its update distance when the service is started
        /// with default values.
        /// </summary>
        public float UpdateDistanceInMeters
        {
            get { return _updateDistanceInMeters; }
        }
        /// <summary>
        /// How much should we wait to receive initial value from sensor
        /// </summary>
        [SerializeField]
        private float _initWaitTimeSeconds = 20;
        public float InitWaitTimeSeconds
        {
            get { return _initWaitTimeSeconds; }
        }
        /// <summary>
        /// Player can see world object when distance less than this value
        /// </summary>
        [SerializeField]
        private float _viewDistance = 25f;
        public float ViewDistance
        {
            get { return _viewDistance; }
        }
        /// <summary>
        /// Reactive, so UnityLocationService sees edits made at runtime while emulation is on and
        /// moves the emulated position at once.
        /// </summary>
        [SerializeField]
        private DoubleReactiveProperty _emulateLongitude = new DoubleReactiveProperty(28.6628189086914);

        public IReadOnlyReactiveProperty<double> EmulatedLongitude
        {
            get { return _emulateLongitude; }
        }

        [SerializeField]
        private DoubleReactiveProperty _emulateLatitude = new DoubleReactiveProperty(50.2629814147949);

        public IReadOnlyReactiveProperty<double> EmulatedLatitude
        {
            get { return _emulateLatitude; }
        }

        /// <summary>
        /// When true, the device position and compass are ignored and the emulated values drive
        /// Location and Compass.
        /// </summary>
        [SerializeField]
        private BoolReactiveProperty _emulateCoordinate;

        public IReadOnlyReactiveProperty<bool> EmulateCoordinate
        {
            get { return _emulateCoordinate; }
        }

        /// <summary>
        /// In degrees. UnityLocationService divides it by 360 before storing, so 90 becomes 0.25.
        /// </summary>
        [SerializeField]
        private FloatReactiveProperty _emulateCompass;

        public FloatReactiveProperty EmulateCompass
        {
            get { return _emulateCompass; }
        }
    }
}
