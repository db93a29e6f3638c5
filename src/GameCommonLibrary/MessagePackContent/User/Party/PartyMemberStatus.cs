namespace GameCommonLibrary.MessagePackContent.User.Party
{
    /// <summary>
    /// Unconfirmed and AwaitingApproval are the two sides of a pending invitation; AwaitingVote and
    /// BeganVotingForYou are the two sides of a removal vote. The numbers differ from FriendStatus:
    /// AwaitingApproval is 3 here but 1 there.
    /// </summary>
    public enum PartyMemberStatus : byte
    {
        /// <summary>
        /// Значение по умолчанию. Сюда необходимо "возвращаться", если случились какие-то ошибки
        /// </summary>
        None = 0,

        /// <summary>
        /// Мы состоим
        /// </summary>
        InParty = 1,

        /// <summary>
        /// Мне необходимо принять/отклонить заявку
        /// </summary>
        Unconfirmed = 2,

        /// <summary>
        /// Ждем ответа на приглашение пати
        /// </summary>
        AwaitingApproval = 3,

        /// <summary>
        /// Мне необходимо проголосовать на избавление от этого пользователя в пати
        /// </summary>
        AwaitingVote = 4,

        /// <summary>
        /// Ждем одобрения от кого-то. Голосование не за мной
        /// </summary>
        BeganVotingForYou = 5
    }
}
