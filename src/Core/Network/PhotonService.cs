/*
 * Wraps a Photon peer as a Zenject-driven service: Initialize creates the peer and connects, each
 * Tick pumps the peer, and the peer calls back into the listener methods from inside that pump.
 * Outgoing requests share one parameter dictionary and get an increasing short sync code. Requests
 * that await a reply are stored under that code with a deadline. Replies are matched back by sync
 * code and then delivered, turned into error callbacks, or expired by Tick once the deadline
 * passes. Server events are routed by event code to registered handler sets, and connection status
 * is published through a reactive property.
 */
using System;
using System.Collections.Generic;
using Core.Logging;
using ExitGames.Client.Photon;
using GameCommonLibrary.DataProtocolCode;
using MessagePack;
using MessagePack.Resolvers;
using MessagePack.Unity;
using UniRx;
using UnityEngine;
using Zenject;

namespace Core.Network
{
    public sealed class PhotonService : IPhotonPeerListener, IInitializable, ITickable, IDisposable
    {
        /// <summary>
        /// Holds the last status reported by the peer. As a UniRx ReactiveProperty it starts at the
        /// enum default and only notifies when the value actually changes.
        /// </summary>
        private readonly ReactiveProperty<StatusCode> _statusCode = new ReactiveProperty<StatusCode>();
        /// <summary>
        /// Reused for every send and cleared first, so it only ever holds the parameters of the
        /// request being sent.
        /// </summary>
        private readonly Dictionary<byte, object> _sendDictionary = new Dictionary<byte, object>();
        /// <summary>
        /// Awaiters and their deadlines are added and removed together under the same sync code,
        /// which keeps both maps in step.
        /// </summary>
        private readonly Dictionary<short, IResponseAwaiter> _responseAwaiter = new Dictionary<short, IResponseAwaiter>();
        private readonly Dictionary<short, float> _responseTimeouts = new Dictionary<short, float>();
        private readonly Dictionary<EventCode, HashSet<IEventHandler>> _eventHandlers = new Dictionary<EventCode, HashSet<IEventHandler>>();

        private readonly PhotonConfiguration _configuration;
        private readonly IUniLogger _uniLogger;

        /// <summary>
        /// Null until Initialize runs; Tick checks for that, but Dispose and Connect do not.
        /// </summary>
        private PhotonPeer _peer;
        /// <summary>
        /// Copy of Time.time taken at the start of each Tick, used both for new deadlines and for
        /// expiry checks.
        /// </summary>
        private float _currentTime;
        /// <summary>
        /// Incremented before each send, so the first request uses 1; as a short it wraps from
        /// 32767 to -32768 under unchecked arithmetic.
        /// </summary>
        private short _syncCode;

        public PhotonService(
            PhotonConfiguration configuration, 
            IUniLogger uniLogger)
        {
            IsConnected = false;
            _configuration = configuration;
            _uniLogger = uniLogger;
        }

        public StatusCode State => _statusCode.Value;
        public bool IsConnected { get; private set; }

        void IDisposable.Dispose()
        {
            _peer.Disconnect();
        }

        void IInitializable.Initialize()
        {
            // Keeps the player loop, and with it Tick and the peer's Service calls, running while
            // the app is unfocused, and stops the screen from sleeping.
            Application.runInBackground = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            //Необходимо при билде, без этого игнорирование скриптов
            CompositeResolver.RegisterAndSetAsDefault(GeneratedResolver.Instance, UnityResolver.Instance,
                BuiltinResolver.Instance, AttributeFormatterResolver.Instance, PrimitiveObjectResolver.Instance);

            // The peer reports back through this object, so the listener callbacks below are
            // dispatched from the peer's Service call in Tick.
            _peer = new PhotonPeer(this, _configuration.ConnectionProtocol);
            Connect();
        }

        void IPhotonPeerListener.DebugReturn(DebugLevel level, string message)
        {
            // Only errors and warnings are forwarded to the log; other debug levels are dropped.
            switch (level)
            {
                case DebugLevel.ERROR:
                    _uniLogger.LogErrorFormat(UniLogCategory.Network, "PhotonService: {0}", message);
                    break;
                case DebugLevel.WARNING:
                    _uniLogger.LogWarningFormat(UniLogCategory.Network, "PhotonService: {0}", message);
                    break;
            }
        }

