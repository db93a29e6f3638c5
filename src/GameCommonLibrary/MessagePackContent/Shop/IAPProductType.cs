/*
 * In-app product kinds with implicit int values 0 to 2.
 */
namespace GameCommonLibrary.MessagePackContent.Shop
{
    public enum IAPProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
