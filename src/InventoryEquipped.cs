public class InventoryEquipped : InventoryPanel
{
    private static InventoryEquipped _instance;
    public static InventoryEquipped Instance { get { return _instance ? _instance : _instance = FindObjectOfType<InventoryEquipped>(); } }

    // The first entry is the equipped tool: None, with no button, until one is equipped.
    private void Awake()
    {
        itemsDictionary.Add(ItemType.None, null);
    }
}
