/*
 * Exposes each saved player value as a property backed by one PlayerPrefs entry, whose key is a
 * short name behind the FS_userparam_ prefix that the helpers at the end add. Getters read through
 * GetUserParameterI, GetUserParameterF or GetUserParameterS, and setters write at once through the
 * matching Save helper. An instance therefore holds no state, and every instance sees the same
 * values. Booleans are stored as 0 or 1, and a key that was never written reads 0, 0.0f or an
 * empty string.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class UserSaveData
{
    public UserSaveData()
    {
    }

    /// <summary>
    /// Stored as a float; User compares it with integer prices and subtracts them through this
    /// setter.
    /// </summary>
    public float Cash
    {
        get { return this.GetUserParameterF("cash"); }
        set { this.SaveUserParameterF("cash", value); }
    }

    public float BestDistance
    {
        get { return this.GetUserParameterF("bestDistance"); }
        set { this.SaveUserParameterF("bestDistance", value); }
    }

    public float BestSpeed
    {
        get { return this.GetUserParameterF("bestSpeed"); }
        set { this.SaveUserParameterF("bestSpeed", value); }
    }

    public float BestHeight
    {
        get { return this.GetUserParameterF("bestHeight"); }
        set { this.SaveUserParameterF("bestHeight", value); }
    }

    public int MostStars
    {
        get { return this.GetUserParameterI("mostStars"); }
        set { this.SaveUserParameterI("mostStars", value); }
    }

    public float TotalAirTime
    {
        get { return this.GetUserParameterF("totalAirTime"); }
        set { this.SaveUserParameterF("totalAirTime", value); }
    }

    public int JumpAttempts
    {
        get { return this.GetUserParameterI("jumpAttempts"); }
        set { this.SaveUserParameterI("jumpAttempts", value); }
    }

    public float LongestSurf
    {
        get { return this.GetUserParameterF("longestSurf"); }
        set { this.SaveUserParameterF("longestSurf", value); }
    }

    public bool IsShowFacebookPage
    {
        get { return this.GetUserParameterI("facebookShow") == 1; }
        set { this.SaveUserParameterI("facebookShow", value ? 1 : 0); }
    }

    /// <summary>
    /// Set to true by User.UpgradeAll after it maxes the upgrades.
    /// </summary>
    public bool HasUpgradeAllPackage
    {
        get { return this.GetUserParameterI("upgradeAllPackage") == 1; }
        set { this.SaveUserParameterI("upgradeAllPackage", value ? 1 : 0); }
    }

    public bool IsLavaReached
    {
        get { return this.GetUserParameterI("isLavaReached") == 1; }
        set { this.SaveUserParameterI("isLavaReached", value ? 1 : 0); }
    }

    public int UpgradeBoughtCounter
    {
        get { return this.GetUserParameterI("upgradeBoughtCounter"); }
        set { this.SaveUserParameterI("upgradeBoughtCounter", value); }
    }

    public bool IsPaidUser
    {
        get { return this.GetUserParameterI("isPaidUser") == 1; }
        set { this.SaveUserParameterI("isPaidUser", value ? 1 : 0); }
    }

    public bool HasIceland
    {
        get { return this.GetUserParameterI("hasIceland") == 1; }
        set { this.SaveUserParameterI("hasIceland", value ? 1 : 0); }
    }

    public bool IsSendNotification
    {
        // Stored inverted, with 0 meaning on, so an install that never wrote the key starts with
        // notifications on; turning them off writes 1.
        get { return this.GetUserParameterI("sendNotification") == 0; }
        set { this.SaveUserParameterI("sendNotification", value ? 0 : 1); }
    }

	public IngameTheme.eIngameThemeType StarterTheme
	{
		get
		{
			int theme = this.GetUserParameterI("starterTheme");
			// A key that was never written reads 0, so 0 maps to sea; any other stored number is
			// cast straight to the enum, so the enum members must keep their numbers.
			if( theme == 0 ) return IngameTheme.eIngameThemeType.sea;
			else return (IngameTheme.eIngameThemeType) theme;
		}
		set { this.SaveUserParameterI("starterTheme", (int) value); }
	}

    public int GameCenter_OpenMysterBox
    {
        get { return this.GetUserParameterI("gc_open_mysterybox"); }
        set { this.SaveUserParameterI("gc_open_mysterybox", value); }
    }

    public int GameCenter_KillBirds
    {
        get { return this.GetUserParameterI("gc_kill_birds"); }
        set { this.SaveUserParameterI("gc_kill_birds", value); }
    }

    public int GameCenter_JumpOnBall
    {
        get { return this.GetUserParameterI("gc_jump_on_ball"); }
        set { this.SaveUserParameterI("gc_jump_on_ball", value); }
    }

    public int GameCenter_1000Stars
    {
        get { return this.GetUserParameterI("gc_1000_stars"); }
        set { this.SaveUserParameterI("gc_1000_stars", value); }
    }

    public int GameCenter_Maximus
    {
        get { return this.GetUserParameterI("gc_maximus"); }
        set { this.SaveUserParameterI("gc_maximus", value); }
    }

    public int Mysterybox_DoubleStars
    {
        get { return this.GetUserParameterI("mb_double_stars"); }
        set { this.SaveUserParameterI("mb_double_stars", value); }
    }

    public int Mysterybox_SecondChance
    {
        get { return this.GetUserParameterI("mb_second_chance"); }
        set { this.SaveUserParameterI("mb_second_chance", value); }
    }

    public int Mysterybox_ExtraCoin
    {
        get { return this.GetUserParameterI("mb_extra_coin"); }
        set { this.SaveUserParameterI("mb_extra_coin", value); }
    }

    public int Mysterybox_ExtraThrowingPower
    {
        get { return this.GetUserParameterI("mb_extra_throwing_power"); }
        set { this.SaveUserParameterI("mb_extra_throwing_power", value); }
    }

    public void Reset()
    {
        // DeleteAll removes every PlayerPrefs key of the app, not only the FS_userparam_ ones, so
        // tutorial flags and collection counts go too; Save then writes the change out.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }


    #region Settings

    /// <summary>
    /// Like IsSendNotification, music and voice store 0 for enabled, so both start on when the key
    /// is absent.
    /// </summary>
    public bool IsMusicEnabled
	{
        get { return this.GetUserParameterI("musicEnabled") == 0; }
        set { this.SaveUserParameterI("musicEnabled", value ? 0 : 1); }
	}

    public bool IsVoiceEnabled
    {
        get { return this.GetUserParameterI("voiceEnabled") == 0; }
        set { this.SaveUserParameterI("voiceEnabled", value ? 0 : 1); }
    }

    #endregion

	public void SaveUpgrade(Upgrade.Type type, int level)
	{
		// The key uses the enum's integer value, so KickPower, member 1 of Upgrade.Type, is stored
		// as FS_userparam_upgrade_type_1.
		this.SaveUserParameterI("upgrade_type_" + (int)type,level);
	}

	public int LoadUpgrade(Upgrade.Type type)
	{
		return this.GetUserParameterI("upgrade_type_" + (int)type);
	}

	public int GetUserParameterI(string param)
    {
        return PlayerPrefs.GetInt("FS_userparam_" + param, 0);
    }

    public string GetUserParameterS(string param)
    {
        return PlayerPrefs.GetString("FS_userparam_" + param, string.Empty);
    }

    public float GetUserParameterF(string param)
    {
        return PlayerPrefs.GetFloat("FS_userparam_" + param, 0.0f);
    }

    /// <summary>
    /// No setter calls PlayerPrefs.Save, so writes stay pending until Unity flushes PlayerPrefs
    /// itself or a Save runs, such as the one in Reset.
    /// </summary>
    public void SaveUserParameterI(string param, int value)
    {
        PlayerPrefs.SetInt("FS_userparam_" + param, value);
    }

    public void SaveUserParameterS(string param, string value)
    {
        PlayerPrefs.SetString("FS_userparam_" + param, value);
    }

    public void SaveUserParameterF(string param, float value)
    {
        PlayerPrefs.SetFloat("FS_userparam_" + param, value);
    }
}
