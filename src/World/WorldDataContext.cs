/*
 * Keeps the client's view of the current world session. Network event handlers feed enter, move,
 * remove, health and damage updates into reactive dictionaries keyed by SessionObjectInfo and pass
 * them on through C# events. EnterToWorld and ExitFromWorld send reliable requests, and their
 * callbacks set InWorld and raise WorldEnter or WorldExit. Outgoing damage passes from SendDamage
 * into a Subject, which is buffered and sent as one PlayerDamage request per batch. The enter,
 * move and remove handlers raise their event before updating the collections, so subscribers see
 * the state as it was before the update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Data;
using Core.Logging;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Network.Messages;
using Core.Player;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.Damage;
using GameCommonLibrary.MessagePackContent.World.Health;
using GameCommonLibrary.MessagePackContent.World.SOI;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
using UniRx;
using UnityEngine;

namespace World
{
    public sealed class WorldDataContext : DataContextBase
    {
        private readonly NetworkConfiguration _networkConfiguration;
        private readonly PhotonService _photonService;
        private readonly PlayerDataContext _playerContext;

        /// <summary>
        /// Filled by enter events, emptied per object by remove events, and cleared completely on
        /// world exit.
        /// </summary>
        private readonly HashSet<SessionObjectInfo> _worldObjectInfos = new HashSet<SessionObjectInfo>();
        /// <summary>
        /// Latest known position of each session object. An entry is added on enter, overwritten on
        /// move and dropped on remove. A move for an object that never entered still adds an entry,
        /// because indexer assignment adds or replaces.
        /// </summary>
        private readonly ReactiveDictionary<SessionObjectInfo, WorldPosition> _worldObjectToPosition = new ReactiveDictionary<SessionObjectInfo, WorldPosition>();
        /// <summary>
        /// Latest health of each session object, set on enter and on each health update, and
        /// dropped on remove.
        /// </summary>
        private readonly ReactiveDictionary<SessionObjectInfo, HealthInfo> _worldObjectToHealth = new ReactiveDictionary<SessionObjectInfo, HealthInfo>();

        /// <summary>
        /// Receives damage queued by SendDamage. The Buffer subscription set up in the constructor
        /// drains it in batches.
        /// </summary>
        private readonly ISubject<DamageInfo> _damageInfoObserver = new Subject<DamageInfo>();

        /// <summary>
        /// Stores the dependencies and registers five event handlers, each given one of this
        /// class's private On methods as its callback, then wires up the damage buffer.
        /// _networkConfiguration is read only here.
        /// </summary>
        public WorldDataContext(NetworkConfiguration networkConfiguration, PhotonService photonService, PlayerDataContext playerContext)
        {
            _networkConfiguration = networkConfiguration;
            _photonService = photonService;
            _playerContext = playerContext;

            _photonService.RegisterEventHandler(new WorldObjectsEnterHandler(OnWorldObjectEnter));
            _photonService.RegisterEventHandler(new WorldObjectMoveHandler(OnWorldObjectMove));
            _photonService.RegisterEventHandler(new WorldObjectRemoveHandler(OnWorldObjectRemove));
            _photonService.RegisterEventHandler(new DamageHandler(OnWorldObjectDamage));
            _photonService.RegisterEventHandler(new HealthUpdateHandler(OnWorldObjectHealthChanged));

            // The buffer flushes when the time window ends or the count is reached, whichever
            // comes first. Empty windows are filtered out so no empty request is sent. The window
            // is SendDamageRate seconds (at least 0.001) and the count SendDamageCount (at least
            // 2). With rate 0.5 and count 10, a batch goes out after 0.5 s or 10 items.
            _damageInfoObserver.Buffer(TimeSpan.FromSeconds(Mathf.Max(0.001f, _networkConfiguration.SendDamageRate)), Mathf.Max(2, _networkConfiguration.SendDamageCount)).Where(i => i.Any()).Subscribe(SendDamageFromCache);
        }

        /// <summary>
        /// Enter, move and health events pass the object's SessionId together with its full
        /// WorldObjectInfo, while exit passes only the SessionObjectInfo.
        /// </summary>
        public event Action<Guid, WorldObjectInfo> WorldObjectEnter;
        public event Action<Guid, WorldObjectInfo> WorldObjectMove;
        public event Action<Guid, SessionObjectInfo> WorldObjectExit;
        public event Action<Guid, WorldObjectInfo> WorldObjectHealthChanged;

        /// <summary>
        /// Raised once for each DamageInfo in an incoming damage container, and only while a
        /// subscriber is attached. Incoming damage is not stored.
        /// </summary>
        public event Action<DamageInfo> WorldReceivedDamage;

        public event Action WorldEnter;
        public event Action WorldExit;

        /// <summary>
        /// Set to true by OnWorldEntered and to false by OnWorldExiting. A failed enter or exit
        /// request leaves it unchanged.
        /// </summary>
        public bool InWorld { get; private set; }

        /// <summary>
        /// Read-only views of the private dictionaries, so subscribers can observe adds, replaces
        /// and removes without being able to change the contents.
        /// </summary>
        public IReadOnlyReactiveDictionary<SessionObjectInfo, WorldPosition> WorldObjectToPosition => _worldObjectToPosition;

        public IReadOnlyReactiveDictionary<SessionObjectInfo, HealthInfo> WorldObjectToHealth => _worldObjectToHealth;

        /// <summary>
        /// InWorld and WorldEnter change only in OnWorldEntered. An error reply goes to
        /// WorldEnterFailed, which only logs it.
        /// </summary>
        public void EnterToWorld()
        {
            var request = new WorldEnter(OnWorldEntered) { ErrorCallback = WorldEnterFailed };
            _photonService.SendReliableRequest(request);
        }

        /// <summary>
        /// Works like EnterToWorld: a reply runs OnWorldExiting, and an error reply is logged by
        /// OnWorldExitingError.
        /// </summary>
        public void ExitFromWorld()
        {
            var request = new WorldExit(OnWorldExiting) { ErrorCallback = OnWorldExitingError };
            _photonService.SendReliableRequest(request);
        }

        /// <summary>
        /// Only damage whose source is this player's session is queued (true); any other damage is
        /// logged and dropped (false). SendDamageFromCache sends the queued damage later, not within
        /// this call.
        /// </summary>
        public bool SendDamage(DamageInfo damageInfo)
        {
            if (damageInfo.SourceInfo.SessionId != _playerContext.SessionGuid)
            {
                // The warning lists the targets joined by commas, or prints Null when
                // TargetInfoArray is null.
                UniLogger.LogWarningFormat(UniLogCategory.Action, "Does not send damage, applied from other session object [{0}] to target [{1}]", damageInfo.SourceInfo.ToString(), damageInfo.TargetInfoArray != null ? string.Join(", ", damageInfo.TargetInfoArray.Select(v => v.ToString()).ToArray()) : "Null");
                return false;
            }

            // The item waits until its Buffer window closes or the count is reached. With a rate
            // of 0.5, an item pushed here leaves within about 0.5 s.
            _damageInfoObserver.OnNext(damageInfo);

            return true;
        }

        /// <summary>
        /// The coroutine ends at its first step and does no work.
        /// </summary>
        protected override IEnumerator OnInitializeProcess()
        {
            yield break;
        }

        private void OnWorldObjectHealthChanged(WorldObjectInfoContainer worldObjectInfoContainer)
        {
            // Unlike the enter and move handlers, this one writes HealthInfo before raising the
            // event, so subscribers already read the new value from WorldObjectToHealth. An object
            // with no earlier entry gets a new one.
            foreach (var worldObjectInfo in worldObjectInfoContainer.WorldObjectInfos)
            {
                _worldObjectToHealth[worldObjectInfo.SessionObject] = worldObjectInfo.HealthInfo;
                WorldObjectHealthChanged?.Invoke(worldObjectInfo.SessionObject.SessionId, worldObjectInfo);
            }
        }

        private void OnWorldObjectDamage(DamageInfoContainer damageInfoContainer)
        {
            var damageInfos = damageInfoContainer.DamageInfos;

            // A null DamageInfos array returns here without raising anything, and an empty array
            // raises nothing in the loop below.
            if (damageInfos == null)
            {
                return;
            }

            // Takes a copy of the delegate, so a handler that subscribes or unsubscribes does not
            // change which handlers this loop calls.
            var handler = WorldReceivedDamage;
            if (handler != null)
            {
                foreach (var damageInfo in damageInfos)
                {
                    handler(damageInfo);
                }
            }
        }

        /// <summary>
        /// Receives only non-empty batches from the Buffer subscription and sends each whole batch
        /// as one PlayerDamage request. With a count of 10, eleven quick SendDamage calls produce
        /// one request of 10 items, then one of 1 item when the window ends.
        /// </summary>
        private void SendDamageFromCache(IList<DamageInfo> damageInfos)
        {
            _photonService.SendReliableRequest(new PlayerDamage(new DamageInfoContainer(damageInfos.ToArray())));
        }

        private void OnWorldObjectRemove(SessionObjectInfoContainer sessionObjectContainer)
        {
            var handler = WorldObjectExit;
            foreach (var sessionObject in sessionObjectContainer.SessionObjects)
            {
                var sessionGuid = sessionObject.SessionId;

                // WorldObjectExit fires before the removals, so subscribers can still read the
                // object's last position and health. Removing an object that is not present leaves
                // each collection unchanged.
                handler?.Invoke(sessionGuid, sessionObject);

                _worldObjectInfos.Remove(sessionObject);
                _worldObjectToPosition.Remove(sessionObject);
                _worldObjectToHealth.Remove(sessionObject);
            }
        }

        private void OnWorldObjectMove(WorldObjectInfoContainer worldObjectPositionContainer)
        {
            // An empty package is only logged, and the loop below then does nothing.
            if (worldObjectPositionContainer.WorldObjectInfos.Length <= 0)
            {
                UniLogger.LogWarning("World update package is empty");
            }

            var handler = WorldObjectMove;

            foreach (var worldObjectInfo in worldObjectPositionContainer.WorldObjectInfos)
            {
                // The event fires before the position is stored, so during the event
                // WorldObjectToPosition still holds the previous position, or no entry at all for
                // an object not seen before.
                handler?.Invoke(worldObjectInfo.SessionObject.SessionId, worldObjectInfo);

                _worldObjectToPosition[worldObjectInfo.SessionObject] = worldObjectInfo.Position;
            }
        }

        private void OnWorldObjectEnter(WorldObjectInfoContainer worldObjectPositionContainer)
        {
            if (worldObjectPositionContainer.WorldObjectInfos.Length <= 0)
            {
                UniLogger.LogWarning("World update package is empty");
            }

            var handler = WorldObjectEnter;

            foreach (var worldObjectInfo in worldObjectPositionContainer.WorldObjectInfos)
            {
                var sessionId = worldObjectInfo.SessionObject.SessionId;

                // During this event, neither dictionary holds the values carried by this package
                // yet.
                handler?.Invoke(sessionId, worldObjectInfo);

                _worldObjectInfos.Add(worldObjectInfo.SessionObject);
                _worldObjectToPosition[worldObjectInfo.SessionObject] = worldObjectInfo.Position;
                _worldObjectToHealth[worldObjectInfo.SessionObject] = worldObjectInfo.HealthInfo;
            }
        }

        /// <summary>
        /// Only logs the error. InWorld and the WorldEnter event are left untouched.
        /// </summary>
        private void WorldEnterFailed(ErrorCode errorcode, string errormessage)
        {
            UniLogger.LogErrorFormat(UniLogCategory.User, "Enter to world failed with error code {0} message: {1}", errorcode, errormessage);
        }

        private void OnWorldExiting(bool successful)
        {
            // State is reset before WorldExit fires, so subscribers see InWorld as false, an empty
            // object set and a cleared party context.
            InWorld = false;
            _worldObjectInfos.Clear();
            _playerContext.PartyContext.Clear();
            OnWorldExit();
            UniLogger.Log(UniLogCategory.User, "Player exiting from world");
        }

        private void OnWorldExitingError(ErrorCode errorcode, string errormessage)
        {
            UniLogger.LogErrorFormat(UniLogCategory.User, "Exiting from world failed with error code {0} message: {1}", errorcode, errormessage);
        }

        private void OnWorldEntered(bool successful)
        {
            // InWorld is set before WorldEnter fires, so subscribers read it as true.
            InWorld = true;
            OnWorldEnter();
            UniLogger.Log(UniLogCategory.User, "Player entered to world");
        }

        private void OnWorldEnter()
        {
            // The delegate is copied before the null check, so an unsubscribe between the check
            // and the call cannot make the call hit null.
            var handler = WorldEnter;
            handler?.Invoke();
        }

        private void OnWorldExit()
        {
            var handler = WorldExit;
            handler?.Invoke();
        }
    }
}
