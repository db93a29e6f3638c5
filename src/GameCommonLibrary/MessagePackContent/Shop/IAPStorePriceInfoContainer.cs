/*
 * Wraps a lookup of in-app purchase products keyed by string. MessagePack sends it as a
 * one-element array that holds the whole map.
 */
using System.Collections.Generic;
using MessagePack;
namespace GameCommonLibrary.MessagePackContent.Shop
{
    [MessagePackObject]
    public struct IAPStorePriceInfoContainer
    {
        [Key(0)] public readonly Dictionary<string, IAPProductInfo> SuperShopPriceDictionary;
        
        [SerializationConstructor]
        public IAPStorePriceInfoContainer(Dictionary<string, IAPProductInfo> superShopPriceDictionary)
        {
            SuperShopPriceDictionary = superShopPriceDictionary;
        }
    }
}
