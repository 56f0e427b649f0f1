/*
 * Tracks clothing durability and which piece is worn in each slot. Awake builds one Cloth per
 * configured clothes entry, and WearCloth and RemoveCloth fill or clear slots with those shared
 * objects. Hit wears down a random slot and unequips the piece at zero, and GetFullResistance sums
 * the resistance of what is worn.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClothController : MonoBehaviour {
	public Dictionary<ItemType, Cloth> clothes;
	public Dictionary<Slot, Cloth> weared;

	/// <summary>
	/// Each type gets one Cloth object that is reused whenever it is worn, so durability carries
	/// over; a duplicate type in the setup makes Add throw.
	/// </summary>
	void Awake(){
		clothes = new Dictionary<ItemType, Cloth>();
		weared = new Dictionary<Slot, Cloth>();
		for (int i = 0; i < ItemsSetup.Instance.clothes.Length; i++) {
			Cloth cloth = new Cloth();
			cloth.Durability = ItemsSetup.Instance.clothes[i].DurabilityMax;
			cloth.Stats = ItemsSetup.Instance.clothes[i];
			clothes.Add(ItemsSetup.Instance.clothes[i].type, cloth);
		}
	}

	public void Hit(){
		Slot affectedSlot;

		// Cumulative bands give head 10%, lags 20%, hand 25%, steps 15% and body 30%; for example,
		// 0.42 falls in hand.
		float hitSlotProb = Random.Range(0f,1f);

		if (hitSlotProb < 0.10f) affectedSlot = Slot.head;
		else if (hitSlotProb < 0.30f) affectedSlot = Slot.lags;
		else if (hitSlotProb < 0.55f) affectedSlot = Slot.hand;
		else if (hitSlotProb < 0.70f) affectedSlot = Slot.steps;
		else affectedSlot = Slot.body;

		if (weared.ContainsKey(affectedSlot)) {
			weared[affectedSlot].Durability -= 0.05f;
			FloatedText.Instance.PrintText("Hit: " + affectedSlot.ToString() + " - " + Mathf.RoundToInt(weared[affectedSlot].Durability*100f));

			if (weared[affectedSlot].Durability <= 0f) {
				Cloth cloth = weared[affectedSlot];
                GameController.Instance.playerData.ChangeMaxStats(-cloth.Stats.AddHealth, -cloth.Stats.AddEnergy, -cloth.Stats.AddWarm, -cloth.Stats.WarmCoaf, -cloth.Stats.BagSlotAdd);
                LootJournal.Instance.AddText(cloth.Stats.itemName + " is broken", ItemsSetup.Instance.itemsDictionary[cloth.Stats.type].inventoryItemSprite);
				RemoveCloth(cloth.Stats);
				// Reset so the shared object starts at 1 when it is worn again.
				cloth.Durability = 1f;
			}
		}
	}

	public float GetFullResistance() {
        if (SpellController.Instance.isArmored) return 0.8f;

		float resistance = 0f;
		foreach (Cloth cloth in weared.Values) {
			resistance += cloth.Stats.Resistance;
		}

		return resistance;
	}

	public void WearCloth(ClothesStats stats) {
		if (!weared.ContainsKey(stats.slot)) {
			weared.Add(stats.slot, clothes[stats.type]);
		}
	}

	public void RemoveCloth(ClothesStats stats) {
		weared.Remove(stats.slot);
	}

}
