/*
 * Defines the kinds of reward a mystery box can give and picks one at random with fixed weights. A
 * static list, built on first access, holds one shared box per reward kind, and
 * GetRandomMysteryBox maps a uniform random value onto an index in it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MysteryBox
/// </summary>
public class MysteryBox
{
    /// <summary>
    /// index.01 奖励的类型
    /// </summary>
    public enum eType
    {
        extra_coin,
        extra_throwing_power,
        double_stars,
        second_chance,
        collection_item,
        empty
    }

    public eType Type;
    /// <summary>
    /// True for extra_throwing_power and double_stars in the shared list.
    /// </summary>
    public bool IsInNextGame;
    public bool IsAccepted;
    public int PlusCoin;
    public int CollectionItemId;
    public bool Showed;

    /// <summary>
    /// init
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isInNextGame"></param>
    public MysteryBox(eType type, bool isInNextGame)
    {
        this.Type = type;
        this.IsInNextGame = isInNextGame;
    }

    private static List<MysteryBox> _mysteryBoxes = null;

    /// <summary>
    /// index.02 get extra mystery box info
    /// </summary>
    public static List<MysteryBox> mysteryBoxes
    {
        get
        {
            // Built on first access; later calls get the same five instances, so fields set on a
            // returned box persist for later picks of that type.
            if (_mysteryBoxes == null)
            {
                _mysteryBoxes = new List<MysteryBox>();
                // List order matters, because GetRandomMysteryBox picks by index.
                _mysteryBoxes.Add(new MysteryBox(eType.extra_coin, false));
                _mysteryBoxes.Add(new MysteryBox(eType.extra_throwing_power, true));
                _mysteryBoxes.Add(new MysteryBox(eType.double_stars, true));
                _mysteryBoxes.Add(new MysteryBox(eType.second_chance, false));
                _mysteryBoxes.Add(new MysteryBox(eType.collection_item, false));
            }
            return _mysteryBoxes;
        }
    }

    /// <summary>
    /// index.05 获取随机的extra type
    /// </summary>
    /// <returns></returns>
    public static MysteryBox GetRandomMysteryBox()
    {
        // The cumulative thresholds give extra_coin 35%, extra_throwing_power 13%, double_stars
        // 16%, second_chance 6% and collection_item 30%; empty is never chosen.
        float rand = Random.value;
        if (rand < 0.35f) return mysteryBoxes[0];
        if (rand < 0.48f) return mysteryBoxes[1];
        if (rand < 0.64f) return mysteryBoxes[2];
        if (rand < 0.70f) return mysteryBoxes[3];
        else return mysteryBoxes[4];
    }
}
