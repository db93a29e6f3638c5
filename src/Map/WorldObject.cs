/*
 * Holds a map object's latitude and longitude in degrees, with cached spherical Mercator
 * coordinates in meters, its id, its item id and an optional weapon id. The constructors compute
 * Mercator inline, while SetPosition delegates to MapMathUtility.GeoToMercator. CalculateAngle
 * instead uses the ellipsoidal Mercator latitude to get an angle toward another point.
 */
using Core.Utility;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.WOP;
using System;
using UnityEngine;

namespace Map
{
    public class WorldObject
    {
        public Guid Id => _id;
        public float Longitude => _longitude;
        public float Latitude => _latitude;
        public float MercatorX => _mercatorX;
        public float MercatorY => _mercatorY;
        public ItemId ItemId => _itemId;
        public ItemId? ConcreteWeaponID => _concreteWeaponID;
        /// <summary>
        /// A new WorldPosition is built on every read.
        /// </summary>
        public WorldPosition Location => new WorldPosition(Latitude, Longitude);

        private readonly Guid _id;

        private float _longitude;
        private float _latitude;
        private float _mercatorX;
        private float _mercatorY;

        private readonly ItemId _itemId;
        private ItemId? _concreteWeaponID;

        /// <summary>
        /// WGS84 equatorial radius in meters.
        /// </summary>
        const float EarthRadius = 6378137;
        // First eccentricity of the WGS84 ellipsoid.
        const float Eccentricity = 0.0818191908f;

        public WorldObject(float longitude, float latitude, Guid id, ItemId itemId, ItemId? concreteWeaponID)
        {
            _longitude = longitude;
            _latitude = latitude;
            // x = R × longitude in radians; 1 degree gives about 111,319 meters.
            _mercatorX = EarthRadius * (Mathf.PI / 180 * longitude);
            // y = R × ln(tan(π/4 + φ/2)); at latitude 0 this is ln(1) = 0.
            _mercatorY = EarthRadius * Mathf.Log(Mathf.Tan(Mathf.PI / 4 + latitude * Mathf.PI / 180 / 2));

            _id = id;
            _itemId = itemId;
            _concreteWeaponID = concreteWeaponID;
        }

        /// <summary>
        /// This constructor leaves the concrete weapon id null.
        /// </summary>
        public WorldObject(WorldPosition position, Guid id, ItemId itemId)
        {
            _longitude = position.Longitude;
            _latitude = position.Latitude;
            _mercatorX = EarthRadius * (Mathf.PI / 180 * position.Longitude);
            _mercatorY = EarthRadius * Mathf.Log(Mathf.Tan(Mathf.PI / 4 + position.Latitude * Mathf.PI / 180 / 2));

            _id = id;
            _itemId = itemId;
        }

        public float CalculateAngle(double longitude, double latitude)
        {
            // Longitudes and latitudes are in degrees; both differences are taken in radians.
            float dx = ((float)longitude - _longitude) * Mathf.Deg2Rad;
            float logY1 = CalculateLog(_latitude * Mathf.Deg2Rad);
            float logY2 = CalculateLog((float)latitude * Mathf.Deg2Rad);
            float dy = logY2 - logY1;
            // Atan returns between −π/2 and π/2 radians, so opposite directions such as north-east
            // and south-west give the same value; equal latitudes with differing longitudes give
            // ±π/2.
            return Mathf.Atan(dx / dy);
        }

        private float CalculateLog(float latitude)
        {
            float tan = Mathf.Tan(Mathf.PI / 4 + latitude / 2);
            // Ellipsoid correction ((1 − e·sinφ)/(1 + e·sinφ))^(e/2), which equals 1 at the
            // equator.
            float pow = Mathf.Pow((1 - Eccentricity * Mathf.Sin(latitude)) / (1 + Eccentricity * Mathf.Sin(latitude)), Eccentricity / 2);
            return Mathf.Log(tan * pow);
        }

        public void SetPosition(float longitude, float latitude)
        {
            _longitude = longitude;
            _latitude = latitude;

            // The result holds x first and y second.
            float[] coords = MapMathUtility.GeoToMercator(longitude, latitude);
            _mercatorX = coords[0];
            _mercatorY = coords[1];
        }

        public void SetPosition(WorldPosition position)
        {
            SetPosition(position.Longitude, position.Latitude);
        }

        public void SetConcreteWeaponId(ItemId? newId)
        {
            // Passing null removes the weapon id.
            _concreteWeaponID = newId;
        }
    }
}
