// Plays the engine's part: builds the scene in code, as the engine would load it, wakes it, then
// hands the scripts what each line on standard input says (see the README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ItemType;

public static class Example
{
    public static void Main()
    {
        Build();
        for (string line; (line = Console.ReadLine()) != null;) Do(line);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    static ItemStats Item(ItemType type, ItemUsingType use, ItemClass itemClass = ItemClass.Other) => new ItemStats
    {
        type = type, itemName = type.ToString(), inventoryItemSprite = new Sprite { name = type + " icon" }, showCount = true, usingType = use, itemClass = itemClass
    };

    static ClothesStats Clothes(ItemType type, Slot slot, float resistance, int bagSlots) => new ClothesStats
    {
        type = type, itemName = type.ToString(), slot = slot, DurabilityMax = 1, Resistance = resistance, AddHealth = 20, AddEnergy = 10, AddWarm = 15, WarmCoaf = 0.1f, BagSlotAdd = bagSlots
    };

    static Weapon Weapon(ItemType type, GameObject hand, float durability)
    {
        var g = Obj(type.ToString(), hand, type == Axe);
        Add<MeshFilter>("Mesh", g).sharedMesh = new Mesh { name = type + " mesh" };
        return new Weapon { itemType = type, weaponName = type.ToString(), weaponObject = g, Durability = durability, DurabilityMax = 100 };
    }

    // The scene: prefabs hang under an inactive object, so they never run and their clones come out active.
    public static void Build()
    {
        Engine.Clear();
        BotSpawnPoint.allBots.Clear();
        Obj("Camera").AddComponent<cameraMove>();
        var demo = Obj("Demo").AddComponent<demoParticleControl>();
        demo.shootsTarget = true;
        Add<particleTrailRotation>("Trail", demo.gameObject).rotationSpeed = new Vector3(0, 90, 0);

        var prefabs = Obj("Prefabs", null, false);
        var button = Obj("Item", prefabs);
        button.AddComponent<Image>();
        var item = button.AddComponent<InventoryItem>();
        item.itemStats = new ItemStats();
        item.sprite = Add<Image>("Icon", button);
        Add<Text>("Count", button);
        Add<Image>("Bar", button);
        button.AddComponent<CanvasGroup>();

        var player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<Collider>();
        var game = Obj("Game");
        var gc = game.AddComponent<GameController>();
        gc.scores = 100;
        gc.playerData = new PlayerData();
        gc.pltr = player.transform;
        gc.clothController = player.AddComponent<ClothController>();
        gc.crystalSpritePrefab = Add<Image>("Crystal", prefabs).gameObject;
        var setup = game.AddComponent<ItemsSetup>();
        setup.items = new[]
        {
            Item(MagicCrystal, ItemUsingType.Enchant), Item(SpellArmor, ItemUsingType.Magic), Item(SpellEnchant, ItemUsingType.Magic),
            Item(SpellFireball, ItemUsingType.Magic), Item(SpellHeal, ItemUsingType.Magic), Item(Pistol, ItemUsingType.Equip, ItemClass.Weapon),
            Item(Wood, ItemUsingType.NotSet), Item(Apple, ItemUsingType.Eat), Item(Campfire, ItemUsingType.Use),
            Item(Axe, ItemUsingType.Equip, ItemClass.Weapon), Item(Jacket, ItemUsingType.Wear, ItemClass.Clothes), Item(Pants, ItemUsingType.Wear, ItemClass.Clothes)
        };
        setup.itemsDictionary[Apple].energy = 20;
        setup.itemsDictionary[Campfire].prefab = Obj("Campfire", prefabs);
        setup.clothes = new[] { Clothes(Jacket, Slot.body, 0.3f, 2), Clothes(Pants, Slot.lags, 0.2f, 1) };
        var wc = gc.weaponController = game.AddComponent<WeaponController>();
        wc.weapons = new[] { Weapon(Axe, player, 50), Weapon(Pistol, player, 100) };
        var particles = Obj("WeaponParticles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<SpellWeaponParticles>();

        var canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var inventory = wc.inventory = Obj("Inventory", canvas);
        Add<InventoryBackpack>("Backpack", inventory).itemPrefab = button;
        Add<InventoryHotPanel>("HotBar", inventory).itemsInHotPanel = new[] { SpellHeal, SpellFireball, SpellArmor, SpellEnchant };
        Add<InventoryEquipped>("Equipped", inventory);
        var box = Obj("Box", canvas, false);
        Add<BoxPack>("BoxPack", box);
        Add<InventoryBackpackBox>("Backpack", box);
        var shop = Obj("Shop", canvas);
        foreach (var (type, count, cost) in new[] { (Wood, 5, 10), (Apple, 3, 5) })
        {
            var offer = Add<BuyResource>(type.ToString(), shop);
            offer.gc = gc;
            offer.imgRes = Add<Image>("Icon", offer.gameObject);
            offer.txtRes = Add<Text>("Name", offer.gameObject);
            offer.txtCount = Add<Text>("Count", offer.gameObject);
            offer.txtCost = Add<Text>("Cost", offer.gameObject);
            (offer.itemt, offer.count, offer.cost) = (type, count, cost);
        }
        var journal = Add<LootJournal>("Journal", canvas).gameObject;
        journal.AddComponent<Text>();
        Add<Image>("Icon", journal);
        Add<Text>("FloatedText", canvas).gameObject.AddComponent<FloatedText>();
        var modal = Add<ModalWindow>("Modal", canvas);
        modal.window = Obj("Window", modal.gameObject, false);
        Add<Text>("Text", modal.window);
        Add<Image>("Yes", modal.window);
        Add<Image>("No", modal.window);
        gc.TeleportToCave = Obj("ToCavePrompt", canvas, false);
        gc.TeleportFromCave = Obj("FromCavePrompt", canvas, false);

        var spells = game.AddComponent<SpellController>();
        spells.enchantCooldown = Add<Text>("EnchantCooldown", canvas, false);
        spells.armorCooldown = Add<Text>("ArmorCooldown", canvas, false);
        spells.enchantedArmorText = Add<Text>("ArmorText", canvas);
        spells.armorOutline = Add<Outline>("ArmorIcon", canvas);
        spells.armorOutline.enabled = false;
        spells.armorAnimation = spells.armorOutline.gameObject.AddComponent<Animation>();
        spells.healEffect = Obj("HealEffect", player, false);
        spells.armorEffect = Obj("ArmorEffect", player, false);
        spells.healSpellSound = game.AddComponent<AudioSource>();
        spells.fireballSpellSound = game.AddComponent<AudioSource>();
        spells.armorSpellSound = game.AddComponent<AudioSource>();
        spells.enchantSpellSound = game.AddComponent<AudioSource>();
        spells.fireballPrefab = Add<Fireball>("Fireball", prefabs).gameObject;

        var bot = Add<BotController>("Bot", prefabs).gameObject;
        foreach (var z in new[] { 10, -10 })
        {
            var spawn = Add<BotSpawnPoint>("BotSpawn" + z, null);
            spawn.botPrefab = bot;
            spawn.transform.position = new Vector3(0, 0, z);
        }
        foreach (var x in new[] { 5, -5 })
        {
            var trigger = Add<TeleportTrigger>(x > 0 ? "ToCave" : "FromCave", null);
            trigger.toCave = x > 0;
            trigger.gameObject.AddComponent<Collider>();
            trigger.transform.position = new Vector3(x, 0, 0);
        }

        Engine.Wake();
        foreach (var type in new[] { MagicCrystal, SpellArmor, SpellEnchant, SpellFireball, SpellHeal, Pistol, Apple, Campfire, Axe, Jacket, Pants })
            gc.LootTheItem(type, 2, false);
        box.SetActive(true);
        InventoryItem.canDrag = true;
        Engine.Frame(0);
    }

    public static void Do(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        GameObject Target() => GameObject.Find(a[1]) ?? throw new ArgumentException("no object " + a[1]);
        try
        {
            switch (a[0])
            {
                case "frames":
                    for (int i = int.Parse(a[1]); i > 0; i--) Engine.Frame(1 / 60f);
                    break;
                case "axis":
                    Input.axes[string.Join(" ", a[1..^1])] = float.Parse(a[^1]);
                    break;
                case "send":
                    var calls = Target().GetComponents<Component>().Select(c => (c, m: Engine.Method(c.GetType(), a[2]))).Where(x => x.m != null).ToList();
                    if (calls.Count == 0) Console.WriteLine("no method " + a[2]);
                    foreach (var (c, m) in calls)
                    {
                        var result = m.Invoke(c, null);
                        if (m.ReturnType != typeof(void)) Console.WriteLine(result);
                    }
                    break;
                case "enter":
                case "exit":
                    Target().SendMessage(a[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", GameController.Instance.pltr.GetComponent<Collider>());
                    break;
                case "drag":
                    var g = Target();
                    var e = new PointerEventData();
                    g.GetComponent<IBeginDragHandler>().OnBeginDrag(e);
                    Engine.Frame(1 / 60f);
                    e.position = new Vector3(float.Parse(a[2]), float.Parse(a[3]), 0);
                    g.GetComponent<IDragHandler>().OnDrag(e);
                    Console.WriteLine(g.name + " at " + g.transform.position + " under " + g.transform.parent.name);
                    g.GetComponent<IEndDragHandler>().OnEndDrag(e);
                    break;
                case "show":
                    Show(Target().transform, "");
                    break;
                default:
                    Console.WriteLine("unknown command " + a[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    static void Show(Transform t, string indent)
    {
        var g = t.gameObject;
        Console.WriteLine($"{indent}{g.name} active={g.activeSelf} position={t.position} rotation={t.rotation.eulerAngles}");
        foreach (var c in g.GetComponents<Component>().Where(c => c is not Transform))
            Console.WriteLine($"{indent}  {c.GetType().Name}: {Fields(c, 1)}");
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }

    // Public fields of plain types, and one level into the game's own data classes and their arrays.
    static string Fields(object o, int depth) =>
        string.Join(", ", o.GetType().GetFields().Select(f => (f.Name, v: Value(f.FieldType, f.GetValue(o), depth))).Where(f => f.v != null).Select(f => f.Name + "=" + f.v));

    static string Value(Type t, object v, int depth) =>
        t.IsValueType || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t) ? $"{v ?? "null"}"
        : depth == 0 || v == null || t.Assembly != typeof(PlayerData).Assembly ? null
        : v is Array a ? $"[{string.Join(", ", a.Cast<object>().Select(e => Value(t.GetElementType(), e, depth)))}]"
        : $"{{ {Fields(v, depth - 1)} }}";
}
