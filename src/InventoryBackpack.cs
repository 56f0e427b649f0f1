using UnityEngine;

public class InventoryBackpack : InventoryPanel
{
    private static InventoryBackpack _instance;
    public static InventoryBackpack Instance { get { return _instance ? _instance : _instance = FindObjectOfType<InventoryBackpack>(); } }

    public GameObject itemPrefab;

    public void RemoveItemFull(ItemType type)
    {
        GameController.Instance.SetItemCount(type, 0);
    }

    public void CheckAllCrystals()
    {
        foreach (InventoryItem item in items) item.CheckCrystal();
    }
}
