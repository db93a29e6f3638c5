/*
 * Adds, repositions and removes world objects on a map. A position update comes either from a
 * WorldObject or from a Guid with longitude and latitude.
 */
using System;
using Map;

namespace Core.Map
{
    public interface IMapController
    {
        void AddObjectToMap(WorldObject worldObject);

        void UpdateObjectPosition(WorldObject worldObject);

        void RemoveObject(Guid guid);

        void UpdateObjectPosition(Guid guid, double longitude, double latitude);

        void Redraw();
    }
}
