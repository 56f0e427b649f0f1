using System;

public class InventoryBackpackBox : InventoryPanel
{
    private static InventoryBackpackBox _instance;
    public static InventoryBackpackBox Instance { get { return _instance ? _instance : _instance = FindObjectOfType<InventoryBackpackBox>(); } }

    private void OnEnable()
    {
        foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
            ShowItem(type, GameController.Instance.playerData.counterGathered[(int)type], ItemUsingType.Poot);
    }

    public void UpdateItemCount(ItemType type, int count)
    {
        GameController gc = GameController.Instance;
        gc.canloot = gc.playerData.InventorySize < gc.playerData.InventoryMaxSize || InventoryBackpack.Instance.HaveItem(type);
        if (gc.canloot)
        {
            gc.LootTheItem(type, count, false);
            ShowItem(type, gc.playerData.counterGathered[(int)type], ItemUsingType.Poot);
        }
    }

    public void RemoveItem(ItemType type, bool full)
    {
        RemoveItem(type);
    }
}
