/*
 * Plain record of an item's cost, real cost and currency type.
 */
using UnityEngine;

public class ShopItemData {
	public int cost;
    public int realCost;
    public Money type;
}
