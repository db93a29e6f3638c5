/*
 * Sends a WorldPosition under OperationCode.PlayerMove with no callback; the position is
 * serialized on each SerializeData call.
 */
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.WOP;

namespace Core.Network.Messages
{
    public class MoveRequest : MessageBase<WorldPosition>
    {
        public MoveRequest(WorldPosition data) : base(data) { }

        public override OperationCode RequestCode => OperationCode.PlayerMove;
    }
}
