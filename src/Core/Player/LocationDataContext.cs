/*
 * Keeps the player's GPS position, compass heading and other players' location names as reactive
 * values. Updates from the location service are applied only while the world context reports the
 * player in the world, and on world entry the current position is applied once. Each applied
 * position is converted to Mercator coordinates and sent to the server as a move request. A server
 * event handler merges incoming player location names into one shared dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Data;
using Core.GPS;
using Core.Logging;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Network.Messages;
using Core.Utility;
using World;
using GameCommonLibrary.MessagePackContent.User.UserLocationName;
using GameCommonLibrary.MessagePackContent.World.WOP;
using UniRx;
using UnityEngine;

namespace Core.Player
{
    public sealed class LocationDataContext : DataContextBase
    {
        private readonly FloatReactiveProperty _compass = new FloatReactiveProperty();
        private readonly ReactiveProperty<WorldPosition> _location = new ReactiveProperty<WorldPosition>(new WorldPosition());

        /// <summary>
        /// One dictionary instance is kept for the object's lifetime and changed in place, which is
        /// why changes are pushed with a forced notify.
        /// </summary>
        private readonly ReactiveProperty<Dictionary<Guid?, string>> _playersLocations =
            new ReactiveProperty<Dictionary<Guid?, string>>(new Dictionary<Guid?, string>());

        private readonly WorldDataContext _worldContext;
        private readonly PhotonService _photonService;
        private readonly ILocationService _locationService;

        private Vector2 _userMercator;
        /// <summary>
        /// Zero until OnInitializeProcess copies the view distance from the GPS settings.
        /// </summary>
        private float _userViewRange;

        /// <summary>
        /// Subscribing to the location service here means updates can arrive before initialization
        /// finishes; they are still dropped unless the player is in the world.
        /// </summary>
        public LocationDataContext(WorldDataContext worldContext, PhotonService photonService, ILocationService locationService)
        {
            _worldContext = worldContext;
            _worldContext.WorldEnter += UserWorldEnter;

            _photonService = photonService;

            _locationService = locationService;
            _locationService.Location.Subscribe(Observer.Create<WorldPosition>(OnLocationUpdate));
            _locationService.Compass.Subscribe(Observer.Create<float>(heading => _compass.Value = heading));

            _photonService.RegisterEventHandler(new PlayersLocationUpdateHandler(OnUserLocationNameUpdated));
        }

        public WorldPosition Location => _location.Value;
        public float Compass => _compass.Value;
        public Vector2 UserMercator => _userMercator;
        public float UserViewRange => _userViewRange;
        public Dictionary<Guid?, string> PlayersLocationName => _playersLocations.Value;
        

        protected override IEnumerator OnInitializeProcess()
        {
            _userViewRange = _locationService.GpsSettings.ViewDistance;
            yield break;
        }

        private void UpdatePosition(WorldPosition position)
        {
            // GeoToMercator takes longitude first, then latitude; elements 0 and 1 of its result
            // become the vector's x and y.
            var mercator = MapMathUtility.GeoToMercator(position.Longitude, position.Latitude);

            // The mercator position is set before the notify, since subscribers (the FPS view
            // range) read it.
            _userMercator = new Vector2(mercator[0], mercator[1]);
            // Forced so subscribers are notified even when the new position equals the stored one.
            _location.SetValueAndForceNotify(position);

            SendPositionOnServer(_locationService.Location.Value);
        }

        private void OnLocationUpdate(WorldPosition userLocation)
        {
            // Position updates outside the world are ignored entirely, so Location keeps its last
            // in-world value.
            if (_worldContext.InWorld)
            {
                UpdatePosition(userLocation);
                SendPositionOnServer(userLocation);
            }
        }
        
        private void UserWorldEnter()
        {
            var position = _locationService.Location;
            // If the service has no position yet, nothing is updated or sent until the next
            // location update.
            if (!position.HasValue)
            {
                UniLogger.LogError("Can`t send to server user location when WorldEnter");
                return;
            }

            UpdatePosition(position.Value);
        }

        private void SendPositionOnServer(WorldPosition newPosition)
        {
            var request = new MoveRequest(newPosition);
            _photonService.SendReliableRequest(request);
        }

        private void OnUserLocationNameUpdated(UserLocationContainer locationContainer)
        {
            foreach (var userLocation in locationContainer.DictionaryUserLocation)
            {
                var key = userLocation.Key;
                // Entries with a null player id are skipped, and an existing id has its name
                // replaced.
                if (!key.HasValue) continue;

                var guidKey = key.Value;
                var userLocationName = userLocation.Value;
                if (_playersLocations.Value.ContainsKey(guidKey))
                {
                    _playersLocations.Value[guidKey] = userLocationName;
                }
                else
                {
                    _playersLocations.Value.Add(guidKey, userLocationName);
                }
            }

            // The reference is unchanged, so a plain assignment would not notify; forcing it
            // pushes the same updated dictionary to every subscriber.
            _playersLocations.SetValueAndForceNotify(_playersLocations.Value);
        }
        
        public void GetLocationName(Guid?[] playersIds)
        {
            var request = new GetLocationNameRequest(new UserSessionIdContainer(playersIds), null);
            _photonService.SendReliableRequest(request);
        }

        public UniRx.IObservable<WorldPosition> OnLocationChanged()
        {
            return _location.AsObservable();
        }

        public UniRx.IObservable<float> OnCompassChanged()
        {
            return _compass.AsObservable();
        }
        
        /// <summary>
        /// Subscribers receive the shared dictionary itself, so any changes they make are seen by
        /// this class too.
        /// </summary>
        public UniRx.IObservable<Dictionary<Guid?, string>> OnPlayersLocationChanged()
        {
            return _playersLocations.AsObservable();
        }
    }
}
