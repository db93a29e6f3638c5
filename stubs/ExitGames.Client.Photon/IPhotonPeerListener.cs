// Stand-in for ExitGames.Client.Photon.IPhotonPeerListener (Photon client library): the callbacks a peer
// makes, only ever from inside PhotonPeer.Service().
namespace ExitGames.Client.Photon
{
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnOperationResponse(OperationResponse operationResponse);

        void OnStatusChanged(StatusCode statusCode);

        void OnEvent(EventData eventData);
    }
}
