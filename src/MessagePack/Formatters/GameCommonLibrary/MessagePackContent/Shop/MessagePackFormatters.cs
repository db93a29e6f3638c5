/*
 * Converts six shop message types to and from MessagePack positional arrays: in-app purchase
 * product entries, a container mapping string keys to those entries, priced shop products, a
 * container of product arrays, a purchase result and a shop inventory entry. Each Serialize writes
 * a fixed array header, then the fields in index order, hands non-primitive fields to formatters
 * taken from the resolver, and returns the bytes it added. Each Deserialize rejects a nil marker
 * and reads the array length from the data. It fills locals that start at their defaults by index,
 * skips unknown extra elements and then calls the type's constructor.
 */
using System;
using System.Collections.Generic;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.Shop;

namespace MessagePack.Formatters.GameCommonLibrary.MessagePackContent.Shop
{
    /// <summary>
    /// Encodes IAPProductInfo as [ProductId, Price, ItemsCount, GooglePlayId, AppStoreId, ProductType];
    /// the price is a float64 and the product type goes through its int32 formatter.
    /// </summary>
    public sealed class IAPProductInfoFormatter : IMessagePackFormatter<IAPProductInfo>
    {
        /// <summary>
        /// Field order here is the wire contract that Deserialize's case numbers read back; moving
        /// one write without moving its case shifts every later field into the wrong variable.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, IAPProductInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            // For a count of six the header is a single fixarray byte, and the count must equal
            // the six writes that follow or a reader loses its place in the stream.
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 6);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.ProductId, formatterResolver);
            // WriteDouble emits the float64 form whatever the value, so the price always costs
            // nine bytes, e.g. 0.99 and 100 both take nine.
            offset += MessagePackBinary.WriteDouble(ref bytes, offset, value.Price);
            // Unlike the price, the count uses the shortest integer form, e.g. 3 takes one byte
            // and 300 takes three.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ItemsCount);
            // The string formatter writes nil for a null id, so a product lacking one store id
            // still decodes, with that id null.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.GooglePlayId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.AppStoreId, formatterResolver);
            offset += formatterResolver.GetFormatterWithVerify<IAPProductType>().Serialize(ref bytes, offset, value.ProductType, formatterResolver);
            return offset - startOffset;
        }

        public IAPProductInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // Rejecting nil up front means a missing product throws instead of yielding an entry
            // with every field at its default.
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            // The loop runs to the length found in the data, so a four-element array decodes with
            // AppStoreId null and ProductType at its default, and a seven-element array has its
            // last element skipped.
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __ProductId__ = default(string);
            var __Price__ = default(double);
            var __ItemsCount__ = default(int);
            var __GooglePlayId__ = default(string);
            var __AppStoreId__ = default(string);
            var __ProductType__ = default(IAPProductType);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ProductId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __Price__ = MessagePackBinary.ReadDouble(bytes, offset, out readSize);
                        break;
                    case 2:
                        __ItemsCount__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    case 3:
                        __GooglePlayId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 4:
                        __AppStoreId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 5:
                        __ProductType__ = formatterResolver.GetFormatterWithVerify<IAPProductType>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        // ReadNextBlock returns the size of the whole unknown element, nested
                        // content included, so the offset still lands on the next element.
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                // Each branch sets readSize to the size of the element it read, so this addition
                // moves exactly one element ahead.
                offset += readSize;
            }

            // The reported size spans the header plus all elements, which lets the caller continue
            // directly after this product.
            readSize = offset - startOffset;
            return new IAPProductInfo(__ProductId__, __Price__, __ItemsCount__, __GooglePlayId__, __AppStoreId__, __ProductType__);
        }
    }

    /// <summary>
    /// Encodes IAPStorePriceInfoContainer as a one-element array wrapping the string-keyed map.
    /// </summary>
    public sealed class IAPStorePriceInfoContainerFormatter : IMessagePackFormatter<IAPStorePriceInfoContainer>
    {
        /// <summary>
        /// Only the map is written inside a one-byte header, so an empty map costs two bytes: the
        /// header plus an empty map marker.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, IAPStorePriceInfoContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // A null dictionary is written as nil by the dictionary formatter and comes back as
            // null, not as an empty map.
            offset += formatterResolver.GetFormatterWithVerify<Dictionary<string, IAPProductInfo>>().Serialize(ref bytes, offset, value.SuperShopPriceDictionary, formatterResolver);
            return offset - startOffset;
        }

        public IAPStorePriceInfoContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // A zero-length outer array leaves this null, and the constructor receives it as is.
            var __SuperShopPriceDictionary__ = default(Dictionary<string, IAPProductInfo>);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The dictionary formatter reports the size of the whole map, every key
                        // and product included, through readSize, so the loop passes it in one
                        // step.
                        __SuperShopPriceDictionary__ = formatterResolver.GetFormatterWithVerify<Dictionary<string, IAPProductInfo>>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new IAPStorePriceInfoContainer(__SuperShopPriceDictionary__);
        }
    }

    /// <summary>
    /// Encodes ProductInfo as [ItemId, ProductPrice].
    /// </summary>
    public sealed class ProductInfoFormatter : IMessagePackFormatter<ProductInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, ProductInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<ItemId>().Serialize(ref bytes, offset, value.ItemId, formatterResolver);
            // The price is an int32 here, unlike the double price of IAPProductInfo, and takes the
            // shortest form, e.g. 250 is written as two bytes.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.ProductPrice);
            return offset - startOffset;
        }

        public ProductInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // A one-element array yields the ItemId with the price left at 0.
            var __ItemId__ = default(ItemId);
            var __ProductPrice__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ItemId__ = formatterResolver.GetFormatterWithVerify<ItemId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __ProductPrice__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new ProductInfo(__ItemId__, __ProductPrice__);
        }
    }

    /// <summary>
    /// Encodes ProductInfoContainer as a one-element array wrapping ProductInfo[].
    /// </summary>
    public sealed class ProductInfoContainerFormatter : IMessagePackFormatter<ProductInfoContainer>
    {
        public int Serialize(ref byte[] bytes, int offset, ProductInfoContainer value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The array goes whole to the resolver's ProductInfo[] formatter, which writes its own
            // length header, so the outer header stays at one however many products there are.
            offset += formatterResolver.GetFormatterWithVerify<ProductInfo[]>().Serialize(ref bytes, offset, value.ProductInfos, formatterResolver);
            return offset - startOffset;
        }

        public ProductInfoContainer Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // This stays null when the outer array is empty, and a nil inner array also decodes to
            // null rather than to an empty array.
            var __ProductInfos__ = default(ProductInfo[]);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ProductInfos__ = formatterResolver.GetFormatterWithVerify<ProductInfo[]>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new ProductInfoContainer(__ProductInfos__);
        }
    }

    /// <summary>
    /// Encodes PurchaseInfo as [PurchaseState].
    /// </summary>
    public sealed class PurchaseInfoFormatter : IMessagePackFormatter<PurchaseInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, PurchaseInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 1);
            // The state is encoded by whatever formatter the resolver returns for PurchaseState,
            // so its wire form is decided there, not here.
            offset += formatterResolver.GetFormatterWithVerify<PurchaseState>().Serialize(ref bytes, offset, value.PurchaseState, formatterResolver);
            return offset - startOffset;
        }

        public PurchaseInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            // With an empty array the result carries the default PurchaseState, which cannot be
            // told apart from a state actually sent with that value.
            var __PurchaseState__ = default(PurchaseState);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __PurchaseState__ = formatterResolver.GetFormatterWithVerify<PurchaseState>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new PurchaseInfo(__PurchaseState__);
        }
    }

    /// <summary>
    /// Encodes ShopModelInfo as [ItemId, InventoryItemCount].
    /// </summary>
    public sealed class ShopModelInfoFormatter : IMessagePackFormatter<ShopModelInfo>
    {
        public int Serialize(ref byte[] bytes, int offset, ShopModelInfo value, IFormatterResolver formatterResolver)
        {
            var startOffset = offset;
            offset += MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
            offset += formatterResolver.GetFormatterWithVerify<ItemId>().Serialize(ref bytes, offset, value.ItemId, formatterResolver);
            // The count uses the shortest integer form, so 0 is one byte, and a negative count
            // such as -1 is also one byte as a negative fixint.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.InventoryItemCount);
            return offset - startOffset;
        }

        public ShopModelInfo Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset)) throw new InvalidOperationException("typecode is null, struct not supported");

            var startOffset = offset;
            var length = MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize);
            offset += readSize;
            var __ItemId__ = default(ItemId);
            // An entry cut short after the id reads as a count of zero.
            var __InventoryItemCount__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __ItemId__ = formatterResolver.GetFormatterWithVerify<ItemId>().Deserialize(bytes, offset, formatterResolver, out readSize);
                        break;
                    case 1:
                        __InventoryItemCount__ = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                        break;
                    default:
                        readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                        break;
                }
                offset += readSize;
            }

            readSize = offset - startOffset;
            return new ShopModelInfo(__ItemId__, __InventoryItemCount__);
        }
    }
}
