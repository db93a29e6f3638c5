// Stand-in for ExitGames.Client.Photon.ConnectionProtocol (Photon client library). The stand-in peer always
// uses TCP; the value is kept only because the configuration asset carries it.
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp = 0,
        Tcp = 1
    }
}
