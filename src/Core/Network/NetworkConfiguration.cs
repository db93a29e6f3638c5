/*
 * Unity asset that holds the develop and release Photon configurations and two damage-sending
 * settings, all exposed read-only; the installer reads only the release configuration.
 */
using UnityEngine;

namespace Core.Network
{
    [CreateAssetMenu(fileName = "NetworkConfiguration", menuName = "GameSettings/Network")]
    public class NetworkConfiguration : ScriptableObject
    {
        [SerializeField] private PhotonConfiguration _developConfig;
        [SerializeField] private PhotonConfiguration _releaseConfig;
        /// <summary>
        /// The rate defaults to 1 and the count to 10 unless the asset overrides them in the
        /// inspector.
        /// </summary>
        [SerializeField] private float _sendDamageRate = 1f;
        [SerializeField] private int _sendDamageCount = 10;

        public float SendDamageRate => _sendDamageRate;
        public int SendDamageCount => _sendDamageCount;

        public PhotonConfiguration DevelopConfig => _developConfig;

        public PhotonConfiguration ReleaseConfig => _releaseConfig;
    }
}
