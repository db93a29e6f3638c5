namespace GameCommonLibrary.MessagePackContent.User.Friends
{
    /// <summary>
    /// None is 0 and the default. Values 1 and 2 are the two sides of the same pending request.
    /// </summary>
    public enum FriendStatus : byte
    {
        None = 0,

        /// <summary>
        /// Ожидание одобрения/отклонения моей заявки
        /// </summary>
        AwaitingApproval = 1,

        /// <summary>
        /// Мне необхадимо одобрить/отклонить заявку на дружбу
        /// </summary>
        Unconfirmed = 2,

        Approval = 3,

        Revoked = 4
    }
}
