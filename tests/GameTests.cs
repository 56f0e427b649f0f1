/*
 * Drives a freshly built game scene through text commands and direct button clicks, then checks
 * the resulting player, weapon, spell, inventory and UI state. Example.Do advances frames, sets
 * input axes, sends messages and enters triggers, and the helpers look objects up by scene path.
 * Item buttons are found by the name of their clone under a panel, so an emptied stack shows up as
 * a missing button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static ItemType;

// The engine's state is static: the tests run one at a time, each on a fresh scene built as the
// example builds it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    const string Backpack = "Inventory/Backpack", HotBar = "Inventory/HotBar";

    /// <summary>
    /// Input.axes is static and would outlive a test, so it is cleared before the scene is rebuilt.
    /// The fixed seed makes chance-driven results, such as which sends land as hits, repeat from
    /// run to run.
    /// </summary>
    public GameTests()
    {
        Input.axes.Clear();
        Random.InitState(1);
        Example.Build();
    }

    static PlayerData Player => GameController.Instance.playerData;
    /// <summary>
    /// Reads the player's gathered count, indexed by the enum value, rather than any button's
    /// count.
    /// </summary>
    static int Held(ItemType type) => Player.counterGathered[(int)type];
    static GameObject Find(string path) => GameObject.Find(path);
    static InventoryItem Button(string panel, ItemType type) => Find($"Canvas/{panel}/{type}Item(Clone)")?.GetComponent<InventoryItem>();
    static string Journal => Find("Canvas/Journal").GetComponent<Text>().text;

    [Fact]
    public void CameraTurnsWithTheMouseAndMovesWhereItFaces()
    {
        // The expected values mean 30 frames at Mouse X 1 turn the camera 90 degrees, and 60
        // frames forward then carry it 20 units along x, the way it now faces.
        Example.Do("axis Mouse X 1");
        Example.Do("frames 30");
        Example.Do("axis Mouse X 0");
        Example.Do("axis Vertical 1");
        Example.Do("frames 60");
        Assert.Equal(90, Find("Camera").transform.rotation.eulerAngles.y, 1);
        Assert.Equal(20, Find("Camera").transform.position.x, 1);
    }

    [Fact]
    public void ParticleDemoMovesAlongZAndItsTrailTurns()
    {
        Example.Do("frames 60");
        Assert.Equal(12, Find("Demo").transform.position.z, 1);
        Assert.Equal(90, Find("Demo/Trail").transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void BuyingAddsTheItemsAndTakesThePoints()
    {
        // One buy adds a stack of five Wood and leaves 90 points.
        Example.Do("send Canvas/Shop/Wood BuyR");
        Assert.Equal(5, Button(Backpack, Wood).count);
        Assert.Equal(90, GameController.Instance.scores);
    }

    [Fact]
    public void BuyingIsRefusedForTooFewPointsOrAFullInventoryUnlessTheTypeIsHeld()
    {
        GameController.Instance.scores = 5;
        Find("Canvas/Shop/Wood").GetComponent<BuyResource>().BuyR();
        Assert.Equal(0, Held(Wood));
        GameController.Instance.scores = 100;
        // After five points prove too few, an equal size and maximum make the inventory full, so
        // Wood is refused with a journal note while Apple, a type already held, is still bought.
        Player.InventoryMaxSize = Player.InventorySize;
        Find("Canvas/Shop/Wood").GetComponent<BuyResource>().BuyR();
        Assert.Equal(0, Held(Wood));
        Assert.Contains("Your inventory is full", Journal);
        Find("Canvas/Shop/Apple").GetComponent<BuyResource>().BuyR();
        Assert.Equal(5, Held(Apple));
    }

    [Fact]
    public void EatingRestoresEnergy()
    {
        // Energy goes from 50 to 70, so one apple gives 20, and the stack drops to 1.
        Player.energy = 50;
        Button(Backpack, Apple).ItemClick();
        Assert.Equal(70, Player.energy);
        Assert.Equal(1, Button(Backpack, Apple).count);
    }

    [Fact]
    public void UsingPlacesThePrefabInFrontOfThePlayer()
    {
        Button(Backpack, Campfire).ItemClick();
        Assert.Equal(2, Find("Campfire(Clone)").transform.position.z);
        Assert.Equal(1, Held(Campfire));
    }

    [Fact]
    public void EquippingShowsTheWeaponAndItsButton()
    {
        // Equipping the Axe after the Pistol replaces it: the Axe alone is shown, is weapon 0 and
        // is the single equipped entry.
        Button(Backpack, Pistol).ItemClick();
        Button(Backpack, Axe).ItemClick();
        Assert.Equal(0, WeaponController.Instance.currentWeaponId);
        Assert.True(Find("Player/Axe").activeSelf);
        Assert.False(Find("Player/Pistol").activeSelf);
        Assert.Equal(Axe, InventoryEquipped.Instance.itemsDictionary.Single().Key);
        Assert.Equal(0.5f, Find("Canvas/Inventory/Equipped/AxeItem(Clone)/Bar").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void WearingTakesAFreeSlotOnly()
    {
        Button(Backpack, Jacket).ItemClick();
        // The second click finds the body slot taken, so one Jacket stays held. A maximum health
        // of 120 here against 100 once the jacket breaks shows that it adds 20.
        Button(Backpack, Jacket).ItemClick();
        Assert.True(GameController.Instance.clothController.weared.ContainsKey(Slot.body));
        Assert.Equal(120, Player.healthMax);
        Assert.Equal(1, Held(Jacket));
    }

    [Fact]
    public void TheTwentiethHitBreaksAPieceAndTakesItsStatsOff()
    {
        Button(Backpack, Jacket).ItemClick();
        var floated = Find("Canvas/FloatedText").GetComponent<Text>();
        int hits = 0;
        // Sends hits until the body slot empties, capped at 1000 so that a piece that never breaks
        // cannot hang the test. Clearing the floating text first marks which sends landed.
        for (int i = 0; i < 1000 && GameController.Instance.clothController.weared.ContainsKey(Slot.body); i++)
        {
            floated.text = "";
            Example.Do("send Player Hit");
            if (floated.text != "") hits++;
        }
        Assert.Equal(20, hits);
        Assert.Equal(100, Player.healthMax);
        Assert.Contains("Jacket is broken", Journal);
    }

    [Fact]
    public void ResistanceSumsTheWornPiecesOrIsFlatWhileArmored()
    {
        Button(Backpack, Jacket).ItemClick();
        Button(Backpack, Pants).ItemClick();
        // Jacket and pants sum to 0.5, and while armored the value is a flat 0.8 instead.
        Assert.Equal(0.5f, GameController.Instance.clothController.GetFullResistance(), 3);
        Button(HotBar, SpellArmor).ItemClick();
        Assert.Equal(0.8f, GameController.Instance.clothController.GetFullResistance());
    }

    [Fact]
    public void HealLandsAfterASecondOfInvulnerability()
    {
        Player.health = 10;
        Button(HotBar, SpellHeal).ItemClick();
        // Thirty frames in, a 5-point hit is ignored. Thirty-one frames later the heal has landed,
        // raising health from 10 to 60, and the inventory panel is closed.
        Example.Do("frames 30");
        Player.ChangeHealth(-5, false, false, "hit");
        Assert.Equal(10, Player.health);
        Example.Do("frames 31");
        Assert.Equal(60, Player.health);
        Assert.Equal(1, Held(SpellHeal));
        Assert.False(Find("Canvas/Inventory").activeSelf);
    }

    [Fact]
    public void ArmorCountsDownWithItsButtonKeptAtZero()
    {
        var armor = Button(HotBar, SpellArmor);
        armor.ItemClick();
        // The second click comes while already armored. After 90 frames the countdown reads 58,
        // and after 3610 frames in all the armor is off and the button's image is hidden.
        armor.ItemClick();
        Example.Do("frames 90");
        Assert.Equal("58", Find("Canvas/ArmorCooldown").GetComponent<Text>().text);
        Assert.True(armor.GetComponent<Image>().enabled);
        Example.Do("frames 3520");
        Assert.False(SpellController.Instance.isArmored);
        Assert.False(armor.GetComponent<Image>().enabled);
    }

    [Fact]
    public void EnchantLightsTheCurrentWeaponForAMinuteButNeverThePistol()
    {
        var particles = Object.FindObjectOfType<ParticleSystem>();
        Button(HotBar, SpellEnchant).ItemClick();
        Assert.True(particles.emissionEnabled);
        Assert.Equal("Axe", particles.transform.parent.name);
        Example.Do("frames 3601");
        Assert.False(particles.emissionEnabled);
        // The inventory is reopened because using a spell closes it. Once the Pistol is equipped,
        // enchanting moves the particles onto it but leaves emission off.
        Find("Canvas/Inventory").SetActive(true);
        Button(Backpack, Pistol).ItemClick();
        Button(HotBar, SpellEnchant).ItemClick();
        Assert.False(particles.emissionEnabled);
        Assert.Equal("Pistol", particles.transform.parent.name);
    }

    [Fact]
    public void FireballFliesToTheNearerBotInFront()
    {
        var bots = BotSpawnPoint.allBots.Select(b => b.GetComponent<BotController>()).ToArray();
        // Moving the second bot to z 15 leaves the first one nearer. The first bot loses 10 health
        // and one of the two fireballs is spent.
        bots[1].transform.position = new Vector3(0, 0, 15);
        Button(HotBar, SpellFireball).ItemClick();
        Example.Do("frames 40");
        Assert.Equal(90, bots[0].HealthCurrent);
        Assert.Equal(100, bots[1].HealthCurrent);
        Assert.Equal(1, Held(SpellFireball));
    }

    [Fact]
    public void FireballWithNoBotInFrontAndInReachKeepsTheItem()
    {
        // With the bot at z 40 no fireball is cast: both stay held and no Fireball object is made.
        BotSpawnPoint.allBots[0].transform.position = new Vector3(0, 0, 40);
        Button(HotBar, SpellFireball).ItemClick();
        Assert.Equal(2, Held(SpellFireball));
        Assert.Null(Object.FindObjectOfType<Fireball>());
    }

    [Fact]
    public void EnchantingTheEquippedToolWithACrystal()
    {
        Button(Backpack, Axe).ItemClick();
        Button(Backpack, MagicCrystal).ItemClick();
        // Yes enchants the Axe, sets its durability to 100 and spends one of two crystals, and the
        // equipped button gains a crystal sprite.
        Example.Do("send Canvas/Modal Yes");
        var axe = WeaponController.Instance.weapons[0];
        Assert.True(axe.isMagicEnchanted);
        Assert.Equal(100, axe.Durability);
        Assert.Equal(1, Held(MagicCrystal));
        Assert.NotNull(Button("Inventory/Equipped", Axe).crystalSprite);
    }

    [Fact]
    public void EnchantingAsksNothingWithNoToolAndNoChangesNothing()
    {
        var window = Find("Canvas/Modal/Window");
        // With nothing equipped the crystal opens no window. With the Axe equipped it does, and No
        // closes it, leaving the axe plain and both crystals held.
        Button(Backpack, MagicCrystal).ItemClick();
        Assert.False(window.activeSelf);
        Button(Backpack, Axe).ItemClick();
        Button(Backpack, MagicCrystal).ItemClick();
        Assert.True(window.activeSelf);
        Example.Do("send Canvas/Modal No");
        Assert.False(window.activeSelf);
        Assert.False(WeaponController.Instance.weapons[0].isMagicEnchanted);
        Assert.Equal(2, Held(MagicCrystal));
    }

    [Fact]
    public void PootAndLootMoveAStackBothWays()
    {
        // The whole stack of two moves into the box and back, and each side's button vanishes once
        // emptied.
        Button("Box/Backpack", Apple).ItemClick();
        Assert.Equal(2, Button("Box/BoxPack", Apple).count);
        Assert.Equal(0, Held(Apple));
        Assert.Null(Button("Box/Backpack", Apple));
        Button("Box/BoxPack", Apple).ItemClick();
        Assert.Equal(2, Held(Apple));
        Assert.Null(Button("Box/BoxPack", Apple));
    }

    [Fact]
    public void PootAndLootAreRefusedWithNoRoomOnTheReceivingSide()
    {
        // A box maximum of 0 refuses the apples. With a maximum of 6 they go in, and a full
        // inventory then refuses taking them back.
        BoxPack.Instance.maxSize = 0;
        Button("Box/Backpack", Apple).ItemClick();
        Assert.Equal(2, Held(Apple));
        BoxPack.Instance.maxSize = 6;
        Button("Box/Backpack", Apple).ItemClick();
        Player.InventoryMaxSize = Player.InventorySize;
        Button("Box/BoxPack", Apple).ItemClick();
        Assert.Equal(0, Held(Apple));
        Assert.Equal(2, Button("Box/BoxPack", Apple).count);
    }

    [Fact]
    public void HotBarCountsFollowTheGatheredCounts()
    {
        // A gathered count of zero removes the hot bar button.
        Player.counterGathered[(int)SpellHeal] = 5;
        Player.counterGathered[(int)SpellFireball] = 0;
        InventoryHotPanel.Instance.UpdateItemsCount();
        Assert.Equal(5, Button(HotBar, SpellHeal).count);
        Assert.Null(Button(HotBar, SpellFireball));
    }

    [Fact]
    public void HotBarTakesUsableItemsUpToItsMaximumAndIgnoresOtherPanelsItems()
    {
        var hotBar = InventoryHotPanel.Instance;
        // Jacket is refused. With the maximum raised to 5, Apple is taken but Axe is not, and
        // removing a backpack button leaves the hot bar's SpellHeal in place.
        hotBar.AddItem(Button(Backpack, Jacket));
        Assert.False(hotBar.HaveItem(Jacket));
        hotBar.maxHotItemsCount = 5;
        hotBar.AddItem(Button(Backpack, Apple));
        hotBar.AddItem(Button(Backpack, Axe));
        Assert.True(hotBar.HaveItem(Apple));
        Assert.False(hotBar.HaveItem(Axe));
        hotBar.RemoveItem(Button(Backpack, SpellHeal));
        Assert.True(hotBar.HaveItem(SpellHeal));
    }

    [Fact]
    public void DraggingFloatsTheItemFollowsThePointerAndReturnsIt()
    {
        var item = Button(Backpack, Apple);
        var pointer = new PointerEventData { position = new Vector3(100, 50, 0) };
        item.OnBeginDrag(pointer);
        // The frame lets any part of the drag start that lands on a later frame take effect.
        // Ending the drag returns the button under Backpack at x 0 with raycasts blocked again.
        Example.Do("frames 1");
        Assert.Equal("floatingParent", item.transform.parent.name);
        Assert.False(item.canvasGroup.blocksRaycasts);
        item.OnDrag(pointer);
        Assert.Equal(100, item.transform.position.x);
        item.OnEndDrag(pointer);
        Assert.Equal("Backpack", item.transform.parent.name);
        Assert.Equal(0, item.transform.position.x);
        Assert.True(item.canvasGroup.blocksRaycasts);
    }

    [Fact]
    public void TeleportPromptsShowWhileThePlayerIsInside()
    {
        // Entering both triggers shows both prompts, and leaving ToCave hides only its own.
        Example.Do("enter ToCave");
        Example.Do("enter FromCave");
        Assert.True(GameController.Instance.TeleportToCave.activeSelf);
        Assert.True(GameController.Instance.TeleportFromCave.activeSelf);
        Example.Do("exit ToCave");
        Assert.False(GameController.Instance.TeleportToCave.activeSelf);
    }
}