        void IPhotonPeerListener.OnEvent(EventData eventData)
        {
            var eventCode = (EventCode) eventData.Code;
            // The outer catch logs only KeyNotFoundException; any other exception raised outside
            // the per-handler catch is not handled here.
            try
            {
                // Events with no registered handler set are logged and otherwise ignored.
                if (_eventHandlers.TryGetValue(eventCode, out HashSet<IEventHandler> handlers))
                {
                    //Получение байтовых данных из события
                    var bytes = (byte[]) eventData.Parameters[(byte) ParameterCode.ServerData];

                    //Обработка события всеми обработчиками для этого события
                    foreach (IEventHandler eventHandler in handlers)
                    {
                        // Each handler gets the same byte array. An exception in one handler is
                        // logged, and the remaining handlers still run.
                        try
                        {
                            eventHandler.HandleEvent(bytes);
                        }
                        catch (Exception e)
                        {
                            _uniLogger.LogException(e);
                        }
                    }
                }
                else
                {
                    _uniLogger.Log(UniLogCategory.Network, "Not listened event: " + eventCode);
                }
            }
            catch (KeyNotFoundException e)
            {
                _uniLogger.LogException(e);
            }
        }

        void IPhotonPeerListener.OnOperationResponse(OperationResponse operationResponse)
        {
            // Reading the sync code and data is covered only by the KeyNotFoundException catch.
            // The inner block catches any exception from the awaiter callbacks and logs it.
            try
            {
                var syncCode = (short) operationResponse[(byte) ParameterCode.SyncCode];
                var data = (byte[]) operationResponse[(byte) ParameterCode.ServerData];

                try
                {
                    var hasAwaiter = _responseAwaiter.TryGetValue(syncCode, out IResponseAwaiter awaiter);
                    // On success the entry is removed before the callback runs, so the awaiter is
                    // never timed out afterwards. A success with no awaiter, for example one that
                    // already expired, is only logged.
                    if (operationResponse.ReturnCode == (short) ErrorCode.Ok)
                    {
                        RemoveResponse(syncCode);
                        if (hasAwaiter)
                        {
                            awaiter.OnResponse(data);
                        }
                        else
                        {
                            _uniLogger.LogWarningFormat(UniLogCategory.Network,"Ignore response: Sync[{0}]", syncCode);
                        }
                    }
                    else if (hasAwaiter)
                    {
                        // Any non-Ok return code goes to the awaiter's error callback with the
                        // server's debug message, again after its entry is removed.
                        RemoveResponse(syncCode);
                        awaiter.ReturnErrorCode((ErrorCode) operationResponse.ReturnCode, operationResponse.DebugMessage);
                    }
                    else
                    {
                        _uniLogger.LogWarningFormat(UniLogCategory.Network, "Ignore response error handler: Sync[{0}]", syncCode);
                    }
                }
                catch (Exception e)
                {
                    _uniLogger.LogException(e);
                }
            }
            catch (KeyNotFoundException e)
            {
                _uniLogger.LogException(e);
            }
        }

        void IPhotonPeerListener.OnStatusChanged(StatusCode statusCode)
        {
            // The property is set before IsConnected changes, so subscribers notified by this
            // assignment still see the previous IsConnected value.
            _statusCode.Value = statusCode;

            switch (statusCode)
            {
                case StatusCode.Connect:
                    IsConnected = true;
                    break;
                case StatusCode.Disconnect:
                    IsConnected = false;
                    break;
                case StatusCode.DisconnectByServerTimeout:
                case StatusCode.DisconnectByServerUserLimit:
                case StatusCode.DisconnectByServerLogic:
                case StatusCode.TimeoutDisconnect:
                    IsConnected = false;
                    break;
                default:
                    // Any other status leaves IsConnected unchanged and is logged as an error.
                    _uniLogger.LogErrorFormat(UniLogCategory.Network,
                        "PhotonService: Unsuported status code {0}", statusCode);
                    break;
            }
        }

        void ITickable.Tick()
        {
            if (_peer == null) return;
            
            // Time is captured before Service, so deadlines registered by callbacks during the
            // pump use this tick's time.
            _currentTime = Time.time;
            _peer.Service();
            // Expiry runs after Service, so a reply that arrives in the same tick as its deadline
            // is delivered rather than timed out.
            ExpiredResponse();
        }

