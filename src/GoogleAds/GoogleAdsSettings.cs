/*
 * Asset holding ad app and ad unit ids. In debug mode both getters return fixed test values, and
 * otherwise the Android ids.
 */
using UnityEngine;

namespace GoogleAds
{
    [CreateAssetMenu(fileName = "GoogleAdsSettings", menuName = "Settings/GoogleAdsSettings")]
    public class GoogleAdsSettings : ScriptableObject
    {
        [SerializeField] private string _androidAppID;
        [SerializeField] private string _iosAppID;
        [SerializeField] private string _androidBlockID;
        [SerializeField] private string _iosBlockId;
        /// <summary>
        /// When true, GetAppID and GetRewardVideoBlockId ignore the configured ids.
        /// </summary>
        [SerializeField] private bool _debugMode = false;

        public string GetAppID()
        {
            if (_debugMode)
                return "ca-app-pub-0000000000000000~0000000000"; //Test ads for Android
            return _androidAppID;
        }

        public string GetRewardVideoBlockId()
        {
            if (_debugMode)
                return "ca-app-pub-0000000000000000/0000000000"; //Test ads for Android
            return _androidBlockID;
        }
    }
}
