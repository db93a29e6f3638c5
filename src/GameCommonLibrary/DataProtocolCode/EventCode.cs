namespace GameCommonLibrary.DataProtocolCode
{
    /// <summary>
    /// Byte codes for events pushed by the server, shared with it. They are listed by feature
    /// rather than numeric order, so check every existing value before adding one.
    /// </summary>
    public enum EventCode : byte
    {
        /// <summary>
        /// Обновить баланс пользователя
        /// </summary>
        UserAccountUpdate = 10,

        UserCharacterUpdate = 11,

        UserNameUpdate = 12,

        UserOnlineEvent = 100,

        InventoryUpdate = 40,

        EquipmentUpdate = 41,

        RecoveryEvent = 45,

        UpdateRescuedPeople = 46,

        MatchUpdate = 50,

        DefeatInTheMatch = 55,

        VictoryInTheMatch = 56,

        WorldObjectChangeHub = 59,

        /// <summary>
        /// Кто-то или что-то вошло в зону сессии (Дружественный, враждебный, нейтральный объект)
        /// </summary>
        WorldObjectEnter = 60,

        /// <summary>
        /// Позиция кого-то или чего-то изменилась (Дружественный, враждебный, нейтральный объект)
        /// </summary>
        WorldObjectMove = 61,

        /// <summary>
        /// Кто-то или что-то вышло из зоны сессии (Дружественный, враждебный, нейтральный объект)
        /// </summary>
        WorldObjectRemove = 62,

        WorldObjectDamaged = 63,

        UpdateHealth = 64,

        UpdateFriendStatus = 65,

        UpdatePartyState = 66,

        SendPartyMemberMessage = 67,

        SendDropLoot = 70,

        UpdateUserHealth = 80,

        UpdateUserPetHealth = 81,

        UpdateUserLocationName = 90,

        UpdateIAPStorePurchase = 95,

        UpdateIAPStorePriceInfo = 96
    }
}
