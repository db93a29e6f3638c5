// Stand-in for UnityEngine.Input and its devices (Unity engine): keys/buttons, axes, GPS (LocationService),
// compass, gyroscope and WebCamTexture. What the devices report is set through stand-in-only setters
// (Input.PressKey, LocationService.SetDevice/SetPosition, Compass.SetHeading, Gyroscope.SetAttitude).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static HashSet<string> _queued = NewKeySet();
        private static HashSet<string> _down = NewKeySet();
        private static HashSet<string> _up = NewKeySet();
        public static LocationService location { get; } = new LocationService();
        public static Compass compass { get; } = new Compass();
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static bool GetKeyDown(string name) => _down.Contains(name);
        public static bool GetButtonDown(string buttonName) => _down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => _up.Contains(buttonName);
        /// <summary>No mouse or stick: every axis rests at 0.</summary>
        public static float GetAxis(string axisName) => 0f;

        /// <summary>Stand-in only: the key/button is down during the next frame and up in the frame after.</summary>
        public static void PressKey(string name) => _queued.Add(name);

        internal static void BeginFrame()
        {
            _up = _down;
            _down = _queued;
            _queued = NewKeySet();
        }

        internal static void Reset()
        {
            _queued.Clear();
            _down.Clear();
            _up.Clear();
        }

        private static HashSet<string> NewKeySet() => new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    public enum LocationServiceStatus
    {
        Stopped = 0,
        Initializing = 1,
        Running = 2,
        Failed = 3,
    }

    public struct LocationInfo
    {
        internal LocationInfo(float latitude, float longitude, double timestamp)
        {
            this.latitude = latitude;
            this.longitude = longitude;
            this.timestamp = timestamp;
        }

        public float latitude { get; }

        public float longitude { get; }

        public double timestamp { get; }
    }

    public class LocationService
    {
        private bool _hasPosition;
        public bool isEnabledByUser { get; private set; } = true;

        public LocationServiceStatus status { get; private set; }

        public LocationInfo lastData { get; private set; }

        public void Start() => Start(10f, 10f);

        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) =>
            status = !isEnabledByUser ? LocationServiceStatus.Failed :
                _hasPosition ? LocationServiceStatus.Running : LocationServiceStatus.Initializing;

        public void Stop() => status = LocationServiceStatus.Stopped;

        /// <summary>Stand-in only: whether the user allows location (the GPS switch).</summary>
        public void SetDevice(bool enabledByUser) => isEnabledByUser = enabledByUser;

        /// <summary>Stand-in only: a new fix; a started service becomes Running.</summary>
        public void SetPosition(float latitude, float longitude)
        {
            var timestamp = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0, lastData.timestamp + 0.001);
            lastData = new LocationInfo(latitude, longitude, timestamp);
            _hasPosition = true;
            if (status == LocationServiceStatus.Initializing)
                status = LocationServiceStatus.Running;
        }
    }

    public class Compass
    {
        public bool enabled { get; set; }

        public float trueHeading { get; private set; }

        /// <summary>Stand-in only: the heading in degrees.</summary>
        public void SetHeading(float heading) => trueHeading = heading;
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }

        public Quaternion attitude { get; private set; } = Quaternion.identity;

        /// <summary>Stand-in only: the device attitude.</summary>
        public void SetAttitude(Quaternion attitude) => this.attitude = attitude;
    }

    /// <summary>A camera feed that gives blank frames.</summary>
    public class WebCamTexture : Texture
    {
        public WebCamTexture()
        {
            width = 640;
            height = 480;
        }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
