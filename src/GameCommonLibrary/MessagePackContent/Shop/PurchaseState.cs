/*
 * Byte result of a purchase: Purchased at 0, or one of two other outcomes.
 */
namespace GameCommonLibrary.MessagePackContent.Shop
{
    public enum PurchaseState : byte
    {
        Purchased = 0,

        LimitExceeded = 1,

        NotEnoughMoney = 2
    }
}
