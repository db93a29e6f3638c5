/*
 * Top-level data context that tracks the online player count pushed by the server and loads the
 * game's sub-contexts in a fixed sequence once the Photon connection is up. Its initialization
 * coroutine starts each sub-context's Load and waits for that context to report initialized before
 * moving to the next. The whole context is therefore initialized only after the player, store,
 * location and world data are all ready.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Network;
using Core.Network.EventHandlers;
using Core.Player;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.WOI;
using UnityEngine;
using UniRx;
using Zenject;

namespace Core.Data
{
    public sealed class DataContext : DataContextBase
    {
        /// <summary>
        /// Seconds between connection checks while waiting for PhotonService.
        /// </summary>
        private const float WaitConnectionTime = 0.1f;
        
        private readonly PlayerDataContext _playerDataContext;
        private readonly World.WorldDataContext _worldDataContext;
        private readonly StoreDataContext _storeDataContext;
        private readonly LocationDataContext _locationContext;
        private readonly PhotonService _photonService;
        private readonly IntReactiveProperty _onlineUsersCount  = new IntReactiveProperty();
        
        public DataContext(
            PlayerDataContext playerDataContext, 
            PhotonService photonService,
            World.WorldDataContext worldDataContext,
            StoreDataContext storeContext,
            LocationDataContext locationContext)
        {
            _playerDataContext = playerDataContext;
            _photonService = photonService;
            _worldDataContext = worldDataContext;
            _storeDataContext = storeContext;
            _locationContext = locationContext;
            // Registered in the constructor, so the count updates as soon as this context exists,
            // even before initialization.
            _photonService.RegisterEventHandler(new OnlinePlayersEventHandler(OnlineUserChangedCallback));
        }

        /// <summary>
        /// Reads 0 until the first online-players event arrives.
        /// </summary>
        public IReadOnlyReactiveProperty<int> OnlineUsersCount => _onlineUsersCount;
        
        public PlayerDataContext PlayerDataContext => _playerDataContext;
        
        public World.WorldDataContext WorldDataContext => _worldDataContext;
                   
        protected override IEnumerator OnInitializeProcess()
        {
            // Polls every 0.1 s; if the connection never comes up, the loop keeps polling and
            // IsInitialized stays false.
            while (!_photonService.IsConnected)
            { 
                yield return new WaitForSeconds(WaitConnectionTime);
            }
            
            // Load resets the sub-context's IsInitialized and starts its own coroutine, so the
            // loop below waits for this run rather than an earlier one.
            _playerDataContext.Load();

            // The player must also be logged in before the store is loaded.
            while (!_playerDataContext.IsInitialized || !_playerDataContext.IsLogged)
            {
                yield return null;
            }

            _storeDataContext.Load();
            while (!_storeDataContext.IsInitialized)
            {
                yield return null;
            }
            
            _locationContext.Load();
            while (!_locationContext.IsInitialized)
            {
                yield return null;
            }

            _worldDataContext.Load();
            while (!_worldDataContext.IsInitialized)
            {
                yield return null;
            }
        }

        private void OnlineUserChangedCallback(int usersCount)
        {
            _onlineUsersCount.Value = usersCount;
        }
    }
}
