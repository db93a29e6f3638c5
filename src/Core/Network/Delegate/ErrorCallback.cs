/*
 * Callback signature that receives a protocol ErrorCode and an error message string.
 */
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Delegate
{
    public delegate void ErrorCallback(ErrorCode errorCode, string errorMessage);
}
