/*
 * Shows a fixed set of item types (itemsInHotPanel) as quick-use slots, with at most
 * maxHotItemsCount entries accepted through AddItem. Awake calls UpdateItemCount for every
 * configured type. For a type that has no slot yet, UpdateItemCount builds one from the backpack
 * prefab and the ItemsSetup stats. UpdateItems then hides empty slots. All state lives in the
 * inherited itemsDictionary, keyed by ItemType. Removing a type deletes its entry and destroys the
 * slot's GameObject.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InventoryHotPanel : InventoryPanel
{
    #region statics
    private static InventoryHotPanel _instance;
    public static InventoryHotPanel Instance
    {
        get
        {
            // The lookup is cached. If no panel exists in the scene, the field stays null and the
            // search runs again on every access.
            if (_instance == null)
            {
                _instance = FindObjectOfType<InventoryHotPanel>();
            }
            return _instance;
        }
    }
    #endregion

    public ItemType[] itemsInHotPanel;

    public int maxHotItemsCount = 4;

    private void Awake()
    {
        // Every configured type gets a slot even when it has never been collected, so the panel
        // keeps its full layout; a type that is not yet in the dictionary starts at count 0.
        for (int i = 0; i < itemsInHotPanel.Length; i++)
        {
            UpdateItemCount(itemsInHotPanel[i], (!itemsDictionary.ContainsKey(itemsInHotPanel[i]) ? 0 : itemsDictionary[itemsInHotPanel[i]].count));
        }
    }


    public override bool HaveItem(ItemType type)
    {
        return itemsDictionary.ContainsKey(type);
    }


    public override void AddItem(InventoryItem incomingItem)
    {
        // Items with any other using type are ignored silently, as are new items once the
        // dictionary already holds maxHotItemsCount entries.
        if (incomingItem.usingType == ItemUsingType.Eat ||
            incomingItem.usingType == ItemUsingType.Use ||
            incomingItem.usingType == ItemUsingType.Equip || 
          incomingItem.usingType == ItemUsingType.Enchant)
        {
            if (itemsDictionary.Count < maxHotItemsCount)
            {
                AddItemButton(incomingItem);
            }
        }
    }

    public override void RemoveItem(InventoryItem item)
    {
        // Only an item that belongs to this panel clears the slot, so an item of the same type
        // held by another panel leaves it alone.
        if (item.parentInventory == this)
        {
            RemoveItem(item.type);
        }
    }

    public override void RemoveItem(ItemType type)
    {
        if (itemsDictionary.ContainsKey(type))
        {
            var item = itemsDictionary[type];
            itemsDictionary.Remove(type);
            Destroy(item.gameObject);
        }
    }


    public void UpdateItemCount(ItemType type, int count)
    {
        // Types outside itemsInHotPanel are not stored, but the visibility refresh below still
        // runs.
        if (itemsInHotPanel.Contains(type))
        {
            if (itemsDictionary.ContainsKey(type))
            {
                var item = itemsDictionary[type];
                if (item != null)
                {
                    if (count > 0)
                    {
                        item.count = count;
                    }
                    else
                    {
                        item.count = count;
                    }
                }
            }
            else
            {
                // The icon is the first child Image other than the root's own Image, because
                // UpdateItems toggles the root Image separately.
                var item = Instantiate(InventoryBackpack.Instance.itemPrefab).GetComponent<InventoryItem>();
                item.type = type;
                var stats = ItemsSetup.Instance.itemsDictionary[type];
                item.count = count;
                item.showCount = stats.showCount;
                item.usingType = stats.usingType;
                item.gameObject.name = stats.itemName + item.gameObject.name;
                var icon = item.GetComponentsInChildren<Image>().First((img) => img.gameObject != item.gameObject);
                icon.sprite = stats.inventoryItemSprite;
                item.itemStats = stats;
                AddItemButton(item);
            }
        }

        UpdateItems();
    }


    public void UpdateItems()
    {
        for (int i = 0; i < itemsInHotPanel.Length; i++)
        {
            if (itemsDictionary.ContainsKey(itemsInHotPanel[i]))
            {
                InventoryItem item = itemsDictionary[itemsInHotPanel[i]];

                // A zero count hides the slot, with two exceptions by position: index 2 stays
                // visible while armored and index 3 while enchanted. For example, with
                // itemsInHotPanel[3] at count 0 and isEnchanted true, inActive becomes false and
                // the slot stays shown.
                bool inActive = item.count == 0;
                if (inActive)
                {
                    if (i == 2)
                        inActive = !SpellController.Instance.isArmored;
                    else if (i == 3)
                        inActive = !SpellController.Instance.isEnchanted;
                }
                item.GetComponent<Image>().enabled = !inActive;
                for (int k = 0; k < item.transform.childCount; k++)
                {
                    item.transform.GetChild(k).gameObject.SetActive(!inActive);
                }
            }
        }
    }


    /// <summary>
    /// Reads counts from playerData.counterGathered, indexed by the integer value of each item's
    /// type. A positive count is copied into the item; a count of zero or less removes the item's
    /// slot.
    /// </summary>
    public void UpdateItemsCount()
    {
        foreach (InventoryItem item in items)
        {
            int num = GameController.Instance.playerData.counterGathered[(int)item.type];
            if (num > 0) {
                item.count = num;
            } else {
                RemoveItem(item);
                Destroy(item.gameObject);
            }
        }
    }
}
