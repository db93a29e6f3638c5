/*
 * Tracks two sets keyed by Guid. The first is a cache of world objects inside a square view range
 * around the user's Mercator position. The second is the SessionAgents placed in the scene for
 * them. Events from the world context, the world object manager, location updates and FPS mode
 * close keep both sets current. Positions are Mercator offsets from the user times
 * DistanceCoefficient, laid on the x/z plane. Agent changes happen only while FpsMode is on, but
 * the object cache is kept in either mode. Damage is applied locally to known agents and also sent
 * to the world context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Database;
using Core.GPS;
using Core.Logging;
using Core.Player;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.Damage;
using GameCommonLibrary.MessagePackContent.World.SOI;
using GameCommonLibrary.MessagePackContent.World.WOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
using Map;
using UniRx;
using World;
using UnityEngine;

namespace FPS
{
    public class SessionAgentManager
    {
        /// <summary>
        /// Raised only for objects newly added to the cache while FpsMode is on. An object cached
        /// earlier does not raise it again.
        /// </summary>
        public event Action<WorldObject> ObjectCreate;

        private readonly Dictionary<Guid, SessionAgent> _sessionAgents = new Dictionary<Guid, SessionAgent>();
        private readonly Dictionary<Guid, WorldObject> _objectInRange = new Dictionary<Guid, WorldObject>();
        public WorldObject[] WorldObjectInRange => _objectInRange.Values.ToArray();

        private readonly WorldDataContext _worldContext;
        private readonly WorldObjectManager _worldManager;
        private readonly LocationDataContext _locationContext;
        private readonly FpsManager _fpsManager;
        private readonly ModelDatabase _modelDatabase;
        private readonly SpawnSystem _spawnSystem;
        private readonly FpsSettings _fpsSettings;

        private SessionAgent _playerSessionAgent;
        private Dog _dogAgent;

        /// <summary>
        /// Mercator position at the last location update. The dog is shifted by the difference
        /// between this and the new position.
        /// </summary>
        private Vector2 _lastUserMerkator;

        public SessionAgentManager(WorldDataContext worldContext,
                                   WorldObjectManager worldManager,
                                   FpsManager fpsManager,
                                   LocationDataContext locationContext,
                                   ModelDatabase modelDatabase,
                                   SpawnSystem spawnSystem,
                                   FpsSettings fpsSettings)
        {
            _worldContext = worldContext;
            _fpsManager = fpsManager;
            _locationContext = locationContext;
            _worldManager = worldManager;

            // The world context's health and damage events feed kill and damage reactions to the
            // scene agents.
            _worldContext.WorldObjectHealthChanged += UpdateObjectHealth;
            _worldContext.WorldReceivedDamage += DamageObject;
            // Leaving the world drops its objects without removal events, so the cache goes too.
            _worldContext.WorldExit += _objectInRange.Clear;

            _worldManager.OnAddObject += AddNewObject;
            _worldManager.OnUpdateObject += OnUpdateWorldObject;
            _worldManager.OnRemoveObject += RemoveObject;

            _lastUserMerkator = locationContext.UserMercator;
            // Every location update rechecks the view range and repositions agents.
            _locationContext.OnLocationChanged().Subscribe(Observer.Create<WorldPosition>(OnUserLocationChanged));

            _fpsManager.CloseFpsModeAction += OnCloseFpsMode;

            _modelDatabase = modelDatabase;
            _spawnSystem = spawnSystem;
            _fpsSettings = fpsSettings;
        }

        /// <summary>
        /// An object in view that is already cached is updated, one not yet cached is added, and
        /// one outside the view is removed.
        /// </summary>
        private void OnUpdateWorldObject(WorldObject worldObject)
        {
            var guid = worldObject.Id;
            if (DoesObjectInViewRange(worldObject))
            {
                if (DoesObjectExist(guid))
                {
                    UpdateObject(worldObject);
                }
                else
                {
                    AddNewObject(worldObject);
                }
            }
            else
            {
                RemoveObject(worldObject.Id);
            }
        }

        private void AddNewObject(WorldObject worldObject)
        {
            // Objects outside the view square are never cached.
            if (!DoesObjectInViewRange(worldObject))
                return;

            UniLogger.Log(UniLogCategory.SessionAgentManager, "New object add request!");

            // Duplicate ids are ignored, so the first cached copy stays until UpdateObject
            // replaces it.
            if (!_objectInRange.ContainsKey(worldObject.Id))
            {
                UniLogger.Log(UniLogCategory.SessionAgentManager, "New object added!");
                _objectInRange.Add(worldObject.Id, worldObject);

                if (_fpsManager.FpsMode && ObjectCreate != null)
                    ObjectCreate(worldObject);
            }
        }

        private void UpdateObject(WorldObject worldObject)
        {
            var guid = worldObject.Id;
            //Cache new world object
            _objectInRange[guid] = worldObject;

            if (!_fpsManager.FpsMode)
                return;

            // Only objects that already have a scene agent are moved.
            if (_objectInRange.ContainsKey(guid) && _sessionAgents.ContainsKey(guid))
            {
                //Update SessionAgent
                var agentPosition = new Vector3(worldObject.MercatorX - _locationContext.UserMercator.x, 0,
                    worldObject.MercatorY - _locationContext.UserMercator.y) * _fpsSettings.DistanceCoefficient;
                _sessionAgents[guid].transform.localScale = _fpsSettings.ScaleVector;
                _sessionAgents[guid].MoveAgentReaction(agentPosition);

                //Update weapon model if User type
                if (worldObject.ItemId.ItemType == ItemType.User)
                {
                    // Agents for User-type objects must be UserSessionAgent instances, or this
                    // cast throws.
                    SetWeaponToAgent((UserSessionAgent) _sessionAgents[guid], worldObject.ConcreteWeaponID);
                }
            }
        }

        private void SetWeaponToAgent(UserSessionAgent agent, ItemId? weaponId)
        {
            // A null weapon id means the user holds nothing, so the agent's weapon is cleared.
            if (weaponId == null)
            {
                agent.ClearWeapon();
                return;
            }

            var weaponItemId = weaponId.Value;
            var modelItem = _modelDatabase.GetItem<ModelItem>(weaponItemId);
            var prefab = modelItem.WeaponPrefab;

            // The weapon is spawned at the world origin before being handed to the agent, which
            // receives the model's Arguments with it.
            var weapon = _spawnSystem.Spawn(prefab, Vector3.zero);

            agent.SetWeapon(weapon, weaponItemId, modelItem.Arguments);
        }

        private void UpdateObjectHealth(Guid guid, WorldObjectInfo worldObjectInfo)
        {
            if (!_fpsManager.FpsMode)
                return;

            // Only the Dead flag is acted on. Other health changes leave the agent untouched.
            if (_objectInRange.ContainsKey(guid) && _sessionAgents.ContainsKey(guid))
            {
                //Update SessionAgent
                if (worldObjectInfo.HealthInfo.Dead)
                {
                    //Kill target
                    _sessionAgents[guid].KillAgentReaction();
                    // The dead agent leaves the dictionary but is not destroyed here. A later
                    // RemoveObject therefore finds no agent and leaves its GameObject in place.
                    _sessionAgents.Remove(guid);
                }
            }
        }

        private void RemoveObject(Guid guid)
        {
            // The cache entry is dropped in any mode.
            if (_objectInRange.ContainsKey(guid))
            {
                _objectInRange.Remove(guid);
            }

            // A dead agent is left in place rather than destroyed.
            if (!_fpsManager.FpsMode || !_sessionAgents.ContainsKey(guid) || _sessionAgents[guid].AgentDead)
                return;

            _sessionAgents[guid].RemoveSessionAgent();
            _sessionAgents.Remove(guid);
        }

        public void AddSesionAgent(SessionAgent agent)
        {
            UniLogger.Log(UniLogCategory.SessionAgentManager, "New session agent added!");

            // A second agent with the same Guid is ignored. The log line is written either way.
            if (!_sessionAgents.ContainsKey(agent.Guid))
            {
                _sessionAgents.Add(agent.Guid, agent);
            }
        }

        private void OnUserLocationChanged(WorldPosition userPosition)
        {
            // The recheck runs first, so the cache used below reflects the new user position.
            ForceViewRechek();

            if (!_fpsManager.FpsMode || _sessionAgents.Count == 0)
            {
                // Outside FPS mode, the reference point is still updated, so the dog's next shift
                // is measured from here.
                _lastUserMerkator = _locationContext.UserMercator;
                return;
            }

            var mercX = _locationContext.UserMercator.x;
            var mercY = _locationContext.UserMercator.y;

            // This is a copy, which allows RemoveObject to delete from the dictionary during this
            // loop.
            var agents = GetAllSessionAgents();

            //Update other world gameObjects
            for (var i = 0; i < agents.Length; i++)
            {
                var guid = agents[i].SessionInfo.SessionId;
                // Requires SetPlayerSessionAgent to have been called. The player is never
                // repositioned here.
                if (guid == _playerSessionAgent.SessionInfo.SessionId)
                    continue;

                if (_objectInRange.ContainsKey(guid))
                {
                    var worldObject = _objectInRange[guid];
                    var agentPosition = new Vector3(worldObject.MercatorX - mercX, 0,
                        worldObject.MercatorY - mercY) * _fpsSettings.DistanceCoefficient;
                    agents[i].transform.localScale = _fpsSettings.ScaleVector;
                    // Other agents are placed at their new offset directly, without the gradual
                    // movement of MoveAgentReaction.
                    agents[i].WaprAgentPosition(agentPosition);
                }
                else
                {
                    // An agent with no cached world object, for example because it left the view
                    // square, is removed.
                    RemoveObject(guid);
                }
            }

            //Updata Dog gameObject
            if (_dogAgent != null)
            {
                var currentDogPosition = _dogAgent.transform.position;
                // The dog is shifted by the user's own Mercator change. For example, a move from
                // (100, 200) to (101, 199) with a coefficient of 2 adds (2, 0, −2) to the dog's
                // current position, and then y is forced to 0.
                var dogPosition = new Vector3(mercX - _lastUserMerkator.x, 0, mercY - _lastUserMerkator.y) *
                                  _fpsSettings.DistanceCoefficient;
                dogPosition += currentDogPosition;
                dogPosition.y = 0;
                _dogAgent.transform.localScale = _fpsSettings.ScaleVector;
                _dogAgent.WaprPosition(dogPosition);
            }

            _lastUserMerkator = _locationContext.UserMercator;
        }

        private void DamageObject(DamageInfo info)
        {
            if (!_fpsManager.FpsMode)
                return;

            SessionAgent source = null;
            SessionAgent target = null;
            var sourceExcist = true;
            var targetExcist = true;
            // An unknown source only skips the source reaction. Targets are still processed.
            if (!_sessionAgents.TryGetValue(info.SourceInfo.SessionId, out source))
            {
                sourceExcist = false;
            }

            if (info.TargetInfoArray == null || info.TargetInfoArray.Length == 0)
            {
                targetExcist = false;
            }

            if (targetExcist)
            {
                //Damage target(s)
                for (int i = 0; i < info.TargetInfoArray.Length; i++)
                {
                    var key = info.TargetInfoArray[i].SessionId;
                    if (_sessionAgents.ContainsKey(key))
                    {
                        // After the loop, target holds the last listed target that had an agent,
                        // or null when none matched.
                        target = _sessionAgents[key];
                        _sessionAgents[key].DamageAgentReaction();
                    }
                }
            }

            if (sourceExcist)
            {
                //Damage reaction from source
                source.DamageTargetReaction(target);
            }
        }

        public void HealAgent(Guid guid)
        {
        }

        public void DamageOtherAgent(SessionObjectInfo caller, SessionObjectInfo[] reciver, Vector3 callerVector)
        {
            // Known receivers react locally. The DamageInfo below is sent to the world context in
            // every case, even with null or empty receivers.
            if (reciver != null && reciver.Length > 0)
            {
                for (int i = 0; i < reciver.Length; i++)
                {
                    var key = reciver[i].SessionId;
                    if (_sessionAgents.ContainsKey(key))
                    {
                        _sessionAgents[key].DamageAgentReaction();
                    }
                }
            }

            _worldContext.SendDamage(new DamageInfo(caller, callerVector, reciver));
        }

        //Clear all agents when mode close
        private void OnCloseFpsMode()
        {
            // Only the agent dictionary is cleared. The cached world objects and the scene objects
            // themselves are left alone.
            _sessionAgents.Clear();
        }

        private bool DoesObjectExist(Guid guid)
        {
            return _objectInRange.ContainsKey(guid);
        }

        public SessionAgent[] GetObjectInRange(Vector3 point, float range)
        {
            var targets = GetAllSessionAgents();
            // The distance test is inclusive, and the caller's own agent is included when it lies
            // within range.
            return targets.Where(t => Vector3.Distance(point, t.transform.position) <= range).ToArray();
        }

        private SessionAgent[] GetAllSessionAgents()
        {
            var sessionValues = new SessionAgent[_sessionAgents.Count];
            _sessionAgents.Values.CopyTo(sessionValues, 0);
            return sessionValues;
        }

        public void SetPlayerSessionAgent(SessionAgent player)
        {
            _playerSessionAgent = player;
        }

        public void SetDogAgent(Dog dog)
        {
            _dogAgent = dog;
        }

        private void ForceViewRechek()
        {
            // Every known world object is re-sorted: those in view are cached and those out of
            // view are removed.
            foreach (var kvp in _worldManager.WorldObjects)
            {
                var worldObject = kvp.Value;
                if (DoesObjectInViewRange(worldObject))
                {
                    AddNewObject(worldObject);
                }
                else
                {
                    RemoveObject(worldObject.Id);
                }
            }
        }

        private bool DoesObjectInViewRange(WorldObject worldObject)
        {
            // One range is used on both axes, so the view area is a square, and its edges count as
            // inside. With a range of 50, offsets of 30 and 50 are in view, while 51 on either
            // axis is out.
            var fovX = _locationContext.UserViewRange;
            var fovY = _locationContext.UserViewRange;
            var mercXY = _locationContext.UserMercator;
            var x = Mathf.Abs(mercXY.x - worldObject.MercatorX);
            var y = Mathf.Abs(mercXY.y - worldObject.MercatorY);

            return x <= fovX && y <= fovY;
        }
    }
}