        public bool RegisterEventHandler(IEventHandler eventHandler)
        {
            if(eventHandler == null) throw new ArgumentNullException(nameof(eventHandler));
            
            // Handlers are grouped by their own Code, and a set is created the first time a code
            // is seen.
            if (!_eventHandlers.TryGetValue(eventHandler.Code, out HashSet<IEventHandler> eventHandlers))
            {
                eventHandlers = new HashSet<IEventHandler>();
                _eventHandlers[eventHandler.Code] = eventHandlers;
            }
            // HashSet.Add returns false when an equal handler is already in the set for that code,
            // and this is reported as a failed registration.
            var register = eventHandlers.Add(eventHandler);

            _uniLogger.LogFormat(UniLogCategory.Network,
                register ? "Register event handler {0}" : "Failed register event handler {0} already exists", eventHandler.Code);
            return register;
        }

        public bool SendReliableRequest<T>(T request)
            where T : IRequest
        {
            _sendDictionary.Clear();
            // Trace: after two earlier sends _syncCode is 2, so this request goes out with sync
            // code 3 and any awaiter is stored under 3.
            _syncCode++;

            _sendDictionary[(byte) ParameterCode.SyncCode] = _syncCode;
            _sendDictionary[(byte) ParameterCode.ClientData] = request.SerializeData();

            // Only requests that also implement IResponseAwaiter are tracked. Others are
            // fire-and-forget, and any reply to them is logged as ignored.
            if (request is IResponseAwaiter awaiter)
            {
                RegisterResponseHandler(_syncCode, awaiter);
            }

            // The third argument asks Photon for reliable delivery; the return value is the peer's
            // own report of whether the operation could be sent.
            return _peer.OpCustom((byte) request.RequestCode, _sendDictionary, true);
        }

        public UniRx.IObservable<StatusCode> WhenStatusChanged()
        {
            return _statusCode.AsObservable();
        }

        public UniRx.IObservable<Unit> WhenConnected()
        {
            // A ReactiveProperty replays its current value on subscribe, so subscribing while
            // already connected emits at once; otherwise this emits on each change into Connect.
            return _statusCode.Where(s => s == StatusCode.Connect).Select(s => Unit.Default).AsObservable();
        }

        public void Connect()
        {
            // Joins host and port from the configuration with a colon; the peer must already have
            // been created by Initialize.
            var connectString = $"{_configuration.IpAddress}:{_configuration.Port}";
            _peer.Connect(connectString, _configuration.AppId);
        }

        private void RemoveResponse(short syncCode)
        {
            _responseAwaiter.Remove(syncCode);
            _responseTimeouts.Remove(syncCode);
        }

        private void RegisterResponseHandler<TResponseHandler>(short syncCode, 
            TResponseHandler handler, float timeOut = 10f) where TResponseHandler : IResponseAwaiter
        {
            // A sync code that is still pending can only come from the short counter wrapping onto
            // an unanswered request. It is refused and logged, which leaves the earlier awaiter in
            // place.
            if (_responseAwaiter.ContainsKey(syncCode))
            {
                _uniLogger.LogErrorFormat(UniLogCategory.Network, "Trying registration already exist handler sync key {0}", syncCode);
                return;
            }

            _responseAwaiter.Add(syncCode, handler);
            // Deadline example: a request sent when _currentTime is 5, with the default 10-second
            // timeout, expires on the first tick where Time.time exceeds 15.
            _responseTimeouts.Add(syncCode, _currentTime + timeOut);
        }

        private void ExpiredResponse()
        {
            // Stops after the first expired entry, because removing from a Dictionary while
            // enumerating it would make the enumerator throw. Remaining expired entries are
            // handled on later ticks.
            foreach (var response in _responseTimeouts)
            {
                // A deadline equal to the current time is not yet expired; only strictly earlier
                // deadlines are.
                if (response.Value >= _currentTime) continue;
                var syncKey = response.Key;
                if (_responseAwaiter.TryGetValue(syncKey, out IResponseAwaiter handler))
                {
                    // The timeout callback runs before the entry is removed.
                    handler.ResponseTimeout();
                }
                    
                RemoveResponse(syncKey);
                break;
            }
        }
    }
}
