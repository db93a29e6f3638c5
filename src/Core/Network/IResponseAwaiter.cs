/*
 * Receives a request's outcome through three calls: timeout, error code with message, or raw
 * server bytes.
 */
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network
{
    public interface IResponseAwaiter
    {
        void ResponseTimeout();

        void ReturnErrorCode(ErrorCode errorCode, string errorMessage);

        void OnResponse(byte[] serverData);
    }
}
