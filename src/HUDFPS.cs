/*
 * Shows the frame rate in a small button at the top right and tracks total play time across
 * sessions under the PlayerPrefs key "AllTimer". Update averages the per-frame rate over
 * updateInterval seconds and adds elapsed time to the timers while the app has focus. It saves
 * every 60 seconds, on pause and on quit.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5F;

    private float fps = 0.0F;
    private float accum = 0.0F; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    #region TIMERS
	/// <summary>
	/// timer counts only this session and is never saved; allTimer carries on from the stored
	/// value.
	/// </summary>
	private float timer;
	private float allTimer;
	#endregion
	private bool needTimerUpdate = true;
	private float sinceSave;
    void Start()
    {
        InitTimers();
		timeleft = updateInterval;
    }

    void Update()
    {
		timeleft -= Time.deltaTime;
        // Each frame adds its rate scaled by timeScale: a 0.5 s interval at 30 fps adds 30 fifteen
        // times, so fps = 450/15 = 30.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0.0)
        {
            fps = accum / frames;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
		TimerProcess();
		sinceSave += Time.deltaTime;
		// sinceSave grows even without focus, so saves keep happening while the timers stand
		// still.
		if(sinceSave > 60) //save timer every 60 seconds
		{
			sinceSave = 0;
			SaveTimers();
		}
    }
	#region Timers tracking methods
	void InitTimers()
	{
		allTimer = PlayerPrefs.GetFloat("AllTimer", 0);
	}
	void OnApplicationFocus(bool focus)
	{
		// Losing focus stops both timers until focus returns.
		needTimerUpdate = focus;
	}
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			SaveTimers();
		}
	}
	void OnApplicationQuit()
	{
		SaveTimers();
	}
	void TimerProcess()
	{
		if(needTimerUpdate)
		{
			timer += Time.deltaTime;
			allTimer += Time.deltaTime;
		}
	}
	void SaveTimers()
	{
		PlayerPrefs.SetFloat("AllTimer", allTimer);
	}
	#endregion

    void OnGUI()
    {
		GUIStyle bStyle = new GUIStyle();
		bStyle.fontSize = 12;
		bStyle.fontStyle = FontStyle.Bold;
		
		// The fps value is drawn rounded to a whole number in a 50×18 box, 60 pixels in from the
		// right edge.
		GUI.Button(new Rect(GfxSettings.Instance().GetScreenWidth() - 60, 0, 50, 18), string.Format("{0:F0}", fps));
    }
}
