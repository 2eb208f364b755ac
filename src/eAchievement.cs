/// <summary>
/// Achievement identifiers; max follows the ten real entries and so equals 10.
/// </summary>
public enum eAchievement {
    reach_vulcan,
    kill_birds,

    FS_JUMP_ON_BEACHBALL,
    FS_PLAY100,
    FS_PLAY250,
    FS_1000stars,
    FS_REACHSPEED,
    FS_FIRSTJUMP,
    FS_MYSTERYBOX,
    FS_COLLECTIONS,
	max
}
