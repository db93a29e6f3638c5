// Stand-in for ExitGames.Client.Photon.StatusCode (Photon client library): the connection states the game code names.
namespace ExitGames.Client.Photon
{
    public enum StatusCode
    {
        Connect,
        Disconnect,
        ExceptionOnConnect,
        DisconnectByServerTimeout,
        DisconnectByServerUserLimit,
        DisconnectByServerLogic,
        TimeoutDisconnect
    }
}
