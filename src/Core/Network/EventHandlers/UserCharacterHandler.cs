/*
 * Handles EventCode.UserCharacterUpdate: the base class LZ4-MessagePack-deserializes the bytes
 * into CharacterUserInfo and invokes the callback, skipping the call when the callback is null.
 */
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Character;

namespace Core.Network.EventHandlers
{
    /// <summary>
    /// Receives information about the person's character.
    /// </summary>
    public class UserCharacterHandler : EventHandlerBase<CharacterUserInfo>
    {
        public UserCharacterHandler(System.Action<CharacterUserInfo> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UserCharacterUpdate;
    }
}
