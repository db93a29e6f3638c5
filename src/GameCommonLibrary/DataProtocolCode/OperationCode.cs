/*
 * Byte codes that name each type of client request, arranged in numbered groups with gaps between
 * the groups.
 */
namespace GameCommonLibrary.DataProtocolCode
{
    public enum OperationCode : byte
    {
        /// <summary>
        /// Every value is explicit, so reordering members leaves each code unchanged. Gaps such as
        /// 6 to 9 have no member.
        /// </summary>
        Login = 1,

        Logout = 2,

        NameChange = 3,

        SelectCharacterClass = 4,

        /// <summary>
        /// Обновить счетчик рейтинга пользователя +1 или -1
        /// </summary>
        Rating = 5,

        /// <summary>
        /// Codes 10 and 11 enter and leave the world, and codes 15 and 16 carry player movement and
        /// damage.
        /// </summary>
        ClientWorldEnter = 10,

        ClientWorldExit = 11,

        PlayerMove = 15,

        PlayerDamage = 16,

        /// <summary>
        /// Codes 25 to 29 cover adding, subtracting, equipping, unequipping and removing inventory
        /// items.
        /// </summary>
        AddItemToInventory = 25,

        SubItemFromInventory = 26,

        EquipItem = 27,

        UnEquipItem = 28,

        RemoveItem = 29,

        /// <summary>
        /// Codes 30 to 35 cover friends and user lookup, and codes 36 to 41 cover party invites and
        /// removal votes.
        /// </summary>
        AddFriend = 30,

        RemoveFriend = 31,

        ApproveFriend = 32,

        RevokeFriend = 33,

        SearchUser = 34,

        ShowUserInfo = 35,

        AddToParty = 36,

        RemoveFromParty = 37,

        ApproveJoinToParty = 38,

        RevokeJoinToParty = 39,

        ApproveDeleteFromParty = 40,

        RevokeDeleteFromParty = 41,

        /// <summary>
        /// Codes 42 to 45 are purchases and product or price queries, both in-game and in-app.
        /// </summary>
        MakePurchase = 42,

        ShowProductInfo = 43,

        IAPStorePurchase = 44,

        IAPStorePriceInfo = 45,

        RecoverPerson = 51,

        FeedPeople = 52,

        PickUpItem = 60,

        CureYorself = 65,

        GetLocationName = 70,

        CreateWorldObjectAdmin = 80,

        AdvertisingAward = 85
    }
}
