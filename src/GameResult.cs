/// <summary>
/// Plain data holder for one round's result: Froggy's distance, height and speed, stars, cash per
/// category and in total, the last_ values, and a lava flag.
/// </summary>
public class GameResult
{
	public float frog_distance;
	
	public float frog_height;
	
	public float frog_speed;
	
	public int cash;
	
	public int stars;
	
	public float levelPercent;
	
	public int distance_cash;
	
	public int height_cash;
	
	public int speed_cash;
	
	public int stars_cash;
	
	public int level_cash;
	
	public float last_frog_distance;
	
	public float last_frog_height;
	
	public float last_frog_speed;
	
	public int last_stars;
	
	public bool firstLavaJumped;
}
