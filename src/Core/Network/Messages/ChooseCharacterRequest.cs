/*
 * Sends OperationCode.SelectCharacterClass with a CharacterUserType payload. The bool callback is
 * optional and defaults to null when the caller omits it.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Character;

namespace Core.Network.Messages
{
    public sealed class ChooseCharacterRequest : RequestBase<CharacterUserType, bool>
    {
        public ChooseCharacterRequest(CharacterUserType type, Action<bool> isSuccessCallback = null) 
            : base(type, isSuccessCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.SelectCharacterClass;
    }
}
