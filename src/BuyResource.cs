/*
 * Shop offer that fills its sprite, name, cost and amount labels on wake, then on a buy tap trades
 * scores for the item when the inventory has room or already holds that item type.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyResource : MonoBehaviour
{
    [Header("References")]
    public GameController gc;
    public Image imgRes;
    public Text txtRes;
    public Text txtCount;
    public Text txtCost;
    [Header("Stats")]
    public ItemType itemt;
    public int count;
    public int cost;
   
    private void Awake() {
        ItemStats itemstats = ItemsSetup.Instance.itemsDictionary[itemt];
        if (itemstats.inventoryItemSprite) imgRes.sprite = itemstats.inventoryItemSprite;
		txtRes.text = ItemsSetup.Instance.GetName(itemt);
		txtCost.text = cost.ToString();
		// Amount shows with an x prefix, so a count of 5 reads "x5".
		txtCount.text = "x"+count.ToString();
    }

    public void BuyR () {
        // With fewer scores than the cost, nothing happens and no message is shown.
        if (gc.scores >= cost) {
            bool fits = false;
            if (GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize) fits = true;
            else if (InventoryBackpack.Instance.HaveItem(itemt)) fits = true;
			if(fits) {
                gc.LootTheItem(itemt, count, false);
		        gc.scores -= cost;
                LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", itemt.ToString());
			    GBNHZshow.Instance.Show("buyitem");
            } else LootJournal.Instance.AddText("Your inventory is full");
        } 
    }
}
