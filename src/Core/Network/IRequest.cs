/*
 * A request names its OperationCode and serializes its own payload into bytes.
 */
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network
{
    public interface IRequest
    {
        OperationCode RequestCode { get; }

        byte[] SerializeData();
    }
}
