/*
 * Tracks a ladder of 49 playable ranks, each with two missions and a skip price, and advances the
 * player's progress on them from gameplay events. The constructor builds the fixed rank table and
 * restores the saved rank and both missions' progress from PlayerPrefs. OnMissionEvent sends event
 * values to whichever current mission matches the type, and GetTypeInfos decides whether a value
 * adds to progress or replaces it. OnDayStarted and OnDayEnded save progress and clear unfinished
 * single-match progress. CheckRankAchieved reports when both missions are done, and JumpToNextRank
 * saves the next rank with zeroed progress. Completing or skipping a mission hides the height
 * guide lines, unless the other mission is an unfinished fly-height mission.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MissionSystem
/// </summary>
public class MissionSystem
{

    /// <summary>
    /// Set to true by Mission.OnEvent whenever any mission reaches its target; nothing in this file
    /// sets it back to false.
    /// </summary>
    public static bool IsAMissionCompletedJustNow = false;

    /// <summary>
    /// index.01 type 
    /// param paramChangeType 设置进度类型1=>+ 2=>=
    /// </summary>
    public class TypeInfo
    {
        /// <summary>
        /// Read by OnMissionEvent and passed to Mission.OnEvent as changeType, where 1 accumulates
        /// event values and 2 overwrites progress with the latest value.
        /// </summary>
        public int paramChangeType;
        /// <summary>
        /// Localized format string; GetMissionText fills its placeholders with the mission's
        /// param1, param2 and param3.
        /// </summary>
        public string text;

        public TypeInfo(int p, string t)
        {
            this.paramChangeType = p;
            this.text = t;
        }
    }

    /// <summary>
    /// index.02 mission type
    /// </summary>
    public enum eType
    {
        reach_distance = 0,
        /// <summary>
        /// This is the only type registered with change type 2, so each reported speed replaces the
        /// stored progress instead of adding to it; a lower speed after a higher one lowers
        /// progress unless the target was already reached.
        /// </summary>
        reach_speed = 1,
        reach_vulcan = 2,
        splash_times = 3,
        perfect_taps = 4,
        ace_taps = 5,
        kill_birds = 6,
        jump_on_beachball = 7,
        jump_on_bubble = 8,
        jump_on_mine = 9,
        jetpack_duration = 10,
        surf_duration = 11,
        pickup_magnet = 12,
        pickup_mysterybox = 13,
        pickup_stars = 14,
        pickup_redstars = 15,
        pickup_treasures = 16,
        fly_duration = 17,
        /// <summary>
        /// The three fly-height types are built with extra parameters (param2, plus param3 for
        /// fly_between_duration), and they are the types that keep the height guide lines visible
        /// while unfinished.
        /// </summary>
        fly_above_duration = 18,
        fly_below_duration = 19,
        fly_between_duration = 20
    }

    /// <summary>
    /// Index of the current rank into ranks. It starts at 1 when nothing is saved and can reach
    /// ranks.Length (50), after which every lookup below treats the ladder as finished.
    /// </summary>
    public int rank;
    /// <summary>
    /// Index 0 is a placeholder with null missions; indices 1 to 49 hold the real ranks, and each
    /// entry's rank number equals its index.
    /// </summary>
    private Rank[] ranks;

    /// <summary>
    /// index.03 get typeinfos
    /// </summary>
    private Dictionary<eType, TypeInfo> GetTypeInfos()
    {
        // Built fresh on every call, so every text is localized each time. Every eType value needs
        // an entry here, because the indexer lookups in GetMissionText and OnMissionEvent throw
        // for a missing key.
        Dictionary<eType, TypeInfo> infos = new Dictionary<eType, TypeInfo>();
        infos.Add(eType.reach_distance, new TypeInfo(1, Localization.Localize("MISSION_reach_distance")));
        infos.Add(eType.reach_speed, new TypeInfo(2, Localization.Localize("MISSION_reach_speed")));
        infos.Add(eType.reach_vulcan, new TypeInfo(1, Localization.Localize("MISSION_reach_vulcan")));
        infos.Add(eType.splash_times, new TypeInfo(1, Localization.Localize("MISSION_splash_times")));
        infos.Add(eType.perfect_taps, new TypeInfo(1, Localization.Localize("MISSION_perfect_taps")));
        infos.Add(eType.ace_taps, new TypeInfo(1, Localization.Localize("MISSION_ace_taps")));
        infos.Add(eType.kill_birds, new TypeInfo(1, Localization.Localize("MISSION_kill_birds")));
        infos.Add(eType.jump_on_beachball, new TypeInfo(1, Localization.Localize("MISSION_jump_on_beachball")));
        infos.Add(eType.jump_on_bubble, new TypeInfo(1, Localization.Localize("MISSION_jump_on_bubble")));
        infos.Add(eType.jump_on_mine, new TypeInfo(1, Localization.Localize("MISSION_jump_on_mine")));
        infos.Add(eType.jetpack_duration, new TypeInfo(1, Localization.Localize("MISSION_jetpack_duration")));
        infos.Add(eType.surf_duration, new TypeInfo(1, Localization.Localize("MISSION_surf_duration")));
        infos.Add(eType.pickup_magnet, new TypeInfo(1, Localization.Localize("MISSION_pickup_magnet")));
        infos.Add(eType.pickup_mysterybox, new TypeInfo(1, Localization.Localize("MISSION_pickup_mysterybox")));
        infos.Add(eType.pickup_stars, new TypeInfo(1, Localization.Localize("MISSION_pickup_stars")));
        infos.Add(eType.pickup_redstars, new TypeInfo(1, Localization.Localize("MISSION_pickup_redstars")));
        infos.Add(eType.pickup_treasures, new TypeInfo(1, Localization.Localize("MISSION_pickup_treasures")));
        infos.Add(eType.fly_duration, new TypeInfo(1, Localization.Localize("MISSION_fly_duration")));
        infos.Add(eType.fly_above_duration, new TypeInfo(1, Localization.Localize("MISSION_fly_above_duration")));
        infos.Add(eType.fly_below_duration, new TypeInfo(1, Localization.Localize("MISSION_fly_below_duration")));
        infos.Add(eType.fly_between_duration, new TypeInfo(1, Localization.Localize("MISSION_fly_between_duration")));
        return infos;
    }

    /// <summary>
    /// index.04 init
    /// </summary>
    public MissionSystem()
    {
        // Plain counts use the three-argument Mission constructor, fly_above and
        // fly_below_duration use four, and fly_between_duration uses five. The last bool is
        // isSingleMatch, which GetMissionText renders with the within-a-day suffix.
        ranks = new Rank[50] {
            new Rank(0, null, null, 0),
            new Rank(1, new Mission(eType.reach_distance, 70f, true), new Mission(eType.splash_times, 15f, false), 200),
            new Rank(2, new Mission(eType.reach_distance, 600f, false), new Mission(eType.pickup_stars, 8f, true), 300),
            new Rank(3, new Mission(eType.jump_on_beachball, 1f, false), new Mission(eType.perfect_taps, 10f, true), 400),
            new Rank(4, new Mission(eType.fly_below_duration, 20f, 2f, false), new Mission(eType.splash_times, 20f, false), 500),
            new Rank(5, new Mission(eType.pickup_stars, 30f, false), new Mission(eType.reach_distance, 250f, true), 600),
            new Rank(6, new Mission(eType.perfect_taps, 10f, false), new Mission(eType.fly_duration, 100f, false), 800),
            new Rank(7, new Mission(eType.splash_times, 15f, true), new Mission(eType.fly_above_duration, 10f, 2.5f, false), 1000),
            new Rank(8, new Mission(eType.jump_on_bubble, 2f, false), new Mission(eType.fly_duration, 45f, true), 1200),
            new Rank(9, new Mission(eType.pickup_magnet, 1f, false), new Mission(eType.reach_distance, 600f, true), 1400),
            new Rank(10, new Mission(eType.pickup_stars, 200f, false), new Mission(eType.kill_birds, 7f, false), 1600),
            new Rank(11, new Mission(eType.fly_between_duration, 25f, 3f, 5f, false), new Mission(eType.perfect_taps, 30f, true), 1800),
            new Rank(12, new Mission(eType.jump_on_beachball, 6f, false), new Mission(eType.jump_on_bubble, 4f, true), 2000),
            new Rank(13, new Mission(eType.pickup_redstars, 10f, false), new Mission(eType.splash_times, 40f, true), 2200),
            new Rank(14, new Mission(eType.reach_speed, 21f, true), new Mission(eType.fly_below_duration, 35f, 1f, false), 2500),
            new Rank(15, new Mission(eType.fly_above_duration, 30f, 4f, false), new Mission(eType.reach_distance, 1800f, true), 2800),
            new Rank(16, new Mission(eType.jump_on_beachball, 7f, false), new Mission(eType.pickup_mysterybox, 5f, false), 3000),
            new Rank(17, new Mission(eType.ace_taps, 2f, false), new Mission(eType.pickup_magnet, 4f, false), 3300),
            new Rank(18, new Mission(eType.fly_between_duration, 30f, 3f, 5f, false), new Mission(eType.pickup_stars, 400f, true), 3600),
            new Rank(19, new Mission(eType.jetpack_duration, 40f, false), new Mission(eType.kill_birds, 5f, true), 8000),
            new Rank(20, new Mission(eType.pickup_treasures, 4f, false), new Mission(eType.reach_distance, 10000f, false), 8500),
            new Rank(21, new Mission(eType.reach_speed, 26f, true), new Mission(eType.perfect_taps, 100f, false), 9000),
            new Rank(22, new Mission(eType.fly_above_duration, 40f, 5f, false), new Mission(eType.surf_duration, 20f, false), 9500),
            new Rank(23, new Mission(eType.fly_below_duration, 60f, 1.5f, false), new Mission(eType.splash_times, 100f, false), 10000),
            new Rank(24, new Mission(eType.jetpack_duration, 25f, false), new Mission(eType.jump_on_mine, 2f, true), 10500),
            new Rank(25, new Mission(eType.kill_birds, 20f, false), new Mission(eType.perfect_taps, 60f, true), 11000),
            new Rank(26, new Mission(eType.pickup_magnet, 7f, false), new Mission(eType.pickup_mysterybox, 2f, true), 11500),
            new Rank(27, new Mission(eType.pickup_stars, 1200f, false), new Mission(eType.fly_duration, 180f, false), 12000),
            new Rank(28, new Mission(eType.reach_vulcan, 5f, false), new Mission(eType.pickup_redstars, 30f, false), 13000),
            new Rank(29, new Mission(eType.jump_on_bubble, 15f, true), new Mission(eType.fly_between_duration, 90f, 1f, 2f, false), 14000),
            new Rank(30, new Mission(eType.surf_duration, 100f, false), new Mission(eType.fly_below_duration, 90f, 1f, false), 15000),
            new Rank(31, new Mission(eType.pickup_redstars, 100f, false), new Mission(eType.pickup_stars, 600f, true), 17000),
            new Rank(32, new Mission(eType.kill_birds, 10f, true), new Mission(eType.jump_on_beachball, 10f, false), 19000),
            new Rank(33, new Mission(eType.fly_above_duration, 30f, 10f, false), new Mission(eType.fly_below_duration, 60f, 1.5f, true), 21500),
            new Rank(34, new Mission(eType.perfect_taps, 100f, false), new Mission(eType.ace_taps, 10f, true), 24000),
            new Rank(35, new Mission(eType.jump_on_bubble, 10f, false), new Mission(eType.reach_speed, 28f, true), 26000),
            new Rank(36, new Mission(eType.reach_distance, 30000f, false), new Mission(eType.pickup_treasures, 5f, false), 28000),
            new Rank(37, new Mission(eType.pickup_magnet, 4f, true), new Mission(eType.kill_birds, 50f, false), 30000),
            new Rank(38, new Mission(eType.fly_duration, 300f, false), new Mission(eType.surf_duration, 150f, false), 30000),
            new Rank(39, new Mission(eType.splash_times, 300f, false), new Mission(eType.pickup_redstars, 30f, true), 30000),
            new Rank(40, new Mission(eType.fly_below_duration, 30f, 1f, true), new Mission(eType.reach_vulcan, 10f, false), 30000),
            new Rank(41, new Mission(eType.surf_duration, 30f, true), new Mission(eType.ace_taps, 50f, false), 30000),
            new Rank(42, new Mission(eType.jump_on_mine, 7f, true), new Mission(eType.fly_duration, 120f, true), 30000),
            new Rank(43, new Mission(eType.pickup_magnet, 25f, false), new Mission(eType.perfect_taps, 250f, false), 30000),
            new Rank(44, new Mission(eType.jump_on_bubble, 100f, false), new Mission(eType.reach_distance, 5000f, true), 30000),
            new Rank(45, new Mission(eType.jetpack_duration, 300f, false), new Mission(eType.fly_below_duration, 80f, 1.5f, true), 30000),
            new Rank(46, new Mission(eType.jump_on_mine, 50f, false), new Mission(eType.jump_on_bubble, 150f, false), 30000),
            new Rank(47, new Mission(eType.pickup_stars, 10000f, false), new Mission(eType.fly_duration, 1200f, false), 30000),
            new Rank(48, new Mission(eType.pickup_treasures, 20f, false), new Mission(eType.kill_birds, 100f, false), 30000),
            new Rank(49, new Mission(eType.surf_duration, 600f, false), new Mission(eType.reach_distance, 8000f, true), 30000),
         };

        // Defaults to rank 1, so a player with no saved rank starts past the placeholder at index
        // 0.
        this.rank = PlayerPrefs.GetInt("missionRank", 1);
        // A saved rank of 50 or more means all ranks are done, so there is no mission progress to
        // restore.
        if (this.rank >= ranks.Length) return;
        // Only the current rank's progress is stored, under two fixed keys shared by all ranks;
        // JumpToNextRank zeroes them when the rank changes.
        ranks[this.rank].mission1.current_param = PlayerPrefs.GetFloat("mission1_param", 0f);
        ranks[this.rank].mission2.current_param = PlayerPrefs.GetFloat("mission2_param", 0f);
    }

    /// <summary>
    /// get current rank info
    /// </summary>
    /// <returns></returns>
    public Rank GetCurrentRankInfo()
    {
        // Returns null once rank has moved past index 49.
        return rank < ranks.Length ? ranks[rank] : null;
    }

    /// <summary>
    /// get last rank info
    /// </summary>
    /// <returns></returns>
    public Rank GetLastRankInfo()
    {
        // At rank 1 this returns the placeholder at index 0, whose missions are null; only rank 0
        // yields null itself.
        return rank > 0 ? ranks[rank - 1] : null;
    }

    /// <summary>
    /// get mission mode (singlematch/macthmatch)
    /// </summary>
    /// <param name="r"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    public bool IsMissionForSingleMatch(int r, int n)
    {
        if (r >= ranks.Length) return false;
        // n equal to 1 picks mission1, and any other value picks mission2; the same rule applies
        // in the methods below.
        Mission mission = n == 1 ? ranks[r].mission1 : ranks[r].mission2;
        return mission.isSingleMatch;
    }

    /// <summary>
    /// get mission text (count)
    /// </summary>
    /// <param name="r"></param>
    /// <param name="n"></param>
    /// <param name="onDayEnd"></param>
    /// <returns></returns>
    public string GetMissionText(int r, int n, bool onDayEnd)
    {
        // Past the last rank, a fixed localized message replaces the mission description.
        if (r >= ranks.Length) return Localization.Localize("MISSION_no_new_missions");
        Mission mission = n == 1 ? ranks[r].mission1 : ranks[r].mission2;
        string text = GetTypeInfos()[mission.type].text;
        // The three floats are the format arguments, so a target of 70 prints as 70, and unset
        // parameters are 0.
        text = string.Format(text, mission.param1, mission.param2, mission.param3);
        // Single-match missions get the within-a-day suffix before the closing period.
        if (mission.isSingleMatch) text += " " + Localization.Localize("MISSION_within_a_day");
        text += ".";
        return text;
    }

    /// <summary>
    /// Returns the amount still left to do, not the progress made; completed missions and
    /// out-of-range ranks give an empty string.
    /// </summary>
    public string GetMissionTextProgress(int r, int n, bool onDayEnd)
    {
        if (r >= ranks.Length) return string.Empty;
        Mission mission = n == 1 ? ranks[r].mission1 : ranks[r].mission2;
        string text = string.Empty;
        if (mission.isCompleted()) return text;
        // For single-match missions the remainder is shown only when onDayEnd is true. The
        // remainder is rounded to the nearest whole number: target 70 with progress 12.3 gives
        // 57.7 + 0.5 = 58.2, which the cast turns into 58.
        if (onDayEnd || !mission.isSingleMatch) text += string.Format(Localization.Localize("MISSION_progress"), (int)(mission.param1 - mission.current_param + .5f));
        return text;
    }

    /// <summary>
    /// get mission skip price
    /// </summary>
    /// <returns></returns>
    public int GetMissionSkipPrice()
    {
        return GetMissionSkipPrice(this.rank);
    }

    /// <summary>
    /// get mission skip price 
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    public int GetMissionSkipPrice(int r)
    {
        // Past the last rank, skipping costs nothing.
        if (r >= ranks.Length) return 0;
        return ranks[r].skipPrice;
    }

    /// <summary>
    /// skip mission (自动完成给定的mission)
    /// </summary>
    /// <param name="n"></param>
    public void SkipMission(int n)
    {
        SkipMission(this.rank, n);
    }

    /// <summary>
    /// skip mission (自动完成给定的mission)
    /// </summary>
    /// <param name="r"></param>
    /// <param name="n"></param>
    public void SkipMission(int r, int n)
    {
        // The event is tracked before the range check, so it is sent even when r is past the last
        // rank.
        PluginManager.Instance.TrackEvent(eEvent.Mission_Skip, "Level-" + r + ", Mission-" + n);
        if (r >= ranks.Length) return;
        if (n == 1)
        {
            // Change type 2 with the target value sets progress straight to param1. This completes
            // the mission and raises isJustCompleted and the static flag, unless the mission was
            // already complete.
            ranks[r].mission1.OnEvent(ranks[r].mission1.param1, 2);
        }
        else
        {
            ranks[r].mission2.OnEvent(ranks[r].mission2.param1, 2);
        }

        // The other mission is checked here; while a height-line mission is unfinished, the guide
        // lines must stay visible.
        Mission other = n == 1 ? ranks[r].mission2 : ranks[r].mission1;
        if (other.type == eType.fly_above_duration || other.type == eType.fly_below_duration || other.type == eType.fly_between_duration)
        {
            if (!other.isCompleted()) return;
        }

        // Clears the height-line mode and hides all four guide lines, the same step OnMissionEvent
        // runs after a completion.
        Gamelogic.GameMode.heightLinesType = 0;
        ObjectPool.Instance.MissionLineGreenDown.SetActive(false);
        ObjectPool.Instance.MissionLineGreenUp.SetActive(false);
        ObjectPool.Instance.MissionLineRedDown.SetActive(false);
        ObjectPool.Instance.MissionLineRedUp.SetActive(false);
    }

    /// <summary>
    /// on mission event
    /// </summary>
    /// <param name="type"></param>
    /// <param name="param"></param>
    public void OnMissionEvent(eType type, float param)
    {
        // Forwards to the overload using the current rank.
        OnMissionEvent(this.rank, type, param);
    }

    /// <summary>
    /// on mission event
    /// </summary>
    /// <param name="r"></param>
    /// <param name="type"></param>
    /// <param name="param"></param>
    public void OnMissionEvent(int r, eType type, float param)
    {
        // Each mission is checked on its own, so an event whose type matches both missions
        // advances both.
        if (r >= ranks.Length) return;
        if (ranks[r].mission1.type == type && !ranks[r].mission1.isCompleted())
        {
            // The type's change type decides whether param is added to progress or overwrites it.
            ranks[r].mission1.OnEvent(param, GetTypeInfos()[ranks[r].mission1.type].paramChangeType);
            // The outer condition requires the mission to be unfinished, so this branch runs only
            // on the event that completes it.
            if (ranks[r].mission1.isJustCompleted)
            {
                Gamelogic.GameMode.hud.ShowMissionCompletedGUI(GetMissionText(r, 1, true));

                // The guide lines are kept only while mission2 is a fly-height mission that is not
                // yet completed.
                bool keepHeightLines = (ranks[r].mission2.type == eType.fly_above_duration || ranks[r].mission2.type == eType.fly_below_duration || ranks[r].mission2.type == eType.fly_between_duration)
                    && !ranks[r].mission2.isCompleted();

                if (!keepHeightLines)
                {
                    Gamelogic.GameMode.heightLinesType = 0;
                    ObjectPool.Instance.MissionLineGreenDown.SetActive(false);
                    ObjectPool.Instance.MissionLineGreenUp.SetActive(false);
                    ObjectPool.Instance.MissionLineRedDown.SetActive(false);
                    ObjectPool.Instance.MissionLineRedUp.SetActive(false);
                }
            }
        }
        // Checked after mission1, so mission1's completion handling has already run for the same
        // event.
        if (ranks[r].mission2.type == type && !ranks[r].mission2.isCompleted())
        {
            ranks[r].mission2.OnEvent(param, GetTypeInfos()[ranks[r].mission2.type].paramChangeType);
            if (ranks[r].mission2.isJustCompleted)
            {
                Gamelogic.GameMode.hud.ShowMissionCompletedGUI(GetMissionText(r, 2, true));

                if (ranks[r].mission1.type == eType.fly_above_duration || ranks[r].mission1.type == eType.fly_below_duration || ranks[r].mission1.type == eType.fly_between_duration)
                {
                    // This return leaves the whole method; since nothing follows this block, only
                    // the hiding of the lines is skipped.
                    if (!ranks[r].mission1.isCompleted()) return;
                }

                Gamelogic.GameMode.heightLinesType = 0;
                ObjectPool.Instance.MissionLineGreenDown.SetActive(false);
                ObjectPool.Instance.MissionLineGreenUp.SetActive(false);
                ObjectPool.Instance.MissionLineRedDown.SetActive(false);
                ObjectPool.Instance.MissionLineRedUp.SetActive(false);
            }
        }
    }

    /// <summary>
    /// on day started
    /// </summary>
    public void OnDayStarted()
    {
        // Forwards to the overload using the current rank.
        OnDayStarted(this.rank);
    }

    /// <summary>
    /// on day started
    /// </summary>
    /// <param name="r"></param>
    public void OnDayStarted(int r)
    {
        // Ranks past the end have no missions to save or reset.
        if (r >= ranks.Length) return;
        // Progress is saved before single-match progress is cleared, so the stored values keep the
        // earlier partial single-match progress until the next save.
        OnDayEnded(r);
        // Clears each mission's isJustCompleted and zeroes single-match progress that is
        // unfinished.
        ranks[r].mission1.ResetSingleParams();
        ranks[r].mission2.ResetSingleParams();
    }

    /// <summary>
    /// on day ended
    /// </summary>
    public void OnDayEnded()
    {
        OnDayEnded(this.rank);
    }

    /// <summary>
    /// on day ended
    /// </summary>
    /// <param name="r"></param>
    public void OnDayEnded(int r)
    {
        if (r >= ranks.Length) return;
        // Writes the two shared keys that the constructor reads back.
        PlayerPrefs.SetFloat("mission1_param", ranks[r].mission1.current_param);
        PlayerPrefs.SetFloat("mission2_param", ranks[r].mission2.current_param);
    }

    /// <summary>
    /// check rank achieved
    /// </summary>
    /// <returns></returns>
    public bool CheckRankAchieved()
    {
        return CheckRankAchieved(this.rank);
    }

    /// <summary>
    /// check rank achieved
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    public bool CheckRankAchieved(int r)
    {
        // 50 matches ranks.Length. A rank counts as achieved only when both missions have reached
        // their targets exactly, which OnEvent ensures by clamping progress to param1.
        if (r >= 50) return false;
        return (ranks[r].mission1.isCompleted() && ranks[r].mission2.isCompleted());
    }

    /// <summary>
    /// jump to next rank
    /// </summary>
    public void JumpToNextRank()
    {
        // Incremented before the check, so the in-memory rank moves forward even when nothing is
        // saved.
        rank++;
        // After rank 49 the new rank is 50, which equals ranks.Length, so it passes this check and
        // is saved. On reload the constructor returns early, and every lookup treats the ladder as
        // done.
        if (rank > ranks.Length) return;
        PlayerPrefs.SetInt("missionRank", rank);
        // Zeroing both stored values makes the new rank's missions load from zero progress next
        // time.
        PlayerPrefs.SetFloat("mission1_param", 0f);
        PlayerPrefs.SetFloat("mission2_param", 0f);
    }
}

/// <summary>
/// Mission
/// </summary>
public class Mission
{
    /// <summary>
    /// One objective: its type, its target param1, extra values param2 and param3, and whether
    /// progress must come within a single day. In this file param2 and param3 feed only the
    /// description text.
    /// </summary>
    public MissionSystem.eType type;
    public float param1;
    public float param2;
    public float param3;
    public bool isSingleMatch;

    /// <summary>
    /// Progress toward param1. OnEvent clamps it to param1, so completion can be tested with exact
    /// equality.
    /// </summary>
    public float current_param;
    /// <summary>
    /// Set by the event that completes the mission and cleared only by ResetSingleParams.
    /// </summary>
    public bool isJustCompleted;

    /// <summary>
    /// init
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p1"></param>
    /// <param name="isSingle"></param>
    public Mission(MissionSystem.eType t, float p1, bool isSingle)
    {
        this.type = t;
        this.param1 = p1;
        this.param2 = 0f;
        this.param3 = 0f;
        this.isSingleMatch = isSingle;
    }

    /// <summary>
    /// init 
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="isSingle"></param>
    public Mission(MissionSystem.eType t, float p1, float p2, bool isSingle)
    {
        this.type = t;
        this.param1 = p1;
        this.param2 = p2;
        this.param3 = 0f;
        this.isSingleMatch = isSingle;
    }

    /// <summary>
    /// init
    /// </summary>
    /// <param name="t"></param>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p3"></param>
    /// <param name="isSingle"></param>
    public Mission(MissionSystem.eType t, float p1, float p2, float p3, bool isSingle)
    {
        this.type = t;
        this.param1 = p1;
        this.param2 = p2;
        this.param3 = p3;
        this.isSingleMatch = isSingle;
    }

    /// <summary>
    /// isCompleted
    /// </summary>
    /// <returns></returns>
    public bool isCompleted()
    {
        // Exact float comparison works because OnEvent assigns param1 itself on completion.
        return this.param1 == this.current_param;
    }

    /// <summary>
    /// get progress
    /// </summary>
    /// <returns></returns>
    public float GetProgress()
    {
        // With the clamp this ratio runs up to 1; for example, 35 of 70 gives 0.5.
        return this.current_param / this.param1;
    }

    /// <summary>
    /// on event (update the progress)
    /// </summary>
    /// <param name="param"></param>
    /// <param name="changeType"></param>
    public void OnEvent(float param, int changeType)
    {
        // A completed mission ignores further events, so its progress and flags stay as they are.
        if (isCompleted()) return;
        if (changeType == 1) current_param += param;
        // Any changeType other than 1 or 2 leaves progress unchanged but still runs the target
        // check below.
        if (changeType == 2) current_param = param;
        // Overshoot is clamped: adding 20 to 60 toward a target of 70 gives 80, which is stored as
        // 70.
        if (current_param >= this.param1)
        {
            current_param = this.param1;
            isJustCompleted = true;
            MissionSystem.IsAMissionCompletedJustNow = true;
        }
    }

    /// <summary>
    /// reset params
    /// </summary>
    public void ResetSingleParams()
    {
        // Only unfinished single-match missions lose their progress; completed ones keep param1
        // and stay complete.
        if (isSingleMatch && !isCompleted()) current_param = 0f;
        isJustCompleted = false;
    }
}

/// <summary>
/// Rank
/// </summary>
public class Rank
{
    public int rank = 0;
    public Mission mission1;
    public Mission mission2;
    public int skipPrice = 0;

    /// <summary>
    /// Holds a rank number, its two missions and the skip price that GetMissionSkipPrice returns.
    /// </summary>
    public Rank(int r, Mission m1, Mission m2, int sp)
    {
        this.rank = r;
        this.mission1 = m1;
        this.mission2 = m2;
        this.skipPrice = sp;
    }
}
