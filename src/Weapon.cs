/*
 * Holds a weapon's combat stats, per-level upgrade arrays and shop or unlock state as public
 * fields, with no logic of its own; the empty constructor leaves every field at its default.
 */
using UnityEngine;

public class Weapon
{
	public WeaponType type;
	public BulletSize bulletType;
	public string name;
	public float power;
	public float[] upgradePowers;
	public float fireRate;
	public float[] upgradeFireRates;
	public float crit;
	public float[] upgradeCrits;
	public int capacity;
	public int[] upgradeCapacity;
	public int bulletsPerShot;
	public int[] upgradeBulletsPerShot;
	public float penetration;
	public float[] upgradePenetration;
	public float realoadTime;
	public int upgradedIndex;
	public int maxUpgradedIndex;
	public int slotIndex;
	
	// for content
	public float moveSpeedRatio;
	public float cost;
	public float[] upgradeCosts;
	public Money buyableMoney;
	public float unlockableDay;
	public bool unlocked;
	public bool equiped;
	public WeaponDeathType deathType;
	public int bulletCost;
	
	/// <summary>
	/// Plain auto-properties with no checks, so nothing here keeps BulletLeft within 0..BulletMax.
	/// </summary>
	public int BulletLeft { get; set;}
	public int BulletMax { get; set;}
	
	public Weapon()
	{
	}
}
