/*
 * MessagePack payload that carries an array of ProductInfo under key 0. It is built through the
 * marked constructor.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.Shop
{
    [MessagePackObject]
    public struct ProductInfoContainer
    {
        [Key(0)] public readonly ProductInfo[] ProductInfos;

        [SerializationConstructor]
        public ProductInfoContainer(ProductInfo[] productInfos)
        {
            ProductInfos = productInfos;
        }
    }
}
