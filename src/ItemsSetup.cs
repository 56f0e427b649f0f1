using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ItemType { None, MagicCrystal, SpellArmor, SpellEnchant, SpellFireball, SpellHeal, Pistol, Wood, Apple, Campfire, Axe, Jacket, Pants }
public enum ItemClass { Other, Weapon, Clothes }
public enum ItemUsingType { NotSet, Eat, Use, Equip, PlayPhrase, Loot, Poot, Wear, Magic, Enchant }
public enum Slot { head, lags, hand, steps, body }

[Serializable]
public class ItemStats
{
    public ItemType type;
    public string itemName;
    public Sprite inventoryItemSprite;
    public bool showCount;
    public ItemUsingType usingType;
    public ItemClass itemClass;
    public float energy;
    public GameObject prefab;
}

[Serializable]
public class ClothesStats
{
    public ItemType type;
    public string itemName;
    public Slot slot;
    public float DurabilityMax, Resistance, AddHealth, AddEnergy, AddWarm, WarmCoaf;
    public int BagSlotAdd;
}

public class Cloth
{
    public float Durability;
    public ClothesStats Stats;
}

public class ItemsSetup : MonoBehaviour
{
    private static ItemsSetup _instance;
    public static ItemsSetup Instance { get { return _instance ? _instance : _instance = FindObjectOfType<ItemsSetup>(); } }

    public ItemStats[] items;
    public ClothesStats[] clothes;
    private Dictionary<ItemType, ItemStats> _itemsDictionary;

    public Dictionary<ItemType, ItemStats> itemsDictionary
    {
        get { return _itemsDictionary ?? (_itemsDictionary = items.ToDictionary(i => i.type)); }
    }

    public string GetName(ItemType type)
    {
        return itemsDictionary[type].itemName;
    }
}
