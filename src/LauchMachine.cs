/*
 * Runs the launcher that throws Froggy at the start of a day. Init resets its state and turns the
 * launcher to a starting angle set by the KickPower upgrade, and until a launch starts, Update
 * swings the aiming arrow back and forth. A Space key press or a start-button event runs
 * StartButton_OnClick, which turns the arrow angle into throw power, sets the pull-back and push
 * angles, waits one second and calls ThrowFroggy. During the launch, Update plays the launcher
 * swing in three stages and, on a perfect shot, flickers two effect objects.
 */
using UnityEngine;
using System.Collections;

public class LauchMachine : MonoBehaviour {
    public enum eType { none, standard, ice }

    public eType Type = eType.none;
    /// <summary>
    /// Arrow sweep speed: PingPong over a length of 2 at 5 units per second takes 0.8 s for a full
    /// left-right-left swing of ±90 degrees.
    /// </summary>
    const float INDICATOR_SPEED = 5f;

    public static LauchMachine instance;

    public UIButton btn_start;
    public Transform ps_launch_object;
    public Transform nyil_object;
    public GameObject RainBowTrail;
    public Transform ps_perfect_object;
    public Transform ps_perfect_object_2;

    bool started = false;

    float upgradePercent = 0;
    float starterRotation = 0;

    bool playPerfectAnim;
    float perfectAnimTime;

    AudioSource max_power_sound;

    int rainbowTimerID;

    int throwStage;
    float tThrow;
    float velThrow;
    float angleThrow;
    float pullbackRotation;
    float pushRotation;

    public void InitTrail()
    {
        RainBowTrail.gameObject.SetActive(Gamelogic.Me.saveData.Mysterybox_ExtraThrowingPower > 0);
        RainBowTrail.GetComponent<TrailRenderer>().time = 0;
        // The earlier timer is removed before a new one is added, so repeated Init calls don't
        // stack timers. The trail starts at zero length and the timer lengthens it to 2 seconds.
        TimerManager.Instance.RemTimer(rainbowTimerID);
        rainbowTimerID = TimerManager.Instance.AddTimer(new Timer(0.5f, true, 1, delegate
            {
                RainBowTrail.GetComponent<TrailRenderer>().time = 2f;
            }));
    }
	public void Init () {
        instance = this;

        InitTrail();

        started = false;
        playPerfectAnim = false;
        perfectAnimTime = 0;

        InitButtons();

        ps_perfect_object.gameObject.SetActive(false);
        ps_perfect_object_2.gameObject.SetActive(false);

        // Example: KickPower level 3 of 10 gives 0.3, so the launcher starts turned to -54
        // degrees.
        upgradePercent = (float)Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Level / (float)Gamelogic.Me.upgrades[Upgrade.Type.KickPower].MaxLevel;
        starterRotation = -Mathf.Lerp(0, 180f, upgradePercent);
        ps_launch_object.localRotation = Quaternion.Euler(new Vector3(0, 0, starterRotation));

        throwStage = 0;
        tThrow = 0;
        velThrow = 0;
        angleThrow = 0;
        pullbackRotation = 0;
        pushRotation = 90;
	}
	
	void Update () {
        // start trigger with keyboard input for direct input
        if (!started && Input.GetKey(KeyCode.Space))
            Gamelogic.Instance.StartCoroutine(StartButton_OnClick());

        // rotate the indicator arrow
		if (!started) {
            float x = Mathf.PingPong(Time.time * INDICATOR_SPEED, 2) - 1;
            nyil_object.transform.localRotation = Quaternion.Euler(0, 0, 90 * x);
		} 
        else 
        {
            // Stage 0 pulls back with accelerating progress: velocity grows by 5 per second, so
            // tThrow = 2.5 t² passes 1 after about 0.63 s. Lerp clamps the angle at
            // pullbackRotation.
            if (throwStage == 0)
            {
                velThrow += Time.deltaTime * 5;
                tThrow += Time.deltaTime * velThrow;
                angleThrow = Mathf.Lerp(starterRotation, pullbackRotation, tThrow);
                if (tThrow > 1)
                {
                    throwStage = 1;
                    tThrow = 0;
                    velThrow = 0;
                }
            }
            else if (throwStage == 1)
            {
                // Stage 1 holds the pulled-back angle for 0.15 s.
                tThrow += Time.deltaTime;
                if (tThrow > 0.15f)
                {
                    throwStage = 2;
                    tThrow = 0;
                    velThrow = 0;
                }
            }
            else 
            {
                // Stage 2 pushes forward with four times the acceleration, so tThrow reaches 1
                // after about 0.32 s. With no stage after this one, the clamped Lerp then holds
                // pushRotation.
                velThrow += Time.deltaTime * 20;
                tThrow += Time.deltaTime * velThrow;
                angleThrow = Mathf.Lerp(pullbackRotation, pushRotation, tThrow);
            }
            ps_launch_object.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angleThrow));

