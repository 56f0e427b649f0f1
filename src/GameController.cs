using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class PlayerData
{
    public float health = 100, healthMax = 100, energy = 100, energyMax = 100, warm = 100, warmMax = 100, warmCoaf = 1;
    public int InventoryMaxSize = 12;
    public int[] counterGathered = new int[Enum.GetValues(typeof(ItemType)).Length];
    public bool isInvulnerability;

    public int InventorySize { get { return counterGathered.Count(c => c > 0); } }

    public void ChangeMaxStats(float health, float energy, float warm, float warmCoaf, int bagSlots)
    {
        healthMax += health;
        energyMax += energy;
        warmMax += warm;
        this.warmCoaf += warmCoaf;
        InventoryMaxSize += bagSlots;
        this.health = Mathf.Min(this.health, healthMax);
        this.energy = Mathf.Min(this.energy, energyMax);
        this.warm = Mathf.Min(this.warm, warmMax);
    }

    public void ChangeHealth(float amount, bool showEffect, bool playSound, string reason)
    {
        if (isInvulnerability && amount < 0) return;
        health = Mathf.Clamp(health + amount, 0, healthMax);
    }
}

public class GameController : MonoBehaviour
{
    private static GameController _instance;
    public static GameController Instance { get { return _instance ? _instance : _instance = FindObjectOfType<GameController>(); } }

    public int scores;
    public PlayerData playerData;
    public bool canloot;
    public WeaponController weaponController;
    public ClothController clothController;
    public GameObject crystalSpritePrefab;
    public Transform pltr;
    public GameObject TeleportToCave;
    public GameObject TeleportFromCave;

    public void LootTheItem(ItemType type, int count, bool journal)
    {
        SetItemCount(type, playerData.counterGathered[(int)type] + count);
        if (journal) LootJournal.Instance.AddText("+" + count + " " + ItemsSetup.Instance.GetName(type), ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite);
    }

    public void ConsumeItem(ItemType type)
    {
        SetItemCount(type, playerData.counterGathered[(int)type] - 1);
    }

    // The backpack drops a type's button at 0; the hot bar keeps it and shows 0.
    public void SetItemCount(ItemType type, int count)
    {
        playerData.counterGathered[(int)type] = count;
        InventoryBackpack.Instance.ShowItem(type, count);
        InventoryHotPanel.Instance.UpdateItemCount(type, count);
    }

    public void Eat(ItemType type)
    {
        ConsumeItem(type);
        playerData.energy = Mathf.Min(playerData.energy + ItemsSetup.Instance.itemsDictionary[type].energy, playerData.energyMax);
    }

    public void CreateItem(ItemType type)
    {
        ConsumeItem(type);
        Instantiate(ItemsSetup.Instance.itemsDictionary[type].prefab, pltr.position + pltr.forward * 2, pltr.rotation);
    }

    public void Equip(ItemType type)
    {
        weaponController.currentWeaponId = weaponController.GetNumber(type);
        for (int i = 0; i < weaponController.weapons.Length; i++)
            weaponController.weapons[i].weaponObject.SetActive(i == weaponController.currentWeaponId);
        InventoryEquipped equipped = InventoryEquipped.Instance;
        foreach (InventoryItem item in equipped.items)
            if (item) Destroy(item.gameObject);
        equipped.itemsDictionary.Clear();
        equipped.ShowItem(type, playerData.counterGathered[(int)type]);
        SpellWeaponParticles.Instance.ChangeWeaponTo(weaponController.GetCurrentWeapon());
    }

    public void Wear(ItemType type)
    {
        ClothesStats stats = clothController.clothes[type].Stats;
        if (clothController.weared.ContainsKey(stats.slot)) return;
        clothController.WearCloth(stats);
        playerData.ChangeMaxStats(stats.AddHealth, stats.AddEnergy, stats.AddWarm, stats.WarmCoaf, stats.BagSlotAdd);
        ConsumeItem(type);
    }
}
