/*
 * Describes one purchasable upgrade whose level indexes a list of effect values and a list of
 * prices, and the number of values sets the highest level. A requirement names another upgrade and
 * the level it must reach first. IsLocked combines that requirement check with affordability.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class Upgrade {

	/// <summary>
	/// Saved levels are keyed by each member's integer value (see UserSaveData.SaveUpgrade), so
	/// inserting or reordering members changes which stored level a type reads.
	/// </summary>
	public enum Type
	{
		None,

		// Begin Stats
		KickPower,
		AirDrag,
		WaterFriction,
		
		// Begin Enhancements
        ExtraEnergyAfterPerfects,
		Jetpack,
        JetpackNuclear,
		StarBoost,
		Surf,
        LavaResist,

		MoreBubbles,
		MoreMines,
		MagnetTime,
		Shield,
		MoreStars,
		Vehicle,
        JoyrideAcceleration,

        SurfJump,
        WallBreakSpeed,
        JetpackFuelConsumption,
        PerfectKickMagnet
	}

    public static int bubblesFirstUpgradeDay = 0;
    public static int minesFirstUpgradeDay;

	public string Name
	{
		get { return Localization.Localize(locStrName); }
	}

	public float Value
	{
		get { return values[level]; }
	}

	public int Price
	{
		// The price at level L is the cost of reaching level L+1; the lists built in User have one
		// price fewer than values, so MaxLevel has no price entry.
		get { return prices[level]; }
	}

	public int Level
	{
		get { return level; }
		// Clamped only from above: with six values MaxLevel is 5, so setting 7 stores 5.
		set { level = Mathf.Min(value, MaxLevel); } 
	}

	public int MaxLevel
	{
		get { return values.Count - 1; }
	}

	public Type Requirement
	{
		get { return requirement; }
	}

	public int RequirementLevel
	{
		get { return requirementLevel; }
	}

	public string Description
	{
		get { return Level == 0 || locStrDescription2 == null ? Localization.Localize(locStrDescription) : Localization.Localize(locStrDescription2); }
	}

	public Type GetUpgradeType
	{
		get { return type; }
	}

	public float MaxValue
	{
		get { return values[MaxLevel]; }
	}

	public int sortIndex = -1;

	public Upgrade(Type t, string n, List<float> v, List<int> p, Type req, int reqLvl, string desc, string desc2)
	{
		locStrName = n;
		values = v;
		prices = p;
		requirement = req;
		requirementLevel = reqLvl;
		locStrDescription = desc;
		locStrDescription2 = desc2;
		type = t;
		level = 0;	
	}

	public bool IsMaxed()
	{
		return Level == MaxLevel;
	}

	public bool IsLocked()
	{
		if (IsMaxed()) return false;
		if (Gamelogic.Me.IsUpgradeLocked(GetUpgradeType)) return true;
		if (!Gamelogic.Me.CanUpgrade(GetUpgradeType)) return true;
		return false;
	}

	private string locStrName;
	private List<float> values;
	private List<int> prices;
	private Type requirement;
	private int requirementLevel;
	private int level;
	private string locStrDescription;
	private string locStrDescription2;
	private Type type;


}
