/*
 * Byte error codes, where 0 means Ok and 255 is ServerDataEmpty.
 */
namespace GameCommonLibrary.DataProtocolCode
{
    public enum ErrorCode : byte
    {
        Ok = 0,

        ServerDataEmpty = 255
    }
}
