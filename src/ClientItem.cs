/*
 * Client-side holder that pairs an ItemId with a count. The constructors either build the id from
 * a type and a number or take a ready-made one, and Clone returns a new instance carrying both
 * values.
 */
using GameCommonLibrary.MessagePackContent.Item;

public class ClientItem
{
    public ClientItem() { }
    
    public ClientItem(ItemType type, uint itemId, int count = 0)
    {
        Id    = new ItemId(type, itemId);
        Count = count;
    }
    
    public ClientItem(ItemId itemId, int count = 0)
    {
        Id    = itemId;
        Count = count;
    }
    
    public ItemId Id { get; set; }
    
    public int Count { get; set; }
    
    public ItemType ItemType => Id.ItemType;

    public ClientItem Clone() => new ClientItem
    {
        Id    = Id,
        Count = Count
    };
}
