/*
 * Defines outgoing messages. The non-generic base fixes only an operation code and returns null
 * from SerializeData. The generic subclass stores one payload and runs it through
 * LZ4MessagePackSerializer on every SerializeData call.
 */
using GameCommonLibrary.DataProtocolCode;
using MessagePack;

namespace Core.Network
{
    public abstract class MessageBase<TRequestData> : MessageBase
    {
        private readonly TRequestData _data;
        
        public MessageBase(TRequestData data)
        {
            _data = data;
        }

        public override byte[] SerializeData() 
        {
            return LZ4MessagePackSerializer.Serialize(_data);
        }
    }

    /// <summary>
    /// Represents a message to switch and be sent to the server
    /// </summary>
    public abstract class MessageBase : IRequest
    {
        public abstract OperationCode RequestCode { get; }
        
        public virtual byte[] SerializeData() 
        {
            // Subclasses that carry no payload keep this null result.
            return null;
        }
    }
}
