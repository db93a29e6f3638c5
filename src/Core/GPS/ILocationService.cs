using Core.Logging;
using GameCommonLibrary.MessagePackContent.World.WOP;
using UniRx;
using Zenject;

namespace Core.GPS
{
    /// <summary>
    /// Zenject ticks it every frame, so implementations can poll the device and push changes into
    /// the reactive properties.
    /// </summary>
    public interface ILocationService : ITickable
    {
        ReactiveProperty<LocationState> CurrentState { get; }
        FloatReactiveProperty Compass { get; }
        ReactiveProperty<WorldPosition> Location { get; }
        GpsSettings GpsSettings { get; }

        bool IsRunning { get; }

        void StartService();

        /// <summary>
        /// Both arguments are in meters: the desired accuracy, and the movement needed before a new
        /// location is reported.
        /// </summary>
        void StartService(float desiredAccuracyInMeters, float updateDistanceInMeters);

        void StopService();
    }

    public enum LocationState
    {
        /// <summary>
        /// Location service is turned off
        /// </summary>
        Stopped = 0,

        /// <summary>
        /// Location service is starting but we don't have location yet
        /// </summary>
        Initializing = 1,

        /// <summary>
        /// Have some location, no error
        /// </summary>
        Running = 2,

        /// <summary>
        /// Location problem
        /// </summary>
        Failed = 3,

        /// <summary>
        /// User disabled the location service
        /// </summary>
        DisabledByUser = 4
    }
}
