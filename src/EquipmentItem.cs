using UnityEngine;

/// <summary>
/// Shop and equipment data. Percent fields scale the player's stats.
/// </summary>
public class EquipmentItem {

	// Set for Weapon Type
	public SlotType type;
	// Name of Equipment
	public string name;
	// Display name of Equipment
	public string displayName;
	// % HP of Player
	public float hpPercentage;
	// % Damage of weapon(type = Weapon)
	public float power;
	// % Armor of weapon(type = Armor)
	public float amor;
	// % Speed of Player
	public float speed;
	// Seconds the item's perk lasts
	public float timeUp;
	// Number of items held
	public int numberItem;
	// Current item is equiped by Player
	// Can have more than 1 item has equiped == true
	public bool equiped;
	// The item has unlocked, if true, Player don't need buy it.
	public bool unlocked;
	// In case type is Weapon, we have to know the Weapon slot index, such as: Slot 1, 2 or 3
	public int slotIndex;
	// The cost of Item
	public int cost;
	// The buyable money, such as Coin, Star....
	public Money buyableMoney;
	// Item description
	public string description;
}
