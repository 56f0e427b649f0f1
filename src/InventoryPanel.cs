using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public abstract class InventoryPanel : MonoBehaviour
{
    public Dictionary<ItemType, InventoryItem> itemsDictionary = new Dictionary<ItemType, InventoryItem>();

    public List<InventoryItem> items
    {
        get { return itemsDictionary.Values.ToList(); }
    }

    public virtual bool HaveItem(ItemType type)
    {
        return itemsDictionary.ContainsKey(type);
    }

    public virtual void AddItem(InventoryItem incomingItem)
    {
        AddItemButton(incomingItem);
    }

    public virtual void RemoveItem(InventoryItem item)
    {
        RemoveItem(item.type);
    }

    public virtual void RemoveItem(ItemType type)
    {
        InventoryItem item;
        if (itemsDictionary.TryGetValue(type, out item))
        {
            itemsDictionary.Remove(type);
            Destroy(item.gameObject);
        }
    }

    public void AddItemButton(InventoryItem item)
    {
        item.transform.SetParent(transform, false);
        item.parentInventory = this;
        itemsDictionary[item.type] = item;
    }

    // Shows count on the type's button, built from the backpack's prefab when new; at 0 the button
    // goes. A new button is shown again once its stats are set, so its OnEnable draws them.
    public InventoryItem ShowItem(ItemType type, int count, ItemUsingType clickAs = ItemUsingType.NotSet)
    {
        if (count <= 0)
        {
            RemoveItem(type);
            return null;
        }
        InventoryItem item;
        if (!itemsDictionary.TryGetValue(type, out item))
        {
            ItemStats stats = ItemsSetup.Instance.itemsDictionary[type];
            item = Instantiate(InventoryBackpack.Instance.itemPrefab).GetComponent<InventoryItem>();
            item.type = type;
            item.itemStats = stats;
            item.showCount = stats.showCount;
            item.usingType = clickAs == ItemUsingType.NotSet ? stats.usingType : clickAs;
            item.gameObject.name = stats.itemName + item.gameObject.name;
            item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject).sprite = stats.inventoryItemSprite;
            AddItem(item);
            item.gameObject.SetActive(false);
            item.gameObject.SetActive(true);
        }
        item.count = count;
        return item;
    }
}
