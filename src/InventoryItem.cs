/*
 * A single inventory slot in the UI. It holds an item type and count, draws them, supports drag
 * and drop, and turns clicks into game actions chosen by usingType. Setting count updates the
 * child "Count" text and the icon's opacity. The parent panel, count text, durability bar and
 * CanvasGroup are all looked up lazily on first use. OnEnable shows durability for weapons and
 * clothes and syncs the enchantment crystal marker. Dragging is gated by the static canDrag and
 * tracked through the static itemBeingDragged, so only one item drags at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Image sprite;
    private ItemUsingType _usingType = ItemUsingType.NotSet;
    private InventoryPanel _parentInventory;

    /// <summary>
    /// Resolved on first read from the nearest InventoryPanel ancestor and then cached; the setter
    /// overrides that result.
    /// </summary>
    public InventoryPanel parentInventory
    {
        get {
            if (_parentInventory == null)
            {
                _parentInventory = GetComponentInParent<InventoryPanel>();
            }
            return _parentInventory;
        }
        set { _parentInventory = value; }
    }

    public ItemType type;
    private int _count;
    private bool _showCount;

    private Text _countText;
    private Image _durabilityBar;

    public static bool canDrag;
    public ItemStats itemStats;

    /// <summary>
    /// NotSet acts as "not yet known": the first read fills it from the ItemsSetup stats for this
    /// type, while a value that was set directly is kept.
    /// </summary>
    public ItemUsingType usingType
    {
        get
        {
            if (_usingType == ItemUsingType.NotSet)
            {
                _usingType = ItemsSetup.Instance.itemsDictionary[type].usingType;
            }
            return _usingType;
        }
        set { _usingType = value; }
    }

    /// <summary>
    /// Writing count also writes the label and sets the icon alpha to 1 when the value is positive,
    /// or 0.3 when it is 0 or negative. For example, a count of 0 leaves a faded icon.
    /// </summary>
    public int count
    {
        get { return _count; }
        set
        {
            countText.text = value.ToString();
            _count = value;
            if (_count > 0)
            {
                sprite.color = Color.white;
            }
            else
            {
                sprite.color = new Color(1, 1, 1, 0.3f);
            } 
        }
    }

    public bool showCount
    {
        get { return _showCount; }
        set
        {
            countText.enabled = value;
            _showCount = value;
        }
    }

    /// <summary>
    /// Found through a child object named exactly "Count".
    /// </summary>
    public Text countText
    {
        get
        {
            if (_countText == null)
            {
                _countText = transform.Find("Count").GetComponent<Text>();
            }
            return _countText;
        }
    }

    public Image durabilityBar
    {
        get
        {
            if (_durabilityBar == null)
            {
                _durabilityBar = transform.Find("Bar").GetComponent<Image>();
            }
            return _durabilityBar;
        }
    }


    public static InventoryItem itemBeingDragged;
    public Vector3 startPosition;
    public Transform startParent;
    public GameObject crystalSprite;
    private CanvasGroup _canvasGroup;

    public CanvasGroup canvasGroup
    {
        get
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }

            return _canvasGroup;
        }
    }


    private static Transform _floatingParent;

    /// <summary>
    /// Created lazily as a new object under the first Canvas that FindObjectOfType returns. All
    /// items share it, so a dragged item is lifted out of its panel's layout.
    /// </summary>
    public static Transform floatingParent
    {
        get
        {
            if (_floatingParent == null)
            {
                Canvas canvas = FindObjectOfType<Canvas>();
                GameObject parent = new GameObject("floatingParent");
                parent.transform.SetParent(canvas.transform, false);
                _floatingParent = parent.transform;
            }

            return _floatingParent;
        }
    }

    public bool showCountOnStart = true;


    /// <summary>
    /// Because this runs on each enable, TakeEnchant toggles the equipped item off and on to
    /// refresh the bar and crystal. A weapon shows its bar only when GetNumber returns a
    /// non-negative index. The fill is durability divided by maximum durability.
    /// </summary>
    private void OnEnable()
    {
        if (itemStats.itemClass == ItemClass.Weapon)
        {
            int num = GameController.Instance.weaponController.GetNumber(itemStats.type);
            if (num >= 0) {
                durabilityBar.gameObject.SetActive(true);
                Weapon weapon = WeaponController.Instance.GetWeapon(num);
                durabilityBar.fillAmount = weapon.Durability/weapon.DurabilityMax;
            } else {
                durabilityBar.gameObject.SetActive(false);
            }
        }
        else if (itemStats.itemClass == ItemClass.Clothes)
        {
            durabilityBar.gameObject.SetActive(true);
            durabilityBar.fillAmount = GameController.Instance.clothController.clothes[itemStats.type].Durability/GameController.Instance.clothController.clothes[itemStats.type].Stats.DurabilityMax;
        }
        else
        {
            durabilityBar.gameObject.SetActive(false);
        }
        CheckCrystal();
    }

    /// <summary>
    /// Runs after OnEnable, so the initial visibility of the count label comes from
    /// showCountOnStart.
    /// </summary>
    private void Start()
    {
        showCount = showCountOnStart;
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!canDrag) return;
        itemBeingDragged = this;
        // Reparenting waits until the end of the frame and acts on the static itemBeingDragged
        // rather than on this instance.
        StartCoroutine(PrepareToDrag());
    }


    private System.Collections.IEnumerator PrepareToDrag()
    {
        yield return new WaitForEndOfFrame();
        itemBeingDragged.MakeItemFloating();
    }

    public void MakeItemFloating()
    {
        startPosition = transform.position;
        startParent = transform.parent;
        transform.SetParent(floatingParent);

        // Turning raycast blocking off lets the pointer reach drop targets beneath the item while
        // it is carried.
        canvasGroup.blocksRaycasts = false;
        print("PrepareToDrag : " + gameObject.name);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (canDrag) transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Restores the parent and position recorded in MakeItemFloating; blocksRaycasts is
        // switched back on so the slot can be clicked again.
        if (!canDrag) return;
        canvasGroup.blocksRaycasts = true;
        transform.SetParent(startParent);
        transform.position = startPosition;
    }


    /// <summary>
    /// Dispatches on usingType; NotSet and any value without a case do nothing.
    /// </summary>
    public void ItemClick()
    {
        switch (usingType)
        {
            case ItemUsingType.Eat:
                Eat();
                break;
            case ItemUsingType.Use:
                Use();
                break;
            case ItemUsingType.Equip:
                Equip();
                break;
            case ItemUsingType.PlayPhrase:
                PlayPhrase();
                break;
            case ItemUsingType.Loot:
                Loot();
                break;
            case ItemUsingType.Poot:
                Poot();
                break;
            case ItemUsingType.Wear:
                Wear();
                break;
            case ItemUsingType.Magic:
                Magic();
                break;
            case ItemUsingType.Enchant:
                Enchant();
                break;
        }
    }


    public void Eat()
    {
        GameController.Instance.Eat(type);
    }


    public void Use()
    {
        GameController.Instance.CreateItem(type);
    }


    public void Equip()
    {
        LANRIDORFlurry.Instance.pSetEventKeyVal("Use Item", type.ToString());
        GameController.Instance.Equip(type);
    }


    public void PlayPhrase()
    {
    }


    /// <summary>
    /// Copies this count into the backpack-box panel, then removes the type from BoxPack only when
    /// GameController allows looting.
    /// </summary>
    public void Loot()
    {
        InventoryBackpackBox.Instance.UpdateItemCount(type, count);
        if (GameController.Instance.canloot)
        {
            BoxPack.Instance.RemoveItem(type, true);
        }
    }
    /// <summary>
    /// The reverse direction: copies the count into BoxPack, then removes the type from both the
    /// backpack and the backpack box only when BoxPack reports CanPoot.
    /// </summary>
    public void Poot()
    {
        BoxPack.Instance.UpdateItemCount(type, count);
        if (BoxPack.Instance.CanPoot)
        {
            InventoryBackpack.Instance.RemoveItemFull(type);
            InventoryBackpackBox.Instance.RemoveItem(type, true);
        }
    }


    public void Wear()
    {
        GameController.Instance.Wear(type);
    }


    /// <summary>
    /// The spell is cast only when count is positive, but the weapon inventory closes in every
    /// case.
    /// </summary>
    public void Magic()
    {
        if (count > 0)
        {
            SpellController.Instance.Spell(type);
        }
        GameController.Instance.weaponController.CloseInventory();
    }

    public void Enchant()
    {
        // Requires that the first entry of the equipped inventory is a real item. The enchant
        // itself runs in TakeEnchant, only after the player confirms in the modal window.
        if (InventoryEquipped.Instance.itemsDictionary.ElementAt(0).Key != ItemType.None)
        {
            ModalWindow.Instance.ShowWindow("This tool in your hands become magical. Are your sure that you want to do it ?", TakeEnchant, null);
        }
    }

    private void TakeEnchant()
    {

        // Applies to the weapon at currentWeaponId: durability is restored to its maximum, the
        // weapon is flagged as enchanted, and ConsumeItem is called for MagicCrystal.
        Weapon weapon = GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId];
        weapon.Durability = weapon.DurabilityMax;
        weapon.isMagicEnchanted = true;
        GameController.Instance.ConsumeItem(ItemType.MagicCrystal);

        var invItem = InventoryEquipped.Instance.itemsDictionary.ElementAt(0);
        // Disabling and then re-enabling the equipped slot re-runs its OnEnable, which refreshes
        // its durability bar and crystal marker.
        invItem.Value.gameObject.SetActive(false);
        invItem.Value.gameObject.SetActive(true);

        InventoryBackpack.Instance.CheckAllCrystals();

        LANRIDORFlurry.Instance.pSetEventKeyVal("Use Item", type.ToString());
        GameController.Instance.Equip(weapon.itemType);
        print("cast spell on " + weapon.weaponName);
    }


    /// <summary>
    /// Applies only to weapon items. Each weapon whose itemType matches adds the crystal marker at
    /// local offset (21, -21) if enchanted, or destroys it if not. When several weapons share the
    /// type, the last match decides the result.
    /// </summary>
    public void CheckCrystal(){
        if(itemStats.itemClass == ItemClass.Weapon){
            foreach(Weapon weapon in GameController.Instance.weaponController.weapons){
                if(weapon.itemType == type){
                    if(weapon.isMagicEnchanted){
                        if(crystalSprite == null){
                            crystalSprite = Instantiate(GameController.Instance.crystalSpritePrefab, Vector3.zero, Quaternion.identity);
                            crystalSprite.transform.SetParent(transform);
                            crystalSprite.transform.localPosition = new Vector3(21,-21,0);
                        }
                    }else{
                        if(crystalSprite != null){
                            Destroy(crystalSprite);crystalSprite = null;
                        }
                    }
                }
            }
        }
    }

}
