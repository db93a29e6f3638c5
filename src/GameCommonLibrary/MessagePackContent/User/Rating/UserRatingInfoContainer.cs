/*
 * MessagePack wrapper that carries an array of UserRatingInfo rows under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Rating
{
    [MessagePackObject]
    public struct UserRatingInfoContainer
    {
        [Key(0)] public readonly UserRatingInfo[] UserRatingInfo;

        [SerializationConstructor]
        public UserRatingInfoContainer(UserRatingInfo[] userRatingInfo)
        {
            UserRatingInfo = userRatingInfo;
        }
    }
}
