/*
 * Immutable wrapper that passes one server rating entry to a RatingPlayerItem row.
 */
using GameCommonLibrary.MessagePackContent.User.Rating;

namespace Core.Ui.Popups
{
    public struct RatingItemModel
    {
        public readonly UserRatingInfo RatingInfo;

        public RatingItemModel(UserRatingInfo ratingInfo)
        {
            RatingInfo = ratingInfo;
        }
    }
}
