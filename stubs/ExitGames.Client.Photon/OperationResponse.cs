// Stand-in for ExitGames.Client.Photon.OperationResponse (Photon client library): the server's answer to one
// OpCustom call.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        /// <summary>
        /// A missing key throws KeyNotFoundException, which the caller catches and logs.
        /// </summary>
        public object this[byte key] => Parameters[key];
    }
}
