/*
 * Holds the player's upgrade table and collection counts and moves them to and from PlayerPrefs.
 * The constructor defines the upgrades, loads their saved levels and reads collection counts into
 * Gamelogic.Instance.collectionItems, so that list must exist before a User is built. CanUpgrade
 * and DoUpgrade handle purchases: they check and spend Cash, raise the level and save it at once.
 * IsUpgradeLocked and HasUserAllUpgrade read the same table.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class User
{
    public UserSaveData saveData;
	public Dictionary <Upgrade.Type, Upgrade> upgrades = new Dictionary <Upgrade.Type, Upgrade> ();
    public MissionSystem missions;

    public static int ICELAND_THEME_VALUE = 30000;
    public static int ICELAND_THEME_LEVEL = 25;

	public User ()
	{
        // Each values list has one entry per level starting at 0, and the prices list has one
        // entry per step up, so KickPower has six values, five prices and MaxLevel 5. The
        // requirement pairs link upgrades into chains: StarBoost needs Jetpack level 1, and
        // Jetpack needs AirDrag level 2.
        upgrades[Upgrade.Type.KickPower] = new Upgrade (Upgrade.Type.KickPower, "UPGRADE_kick_power_title", new List<float> () { 1f, 1.05f, 1.1f, 1.15f, 1.2f, 1.25f}, new List<int> () { 300, 1000, 3500, 10000, 30000 }, Upgrade.Type.None, 0, "UPGRADE_kick_power_desc", null);
        upgrades[Upgrade.Type.WaterFriction] = new Upgrade (Upgrade.Type.WaterFriction, "UPGRADE_water_friction_title", new List<float> () { 0.7f, 0.45f, 0.25f, 0.12f, 0.05f, 0.03f }, new List<int> () { 100, 250, 600, 3000, 7500 }, Upgrade.Type.None, 0, "UPGRADE_water_friction_desc", null);
        upgrades[Upgrade.Type.AirDrag] = new Upgrade (Upgrade.Type.AirDrag, "UPGRADE_airdrag_title", new List<float> () { 0.04f, 0.033f, 0.025f, 0.02f, 0.015f, 0.01f }, new List<int> () { 100, 250, 600, 3000, 7500 }, Upgrade.Type.None, 0, "UPGRADE_airdrag_desc", null);
        upgrades[Upgrade.Type.ExtraEnergyAfterPerfects] = new Upgrade (Upgrade.Type.ExtraEnergyAfterPerfects, "UPGRADE_extrajump_title", new List<float> () { 10000, 10, 9, 8, 7, 6 }, new List<int> () { 500, 1200, 2500, 5000, 12500 }, Upgrade.Type.WaterFriction, 3, "UPGRADE_extrajump_desc", "UPGRADE_extrajump_desc2");
        upgrades[Upgrade.Type.MoreStars] = new Upgrade (Upgrade.Type.MoreStars, "UPGRADE_morestars_title", new List<float> () { 400f, 370f, 340f, 310f, 280f, 250f}, new List<int> () { 400, 800, 4000, 15000, 50000 }, Upgrade.Type.KickPower, 1, "UPGRADE_morestars_desc", null);
        upgrades[Upgrade.Type.MoreBubbles] = new Upgrade (Upgrade.Type.MoreBubbles, "UPGRADE_morebubbles_title", new List<float> () {0, 0.1f, 0.13f, 0.18f, 0.23f, 0.3f}, new List<int> () { 500, 1250, 4000, 8000, 15000 }, Upgrade.Type.MoreStars, 2, "UPGRADE_morebubbles_desc", "UPGRADE_morebubbles_desc2");
        upgrades[Upgrade.Type.MoreMines] = new Upgrade (Upgrade.Type.MoreMines, "UPGRADE_moremines_title", new List<float> () { 0f, 0.07f, 0.12f, 0.17f, 0.22f, 0.26f }, new List<int> () { 500, 1000, 3500, 5000, 10000 }, Upgrade.Type.MoreStars, 2, "UPGRADE_moremines_desc", "UPGRADE_moremines_desc2");
		upgrades[Upgrade.Type.Shield] = new Upgrade (Upgrade.Type.Shield, "UPGRADE_shield_title", new List<float> () { 0f, 1f, 2f, 3f, 4f, 5f }, new List<int> () { 2500, 5000, 10000, 20000, 35000 }, Upgrade.Type.KickPower, 3, "UPGRADE_shield_desc", "UPGRADE_shield_desc2");
		upgrades[Upgrade.Type.Jetpack] = new Upgrade (Upgrade.Type.Jetpack, "UPGRADE_jetpack_title", new List<float> () {  0, 1f, 1.5f, 2f, 2.5f, 3f}, new List<int> () { 800, 1500, 4000, 8000, 20000 }, Upgrade.Type.AirDrag, 2, "UPGRADE_jetpack_desc", "UPGRADE_jetpack_desc2");
        upgrades[Upgrade.Type.StarBoost] = new Upgrade (Upgrade.Type.StarBoost, "UPGRADE_starboost_title", new List<float> () {  0f, 0.35f, 0.5f, 0.65f, 0.8f, 1f }, new List<int> (){ 1000, 2500, 5000, 10000, 17500 }, Upgrade.Type.Jetpack, 1, "UPGRADE_starboost_desc", "UPGRADE_starboost_desc2");
		upgrades[Upgrade.Type.MagnetTime] = new Upgrade (Upgrade.Type.MagnetTime, "UPGRADE_magnettime_title", new List<float> () { 4f, 6f, 7.5f, 8.75f, 10f, 11f }, new List<int> () { 2500, 3500, 6000, 10000, 15000 }, Upgrade.Type.WaterFriction, 4, "UPGRADE_magnettime_desc", null);
        upgrades[Upgrade.Type.JetpackNuclear] = new Upgrade (Upgrade.Type.JetpackNuclear, "UPGRADE_jetpacknuclear_title", new List<float> () { 0, 1f, 2f, 3f, 4f, 5f }, new List<int> () { 20000, 30000, 40000, 50000, 60000 }, Upgrade.Type.Jetpack, 5, "UPGRADE_jetpacknuclear_desc","UPGRADE_jetpacknuclear_desc2");
		upgrades[Upgrade.Type.Vehicle] = new Upgrade (Upgrade.Type.Vehicle, "UPGRADE_vehicle_title", new List<float> () {0, 60000f, 47000f, 35000f, 30000f, 25000f}, new List<int> () { 10000, 12500, 15000, 17500, 20000 }, Upgrade.Type.Jetpack, 4, "UPGRADE_vehicle_desc", "UPGRADE_vehicle_desc2");
		// Surf and JoyrideAcceleration have three values, so MaxLevel is 2, and LavaResist has two
		// values, so one purchase maxes it.
		upgrades[Upgrade.Type.Surf] = new Upgrade (Upgrade.Type.Surf, "UPGRADE_surf_title", new List<float> () { 25f, 15f, 10f }, new List<int> () { 25000, 50000 }, Upgrade.Type.Vehicle, 1, "UPGRADE_surf_desc", null);
        upgrades[Upgrade.Type.JoyrideAcceleration] = new Upgrade (Upgrade.Type.JoyrideAcceleration, "UPGRADE_ufo_title", new List<float> () { 17f, 11f, 6f }, new List<int> () { 25000, 50000 }, Upgrade.Type.Vehicle, 1, "UPGRADE_ufo_desc", null);
        upgrades[Upgrade.Type.LavaResist] = new Upgrade (Upgrade.Type.LavaResist, "UPGRADE_lavaresist_title", new List<float> () { 0, 1 }, new List<int> () { 5000 }, Upgrade.Type.Jetpack, 3, "UPGRADE_lavaresist_desc", null);

        // Must come after the table above, because LoadUser only sets levels on upgrades that are
        // already in the dictionary.
        LoadUser ();
        LoadCollectionProgress ();
        missions = new MissionSystem ();
	}

    public void LoadUser()
    {
        saveData = new UserSaveData();

        // Setting Level changes the Upgrade object and not the dictionary, so assigning during the
        // enumeration is allowed. A type that was never saved loads as level 0, and a saved level
        // above MaxLevel is clamped by the Level setter.
        foreach (KeyValuePair<Upgrade.Type, Upgrade> up in upgrades)
            upgrades[up.Key].Level = saveData.LoadUpgrade(up.Key);

        // load user missions
        missions = new MissionSystem();
    }

    public void LoadCollectionProgress()
    {
        for (int i = 0; i < Gamelogic.Instance.collectionItems.Count; i++)
        {
            // Each item's count is stored under Collection_ plus its ID and reads 0 if it was
            // never saved.
            Gamelogic.Instance.collectionItems[i].count = PlayerPrefs.GetInt("Collection_" + Gamelogic.Instance.collectionItems[i].ID, 0);
        }
    }
    public void SaveCollectionProgress()
    {
        for (int i = 0; i < Gamelogic.Instance.collectionItems.Count; i++)
        {
            PlayerPrefs.SetInt("Collection_" + Gamelogic.Instance.collectionItems[i].ID, Gamelogic.Instance.collectionItems[i].count);
        }
    }

    public void ResetCollectionProgress()
    {
         for (int i = 0; i < Gamelogic.Instance.collectionItems.Count; i++)
        {
            Gamelogic.Instance.collectionItems[i].count = 0;
            // Writes 0 instead of deleting the key; either way a later load reads 0.
            PlayerPrefs.SetInt("Collection_" + Gamelogic.Instance.collectionItems[i].ID, 0);
        }    
    }

    public bool CanUpgrade(Upgrade.Type type)
    {
		// Compares Cash with the price of the next level; at KickPower level 0, a Cash of 300 is
		// enough.
		return saveData.Cash >= upgrades[type].Price;
    }

    public bool DoUpgrade(Upgrade.Type type)
    {
        if (!CanUpgrade(type)) return false;

		// The Cash setter writes to PlayerPrefs before the level rises, and the new level is
		// written right after, so both are stored by the time this returns.
		saveData.Cash -= upgrades[type].Price;
		upgrades[type].Level++;
        saveData.SaveUpgrade(type, upgrades[type].Level);

        PluginManager.Instance.TrackEvent(eEvent.BuyUpgrade, type.ToString() + ":" + upgrades[type].Level.ToString());
        // Checked after the level rises, so the purchase that maxes the last upgrade bumps
        // GameCenter_Maximus.
        if (HasUserAllUpgrade())
            saveData.GameCenter_Maximus++;

        return true;
    }

    public bool IsUpgradeLocked(Upgrade.Type type)
    {
        if (upgrades[type].Requirement == Upgrade.Type.None)
            return false;

        // Locked while the required upgrade is below the required level; for example, StarBoost
        // stays locked until Jetpack reaches level 1.
        return upgrades[upgrades[type].Requirement].Level < upgrades[type].RequirementLevel;
    }

    public bool HasUserAllUpgrade()
    {
        foreach (Upgrade u in upgrades.Values)
        {
            if (!u.IsMaxed())
                return false;
        }

        return true;
    }

    public void UpgradeAll()
    {
        foreach (Upgrade u in upgrades.Values)
        {
            // Sets and saves each upgrade at its maximum without charging Cash or sending a
            // tracking event.
            u.Level = u.MaxLevel;
            saveData.SaveUpgrade(u.GetUpgradeType, u.MaxLevel);
        }

        saveData.HasUpgradeAllPackage = true;
    }

    public List<Upgrade> GetAvailableUpgrades()
    {
        List<Upgrade> result = new List<Upgrade>();
        foreach (Upgrade u in upgrades.Values)
        {
            // IsLocked is also true when the price can't be paid, so this keeps only upgrades that
            // are unlocked and affordable now, in the dictionary's order and unsorted.
            if (u != null && !u.IsMaxed() && !u.IsLocked())
                result.Add(u);
        }
        return result;
    }
}
