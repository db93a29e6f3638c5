/*
 * Keeps an Online Maps view centred on the player's GPS location and shows world objects as
 * markers. Start hooks world add, update and remove events, logout, friend and world-enter events,
 * and the party, location and compass streams, then rebuilds all markers. _worldMapMarkers maps
 * each object id to its object and marker so later events can find it. Changes only set
 * _needRedraw, and a coroutine redraws the map at most once every 1.5 s. Tapping a marker opens a
 * popup only for objects within 0.5 km, and releasing a drag animates the map back to where the
 * press began.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.GPS;
using Core.Logging;
using Core.Map;
using Core.Player;
using DG.Tweening;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.User.Character;
using GameCommonLibrary.MessagePackContent.User.Friends;
using GameCommonLibrary.MessagePackContent.User.Party;
using GameCommonLibrary.MessagePackContent.World.WOP;
using Core.Ui.Popups;
using Map;
using UniRx;
using UnityEngine;
using Core.Database;
using UnityEngine.UI;
using Zenject;

namespace Core.Ui.Map
{
	public class CustomMapController : MonoBehaviour, IMapController
	{
		#region Fields
		
		[SerializeField] private OnlineMaps _onlineMaps = default(OnlineMaps);
		[SerializeField] private MaskableGraphic _mapImage;
		[SerializeField] private OnlineMapsUIRawImageControl _mapImageControl;

		private OnlineMapsMarker _userMarker;
		/// <summary>
		/// Keyed by world object id and holds only markers that were created. The player's own
		/// marker lives in _userMarker and is not stored here.
		/// </summary>
		private Dictionary<Guid, WorldMapMarker> _worldMapMarkers;
		/// <summary>
		/// Map position captured on press. OnMapRelease animates back to it.
		/// </summary>
		private Vector2 _onDragStartMapPosition;

		/// <summary>
		/// Set at the end of Start. OnEnable checks it because on first activation it runs before
		/// Start, when the dictionary does not exist yet.
		/// </summary>
		private bool _isInitialized;
		private Coroutine _loadMapCoroutine;
		private Coroutine _redrawMapCoroutine;

		private IDisposable _onLocationChangedDisposable;
		private IDisposable _onCompassChangedDisposable;
		private IDisposable _onPartyChangedDisposable;
		
		/// <summary>
		/// Raised by every marker change and consumed by RedrawMapWithInterval, so several changes
		/// within one 1.5 s wait cost a single map redraw.
		/// </summary>
		private bool _needRedraw = false;

		/// <summary>
		/// Tap range in km used by TryInteractWithObject.
		/// </summary>
		private const float MaxViewRadiusKm = 0.5f;
		#endregion
		
		#region Properties
		private WorldObjectManager WorldManager { get; set; }

		private TextureDatabase TextureDatabase { get; set; }
		private UiManager UiManager { get; set; }
		private PlayerDataContext PlayerContext { get; set; }
		private LocationDataContext LocationContext { get; set; }
		private global::World.WorldDataContext WorldContext { get; set; }
		#endregion
		
		#region Injections
		
		/// <summary>
		/// Zenject method injection. Start and every handler below use these properties.
		/// </summary>
		[Inject]
		protected void Construct(LocationDataContext locationContext, WorldObjectManager worldManager, TextureDatabase textureDatabase, UiManager uiManager, PlayerDataContext playerContext, global::World.WorldDataContext worldContext)
		{
			WorldContext = worldContext;
			WorldManager = worldManager;
			TextureDatabase = textureDatabase;
			UiManager = uiManager;
			PlayerContext = playerContext;
			LocationContext = locationContext;
		}
		#endregion
		
		#region UnityMethods

		private void Start()
		{
			_worldMapMarkers = new Dictionary<Guid, WorldMapMarker>();

			// RedrawWorldMarkers below draws the objects that already exist; these handlers keep
			// the map in step afterwards.
			WorldManager.OnAddObject += AddObjectToMap;
			WorldManager.OnUpdateObject += UpdateObjectPosition;
			WorldManager.OnRemoveObject += RemoveObject;
			
			// Press and release drive the snap-back animation in OnMapRelease.
			_mapImageControl.OnMapPress += OnMapPress;
			_mapImageControl.OnMapRelease += OnMapRelease;

			PlayerContext.LoggedOut += ClearMap;
			PlayerContext.OnFriendStatusChangedEvent += OnFriendStatusChanged;
			// Leaving the world takes every marker off the map; entering rebuilds them, the
			// player's own marker included.
			WorldContext.WorldEnter += Redraw;
			
			_isInitialized = true;
			
			RedrawWorldMarkers();
			SetMapToPosition(LocationContext.Location);

			// OnDisable stops the loop through this handle; OnEnable starts a new one.
			_redrawMapCoroutine = StartCoroutine(RedrawMapWithInterval());
			
			_onPartyChangedDisposable = PlayerContext.PartyContext.PartyMembers.Subscribe(OnPartyUpdated);
			
			_onLocationChangedDisposable = LocationContext.OnLocationChanged().Subscribe(OnUserLocationChanged);
			_onCompassChangedDisposable = LocationContext.OnCompassChanged().Subscribe(OnUserCompassChanged);
		}
		
		/// <summary>
		/// Detaches from the world manager events, the three streams, and the player and world
		/// context events that Start attached.
		/// </summary>
		private void OnDestroy()
		{
			WorldManager.OnAddObject -= AddObjectToMap;
			WorldManager.OnUpdateObject -= UpdateObjectPosition;
			WorldManager.OnRemoveObject -= RemoveObject;
			
			_onLocationChangedDisposable.Dispose();
			_onCompassChangedDisposable.Dispose();
			_onPartyChangedDisposable.Dispose();
			
			PlayerContext.LoggedOut -= ClearMap;
			PlayerContext.OnFriendStatusChangedEvent -= OnFriendStatusChanged;
			WorldContext.WorldEnter -= Redraw;
		}

		private void OnEnable()
		{
			if (_isInitialized)
			{
				// After a re-enable, the map is recentred and the markers rebuilt once a 0.5 s
				// delay has passed.
				_loadMapCoroutine = StartCoroutine(LoadingMapCoroutine());
				_redrawMapCoroutine = StartCoroutine(RedrawMapWithInterval());
			}
		}

		private void OnDisable()
		{
			// Guards against handles that were never set.
			if (_loadMapCoroutine != null)
			{
				StopCoroutine(_loadMapCoroutine);
			}

			if (_redrawMapCoroutine != null)
			{
				StopCoroutine(_redrawMapCoroutine);
			}
		}
		#endregion

		/// <summary>
		/// Re-textures an existing marker when a friend's state changes. Entries with no session
		/// id, or with no marker here, are ignored. The User item id means a player who is neither
		/// a friend nor in the party falls back to the user texture.
		/// </summary>
		private void OnFriendStatusChanged(FriendInfo info)
		{
			if (info.SessionId == null)
				return;

			if (_worldMapMarkers.TryGetValue(info.SessionId.Value, out WorldMapMarker marker) == false)
				return;
			
			var texture = GetMarkerTexture(info.SessionId.Value, new ItemId(ItemType.User, 0));
			UpdateMarkerTexture(marker.OnlineMapMarker, texture.Texture);
		}

		/// <summary>
		/// Receives the current member map from the party stream. A null map leaves all markers
		/// unchanged.
		/// </summary>
		private void OnPartyUpdated(Dictionary<Guid, PartyMemberInfo> partyMembers)
		{
			if (partyMembers == null)
				return;
			
			// Every player marker is re-textured, so players who left the party lose the party
			// texture and pending members keep the user texture.
			foreach (var markerKeyValue in _worldMapMarkers)
			{
				WorldMapMarker marker = markerKeyValue.Value;
				if (marker.WorldObject.ItemId.ItemType != ItemType.User)
					continue;

				// Errors are logged per marker, so one failing texture does not stop the rest.
				try
				{
					var texture = GetMarkerTexture(markerKeyValue.Key, marker.WorldObject.ItemId);
					UpdateMarkerTexture(marker.OnlineMapMarker, texture.Texture);																
				}
				catch (Exception e)
				{
					UniLogger.LogException(e);
				}
			}
		}

		/// <summary>
		/// Started by OnEnable. OnDisable stops it if the map is hidden before the delay ends.
		/// </summary>
		private IEnumerator LoadingMapCoroutine()
		{
			yield return new WaitForSeconds(0.5f);
			SetMapToPosition(LocationContext.Location);
			RedrawWorldMarkers();
		}
		
		/// <summary>
		/// Each location update recentres the map on the player and moves the player's marker,
		/// which raises the redraw flag.
		/// </summary>
		private void OnUserLocationChanged(WorldPosition userposition)
		{
			SetMapToPosition(userposition);
			UpdateUserMarker(userposition);
		}
		
		private void OnUserCompassChanged(float compassAngle)
		{
			// Compass updates are dropped until the player's marker exists.
			if (_userMarker != null)
			{
				_userMarker.rotation = compassAngle;
			}
		}

		private void SetMapToPosition(WorldPosition mapPosition)
		{
			// Online Maps takes longitude first, then latitude.
			_onlineMaps.SetPosition(mapPosition.Longitude, mapPosition.Latitude);
		}

		/// <summary>
		/// Builds a world object from the player's location and session id, so the shared marker
		/// path picks the player texture through GetMarkerTexture.
		/// </summary>
		private void AddUserMarkerToMap()
		{
			var userObject = new global::Map.WorldObject(LocationContext.Location, PlayerContext.SessionGuid, new ItemId(ItemType.User, 0));
			_userMarker = AddMarkerToMap(userObject);
			// Clearing OnClick makes taps on your own marker do nothing. A failed marker (null) is
			// logged by AddMarkerToMap and the rebuild goes on.
			if (_userMarker != null)
				_userMarker.OnClick = null;
		}
		
		/// <summary>
		/// Logs and returns until AddUserMarkerToMap has made a marker.
		/// </summary>
		private void UpdateUserMarker(WorldPosition userposition)
		{
			if (_userMarker == null)
			{
				UniLogger.LogError("User marker is null");
				return;
			}
			
			_userMarker.SetPosition(userposition.Longitude, userposition.Latitude);
			_needRedraw = true;
		}
		
		/// <summary>
		/// Full rebuild: removes every marker, adds the player's marker, then one marker per object
		/// held by the world manager. Because the dictionary is cleared first, the Add in
		/// AddObjectToMap cannot meet an id left over from an earlier pass.
		/// </summary>
		private void RedrawWorldMarkers()
		{
			ClearMap();
			
			AddUserMarkerToMap();
			
			foreach (KeyValuePair<Guid, global::Map.WorldObject> worldObjectEntry in WorldManager.WorldObjects)
			{
				global::Map.WorldObject worldObject = worldObjectEntry.Value;
				AddObjectToMap(worldObject);
			}
		}
		
		/// <summary>
		/// Also takes the player's marker off the map. Only RedrawWorldMarkers adds it back.
		/// </summary>
		private void ClearMap()
		{
			_worldMapMarkers.Clear();
			_onlineMaps.RemoveAllMarkers();
		}

		/// <summary>
		/// Handler for WorldManager.OnAddObject and for the rebuild loop.
		/// </summary>
		public void AddObjectToMap(global::Map.WorldObject worldObject)
		{
			if (worldObject == null)
			{
				UniLogger.LogError("WorldObject is null");
				return;
			}
			
			OnlineMapsMarker mapMarker = AddMarkerToMap(worldObject);
			// A marker AddMarkerToMap failed to make (null, logged there) is not stored, so
			// position, friend and party updates never reach a null marker.
			if (mapMarker == null)
				return;
			var markerStruct = new WorldMapMarker(worldObject, mapMarker);
			// Dictionary.Add throws if the id is already on the map, so every object must be added
			// only once between clears.
			_worldMapMarkers.Add(markerStruct.WorldObject.Id, markerStruct);
			_needRedraw = true;
		}

		/// <summary>
		/// Handler for WorldManager.OnUpdateObject. It forwards to the id-based overload.
		/// </summary>
		public void UpdateObjectPosition(global::Map.WorldObject worldObject)
		{
			UpdateObjectPosition(worldObject.Id, worldObject.Longitude , worldObject.Latitude );
		}

		/// <summary>
		/// Unknown ids are ignored silently, whereas position updates for unknown ids log an error.
		/// </summary>
		public void RemoveObject(Guid guid)
		{
			if (_worldMapMarkers.ContainsKey(guid) == false)
			{
				return;
			}

			_onlineMaps.RemoveMarker(_worldMapMarkers[guid].OnlineMapMarker, true);
			_worldMapMarkers.Remove(guid);
			_needRedraw = true;
		}

		/// <summary>
		/// The redraw flag is raised even when the id is unknown.
		/// </summary>
		public void UpdateObjectPosition(Guid guid, double longitude, double latitude)
		{
			if (_worldMapMarkers.ContainsKey(guid))
			{
				_worldMapMarkers[guid].OnlineMapMarker.SetPosition(longitude, latitude);
			}
			else
			{
				UniLogger.LogErrorFormat("Can't update map marker position. Marker not exists not contains");
			}
			
			_needRedraw = true;
		}
		
		/// <summary>
		/// Returns null on any failure, after logging the item id and the object id. The click
		/// handler captures this worldObject instance and passes it to the interaction check.
		/// </summary>
		private OnlineMapsMarker AddMarkerToMap(global::Map.WorldObject worldObject)
		{
			OnlineMapsMarker marker = null;
			
			try
			{
				var textureContainer = GetMarkerTexture(worldObject.Id, worldObject.ItemId);
				marker = _onlineMaps.AddMarker(worldObject.Longitude, worldObject.Latitude, textureContainer.Texture);
				marker.OnClick += (OnlineMapsMarkerBase c) => { OnMarkerClicked(worldObject); };
				marker.align = textureContainer.Align;
				marker.scale = textureContainer.Scale;
			}
			catch (Exception e)
			{
				UniLogger.LogErrorFormat(UniLogCategory.None, "Can't add world object marker to map. Id: {0} Guid: {1}",
					worldObject.ItemId,
					worldObject.Id);
				
				UniLogger.LogException(e);
			}
			
			return marker;
		}

		private void UpdateMarkerTexture(OnlineMapsMarker marker, Texture2D texture)
		{
			marker.texture = texture;
			marker.Init();
		}

		/// <summary>
		/// Picks a texture in this order: party member, then friend (IsFriend with a matching
		/// session id), then the player's own session, and otherwise by item type. Example: a
		/// friend who is also in the party gets the party texture, because that check runs first.
		/// </summary>
		private TextureContainer GetMarkerTexture(Guid sessionId, ItemId itemId = default(ItemId))
		{
			if (PlayerContext.PartyContext.InParty && 
			    PlayerContext.PartyContext.IsPartyMember(sessionId))
			{
				return TextureDatabase.PartyMemberMarkerTexture;
			}

			if (PlayerContext.Friends.Any(c =>
			{
				FriendInfo info = c.Value;
				return info.SessionId != null && 
				       info.SessionId.GetValueOrDefault() == sessionId &&
				       c.Value.IsFriend;
			}))
			{
				return TextureDatabase.FriendMarkerTexture;
			}
			
			if (PlayerContext.SessionGuid == sessionId)
			{
				return TextureDatabase.PlayerMarkerTexture;
			}
			
			return TextureDatabase.GetTexture(itemId.ItemType);
		}

		private void OnMarkerClicked(global::Map.WorldObject worldObject)
		{
			TryInteractWithObject(worldObject);
		}

		/// <summary>
		/// Taps farther than MaxViewRadiusKm from the player do nothing. Zombies open an enemy
		/// preview by item id. Weapons, ammo, food and medical items open an item preview by object
		/// id. Users open a profile by object id. Animals and any other type do nothing.
		/// </summary>
		private void TryInteractWithObject(global::Map.WorldObject worldObject)
		{
			var maxDistanceKm = MaxViewRadiusKm;
			bool isNearby = CheckDistanceToUser(worldObject.Latitude, worldObject.Longitude, maxDistanceKm);

			if (isNearby)
			{
				switch (worldObject.ItemId.ItemType)
				{
					case ItemType.Zombie:
						var popup = UiManager.OpenPopup<EnemyPreviewPopup>();
						popup.SetEnemyInfo(worldObject.ItemId);
						break;
					case ItemType.Animal:
						break;
					case ItemType.Weapon:
					case ItemType.AmmoPack:
					case ItemType.Food:
					case ItemType.Medical:
						var itemPreview = UiManager.OpenPopup<ItemPreviewPopup>();
						itemPreview.SetItemInfo(worldObject.Id);
						break;
					case ItemType.User:
						var playerProfile = UiManager.OpenPopup<PlayerProfilePopup>();
						playerProfile.SetSessionIdAndUpdate(worldObject.Id);
						break;
				}
			}
		}

		public void Redraw()
		{
			RedrawWorldMarkers();
		}
		
		/// <summary>
		/// Every release snaps the map back to the press position with an overshooting ease. The
		/// coroutine runs on UniRx's MainThreadDispatcher rather than this component, so OnDisable
		/// does not stop it.
		/// </summary>
		private void OnMapRelease()
		{
			var maxSpeed = 1;
			MainThreadDispatcher.StartCoroutine(LerpMapPosition(_onlineMaps.position, _onDragStartMapPosition, maxSpeed, Ease.OutBack));
		}
	
		private void OnMapPress()
		{
			_onDragStartMapPosition = _onlineMaps.position;
		}

		private IEnumerator LerpMapPosition(Vector2 from, Vector2 to, float speed = 1f, Ease ease = Ease.Linear)
		{
			// Map input is blocked while the map animates and is turned back on when it reaches
			// the target.
			_mapImage.raycastTarget = false;
			float t = 0;
			// Ends when t reaches 1, then the map is put exactly on the target (an overshooting
			// ease may never land on it). At speed 1 this takes about one second.
			while (t < 1)
			{
				float lerpedLon = DOVirtual.EasedValue(from.x, to.x, t, ease);
				float lerpedLat = DOVirtual.EasedValue(from.y, to.y, t, ease);
				_onlineMaps.position = new Vector2(lerpedLon, lerpedLat);
				// Speed is measured in units of t per second. At speed 1 and 60 fps, each frame
				// adds about 0.0167.
				t += speed * Time.deltaTime;

				yield return new WaitForEndOfFrame();
			}

			_onlineMaps.position = to;
			_mapImage.raycastTarget = true;
		}
		
		/// <summary>
		/// The km offsets along longitude and latitude are combined with Pythagoras, and the test
		/// is strict. Example: 0.3 km east and 0.4 km north give 0.5 km, which is not under the 0.5
		/// km tap range.
		/// </summary>
		private bool CheckDistanceToUser(double latitude, double longitude, float maxDistanceKm = 0.01f)
		{
			OnlineMapsUtils.DistanceBetweenPoints(longitude, latitude, LocationContext.Location.Longitude, LocationContext.Location.Latitude, out double distanceInKmByLon, out double distanceInKmByLat);
			float distance = Vector2.Distance(Vector2.zero, new Vector2((float)distanceInKmByLon, (float)distanceInKmByLat));
			
			return distance < maxDistanceKm;
		}

		/// <summary>
		/// Checks the flag every 1.5 s and clears it before redrawing. The loop runs until
		/// OnDisable stops it or the object is destroyed.
		/// </summary>
		private IEnumerator RedrawMapWithInterval()
		{
			while (true)
			{
				if (_needRedraw)
				{
					_needRedraw = false;
					_onlineMaps.Redraw();	
				}
				
				yield return new WaitForSeconds(1.5f);
			}
		}

		/// <summary>
		/// Pairs an object with its marker. The marker field is a reference, so position and
		/// texture updates made through a copy returned by the dictionary indexer still reach the
		/// live marker.
		/// </summary>
		private struct WorldMapMarker
		{
			public global::Map.WorldObject WorldObject;
			public OnlineMapsMarker OnlineMapMarker;

			public WorldMapMarker(global::Map.WorldObject worldObject, OnlineMapsMarker mapMarker)
			{
				WorldObject = worldObject;
				OnlineMapMarker = mapMarker;
			}
		}
	}
}
