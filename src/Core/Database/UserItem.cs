/*
 * World-map entry for a playable user, holding a session agent prefab, its UserAgentData, a
 * character type and a female flag. DataContainer returns the UserAgentData, which lets
 * ItemDatabase.GetItemId with ItemType.User map that asset back to this entry's ItemId.
 */
using FPS;

using GameCommonLibrary.MessagePackContent.User.Character;

using UnityEngine;

namespace Core.Database
{
    [System.Serializable]
    public class UserItem : WorldMapItemBase
    {
        [Header("User settings")]
        [SerializeField] private UserSessionAgent _userPrefab;
        [SerializeField] private UserAgentData    _userData;
        [SerializeField] private CharacterType    _characterType;
        [SerializeField] private bool             _female;

        public UserSessionAgent UserPrefab => _userPrefab;
        public UserAgentData    UserData => _userData;
        public bool             Female => _female;

        public override DataContainerBase DataContainer() => _userData;
    }
}
