/*
 * Unity asset holding the Photon connection settings (protocol, application id, host address and
 * port), each editable in the inspector and exposed read-only.
 */
using ExitGames.Client.Photon;
using UnityEngine;

namespace Core.Network
{
    [CreateAssetMenu(fileName = "PhotonConfiguration", menuName = "GameSettings/Photon")]
    public class PhotonConfiguration : ScriptableObject
    {
        [SerializeField] private ConnectionProtocol _protocol;
        [SerializeField] private string _appId = "ZombieServer";
        [SerializeField] private string _ipAddress = "localhost";
        /// <summary>
        /// The host defaults to localhost and the port to 5055 unless the asset overrides them;
        /// ushort limits the port to 0 through 65535.
        /// </summary>
        [SerializeField] private ushort _port = 5055;

        public string AppId => _appId;

        public string IpAddress => _ipAddress;

        public ushort Port => _port;

        public ConnectionProtocol ConnectionProtocol => _protocol;
    }
}
