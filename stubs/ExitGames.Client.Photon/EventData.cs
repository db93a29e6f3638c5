// Stand-in for ExitGames.Client.Photon.EventData (Photon client library): an event pushed by the server.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        /// <summary>
        /// A missing key throws KeyNotFoundException, which the caller catches and logs.
        /// </summary>
        public object this[byte key] => Parameters[key];
    }
}
