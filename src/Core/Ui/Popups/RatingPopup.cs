/*
 * Leaderboard popup that requests a rating range from the server and shows each entry as a pooled
 * RatingPlayerItem row. Start creates the list and the pool before loading, because the reply
 * handler fills rows from them. Rows come from the pool factory, which injects the row and
 * subscribes the popup to its events. The info button fills the profile header, and the profile
 * button opens PlayerProfilePopup by account id.
 */
using Core.Network;
using Core.Network.Messages;
using GameCommonLibrary.MessagePackContent.User.Rating;
using TMPro;
using System;
using System.Collections.Generic;
using Core.Logging;
using Core.Pool;
using World;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Core.Ui.Popups
{
    public sealed class RatingPopup : UiPopupController
    {
        [SerializeField] private RectTransform _ratingItemsContainer;
        [SerializeField] private RatingPlayerItem _ratingItemPrefab;
        [SerializeField] private Button _backButton;
        [SerializeField] private Image _profileAvatarImage;
        [SerializeField] private TextMeshProUGUI _profileUserNameText;
        [SerializeField] private TextMeshProUGUI _profileUserRateText;

        /// <summary>
        /// Rows in use, in display order; index i shows entry i of the last reply.
        /// </summary>
        private List<RatingPlayerItem> _ratingItemsList;
        private UnityPool<RatingPlayerItem> _ratingItemsPool;

        private WorldDataContext WorldContext { get; set; }
        private PhotonService PhotonService { get; set; }
        private DiContainer DiContainer { get; set; }

        [Inject]
        private void Construct(WorldDataContext worldContext, PhotonService photon, DiContainer diContainer)
        {
            WorldContext = worldContext;
            PhotonService = photon;
            DiContainer = diContainer;
        }

        protected override void Start()
        {
            _ratingItemsList = new List<RatingPlayerItem>();
            // New rows are created on demand through InstantiateRatingItem.
            _ratingItemsPool = new UnityPool<RatingPlayerItem>(InstantiateRatingItem, 3);
            _backButton.onClick.AddListener(OnBackButtonClicked);
            ShowEmptyUI();
            LoadPlayersTop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _backButton.onClick.RemoveListener(OnBackButtonClicked);
        }

        /// <summary>
        /// Sends GetPlayersRatingRequest with RangeRating(0,25) behind a loading popup. The
        /// callback fills the list first and then closes the loading popup.
        /// </summary>
        private void LoadPlayersTop()
        {
            var loadingPopup = this.OpenPopup<LoadingDataPopup>();
            Action<UserRatingInfoContainer> onCompleteAction = (container) =>
            {
                OnPlayersRatingUpdate(container);
                loadingPopup.ClosePopup();
            };
            PhotonService.SendReliableRequest(new GetPlayersRatingRequest(new RangeRating(0,25), onCompleteAction));
        }

        private void OnPlayersRatingUpdate(UserRatingInfoContainer container)
        {
            UpdateRatingItemsList(container.UserRatingInfo);
        }

        private void OnBackButtonClicked()
        {
            ClosePopup();
        }

        /// <summary>
        /// Reuses existing rows by index and pops new ones only when the reply has more entries
        /// than there are rows. For example, 10 rows and 25 entries reuse rows 0 to 9 and pop 15
        /// more. Rows past the end of a shorter reply keep their old content. SetAsLastSibling
        /// moves each row to the end in turn, so the container order matches the entries. Any
        /// exception is logged and stops the loop, leaving the rows filled so far.
        /// </summary>
        private void UpdateRatingItemsList(UserRatingInfo[] ratingInfoList)
        {
            RatingPlayerItem ratingItem;
            try
            {
                var ratingInfoCount = ratingInfoList.Length;
                for (var i = 0; i < ratingInfoCount; i++)
                {
                    if (_ratingItemsList.Count <= i)
                    {
                        ratingItem = _ratingItemsPool.Pop();
                        _ratingItemsList.Add(ratingItem);
                    }
                    else
                    {
                        ratingItem = _ratingItemsList[i];
                    }

                    ratingItem.SetModelAndUpdate(new RatingItemModel(ratingInfoList[i]));
                    ratingItem.RectTransform.SetAsLastSibling();
                }
            }
            catch (Exception ex)
            {
                UniLogger.LogException(ex, null);
            }
        }

        /// <summary>
        /// Fills the header with the entry's name and score; the header avatar image is left
        /// unchanged.
        /// </summary>
        private void ShowPlayerInfo(RatingItemModel item)
        {
            var ratingInfo = item.RatingInfo;
            _profileUserNameText.text = ratingInfo.UserName;
            _profileUserRateText.text = ratingInfo.Score.ToString();
        }

        private void ShowPlayerProfile(RatingItemModel item)
        {
            var playerProfilePopup = this.OpenPopup<PlayerProfilePopup>();
            playerProfilePopup.SetAccountIdAndUpdate(item.RatingInfo.AccountId);
        }

        private void ShowEmptyUI()
        {
            _profileUserNameText.text = string.Empty;
            _profileUserRateText.text = string.Empty;
        }

        /// <summary>
        /// Instantiates the row under the container, runs Zenject injection on the new GameObject,
        /// and subscribes the popup to the row's events. This happens only once per row, so pooled
        /// reuse needs no new subscription.
        /// </summary>
        private RatingPlayerItem InstantiateRatingItem()
        {
            var result = Object.Instantiate(_ratingItemPrefab, _ratingItemsContainer);
            DiContainer.InjectGameObject(result.gameObject);
            result.OnShowPlayerEvent += ShowPlayerInfo;
            result.OnShowPlayerProfileEvent += ShowPlayerProfile;
            return result;
        }
    }
}
