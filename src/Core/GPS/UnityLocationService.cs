using System;
using Core.Logging;
using GameCommonLibrary.MessagePackContent.World.WOP;
using UniRx;
using UnityEngine;
using Zenject;

namespace Core.GPS
{
    /// <summary>
    /// Location service implementation for Unity. This class initializes required service in constructor, so if you use this service you must guarantee that object of this class exists when you use it.
    /// Methods Start service and StopService can be used to save device energy if you dont need location and don't want to dispose object.
    /// </summary>
    public class UnityLocationService : ILocationService, ITickable
    {
        /// <summary>
        /// Latest received heading
        /// </summary>
        private float _trueHeading;

        /// <summary>
        /// Cached unity location service object.
        /// Cached to optimize performance, because via "UnityEngine.Input.location" returns value(not a reference) of this object
        /// from singleton. 
        /// </summary>
        private readonly LocationService _locationService;

        private LocationInfo _lastLocationInfo;

        /// <summary>
        /// Cached unity compass object.
        /// Cached to optimize performance, because via "UnityEngine.Input.compass" returns value(not a reference) of this object
        /// from singleton. 
        /// </summary>
        private readonly Compass _compass;

        private ICancelable _emulationCoordUpdateCancel;

        public UnityLocationService(GpsSettings gpsSettings)
        {
            // Stays at (0, 0) and Stopped until a Tick reads the device state.
            Location = new ReactiveProperty<WorldPosition>(new WorldPosition(0, 0));
            Compass = new FloatReactiveProperty(0);
            CurrentState = new ReactiveProperty<LocationState>(LocationState.Stopped);
            GpsSettings = gpsSettings;
            _compass = Input.compass;
            _locationService = Input.location;
            // A ReactiveProperty emits its current value on subscribe, so emulation already
            // enabled in the settings takes effect here.
            GpsSettings.EmulateCoordinate.Subscribe(OnEmulationModeChanged);
            // Heading change, in degrees, that must be exceeded before Compass is updated from the
            // device.
            CompassThreshold = 8;
        }

        public FloatReactiveProperty Compass { get; private set; }
        public ReactiveProperty<WorldPosition> Location { get; private set; }
        public ReactiveProperty<LocationState> CurrentState { get; private set; }
        public bool IsRunning { get { return CurrentState.Value == LocationState.Running; } }
        public float DesiredAccuracy { get; private set; }
        public float UpdateDistance { get; private set; }
        public float CompassThreshold { get; private set; }
        public GpsSettings GpsSettings { get; private set; }

        private void OnEmulationModeChanged(bool enable)
        {
            if (enable)
            {
                // Each subscription emits the current value immediately, so enabling emulation
                // jumps straight to the emulated latitude, longitude and heading.
                _emulationCoordUpdateCancel = StableCompositeDisposable.Create(
                    GpsSettings.EmulatedLatitude.Subscribe(OnEmulationLatitudeChanged),
                    GpsSettings.EmulatedLongitude.Subscribe(OnEmulationLongitudeChanged),
                    GpsSettings.EmulateCompass.Subscribe(OnEmulationCompassChanged));
            }
            else if (_emulationCoordUpdateCancel != null)
            {
                // Stops emulated updates. The last emulated position stays until the device
                // reports a fix with a new timestamp.
                _emulationCoordUpdateCancel.Dispose();
            }
        }

        private void OnEmulationCompassChanged(float angle)
        {
            // Degrees, kept as the fraction of a turn the device heading is kept in.
            Compass.Value = angle / 360;
        }

        private void OnEmulationLatitudeChanged(double latitude)
        {
            // A new WorldPosition is assigned and the other coordinate is kept, so subscribers are
            // notified. The double is narrowed to float.
            Location.Value = new WorldPosition((float)latitude, Location.Value.Longitude);
        }

        private void OnEmulationLongitudeChanged(double longitude)
        {
            Location.Value = new WorldPosition(Location.Value.Latitude, (float)longitude);
        }

        public void Tick()
        {
            UpdateLocationFromInput();
            // While emulating, the device heading does not replace the emulated one.
            if (!GpsSettings.EmulateCoordinate.Value)
                UpdateCompassFromInput();
        }

        /// <summary>
        /// Start service with default desired accuracy and update distance
        /// </summary>
        public void StartService()
        {
            StartService(GpsSettings.DesiredAccuracyInMeters, GpsSettings.UpdateDistanceInMeters);
        }

        /// <summary>
        /// Start service with speicified desired desired accuracy and update distance
        /// </summary>
        /// <param name="desiredAccuracyInMeters"></param>
        /// <param name="updateDistanceInMeters"></param>
        public void StartService(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            DesiredAccuracy = desiredAccuracyInMeters;
            UpdateDistance = updateDistanceInMeters;
            // trueHeading is read only while the compass is enabled.
            Input.compass.enabled = true;
            _locationService.Start(desiredAccuracyInMeters, updateDistanceInMeters);
        }

        /// <summary>
        /// Stops service, can be used to save energy
        /// </summary>
        public void StopService()
        {
            Input.location.Stop();
        }

        private void UpdateLocationFromInput()
        {
            var status = _locationService.status;
            // The cast relies on LocationState matching LocationServiceStatus numerically. A
            // user-disabled service overrides whatever status is reported.
            var state = _locationService.isEnabledByUser ? (LocationState)status : LocationState.DisabledByUser;

            if (state != CurrentState.Value)
            {
                CurrentState.Value = state;
                Debug.Log("Change state to: " + state);
            }

            // Device data is read only while the service is Running.
            if (!IsRunning)
            {
                return;
            }

            // A new fix is detected by a changed timestamp. While emulating, device fixes never
            // overwrite Location.
            if (!GpsSettings.EmulateCoordinate.Value && Math.Abs(_lastLocationInfo.timestamp - _locationService.lastData.timestamp) > 0)
            {
                LocationInfo location = _locationService.lastData;
                _lastLocationInfo = location;
                Location.Value = new WorldPosition(location.latitude, location.longitude);
                Debug.Log("ILocationService.UpdateLocation: " + Location.Value);
            }
        }

        private void UpdateCompassFromInput()
        {
            var newHeading = _compass.trueHeading;
            // Compass holds a fraction of a turn (the map marker's rotation); compared in degrees.
            var diff = Compass.Value * 360 - newHeading;
            
            // Wraps the difference into -180..180. For example, stored 0.975 (351°) and new 5°
            // gives 346, then -14, which exceeds 8 and updates.
            if (diff > 180)
                diff -= 360;
            else if (diff < -180)
                diff += 360;
            
            if (Mathf.Abs(diff) > CompassThreshold)
            {
                _trueHeading = newHeading;
                // Stored as a fraction of a turn: 90° becomes 0.25.
                Compass.Value = _trueHeading / 360;
            }
        }
    }
}
