/*
 * Sends a single bool under OperationCode.RecoverPerson; as a MessageBase, it takes no callback.
 */
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    /// <summary>
    /// Request for recovery person
    /// </summary>
    public sealed class RecoveryPersonRequest : MessageBase<bool>
    {
        public RecoveryPersonRequest(bool isRecovered) : base(isRecovered)
        {
        }

        public override OperationCode RequestCode => OperationCode.RecoverPerson;
    }
}
