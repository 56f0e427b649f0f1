using System;
using UnityEngine;

[Serializable]
public class Weapon
{
    public ItemType itemType;
    public string weaponName;
    public GameObject weaponObject;
    public float Durability, DurabilityMax;
    public bool isMagicEnchanted;
}

public class WeaponController : MonoBehaviour
{
    private static WeaponController _instance;
    public static WeaponController Instance { get { return _instance ? _instance : _instance = FindObjectOfType<WeaponController>(); } }

    public Weapon[] weapons;
    public int currentWeaponId;
    public GameObject inventory;

    public int GetNumber(ItemType type)
    {
        return Array.FindIndex(weapons, w => w.itemType == type);
    }

    public Weapon GetWeapon(int i)
    {
        return weapons[i];
    }

    public Weapon GetCurrentWeapon()
    {
        return weapons[currentWeaponId];
    }

    public void CloseInventory()
    {
        inventory.SetActive(false);
    }
}
