/*
 * Handles a single EventCode and receives the event's payload as raw bytes.
 */
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network
{
    public interface IEventHandler
    {
        EventCode Code { get; }

        void HandleEvent(byte[] data);
    }
}
