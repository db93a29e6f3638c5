// Stand-in for ExitGames.Client.Photon.DebugLevel (Photon client library): the levels the game code handles.
namespace ExitGames.Client.Photon
{
    public enum DebugLevel : byte
    {
        ERROR = 1,
        WARNING = 2
    }
}
