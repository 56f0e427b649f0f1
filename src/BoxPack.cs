public class BoxPack : InventoryPanel
{
    private static BoxPack _instance;
    public static BoxPack Instance { get { return _instance ? _instance : _instance = FindObjectOfType<BoxPack>(); } }

    public int maxSize = 6;
    public bool CanPoot;

    public void UpdateItemCount(ItemType type, int count)
    {
        CanPoot = itemsDictionary.Count < maxSize || HaveItem(type);
        if (CanPoot) ShowItem(type, count + (HaveItem(type) ? itemsDictionary[type].count : 0), ItemUsingType.Loot);
    }

    public void RemoveItem(ItemType type, bool full)
    {
        RemoveItem(type);
    }
}