            if (playPerfectAnim)
            {
                if (perfectAnimTime > 0.02f)
                {
                    perfectAnimTime = 0;

                    // Each swap takes the first object's state, so the two effects stay opposite:
                    // from both hidden, the first shows and the second stays hidden, and they
                    // alternate each time more than 0.02 s has built up.
                    bool isActive = ps_perfect_object.gameObject.active;
                    ps_perfect_object.gameObject.SetActive(!isActive);
                    ps_perfect_object_2.gameObject.SetActive(isActive);
                }
                else
                {
                    perfectAnimTime += Time.deltaTime;
                }
            }
		}		
	}

    void InitButtons() {
        btn_start.gameObject.SetActive(true);
        btn_start.SetInputDelegate(OnBtn_Start_Input);
    }

    public void HideStartButton() {
        btn_start.gameObject.SetActive(false);
    }

    void OnBtn_Start_Input(ref POINTER_INFO ptr) {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                // Press, release and tap can all arrive for one touch; once the first of them
                // starts the launch, started makes later calls do nothing.
                if (!(ptr.targetObj as UIButton).IsReleaseEnabled)
                    break;
                Gamelogic.Instance.StartCoroutine(StartButton_OnClick());
                break;
        }
    }

    IEnumerator StartButton_OnClick() 
    {
        if (!started && HUD.isClearedMainMenu)
        {
            PluginManager.Instance.CacheFullscreenAd();

            // disable other input
            if (Gamelogic.GameMode.hud != null)
                Gamelogic.GameMode.hud.IsInputEnabled = false;

            started = true;

            float rot = nyil_object.transform.localRotation.eulerAngles.z;
            // eulerAngles.z lies between 0 and 360, so angles past 180 are folded to their
            // distance from zero. Example: z = 330 gives 30, and power = 1 - 30/90 ≈ 0.67.
            if (rot > 180)
                rot = 360 - nyil_object.transform.localRotation.eulerAngles.z;
            if (rot < -180)
                rot = 360 + nyil_object.transform.localRotation.eulerAngles.z;
            float power = 1 - Mathf.Abs(rot) / 90;

            bool max = false;
            // A shot within 22.5 degrees of zero (power above 0.75) counts as perfect: power is
            // forced to 1 and the arrow snaps to 0.
            if (power > 0.75f)
            {
                playPerfectAnim = true;
                power = 1;
                nyil_object.transform.localRotation = Quaternion.Euler(0, 0, 0); 
                
                // play perfect sound
                max_power_sound = SoundManager.Instance.Play(SoundManager.SoundClips.max_power, 0);
                max = true;
            }

            PluginManager.Instance.TrackEvent(eEvent.StartDay, "MaxPower-" + max.ToString());

            // Example with upgradePercent 0.3 (starterRotation -54) and power 1: the launcher
            // pulls back to -59 × 1.2 = -70.8 degrees and pushes to 110 + 15 = 125 degrees.
            pullbackRotation = (starterRotation - 5) * (1 + power * 0.2f);
            pushRotation = 110 + 50 * upgradePercent * power;

            SoundManager.Instance.Play(SoundManager.SoundClips.Froggy_launch, 1);

            // Update's swing animation plays during this wait, and ThrowFroggy then receives the
            // computed power.
            yield return new WaitForSeconds(1f);                    
            Gamelogic.Instance.Froggy.ThrowFroggy(power);

            btn_start.gameObject.SetActive(false);

            // HUD input was turned off when the launch started; a timer turns it back on one
            // second after the throw.
            TimerManager.Instance.AddTimer(new Timer(1f, true, 1, delegate
                {
                    // enable ui input
                    if (Gamelogic.GameMode.hud != null)
                        Gamelogic.GameMode.hud.IsInputEnabled = true;
                }));

            playPerfectAnim = false;
            if (max_power_sound != null)
            {
                max_power_sound.Stop();
                Destroy(max_power_sound.gameObject);
                max_power_sound = null;
            }
        }
    }    
}
