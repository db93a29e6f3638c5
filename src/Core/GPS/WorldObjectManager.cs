/*
 * Keeps a client-side map of world objects keyed by Guid, mirroring enter, move and exit events
 * from WorldDataContext and re-raising them as add, update and remove events. An enter for a new
 * Guid creates and stores an object; a repeated enter only refreshes the position of user-type
 * objects. Move and exit events for unknown Guids are logged and dropped. Leaving the world
 * empties the map without raising a remove event for each object.
 */
using System;
using System.Collections.Generic;
using Core.Logging;
using World;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.SOI;
using GameCommonLibrary.MessagePackContent.World.WOI;
using WorldObject = Map.WorldObject;

namespace Core.GPS
{
    public sealed class WorldObjectManager
    {
        private readonly WorldDataContext _worldContext;
        private readonly Dictionary<Guid, WorldObject> _worldObjects = new Dictionary<Guid, WorldObject>();
        
        /// <summary>
        /// Returns the live dictionary, so outside changes decide which later move, exit and enter
        /// events are accepted.
        /// </summary>
        public Dictionary<Guid, WorldObject> WorldObjects
        {
            get { return _worldObjects; }
        }

        public event Action<WorldObject> OnAddObject;
        public event Action<WorldObject> OnUpdateObject;
        public event Action<Guid> OnRemoveObject;
        
        public WorldObjectManager(WorldDataContext worldContext)
        {
            _worldContext = worldContext;
            _worldContext.WorldExit += OnUserWorldExit;
            _worldContext.WorldObjectEnter += WorldContextOnWorldObjectEnter;
            _worldContext.WorldObjectExit += WorldContextOnWorldObjectExit;
            _worldContext.WorldObjectMove += WorldContextOnWorldObjectMove;
        }

        private void WorldContextOnWorldObjectMove(Guid guid, WorldObjectInfo worldObjectInfo)
        {
            OnWorldObjectMove(guid, worldObjectInfo);
        }

        private void WorldContextOnWorldObjectExit(Guid guid, SessionObjectInfo sessionObjectInfo)
        {
            OnWorldObjectRemove(guid);
        }

        private void WorldContextOnWorldObjectEnter(Guid guid, WorldObjectInfo worldObjectInfo)
        {
            OnWorldObjectEntered(guid, worldObjectInfo);
        }

        private void OnWorldObjectMove(Guid guid, WorldObjectInfo worldObjectInfo)
        {
            WorldObject worldObject;
            if (!_worldObjects.TryGetValue(guid, out worldObject))
            {
                UniLogger.LogWarningFormat("Update event for {0} but this object not created yet, ignore", guid);
                return;
            }
            // The stored instance is updated in place, so OnUpdateObject receives the same object
            // the map holds.
            worldObject.SetPosition(worldObjectInfo.Position);
            if (OnUpdateObject != null)
                OnUpdateObject(worldObject);
        }

        private void OnWorldObjectRemove(Guid guid)
        {
            if (!_worldObjects.ContainsKey(guid))
            {
                UniLogger.LogWarningFormat("Remove event for {0} but this object not created in manager", guid);
                return;
            }
            // Removed before the event is raised, so remove handlers already see the map without
            // this Guid.
            _worldObjects.Remove(guid);
            if (OnRemoveObject != null)
                OnRemoveObject(guid);
        }

        private void OnWorldObjectEntered(Guid guid, WorldObjectInfo worldObjectInfo)
        {
            if (_worldObjects.ContainsKey(guid))
            {
                // A repeated enter for a user is treated as a move and raises OnUpdateObject;
                // repeated enters of other types are ignored.
                if (worldObjectInfo.SessionObject.ItemId.ItemType == ItemType.User)
                {
                    OnWorldObjectMove(guid, worldObjectInfo);
                }
                return;
            }
            var worldObject = CreateWorldObjectFromInfo(worldObjectInfo);
            _worldObjects.Add(guid, worldObject);
            if (OnAddObject != null)
                OnAddObject(worldObject);
        }

        private void OnUserWorldExit()
        {
            // No OnRemoveObject is raised here, so listeners must handle world exit themselves.
            _worldObjects.Clear();
        }

        private WorldObject CreateWorldObjectFromInfo(WorldObjectInfo info)
        {
            ItemId id = info.SessionObject.ItemId;
            var position = info.Position;
            // Position is passed longitude first, then latitude; the session id, item id and
            // weapon id come from the info.
            return new WorldObject(position.Longitude, position.Latitude, info.SessionObject.SessionId, id, info.ConcreteWeaponId);
        }
    }

}
