namespace GameCommonLibrary.DataProtocolCode
{
    /// <summary>
    /// Keys for Photon operation parameters; the payloads travel as byte arrays under ClientData or
    /// ServerData.
    /// </summary>
    public enum ParameterCode : byte
    {
        /// <summary>
        /// Generated for return local time from server
        /// </summary>
        SyncCode = 1,

        /// <summary>
        /// Data object sent from client to server byte[]
        /// </summary>
        ClientData = 10,

        /// <summary>
        /// Data object sent from server to client byte[]
        /// </summary>
        ServerData = 20
    }
}
