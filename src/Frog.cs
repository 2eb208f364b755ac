/*
 * Runs the player character through one run. It launches the character, moves it each frame
 * according to the game mode's state (Fly, Bash, Surf, Sink or Seagull), resolves collisions with
 * typed ingame objects, and feeds distance, speed, height and timers to missions, achievements and
 * the HUD. Init stores the theme and resets the stats, and Update needs that theme, so Init has to
 * run first. Gamelogic forwards taps to OnTapPress and OnTapRelease, Update moves the
 * CharacterController, and LateUpdate pins depth and caches the position. Both collision callbacks
 * feed HandleObjectCollide, which may change state, edit velocity and start timers, while
 * ChangeVisualAnimation swaps between the skeletal animation and a physics ragdoll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Frog : MonoBehaviour
{
	/// <summary>
	/// Found by name under this transform in Init, ThrowFroggy and OnMagnetUse (when null);
	/// OnMagnetUse shows or hides it.
	/// </summary>
	public Transform magnet;
	
	// visual skeletal animation
	public Froggy visual_skeletal;
	
	// visual ragdoll instance
	public Transform ragdollPrefab;
	
	// visual seagull ragdoll instance
	public Transform seagull_ragdollPrefab;
	
	// trail renderer fx
	public Transform trailEffect;
	
	// fx
	public ParticleSystem fx_waterdrops;
	/// <summary>
	/// Flame objects switched by EnableJetpackEffects: the plain one for state 1, the nuclear one
	/// for state 2, and neither for 0.
	/// </summary>
	public Transform fx_jetpack;
	public Transform fx_jetpack_nuclear;
	public Transform fx_kick;
	
	// shield fx
	public PackedSprite shield;
	
	// last fx trail
	public GameObject fx_trail;
	
	// the seagull
	public PackedSprite seagull;
	
	// height timer spritetext
	public SpriteText heightTimerLabel;
	
	// clone instance
	private FroggyRagdoll visual_ragdoll;
	/// <summary>
	/// Built hidden by CreateRagdoll, shown by UseSeagull and hidden again by EndSeagull;
	/// DestroyRagdoll leaves it alone.
	/// </summary>
	private FroggyRagdoll seagull_ragdoll;
	
	// physics attributes
	private CharacterController controller;
	/// <summary>
	/// Set by Init and ChangeTheme; in Fly, Bash, Surf and Seagull, Update passes it the position
	/// and this frame's displacement.
	/// </summary>
	private IngameTheme theme;
	/// <summary>
	/// Copy of transform.position taken in LateUpdate after depth is pinned, so it lags moves made
	/// later in the same frame; the getters, the surf tutorial and ice wall breaking read it.
	/// </summary>
	private Vector3 position;
	/// <summary>
	/// World units per second, integrated by Update; drag, gravity, jetpack, bounces and collisions
	/// all edit it in place.
	/// </summary>
	private Vector3 velocity;
	/// <summary>
	/// Forward push from a gold star (StarBoost level * 150 along x), added to the move in Fly and
	/// Bash and scaled by (1 - 0.5 * dt) each Fly frame. Example: 300 at dt 0.02 becomes 297.
	/// </summary>
	private Vector3 starVelocity;
	/// <summary>
	/// Extra push from the kick upgrade, set at launch and added only to the Fly move; the first
	/// handled collision with any ingame object zeroes it.
	/// </summary>
	private Vector3 kickVelocity;
	/// <summary>
	/// Saved by OnThemeChangeStart so OnThemeChangeEnd can rebuild velocity after the forced
	/// flight.
	/// </summary>
	private Vector3 velocityBeforeThemeChange;
	
	/// <summary>
	/// Categories for PlaySound; each named type maps to one static clip list, and none matches no
	/// case, so nothing plays and false is returned.
	/// </summary>
	public enum eFrogSoundType
	{
		none,
		big_fly,
		before_throw,
		after_throw,
		splash,
		perfect_jump,
		fall_into_water
	}
	
	/// <summary>
	/// Rating passed to CreateWaterSplashNotification: HandleBounce shows PERFECT, GOOD or
	/// EXTRAJUMP from tap timing, and BAD appears for poorly timed bounces at speed and for
	/// obstacle hits.
	/// </summary>
	public enum eTapType
	{
		BAD,
		GOOD,
		PERFECT,
		EXTRAJUMP
	}
	
	// magnet
	private float magnetUseTime = -1;
	
	// air drag
	private float airDrag = 1.0f;
	
	// jetpack fx state
	// 0 - nothing
	// 1 - jetpack
	// 2 - nuclear jetpack
	private int jetpackEffectState = -1;
	
	// parent position in last frame
	private Vector3 parentPosLastFrame = Vector3.zero;
	
	// statistics
	private float distance;
	/// <summary>
	/// Forward speed in distance units per second, derived each Update from the frame's
	/// rel_distance divided by deltaTime; max_speed keeps its peak.
	/// </summary>
	private float speed;
	private float max_speed;
	/// <summary>
	/// (y + 100) / 100, clamped at 0: y = 400 gives 5, y = -150 gives 0. The height missions
	/// compare it with their param2 and param3 bounds.
	/// </summary>
	private float height;
	private float max_height;
	/// <summary>
	/// 1 while a tap is held in Seagull and 0 after release. At 1, Update lifts by 2350 per second
	/// squared; at 0 it applies 1.15 times gravity.
	/// </summary>
	private float seagullThrottle = 0.0f;
	/// <summary>
	/// Time of the last water or lava bounce, which HandleBounce compares with lastTapTime to grade
	/// the tap; 0 means no bounce is waiting.
	/// </summary>
	private float lastBounceTime = 0.0f;
	/// <summary>
	/// Time of the last accepted tap, with 0 meaning none is waiting. Update clears it 0.5 s after
	/// the tap, and HandleBounce clears it once a bounce is graded.
	/// </summary>
	private float lastTapTime = 0.0f;
	/// <summary>
	/// Seconds of scaled time spent in Fly; GetAirTime truncates it.
	/// </summary>
	private float airTime = 0.0f;
	private float surfTime = 0.0f;
	
	/// <summary>
	/// Set by the first handled collision and cleared at the start of each Update, so only one
	/// object is resolved per frame. Stars caught under an active magnet do not set it.
	/// </summary>
	private bool alreadyCollidedThisFrame;
	
	/// <summary>
	/// Stars picked up within 0.2 s of the previous one raise the pitch step, and each step adds
	/// 1.5%. The fourth star of a quick chain plays at 1 + 3 * 0.015 = 1.045.
	/// </summary>
	private float lastStarSoundPlayTime;
	private int lastStarSoundPlayPitch;
	
	/// <summary>
	/// Y below which Sink changes from falling to drifting left. Example: a screen height of 1000
	/// and water height of 200 give -500 + 120 = -380.
	/// </summary>
	private float sink_y;
	
	/// <summary>
	/// Saved jump count copied at launch; UpdateBasicTutorial stops offering help once it is past
	/// 10.
	/// </summary>
	private float jumpAttempts;
	private bool surfFirstWaterTouched;
	
	/// <summary>
	/// Blocks a new surf jump until the frog is back below y -150 or touches water or lava in Surf.
	/// </summary>
	private bool isSurfJumped;
	
	/// <summary>
	/// Start and length of the last big push (bubble 1 s, beach ball 0.5 s, barrel or akna 2 s,
	/// leaving surf 2 s); UpdateTrail shows the trail while it lasts.
	/// </summary>
	private float lastBigForceTime;
	private float lastBigForceDuration;
	
	private bool nuclearJetpackUsed;
	/// <summary>
	/// True between OnThemeChangeStart and OnThemeChangeEnd. It makes IsJetpacking true whatever
	/// the fuel, and in Fly it pins velocity to (1500, 0) without burning fuel.
	/// </summary>
	private bool themeChangeJetpackOn;
	
	/// <summary>
	/// Static and not reset by Init, so the speed achievement is reported at most once while the
	/// process runs, not once per run.
	/// </summary>
	private static bool isSpeedAchievementReported;
	
	/// <summary>
	/// Saved best read in Init; UpdateSlowMotionEffects slows time as the distance comes within 2
	/// to 1 units of it.
	/// </summary>
	private float bestDistance;
	
	private bool giveBackSurfAfterThemeChange;
	
	// jetpack fuel
	private float jetpackCapacity;
	/// <summary>
	/// Seconds of jetpack left. Fly burns 1 per second of use, while gold stars and barrels add the
	/// StarBoost value, capped at jetpackCapacity.
	/// </summary>
	private float jetpackFuel;
	
	// woohoo feedback rate
	private float woohooFeedbackRate;
	/// <summary>
	/// Sum and count of boosts since the last water, lava or obstacle contact; AddWooHooFeedback
	/// picks the HUD tier from the sum.
	/// </summary>
	private float woohooFeedbackCount;
	
	// magnet sound
	private AudioSource magnetSound;
	
	// jetpack sound
	private AudioSource jetpackSoundLoop;
	
	// surf sound
	private AudioSource surfSoundLoop;
	
	// ufo sound
	private AudioSource ufoSoundLoop;
	
	// seagull tutorial time
	private float lastSeagullTutorialTime;
	
	// velocity before bash
	private Vector3 velBeforeBash;
	
	// slow motion effect time
	private float slowMoTime;
	
	// last slowmo time reset
	private float lastSlowmoTimeReset;
	
	// mute background before slowmo starts
	private bool isMutedBeforeSlowmo;
	
	// has second chance
	private bool hasSecondChance;
	
	// basic tutorial
	private int basicTutorialNeeded;
	/// <summary>
	/// UpdateBasicTutorial turns this on and off. UpdateSlowMotionEffects slows or stops time
	/// according to the help count, and OnTapPress advances that count.
	/// </summary>
	private bool isBasicTutorialOn;
	/// <summary>
	/// Set by UpdateSlowMotionEffects once the surf help conditions hold; OnTapPress then counts
	/// taps in surfTutorialHelpCount.
	/// </summary>
	private bool isSurfTutorialOn;
	/// <summary>
	/// Taps made during the basic tutorial. Steps 0 to 3 pick ever milder slow motion, and step 4
	/// ends the tutorial.
	/// </summary>
	private int basicTutorialHelpCount;
	private int surfTutorialHelpCount;
	
	// last trail effect state
	private bool lastTrailEnabled;
	
	// is instantiating ragdoll
	private int countragd;
	/// <summary>
	/// Stops EnableJetpackEffects(0) from rebuilding the ragdoll again until delayedRagdollSetup
	/// has run a frame later.
	/// </summary>
	private bool isInstantiatingRagdoll;
	
	// consequtive perfects
	private int nConsequtivePerfects;
	
	// last bounce
	private float lastBounceHandled;
	
	// is seagull tutorial hitted
	private bool isSeagulTutorialHitted;
	
	// last water collide
	private float lastWaterCollide;
	
	// last played anim name
	private string lastAnim;
	
	// mute
	private bool isMutedBeforeVehicleStart;
	
	// frog sound
	private AudioSource actualFrogSound;
	
	/// <summary>
	/// Clip pools for PlaySound; one clip is drawn at random from the list matching the requested
	/// type.
	/// </summary>
	private static List<SoundManager.SoundClips> big_fly_sound_clips = new List<SoundManager.SoundClips>()
	{
		SoundManager.SoundClips.froggy_23,
		SoundManager.SoundClips.froggy_28,
		SoundManager.SoundClips.froggy_30,
		SoundManager.SoundClips.froggy_42,
	};
	
	private static List<SoundManager.SoundClips> before_throw_sound_clips = new List<SoundManager.SoundClips>()
	{
		SoundManager.SoundClips.froggy_43,
		SoundManager.SoundClips.froggy_44,
		SoundManager.SoundClips.froggy_45,
	};
	
	private static List<SoundManager.SoundClips> after_throw_sound_clips = new List<SoundManager.SoundClips>()
	{
		SoundManager.SoundClips.froggy_26,
		SoundManager.SoundClips.froggy_29,
		SoundManager.SoundClips.froggy_31,
		SoundManager.SoundClips.froggy_33,
		SoundManager.SoundClips.froggy_40,
		SoundManager.SoundClips.froggy_41,
		SoundManager.SoundClips.froggy_02,
	};
	
	private static List<SoundManager.SoundClips> splash_sound_clips = new List<SoundManager.SoundClips>()
	{
		SoundManager.SoundClips.froggy_08,
		SoundManager.SoundClips.froggy_09,
		SoundManager.SoundClips.froggy_10,
		SoundManager.SoundClips.froggy_12,
		SoundManager.SoundClips.froggy_14
	};
	
	private static List<SoundManager.SoundClips> perfect_jump_sound_clips = new List<SoundManager.SoundClips>()
	{
		SoundManager.SoundClips.froggy_35,
		SoundManager.SoundClips.froggy_36,
		SoundManager.SoundClips.froggy_37
	};
	
	private static List<SoundManager.SoundClips> fall_into_water_sound_clips = new List<SoundManager.SoundClips>()
	{
		SoundManager.SoundClips.froggy_39
	};
	
	
	// jetpack start clip
	public AudioSource jetpackSoundStart;
	
	/// <summary>
	/// Start(); Unity callback
	/// </summary>
	private void Start()
	{
		// Every Move call in Update goes through this controller.
		controller = GetComponent<CharacterController>();
		// Example: a screen height of 1000 and water height of 200 give -1000 / 2 + 200 * 0.6 =
		// -380.
		sink_y = -GfxSettings.Instance().GetScreenHeight() / 2 + Water.Height * 0.6f;
	}
	
	/// <summary>
	/// FindChildRecursively(); helper function
	/// </summary>
	private Transform FindChildRecursively(Transform parent, string name)
    {
		// Depth first: each child's name is checked before its subtree is searched, so the first
		// match in that order is returned, and null if nothing matches.
		for( int i = 0; i < parent.childCount; i++ )
		{
			if( parent.GetChild(i).name == name )
			{
				return parent.GetChild(i);
			}
			
			Transform t = FindChildRecursively(parent.GetChild(i), name);
			if( t != null )
			{
				return t;
			}
		}
		
		return null;
    }
	
	/// <summary>
	/// Init();
	/// </summary>
	public void Init(IngameTheme t)
	{
		// Order matters here. The ragdolls are built before play, and EnableJetpackEffects(0)
		// below rebuilds the main one on the first Init, since the effect state starts at -1.
		theme = t;
		
		CreateRagdoll();
		
		seagull.gameObject.SetActive(false);
		
		// Looked up by name each run; OnMagnetUse(false) then hides it and stops any magnet loop.
		magnet = FindChildRecursively(transform, "magnet");
		
		OnMagnetUse(false);
		
		trailEffect.gameObject.SetActive(false);
		
		// Chained assignment zeroes all of these stats; jetpackFuel is overwritten from the
		// upgrade just below.
		distance =
		speed = 
		max_speed = 
		max_height = 
		airTime = 
		surfTime = 
		jetpackFuel = 
		lastBigForceTime = 
		lastBigForceDuration = 
		lastTapTime = 
		lastBounceTime = 0.0f;
		
		// -1 marks the magnet as off; Update counts magnet time only while it is 0 or more.
		magnetUseTime = -1;
		
		nuclearJetpackUsed = false;
		themeChangeJetpackOn = false;
		
		shield.gameObject.SetActive(false);
		
		bestDistance = Gamelogic.Me.saveData.BestDistance;
		
		// Fuel starts at the upgrade's value and is capped at its max value, which
		// GetJetpackFuelPercent divides by.
		jetpackFuel = Gamelogic.Me.upgrades[Upgrade.Type.Jetpack].Value;
		jetpackCapacity = Gamelogic.Me.upgrades[Upgrade.Type.Jetpack].MaxValue;
		
		// Flames off; if the stored state differs, this also swaps in a fresh ragdoll.
		EnableJetpackEffects(0);
		
		starVelocity = Vector3.zero;
		
		hasSecondChance = false;
		
		isBasicTutorialOn = false;
		isSurfTutorialOn = false;
		basicTutorialHelpCount = 0;
		basicTutorialNeeded = 0;
		surfTutorialHelpCount = 0;
		
		// Drag coefficient per second, used by the air resistance step in Update.
		airDrag = Gamelogic.Me.upgrades[Upgrade.Type.AirDrag].Value;
		
		nConsequtivePerfects = 0;
	}
	
	/// <summary>
	/// Deinit();
	/// </summary>
	public void Deinit()
	{
		// Undoes what Init set up. Disabling the component stops Unity calling Update and
		// LateUpdate until it is enabled again.
		if( visual_ragdoll != null )
		{
			Destroy(visual_ragdoll.gameObject);
		}
		
		if( seagull_ragdoll != null )
		{
			Destroy(seagull_ragdoll.gameObject);
		}
		
		visual_ragdoll = null;
		seagull_ragdoll = null;
		
		OnMagnetUse(false);
		
		// Stops any jetpack start or loop clip and plays a shutdown clip for each one that was
		// running.
		DestroyJetpackSound();
		
		enabled = false;
	}
	
	/// <summary>
	/// ChangeTheme();
	/// </summary>
	public void ChangeTheme(IngameTheme t)
	{
		// Swaps the theme that Update reports to and resets its variables; the frog's own stats
		// carry over.
		theme = t;
		theme.ResetVariables();
	}
	
	/// <summary>
	/// OnChangeThemeStart();
	/// </summary>
	public void OnThemeChangeStart()
	{
		// Forces IsJetpacking true for the transition, so Fly holds the frog at (1500, 0) while
		// the camera shakes.
		themeChangeJetpackOn = true;
		
		theme.ShakeCamera(5);
		
		SoundManager.Instance.Play(SoundManager.SoundClips.Rock_smash);
		
		// Saved so OnThemeChangeEnd can give back the momentum the forced flight overrode.
		velocityBeforeThemeChange = velocity;
	}
	
	/// <summary>
	/// OnChangeThemeEnd();
	/// </summary>
	public void OnThemeChangeEnd()
	{
		themeChangeJetpackOn = false;
		
		Debug.Log("pos - " + position);
		
		// X returns at least 500, and y gains (y - 10). Example: saved (300, 200) at y = 60 gives
		// (500, 250), then (400, 200) after the 0.8 factor.
		velocity.x = Mathf.Max(velocityBeforeThemeChange.x, 500);
		
		velocity.y = velocityBeforeThemeChange.y + (-10 + position.y);
		
		velocity *= 0.8f; // helper
		
		if( giveBackSurfAfterThemeChange )
		{
			giveBackSurfAfterThemeChange = false;
			Gamelogic.GameMode.ChangeState(GameMode.State.Surf);
		}
		
		// Arriving in the vulkhan theme sends one reach_vulcan mission event.
		if( Gamelogic.GameMode.GetCurrentTheme().Type == IngameTheme.eIngameThemeType.vulkhan )
		{
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.reach_vulcan, 1);
		}
	}
	
	/// <summary>
	/// SetFlipped();
	/// </summary>
	public void SetFlipped(bool f)
	{
		visual_skeletal.SetFlipped(f);
	}
	
	/// <summary>
	/// EnableFxTrail();
	/// </summary>
	public void EnableFxTrail(bool trail)
	{
		fx_trail.gameObject.SetActive(trail);
		
		if( trail )
		{
			// Trail time is zeroed so it starts with no tail, then a timer callback sets it to 2
			// after 0.2.
			fx_trail.GetComponent<TrailRenderer>().time = 0;
			TimerManager.Instance.AddTimer(new Timer(0.2f, true, 1, delegate()
			{
				fx_trail.GetComponent<TrailRenderer>().time = 2.0f;
			}));
		}
	}
	
	/// <summary>
	/// GetPosX();
	/// </summary>
	public float GetPosX()
	{
		return position.x;
	}
	
	/// <summary>
	/// GetPosY();
	/// </summary>
	public float GetPosY()
	{
		return position.y;
	}
	
	/// <summary>
	/// GetUFOPosX();
	/// </summary>
	public float GetUFOPosX()
	{
		return seagull.transform.position.x;
	}
	
	/// <summary>
	/// GetUFOPosY();
	/// </summary>
	public float GetUFOPosY()
	{
		return seagull.transform.position.y;
	}
	
	/// <summary>
	/// GetColliderRadiusSqr();
	/// </summary>
	public float GetColliderRadiusSqr()
	{
		// Radius squared for a radius of 50 * sqrt(2), about 70.7: 50 * 50 * 2 = 5000.
		return 50 * 50 * 2;
	}
	
	/// <summary>
	/// HasMoreJetpack();
	/// </summary>
	public bool HasMoreJetpack()
	{
		return jetpackFuel > 0;
	}
	
	/// <summary>
	/// IsJetpacking();
	/// </summary>
	public bool IsJetpacking()
	{
		// Needs fuel, a game mode with a HUD, and the HUD's jetpack flag; the theme change flag
		// overrides all of these.
		return (HasMoreJetpack() &&
		       Gamelogic.GameMode != null &&
		       Gamelogic.GameMode.hud != null &&
		       Gamelogic.GameMode.hud.jetpackOn) ||
		       themeChangeJetpackOn;
	}
	
	/// <summary>
	/// GetJetpackFuelPercent();
	/// </summary>
	public float GetJetpackFuelPercent()
	{
		// Fraction of capacity, e.g. 3 of 10 gives 0.3.
		return jetpackFuel / jetpackCapacity;
	}
	
	/// <summary>
	/// GetDistance();
	/// </summary>
	public float GetDistance()
	{
		return distance;
	}
	
	/// <summary>
	/// GetHeight();
	/// </summary>
	public float GetHeight()
	{
		return height;
	}
	
	/// <summary>
	/// GetMaxHeight();
	/// </summary>
	public float GetMaxHeight()
	{
		return max_height;
	}
	
	/// <summary>
	/// GetSpeed();
	/// </summary>
	public float GetSpeed()
	{
		return speed;
	}
	
	/// <summary>
	/// GetMaxSpeed();
	/// </summary>
	public float GetMaxSpeed()
	{
		return max_speed;
	}
	
	/// <summary>
	/// GetSpeedY();
	/// </summary>
	public float GetSpeedY()
	{
		// Sign dropped; rising and falling report the same value.
		return Mathf.Abs(velocity.y);
	}
	
	/// <summary>
	/// GetAirTime();
	/// </summary>
	public int GetAirTime()
	{
		// Truncates toward zero, so 4.9 s reports 4.
		return ((int)airTime);
	}
	
	/// <summary>
	/// GetSurfTime();
	/// </summary>
	public int GetSurfTime()
	{
		return ((int)surfTime);
	}
	
	/// <summary>
	/// ThrowFroggy();
	/// </summary>
	public void ThrowFroggy(float power)
	{
		// Without a game mode nothing happens, and only the Throw state launches; other states
		// fall into the empty default.
		if( Gamelogic.GameMode == null )
		{
			return;
		}
		
		// A fresh throw clears the second-chance flag so UpdateBasicTutorial can run again.
		hasSecondChance = false;
		
		// Clears the slow motion end time, so UpdateSlowMotionEffects treats slow motion as not
		// running.
		slowMoTime = 0;
		
		switch(Gamelogic.GameMode.state)
		{
		case GameMode.State.Throw:
		{
			fx_kick.particleSystem.Play();
			
			// Magnet reset at launch: found again by name and switched off.
			magnet = FindChildRecursively(transform, "magnet");
			OnMagnetUse(false);
			
			// The first throw ever marks the basic tutorial as needed; UpdateBasicTutorial starts
			// it once the speed is high enough.
			if( Gamelogic.Me.saveData.JumpAttempts == 0 )
			{
				basicTutorialNeeded = 100;
			}
			
            // Each KickPower level adds 0.05 to the x factor and 0.02 to the y factor, so level 10
            // gives 1.5 and 0.9.
            float xAdd = 1.0f + Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Level * 0.05f;
		    float yAdd = 0.7f + Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Level * 0.02f;
		
			// Kick speed scales with the launch power. Example: at level 0 with power = 1 and a value of
			// 1, the velocity is (1, 0.7) * 1500 = (1500, 1050).
			velocity = new Vector3(xAdd, yAdd, 0) * (1000.0f + 500.0f * power) * Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Value;
			
		    // The separate kick push is zero at level 0 and grows with level. Example: level 10,
		    // power 1 and value 1 give (0.5, 0.1) * 1500 = (750, 150).
		    xAdd = 0 + Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Level * 0.05f;
		    yAdd = 0 + Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Level * 0.01f;
		
			kickVelocity = new Vector3(xAdd, yAdd, 0) * (1000.0f + 500.0f * power) * Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Value;
			
			// A banked mystery box bonus adds 10% to both velocities and is used up.
			if( Gamelogic.Me.saveData.Mysterybox_ExtraThrowingPower > 0 )
			{
				velocity *= 1.1f;
				kickVelocity *= 1.1f;
				Gamelogic.Me.saveData.Mysterybox_ExtraThrowingPower--;
			}
			
			// The theme is told the run has begun, then the mode moves to Fly and the HUD is set
			// up for flight.
			Gamelogic.GameMode.GetCurrentTheme().StartGame();
			
			if( Gamelogic.Me.saveData.Mysterybox_DoubleStars > 0 )
			{
        		Gamelogic.Me.saveData.Mysterybox_DoubleStars--;
			}
			
			Gamelogic.GameMode.ChangeState(GameMode.State.Fly);
			Gamelogic.GameMode.hud.SetComponentsVisible(true);
			Gamelogic.GameMode.hud.HideComponentsAfterThrow();
			Gamelogic.GameMode.hud.SetHandVisible(false);
			
			// The saved count is incremented before it is copied, so the first launch gives 1.
			jumpAttempts = ++Gamelogic.Me.saveData.JumpAttempts;
			
			// These tracking events fire on every launch once the count is past 20 and past 100.
			if( jumpAttempts > 20 )
			{
				PluginManager.Instance.TrackEvent(eEvent.Day20Over);
			}
			
			if( jumpAttempts > 100 )
			{
				PluginManager.Instance.TrackEvent(eEvent.Day100Over);
			}
			
			// first jump achievement
			if( jumpAttempts == 1 )
			{
				PluginManager.Instance.ReportAchievement(eAchievement.FS_FIRSTJUMP, 100);
			}
			
            // play 100x jumps achievement
            if( jumpAttempts >= 100 )
			{
			    PluginManager.Instance.ReportAchievement(eAchievement.FS_PLAY100, 100);
            }
			else
			{
                // Partial progress as a percent: 40 jumps report 40.
                PluginManager.Instance.ReportAchievement(eAchievement.FS_PLAY100, (jumpAttempts / 100.0f) * 100);
            }
			
			// play 250x jumps achievement
            if( jumpAttempts >= 250 )
			{
			    PluginManager.Instance.ReportAchievement(eAchievement.FS_PLAY250, 100);
            }
			else
			{
                // Partial progress as a percent: 40 jumps report 16.
                PluginManager.Instance.ReportAchievement(eAchievement.FS_PLAY250, (jumpAttempts / 250.0f) * 100);
            }
			
			// Null switches to the ragdoll visual, so the kick force below has something to move.
			ChangeVisualAnimation(null, null);
			
			// Force is lerped by the level fraction: half the max level gives 40000 + 0.5 * 260000
			// = 170000.
			float ragdollForce = Mathf.Lerp(40000.0f, 300000.0f, (Gamelogic.Me.upgrades[Upgrade.Type.KickPower].Level / (float)Gamelogic.Me.upgrades[Upgrade.Type.KickPower].MaxLevel));
			
			// The force point sits 20 units left of the ragdoll, with a random vertical offset of
			// up to 5 either way.
			Vector3 ragdollDirectionAdd = new Vector3(-20.0f, Random.Range(-5.0f, 5.0f), 0);
			
			if( visual_ragdoll != null )
			{
				visual_ragdoll.AddForce(ragdollForce, visual_ragdoll.transform.position + ragdollDirectionAdd, 100.0f, 2.0f);
			}
			
		} break;
		
		default: {} break;
		}
	}
	
	/// <summary>
	/// showTutorials();
	/// </summary>
	private IEnumerator showTutorials()
	{
        // Shows the jetpack tutorial and then the surf one, each only when that upgrade is owned,
        // and waits for the first to finish before starting the second.
        if( Gamelogic.Me.upgrades[Upgrade.Type.Jetpack].Level > 0 )
        {
        	yield return Gamelogic.Instance.StartCoroutine(TutorialSystem.Instance.ShowTutorial(TutorialSystem.eType.jetpack));
        }
        
        if( Gamelogic.Me.upgrades[Upgrade.Type.Surf].Level > 0 )
        {
        	yield return Gamelogic.Instance.StartCoroutine(TutorialSystem.Instance.ShowTutorial(TutorialSystem.eType.surf));
        }
	}
	
	/// <summary>
	/// OnTapPress(); Send by Gamelogic
	/// </summary>
	public void OnTapPress()
	{
		// Taps are handled per state; states without a case ignore them.
		switch(Gamelogic.GameMode.state)
		{
		case GameMode.State.Fly:
		{
			// In Fly, a tap within 0.5 s of the kept tap leaves the older time in place, so rapid
			// taps cannot drag the timing window along.
			if( Time.time - lastTapTime > 0.5f )
			{
				lastTapTime = Time.time;
			}
			
			// During the basic tutorial, a tap hides the hand, advances the help step and ends any
			// slow motion by moving its deadline into the past and checking it at once.
			if( isBasicTutorialOn )
			{
				Gamelogic.GameMode.hud.SetHandVisible(false);
				
				basicTutorialHelpCount++;
				
				if( slowMoTime > 0 )
				{
					slowMoTime = Time.realtimeSinceStartup - 1.0f;
					UpdateSlowMotionEffects();
				}
			}
			
			// The tap is then matched against a waiting water bounce.
			HandleBounce();
			
		} break;
		
		case GameMode.State.Surf:
		{
			// In Surf and Seagull, taps less than 0.2s apart are dropped; with play stopped (time
			// scale 0, as the surf help waits for a tap) the clock stands still, so none is.
			if( Time.timeScale > 0 && Time.time - lastTapTime < 0.2f )
			{
				break;
			}
			lastTapTime = Time.time;
			
			if( isSurfTutorialOn )
			{
				Gamelogic.GameMode.hud.SetHandVisible(false);
				
				surfTutorialHelpCount++;
				
				if( slowMoTime > 0 )
				{
					slowMoTime = Time.realtimeSinceStartup - 1.0f;
					UpdateSlowMotionEffects();
				}
			}
			
			// Jumps unless a surf jump is already under way.
			HandleBounceSurf();
			
		} break;
		
		case GameMode.State.Seagull:
		{
			// Throttle is set before the debounce, so holding keeps lifting even when this tap is
			// dropped.
			seagullThrottle = 1.0f;
			
			if( Time.time - lastTapTime < 0.2f )
			{
				break;
			}
			lastTapTime = Time.time;
			
			// Until the seagull tutorial has played, a tap hides the hand and ends slow motion;
			// the stored time makes OnTriggerStay wait 2 s before pausing again.
			if( Gamelogic.isSeagullTutorialPlayed == false )
			{
				Gamelogic.GameMode.hud.SetHandVisible(false);
				
				if( slowMoTime > 0 )
				{
					slowMoTime = Time.realtimeSinceStartup - 1.0f;
					UpdateSlowMotionEffects();
					
					lastSeagullTutorialTime = Time.timeSinceLevelLoad;
				}
			}
			
		} break;
		}
	}
	
	/// <summary>
	/// OnTapRelease(); send by Gamelogic
	/// </summary>
	public void OnTapRelease()
	{
		// Only Seagull reacts to release.
		if( Gamelogic.GameMode.state == GameMode.State.Seagull )
		{
			seagullThrottle = 0.0f;
		}
	}
	
	/// <summary>
	/// OnFlick(); send by Gamelogic
	/// </summary>
	public void OnFlick(Vector3 flick)
	{
	}
	
	/// <summary>
	/// OnMagnetUse(); send by Gamelogic
	/// </summary>
	public void OnMagnetUse(bool active)
	{
		// Any running loop is stopped and destroyed first, so repeated calls never leave two
		// magnet loops.
		if( magnetSound != null )
		{
			magnetSound.Stop();
			Destroy(magnetSound.gameObject);
			magnetSound = null;
		}
		
		if( active )
		{
			magnetSound = SoundManager.Instance.Play(SoundManager.SoundClips.magnet_loop, 0);
		}
		
		// 0 means just started. Update adds deltaTime until the MagnetTime upgrade value is
		// passed, and isMagnetInUse counts the magnet only once the time is above 0.
		magnetUseTime = active ? 0 : -1;
		
		if( magnet == null )
		{
			magnet = FindChildRecursively(transform, "magnet");
		}
		
		if( magnet != null )
		{
			// The magnet object is shown only while the magnet is active.
			magnet.gameObject.active = active;
		}
	}
	
	/// <summary>
	/// isMagnetInUse();
	/// </summary>
	public bool isMagnetInUse()
	{
		return magnetUseTime > 0;
	}
	
	/// <summary>
	/// OnSurfing() called by GameMode
	/// </summary>
	public void OnSurfing()
	{
		// Surf starts at a fixed 1200 forward and no vertical speed, from y 100, and Update's
		// gravity brings the frog down to the water.
		surfFirstWaterTouched = false;
		velocity.x = 1200;
		velocity.y = 0;
		transform.position = new Vector3(transform.position.x, 100, transform.position.z);
		
		// Trail on and jetpack off, which also swaps in a fresh ragdoll.
		EnableFxTrail(true);
		EnableJetpackEffects(0);
		
		// The entry animation's finish callback chains into the looping surf animation.
		ChangeVisualAnimation("surf kezdes", delegate()
		{
			Gamelogic.Instance.Froggy.ChangeVisualAnimation("surf", null);
		});
	}
	
	/// <summary>
	/// Stores velocity for OnBashEnded; Update's Bash state also reads it as the floor for its x
	/// speed.
	/// </summary>
	public void OnBashStarted()
	{
		velBeforeBash = velocity;
	}
	
	/// <summary>
	/// Restores the velocity saved when the bash started, dropping the bash speed.
	/// </summary>
	public void OnBashEnded()
	{
		velocity = velBeforeBash;
	}
	
	/// <summary>
	/// SecondChanceThrow(); called by gamelogic.secondChance();
	/// </summary>
	public void SecondChanceThrow()
	{
		// Keeps UpdateBasicTutorial off for this relaunch.
		hasSecondChance = true;
		
		// The ice wall flag is cleared and the wall broken at the frog, which is then relaunched
		// from y 0 at (1300, 800).
		Gamelogic.GameMode.icewallCollided = false;
		
		ObjectPool.Instance.BreakIceWall(transform.position);
		
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		
		velocity = new Vector3(1.3f, 0.8f, 0) * 1000.0f;
		
		Gamelogic.GameMode.ChangeState(GameMode.State.Fly);
		Gamelogic.GameMode.hud.SetComponentsVisible(true);
		
		Gamelogic.GameMode.hud.HideComponentsAfterThrow();
		
		Gamelogic.GameMode.hud.btn_pause.gameObject.SetActive(true);
		
		// Plays the start animation and returns to the ragdoll when it ends; the trail is turned
		// off again by the 1.0 timer.
		ChangeVisualAnimation("indulas", delegate()
		{
			ChangeVisualAnimation(null, null);
		});
		
		EnableFxTrail(true);
		TimerManager.Instance.AddTimer(new Timer(1.0f, false, 1, delegate()
		{
			EnableFxTrail(false);
		}));
	}
	
	/// <summary>
	/// Per-frame order: input, slow motion, magnet timer, then the current state's physics, then
	/// distance, speed, height and the trail.
	/// </summary>
	private void Update()
	{
		if( Gamelogic.GameMode == null )
		{
			return;
		}
		
		// Space stands in for a screen tap and is read before the pause check, so a tap can end a
		// full stop.
		if( Input.GetKeyDown(KeyCode.Space) )
		{
			OnTapPress();
		}
		
		if( Input.GetKeyUp(KeyCode.Space) )
		{
			OnTapRelease();
		}
		
		// With time stopped nothing below runs, including the slow motion deadline check;
		// OnTapPress calls that check directly.
		if( Time.timeScale == 0 )
		{
			return;
		}
		
		// X stands in for the HUD jetpack button.
		if( Input.GetKeyDown(KeyCode.X) )
		{
			Gamelogic.GameMode.hud.jetpackOn = true;
		}
		
		if( Input.GetKeyUp(KeyCode.X) )
		{
			Gamelogic.GameMode.hud.jetpackOn = false;
		}
		
		UpdateSlowMotionEffects();
		
		// A waiting tap expires 0.5 s after it was made.
		if( lastTapTime > 0 )
		{
			if( (Time.time - lastTapTime) > 0.5f )
			{
				lastTapTime = 0;
			}
		}
		
		// Cleared before this frame's Move, so its first collision is handled.
		alreadyCollidedThisFrame = false;
		
		// erase text
		heightTimerLabel.Text = "";
		
		// Counts only while the magnet is on, and switches off after the MagnetTime upgrade value
		// in scaled seconds.
		if( magnetUseTime >= 0 )
		{
			magnetUseTime += Time.deltaTime;

			if( magnetUseTime > Gamelogic.Me.upgrades[Upgrade.Type.MagnetTime].Value )
			{
				OnMagnetUse(false);
			}
		}
		
		// Position before moving; the difference from it drives distance, speed and UpdateTheme.
		Vector3 startPos = transform.position;
		
		// update physics loop
		if( Gamelogic.GameMode != null )
		{
			switch(Gamelogic.GameMode.state)
			{
			case GameMode.State.Fly:
			{
				// Fly time is reported every frame, and UpdateBasicTutorial decides whether help
				// starts or ends.
				Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_duration, Time.deltaTime);
				
				UpdateBasicTutorial();
				
				// fly below height timer mission
				if( Gamelogic.Me.missions.GetCurrentRankInfo() != null )
				{
					// The height missions check mission1 and mission2 alike: below needs height
					// under param2, above needs it over param2, and between needs it between
					// param2 and param3. While in range they get deltaTime, and the label shows
					// param1 minus progress, e.g. 10 - 3.2 = 6.8.
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission1.type == MissionSystem.eType.fly_below_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param2 > height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_below_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission1.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
					
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission2.type == MissionSystem.eType.fly_below_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param2 > height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_below_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission2.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
				}
				
				// fly above height timer mission
				if( Gamelogic.Me.missions.GetCurrentRankInfo() != null )
				{
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission1.type == MissionSystem.eType.fly_above_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param2 < height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_above_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission1.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
					
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission2.type == MissionSystem.eType.fly_above_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param2 < height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_above_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission2.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
				}
				
				
				// fly between height timer mission
				if( Gamelogic.Me.missions.GetCurrentRankInfo() != null )
				{
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission1.type == MissionSystem.eType.fly_between_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param2 < height && Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param3 > height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_between_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission1.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
					
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission2.type == MissionSystem.eType.fly_between_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param2 < height && Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param3 > height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_between_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission2.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
				}
				
				// Velocity before this frame's forces, used to tilt the frog by how far its path
				// turned.
				Vector3 savedVelocity = velocity;
				
				// apply air resistance
				if( !GameMode.debug_no_collision )
				{
					// Drag grows with speed, v -= airDrag * |v| * dt, and y uses 55% of it.
					// Example: airDrag 0.5, x 2000 and dt 0.02 lose 20.
					velocity.x -= Mathf.Sign(velocity.x) * airDrag * Mathf.Abs(velocity.x) * Time.deltaTime;
					velocity.y -= Mathf.Sign(velocity.y) * (airDrag * 0.55f) * Mathf.Abs(velocity.y) * Time.deltaTime;
				}
				
				// apply jetpack
				if( IsJetpacking() )
				{
					// Jetpack replaces gravity. The sprite faces forward and plays the nuclear
					// animation if that upgrade has a value, and the skeleton is tilted to -85
					// degrees.
					SetFlipped(false);
					ChangeVisualAnimation(Gamelogic.Me.upgrades[Upgrade.Type.JetpackNuclear].Value > 0 ? "Ing_superman_2" : "Ing_superman", null);
					EnableJetpackEffects((Gamelogic.Me.upgrades[Upgrade.Type.JetpackNuclear].Value > 0) ? 2 : 1);
					
					Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.jetpack_duration, Time.deltaTime);

					visual_skeletal.transform.rotation = Quaternion.Euler(0,0,-85.0f);
					
					if( themeChangeJetpackOn )
					{
						// During a theme change the speed is fixed and no fuel is burned.
						velocity.x = 1500;
						velocity.y = 0;
					}
					else
					{
						// Below 1500, x grows by 50% per second, then gains a flat push per
						// second, capped at 3000; y is held at 100.
						if( velocity.x < 1500 )
						{
							velocity.x *= 1.0f + 0.5f * Time.deltaTime;
						}
						
						velocity.y = 100;
						
						// 220 per second, plus 30 per nuclear level when that level is above 0:
						// level 2 gives 280, which at dt 0.02 adds 5.6.
						velocity.x += (Gamelogic.Me.upgrades[Upgrade.Type.JetpackNuclear].Level > 0 ? (220 + Gamelogic.Me.upgrades[Upgrade.Type.JetpackNuclear].Level * 30) : 220) * Time.deltaTime;	
						if( velocity.x > 3000 )
						{
							velocity.x = 3000;
						}
						
						// Burns one unit per second of scaled time and stops at 0.
						jetpackFuel = Mathf.Max(jetpackFuel - 1.0f * Time.deltaTime, 0.0f);
					}
				}
				else
				{
					// Without jetpack the loop stops, the flames go off, the ragdoll returns and
					// gravity acts.
					DestroyJetpackSound();
					
					EnableJetpackEffects(0);
				
					ChangeVisualAnimation(null, null);
					
					// apply gravity
					velocity.y += Gamelogic.Gravity * Time.deltaTime;
				}
				
				// Star push fades by half its value per second, applied per frame.
				starVelocity *= 1.0f - Time.deltaTime * 0.5f;
				
				// Caps x at 5000 and upward y at 1500; downward speed has no cap here.
				if( velocity.x > 5000 )
				{
					velocity.x = 5000;
				}
				
				if( velocity.y > 1500 )
				{
					velocity.y = 1500;
				}
				
				// actually move the frog
				controller.Move((velocity + kickVelocity + starVelocity) * Time.deltaTime);
				
				// low height
				if( transform.position.y < -250 )
				{
					// Below -250 the frog is set back to -200 and its vertical speed is made
					// upward.
					transform.position = new Vector3(transform.position.x, -200, transform.position.z);
					velocity.y = Mathf.Abs(velocity.y);
				}
				
				if( Time.timeScale != 0 )
				{
					// Runs every Fly frame, so a waiting bounce is graded once a tap arrives or
					// 0.15 s pass without one.
					HandleBounce();
				}
				
				theme.UpdateTheme(transform.position, transform.position - startPos);
				
				// rotate the frog
				float angle = SignedAngle(savedVelocity, velocity);
				float angle2 = SignedAngle(velocity, Vector3.right);
				transform.rotation = Quaternion.Euler(0,0,(angle2 + angle) * Mathf.Rad2Deg);
				
				airTime += Time.deltaTime;
				
			} break;
			
			case GameMode.State.Bash:
			{
				// Bash flies flat at the larger of the pre-bash x speed and 2500; the kick push is
				// left out.
				velocity.y = 0;
				velocity.x = Mathf.Max(velBeforeBash.x, 2500.0f);
				
				// actually move the frog
				controller.Move((velocity + starVelocity) * Time.deltaTime);
				
				theme.UpdateTheme(transform.position, transform.position - startPos);
				
			} break;
				
			case GameMode.State.Surf:
			{
				// In Surf, gravity applies, x grows by the Surf upgrade value per second within 0
				// to 3000, and y -175 is the floor.
				visual_skeletal.transform.rotation = Quaternion.Euler(0,0,0);
				
				Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.surf_duration, Time.deltaTime);
				
				velocity.y += Gamelogic.Gravity * Time.deltaTime;
				Gamelogic.GameMode.timeSinceSurfActivated += Time.deltaTime;

				velocity.x = Mathf.Clamp(velocity.x + Time.deltaTime * Gamelogic.Me.upgrades[Upgrade.Type.Surf].Value, 0, 3000.0f);
				
				controller.Move(velocity * Time.deltaTime);
				
				// Back near the water line, so the next surf jump is allowed.
				if( transform.position.y < -150 )
				{
					isSurfJumped = false;
				}
				
				if( transform.position.y < -175 )
				{
					transform.position = new Vector3(transform.position.x, -175, transform.position.z);
					velocity.y = 0;
				}
				
				// The surf water effect shows only when the frog is nearly level (vertical speed
				// under 50) and low.
				Gamelogic.GameMode.GetCurrentTheme().EnableWaterSurf(Mathf.Abs(velocity.y) < 50.0f && transform.position.y < -150);
				
				// Splash just behind the frog in screen space, with a random dip scaled by speed
				// up to 1000: at 1000 it is between -5 and -30.
				theme.DynamicWater.Splash(transform.position.x - Camera.main.transform.position.x - 80.0f, Mathf.Min(velocity.x, 1000) * -Random.Range(0.005f, 0.030f));

				theme.UpdateTheme(transform.position, transform.position - startPos);
				
				surfTime += Time.deltaTime;
				
			} break;
				
			case GameMode.State.Sink:
			{
				// Sink turns off the trail, magnet and ufo loop, falls straight down at 50 until
				// below sink_y, then drifts left at 50.
				trailEffect.gameObject.SetActive(false);
				
				OnMagnetUse(false);
				
				if( ufoSoundLoop != null )
				{
					ufoSoundLoop.Stop();
					Destroy(ufoSoundLoop.gameObject);
					ufoSoundLoop = null;
				}
				
				if( startPos.y > sink_y )
				{
					visual_skeletal.transform.rotation = Quaternion.Euler(0,0,180);
					velocity.x = 0;
					velocity.y = -50;
				}
				else
				{
					visual_skeletal.transform.rotation = Quaternion.Euler(0,0,90);
					velocity.y = 0;
					velocity.x = -50;
				}
				
				controller.Move(velocity * Time.deltaTime);
				
			} break;
			
			case GameMode.State.Seagull:
			{
				// height timer mission
				if( Gamelogic.Me.missions.GetCurrentRankInfo() != null )
				{
					// The same height missions as in Fly run here, without the fly_duration event.
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission1.type == MissionSystem.eType.fly_below_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param2 > height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_below_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission1.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
					
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission2.type == MissionSystem.eType.fly_below_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param2 > height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_below_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission2.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
				}
				
				// fly above height timer mission
				if( Gamelogic.Me.missions.GetCurrentRankInfo() != null )
				{
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission1.type == MissionSystem.eType.fly_above_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param2 < height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_above_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission1.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
					
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission2.type == MissionSystem.eType.fly_above_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param2 < height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_above_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission2.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
				}
				
				// fly between height timer mission
				if( Gamelogic.Me.missions.GetCurrentRankInfo() != null )
				{
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission1.type == MissionSystem.eType.fly_between_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param2 < height && Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param3 > height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_between_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission1.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission1.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
					
					if( Gamelogic.Me.missions.GetCurrentRankInfo().mission2.type == MissionSystem.eType.fly_between_duration &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.isCompleted() == false &&
					    Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param2 < height && Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param3 > height )
					{
						Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.fly_between_duration, Time.deltaTime);
						Gamelogic.GameMode.heightMissionTimeLeft = Gamelogic.Me.missions.GetCurrentRankInfo().mission2.param1 - Gamelogic.Me.missions.GetCurrentRankInfo().mission2.current_param;
						heightTimerLabel.Text = Gamelogic.GameMode.heightMissionTimeLeft.ToString("0.0");
					}
				}
				
				// Holding lifts and releasing falls; the position is kept between y 0 and 700, and
				// x grows by the JoyrideAcceleration value per second.
				if( seagullThrottle == 1.0f )
				{
					velocity.y += 2350 * Time.deltaTime;
				}
				else
				{
					velocity.y += Gamelogic.Gravity * 1.15f * Time.deltaTime;
				}
				
				velocity.x += Gamelogic.Me.upgrades[Upgrade.Type.JoyrideAcceleration].Value * Time.deltaTime;
				
				controller.Move(velocity * Time.deltaTime);
				
				if( transform.position.y < 0 )
				{
					transform.position = new Vector3(transform.position.x, 0, transform.position.z);
					velocity.y = 0;
				}
				
				if( transform.position.y > 700 )
				{
					transform.position = new Vector3(transform.position.x, 700, transform.position.z);
					velocity.y = 0;
				}
				
				theme.UpdateTheme(transform.position, transform.position - startPos);
				
			} break;
			}
		}
		
		// Only forward motion counts, at 100 world units per distance unit: 250 units right adds
		// 2.5, and moving left adds 0.
		float rel_distance = Mathf.Max(transform.position.x - startPos.x, 0) / 100;
			
		distance += rel_distance;
		
		if( Gamelogic.GameMode.state == GameMode.State.Fly )
		{
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.reach_distance, rel_distance);
		}
		
		// Skipped when deltaTime is 0, which would make the division meaningless.
		if( Time.deltaTime != 0 )
		{
			// In distance units per second: 2.5 in 0.05 s gives 50.
			speed = (rel_distance / Time.deltaTime);
			
			if( speed > max_speed )
			{
				max_speed = speed;
	
				Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.reach_speed, max_speed);
			}
			
			// Past 30 units per second the achievement is reported once, guarded by the static
			// flag.
			if( max_speed > 30.0f && isSpeedAchievementReported == false )
			{
				isSpeedAchievementReported = true;
				
				PluginManager.Instance.ReportAchievement(eAchievement.FS_REACHSPEED, 100);
			}
		}
		
		height = Mathf.Max((transform.position.y + 100.0f) / 100, 0);
		
		if( height > max_height )
		{
			max_height = height;
		}
		
		// Shows or hides the speed trail for this frame.
		UpdateTrail();
	}
	
	/// <summary>
	/// LateUpdate(); Unity callback
	/// </summary>
	private void LateUpdate()
	{
		Vector3 pos = transform.position;
		
		// Depth is pinned to -315 after all movement, then cached for the getters.
		if( pos.z != -315 )
		{
			transform.position = new Vector3(pos.x, pos.y, -315);
		}
		
		position = transform.position;
	}
	
	/// <summary>
	/// StartSlowMotionEffect(); start slowmotion and disable music fx
	/// </summary>
	public void StartSlowMotionEffect(float timeScale, float duration)
	{
		// A scale of 0 stops the game. The fixed step is shortened to 0.002, and the end is
		// measured in real time, so the scale does not stretch it.
		Time.timeScale = timeScale;
		Time.fixedDeltaTime = 0.002f;
		slowMoTime = Time.realtimeSinceStartup + duration;
		
		SoundManager.Instance.Play(SoundManager.SoundClips.Slowmotion);
		
		// Remembers whether the music was already muted, so the end of slow motion unmutes only
		// what it muted.
		isMutedBeforeSlowmo = GameObject.Find("BGMusic").audio.mute;
		if( isMutedBeforeSlowmo == false )
		{
			GameObject.Find("BGMusic").audio.mute = true;
		}
	}
	
	/// <summary>
	/// UpdateSlowMotionEffects();
	/// </summary>
	private void UpdateSlowMotionEffects()
	{
		// A new slow motion may start only while none is running; afterwards the real-time
		// deadline is checked.
		if( slowMoTime == 0 && Gamelogic.GameMode != null )
		{
			// slow motion right before the best distance
			if( bestDistance > 50 && distance > bestDistance - 2.0f && distance < bestDistance - 1.0f && speed > 3.0f )
			{
				// Best-distance slow motion needs a best over 50, a speed over 3 and a distance
				// between best - 2 and best - 1: a best of 120 fires between 118 and 119, at 0.15
				// speed for 1 s.
				StartSlowMotionEffect(0.15f, 1.0f);
			}
			
			// basic tutorial
			if( Gamelogic.GameMode.state == GameMode.State.Fly && isBasicTutorialOn )
			{
				// Each help step needs a 1 s gap since the last slow motion and waits for a lower
				// frog with a milder effect: step 0 stops time for up to 30 s below -120, then
				// 0.25 for 2 s under 0, 0.5 for 1 s under 70, and 0.75 for 0.5 s under 150.
				if( basicTutorialHelpCount == 0 )
				{
					if( transform.position.y < -120 && (Time.time - lastSlowmoTimeReset) > 1.0f )
					{
						StartSlowMotionEffect(0.0f, 30.0f);
						Gamelogic.GameMode.hud.SetHandVisible(true);
					}
				}
				
				if( basicTutorialHelpCount == 1 )
				{
					if( transform.position.y < 0 && (Time.time - lastSlowmoTimeReset) > 1.0f )
					{
						StartSlowMotionEffect(0.25f, 2);
						Gamelogic.GameMode.hud.SetHandVisible(true);
					}
				}
				
				if( basicTutorialHelpCount == 2 )
				{
					if( transform.position.y < 70 && (Time.time - lastSlowmoTimeReset) > 1.0f )
					{
						StartSlowMotionEffect(0.5f, 1);
						Gamelogic.GameMode.hud.SetHandVisible(true);
					}
				}
				
				if( basicTutorialHelpCount == 3 )
				{
					if( transform.position.y < 150 && (Time.time - lastSlowmoTimeReset) > 1.0f )
					{
						StartSlowMotionEffect(0.75f, 0.5f);
						Gamelogic.GameMode.hud.SetHandVisible(true);
					}
				}
			}
			
			// surf tutorial
			if( Gamelogic.GameMode.state == GameMode.State.Surf && Gamelogic.Me.upgrades[Upgrade.Type.Vehicle].Level > 0 && Gamelogic.Me.saveData.LongestSurf == 0 )
			{
				// Surf help runs only when the Vehicle upgrade is owned and no surf has been saved
				// yet. Its steps trigger by the distance to the nearest water enemy: under 400,
				// 500, 700 and 950.
				float enemyDist = Gamelogic.GameMode.GetCurrentTheme().GetClosestWaterEnemyObjectDist(position.x);
				
				if( isSurfTutorialOn == false )
				{
					isSurfTutorialOn = true;
				}
				
				if( surfTutorialHelpCount == 0 )
				{
					if( enemyDist < 400 && (Time.time - lastSlowmoTimeReset) > 1.0f )
					{
						StartSlowMotionEffect(0.0f, 30.0f);
						Gamelogic.GameMode.hud.SetHandVisible(true);
					}
				}
				
				if( surfTutorialHelpCount == 1 )
				{
					if( enemyDist < 500 && (Time.time - lastSlowmoTimeReset) > 1.0f )
					{
						StartSlowMotionEffect(0.25f, 2);
						Gamelogic.GameMode.hud.SetHandVisible(true);
					}
				}
				
				if( surfTutorialHelpCount == 2 )
				{
					if( enemyDist < 700 && (Time.time - lastSlowmoTimeReset) > 1.0f )
					{
						StartSlowMotionEffect(0.5f, 1);
						Gamelogic.GameMode.hud.SetHandVisible(true);
					}
				}
				
				if( surfTutorialHelpCount == 3 )
				{
					if( enemyDist < 950 && (Time.time - lastSlowmoTimeReset) > 1.0f )
					{
						StartSlowMotionEffect(0.75f, 0.75f);
						Gamelogic.GameMode.hud.SetHandVisible(true);
					}
				}
			}
		}
		
		// The end restores normal speed and a 0.02 fixed step, unmutes only music it muted, and
		// records the end time that spaces out the next tutorial pause.
		if( slowMoTime > 0 && Time.realtimeSinceStartup > slowMoTime )
		{
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			
			if( isMutedBeforeSlowmo == false )
			{
				GameObject.Find("BGMusic").audio.mute = false;
			}
			
			slowMoTime = 0;
			
			lastSlowmoTimeReset = Time.time;
		
			isSeagulTutorialHitted = false;
			
			Gamelogic.GameMode.hud.SetHandVisible(false);
		}
	}
	
	/// <summary>
	/// AddWooHooFeedback();
	/// </summary>
	private void AddWooHooFeedback(float add)
	{
		// A tier is picked only from the second boost on, by the running sum: 3 or more gives tier
		// 3, 2.5 tier 2, 2 tier 1 and 1 tier 0. Example: a beach ball (1.4) then a bubble (0.5)
		// sum 1.9 and show tier 0.
		woohooFeedbackRate += add;
		woohooFeedbackCount += 1.0f;
		
		if( woohooFeedbackCount > 1.0f )
		{
			if( woohooFeedbackRate >= 3.0f )
			{
				Gamelogic.GameMode.hud.ShowWooHooFeedback(3);
			}
			else
			if( woohooFeedbackRate >= 2.5f )
			{
				Gamelogic.GameMode.hud.ShowWooHooFeedback(2);
			}
			else
			if( woohooFeedbackRate >= 2.0f )
			{
				Gamelogic.GameMode.hud.ShowWooHooFeedback(1);
			}
			else
			if( woohooFeedbackRate >= 1.0f )
			{
				Gamelogic.GameMode.hud.ShowWooHooFeedback(0);
			}
		}
	}
	
	/// <summary>
	/// ResetWooHooFeedback();
	/// </summary>
	private void ResetWooHooFeedback()
	{
		// Water, lava and obstacle hits clear the sum and pass -1 to the HUD.
		woohooFeedbackRate = 0;
		woohooFeedbackCount = 0;
		Gamelogic.GameMode.hud.ShowWooHooFeedback(-1);
	}
	
	/// <summary>
	/// UpdateBasicTutorial();
	/// </summary>
	private void UpdateBasicTutorial()
	{
		// don't need any more if it has more than 10 tries
		if( jumpAttempts > 10 || hasSecondChance )
		{
			// No help after 10 jump attempts or on a second-chance relaunch.
			return;
		}
		
		// only while flying
		if( Gamelogic.GameMode.state != GameMode.State.Fly )
		{
			return;
		}
		
		// if speed is critical and it has not been tutorialed yet
		if( basicTutorialNeeded == 100 && velocity.sqrMagnitude > 500000 )
		{
			// basicTutorialNeeded is 100 after the first throw. The tutorial starts once speed
			// squared passes 500000, about 707 units per second.
			basicTutorialNeeded = 0;
			isBasicTutorialOn = true;
			basicTutorialHelpCount = 0;
		}
		
		// Four helped taps end the tutorial.
		if( isBasicTutorialOn && basicTutorialHelpCount >= 4 )
		{
			basicTutorialHelpCount = 0;
			isBasicTutorialOn = false;
		}
	}
	
	/// <summary>
	/// UpdateTrail();
	/// </summary>
	private void UpdateTrail()
	{
		if( Gamelogic.GameMode == null )
		{
			return;
		}
		
		// Shown in Fly while the star push is above 100 or a big push is within its duration.
		bool show = Gamelogic.GameMode.state == GameMode.State.Fly && ((starVelocity.magnitude > 100) || (Time.time - lastBigForceTime < lastBigForceDuration));
		
		if( show )
		{
			lastTrailEnabled = show;
			trailEffect.gameObject.SetActive(show);
			
			// The trail is turned to the velocity direction and placed 200 units behind the frog
			// along it.
			Quaternion rot = Quaternion.Euler(0,0, SignedAngle(Vector3.right, velocity) * Mathf.Rad2Deg);
			trailEffect.transform.rotation = rot;
			trailEffect.transform.localPosition = rot * Vector3.left * 200;
		}
		else
		if( lastTrailEnabled )
		{
			// Deactivated once, on the first frame it is no longer needed, rather than every
			// frame.
			lastTrailEnabled = show;
			trailEffect.gameObject.SetActive(show);
		}
	}
	
	/// <summary>
	/// EnableJetpackEffects(); 0 nothing, 1 jetpack, 2 nukejetpac,
	/// </summary>
	public void EnableJetpackEffects(int n)
	{
		// Repeating the current state does nothing.
		if( jetpackEffectState == n )
		{
			return;
		}
		
		jetpackEffectState = n;
		
		fx_jetpack.gameObject.SetActive(n == 1);
		fx_jetpack_nuclear.gameObject.SetActive(n == 2);
		
		// Switching effects off also replaces the main ragdoll with a new instance, unless a
		// replacement is already being set up; its setup finishes a frame later.
		if( n == 0 && isInstantiatingRagdoll == false )
		{
			isInstantiatingRagdoll = true;
			
			DestroyRagdoll();
			CreateRagdoll();

			StartCoroutine(delayedRagdollSetup());
		}
	}
	
	/// <summary>
	/// delayedRagdollSetup();
	/// </summary>
	private IEnumerator delayedRagdollSetup()
	{
		// Waits one frame, then gives each ragdoll rigidbody a random z spin from the integer
		// Random.Range, which excludes the upper bound 1000.
		yield return 0;
		
		if( visual_ragdoll == null )
		{
			isInstantiatingRagdoll = false;
			yield break;
		}
		
		Rigidbody[] rbs = visual_ragdoll.gameObject.GetComponentsInChildren<Rigidbody>();
		if( rbs != null )
		{
			foreach(Rigidbody rb in rbs)
			{
				if( rb != null )
				{
					rb.angularVelocity = new Vector3(0, 0, Random.Range(-1000, 1000));
				}
			}
		}
		
		if( isMagnetInUse() == false )
		{
			OnMagnetUse(false);
		}
		
		isInstantiatingRagdoll = false;
	}
	
	/// <summary>
	/// HandleBounce(); When tap on water
	/// </summary>
	private void HandleBounce()
	{
		// At most one graded bounce per 0.1 s.
		if( Time.time - lastBounceHandled < 0.1f )
		{
			return;
		}
		
		// A bounce is graded only when one is waiting and either a tap is waiting or 0.15 s have
		// passed without one.
		if( lastBounceTime > 0 )
		{
			if( lastTapTime > 0 || (lastTapTime == 0 && Time.time - lastBounceTime >= 0.15f) )
			{
				// Slow bounces, with speed squared under 200000 (about 447), stay waiting.
				if( velocity.sqrMagnitude > 1000 * 200.0f )
				{
					lastBounceHandled = Time.time;
					
					Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.splash_times, 1);
					
					fx_waterdrops.Play();
					
					// Perfect when tap and bounce are within 0.04 s plus a frame, or during or
					// just after slow motion: at dt 0.02, a tap 0.05 s before contact is perfect.
					if( Mathf.Abs(lastTapTime - lastBounceTime) < (0.04f + Time.deltaTime) ||
					    (Time.time - lastSlowmoTimeReset) < 1.0f ||
					    slowMoTime > 0 )
					{
						nConsequtivePerfects++;
						
						// Perfect costs the least speed: with a WaterFriction value of 1, x keeps
						// 85% and y 95.5%.
						velocity.x *= 1.0f - Gamelogic.Me.upgrades[Upgrade.Type.WaterFriction].Value * 0.15f;
						velocity.y *= 1.0f - Gamelogic.Me.upgrades[Upgrade.Type.WaterFriction].Value * 0.045f;
						
						// When the streak of perfects reaches the ExtraEnergyAfterPerfects value,
						// this bounce becomes an extra jump of +200 x and +150 y, and the count
						// restarts.
						if( nConsequtivePerfects == Gamelogic.Me.upgrades[Upgrade.Type.ExtraEnergyAfterPerfects].Value )
						{
							nConsequtivePerfects = 0;
							
							velocity.x += 200;
							velocity.y += 150;
							
							theme.CreateWaterSplashNotification(eTapType.EXTRAJUMP);

							SoundManager.Instance.Play(SoundManager.SoundClips.extra_jump);
							
							Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.ace_taps, 1);
						}
						else
						{
							theme.CreateWaterSplashNotification(eTapType.PERFECT);
							Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.perfect_taps, 1);
						}
						
						SoundManager.Instance.Play(SoundManager.SoundClips.splash_big);
						// If the splash voice did not play, the perfect voice is tried after 0.15.
						if( PlaySound(eFrogSoundType.splash) == false )
						{
							TimerManager.Instance.AddTimer(new Timer(0.15f, true, 1, delegate()
							{
								PlaySound(eFrogSoundType.perfect_jump);
							}));
						}
						
						if( visual_ragdoll != null )
						{
							visual_ragdoll.RandomFace(true);
						}
						
						// reset basic tutorial if perfect
						basicTutorialNeeded = 0;
					}
					else
					if( Mathf.Abs(lastTapTime - lastBounceTime) < (0.1f + Time.deltaTime) )
					{
						// Good means within 0.1 s plus a frame. It costs more (value 1: x keeps
						// 80%, y 95%) and breaks the streak.
						nConsequtivePerfects = 0;
						
						velocity.x *= 1.0f - Gamelogic.Me.upgrades[Upgrade.Type.WaterFriction].Value * 0.2f;
						velocity.y *= 1.0f - Gamelogic.Me.upgrades[Upgrade.Type.WaterFriction].Value * 0.05f;
						
						SoundManager.Instance.Play(SoundManager.SoundClips.splash_med);
						
						PlaySound(eFrogSoundType.splash);
						
						theme.CreateWaterSplashNotification(eTapType.GOOD);
						
						if( visual_ragdoll != null )
						{
							visual_ragdoll.RandomFace(true);
						}
						
						basicTutorialNeeded = 0;
					}
					else
					{
						nConsequtivePerfects = 0;
						
						// Bad or missing taps scale speed by upgrade level, not value: level 0
						// keeps 75% of x and 85% of y, and each level adds 1%.
						velocity.x *= 0.75f + Gamelogic.Me.upgrades[Upgrade.Type.WaterFriction].Level * 0.01f;
						velocity.y *= 0.85f + Gamelogic.Me.upgrades[Upgrade.Type.WaterFriction].Level * 0.01f;
						
						SoundManager.Instance.Play(SoundManager.SoundClips.splash_low);
						
						PlaySound(eFrogSoundType.splash);
						
						if( visual_ragdoll != null )
						{
							visual_ragdoll.RandomFace(false);
						}
						
						// BAD is shown only above speed 5. A missed tap adds 50 toward the 100 at
						// which UpdateBasicTutorial starts help, and a mistimed one adds 10.
						if( speed > 5.0f )
						{
							theme.CreateWaterSplashNotification(eTapType.BAD);
							basicTutorialNeeded += (lastTapTime == 0 ? 50 : 10);
						}
					}
					
					// Both are cleared so the same tap and bounce are not graded again.
					lastTapTime = 0;
					lastBounceTime = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// HandleBounceSurf();
	/// </summary>
	private void HandleBounceSurf()
	{
		// One jump per landing: 800 upward, plus a 10 unit lift through the controller so the frog
		// leaves the water.
		if( isSurfJumped )
		{
			return;
		}
		
		velocity.y = 800;
		controller.Move(Vector3.up * 10);
		
		if( visual_ragdoll != null )
		{
			visual_ragdoll.RandomFace(false);
		}
		
		lastBounceTime = 0.0f;
		isSurfJumped = true;
	}
	
	/// <summary>
	/// EndSurf();
	/// </summary>
	private void EndSurf()
	{
		// Leaving surf destroys the loop, lifts the frog by 50 twice, relaunches it in Fly at
		// (900, 1000), and opens a 2 s trail window.
		if( surfSoundLoop != null )
		{
			surfSoundLoop.Stop();
			Destroy(surfSoundLoop.gameObject);
			surfSoundLoop = null;
		}
		
		transform.position += new Vector3(0, 50, 0);
		velocity = new Vector3(0.9f, 1.0f, 0) * 1000.0f;
		controller.Move(Vector3.up * 50.0f);
		Gamelogic.GameMode.ChangeState(GameMode.State.Fly);
		
		Gamelogic.GameMode.hud.RestoreJetpackColor();
		
		lastBigForceTime = Time.time;
		lastBigForceDuration = 2.0f;
		EnableFxTrail(false);
	}
	
	/// <summary>
	/// EndSeagull();
	/// </summary>
	public void EndSeagull()
	{
		// After the ride the ufo loop ends, the magnet loop resumes if it exists, Fly starts with
		// 500 upward, unseen stars and birds are cleared, and the seagull visuals are swapped
		// back.
		if( ufoSoundLoop != null )
		{
			ufoSoundLoop.Stop();
			Destroy(ufoSoundLoop.gameObject);
			ufoSoundLoop = null;
		}
		
		if( magnetSound != null )
		{
			magnetSound.Play();
		}
		
		Gamelogic.GameMode.hud.RestoreJetpackColor();
		
		Gamelogic.GameMode.ChangeState(GameMode.State.Fly);
		
		ObjectPool.Instance.CleanupUnseenStarsAndBirds();
		
		velocity.y = 500;
		
		seagullThrottle = 0.0f;
		
		seagull_ragdoll.gameObject.SetActive(false);
		
		if( visual_ragdoll != null )
		{
			visual_ragdoll.gameObject.SetActive(true);
		}
		
		seagull.gameObject.SetActive(false);
		
		EnableFxTrail(false);
	}
	
	/// <summary>
	/// OnTriggerEnter();
	/// </summary>
	private void OnTriggerEnter(Collider hit)
	{
		HandleObjectCollide(hit.gameObject);
	}

	/// <summary>
	/// OnTriggerStay();
	/// </summary>
	private void OnTriggerStay(Collider hit)
	{
		// Seagull tutorial pause: once per slow motion, inside the tutorial layer, while not
		// rising at 100 or more, and 2 s after the tap that ended the last one.
		if( isSeagulTutorialHitted == false &&
		    hit.gameObject.layer == LayerMask.NameToLayer("SeagullTutorial") &&
		    Gamelogic.GameMode != null &&
		    Gamelogic.GameMode.state == GameMode.State.Seagull &&
		   	velocity.y < 100 &&
		   	Time.timeSinceLevelLoad - lastSeagullTutorialTime > 2.0f )
	    {
	    	isSeagulTutorialHitted = true;
	    	
			StartSlowMotionEffect(0.25f, 30.0f);
			Gamelogic.GameMode.hud.SetHandVisible(true);
	    }
	}
	
	/// <summary>
	/// OnControllerColliderHit();
	/// </summary>
	private void OnControllerColliderHit (ControllerColliderHit hit)
	{
		HandleObjectCollide(hit.gameObject);
	}
	
	/// <summary>
	/// handleObjectCollide(); main gameobject collider
	/// </summary>
	public void HandleObjectCollide(GameObject obj)
	{
		// Entry for both collision callbacks. Ignored after this frame's first collision, for
		// objects without IngameObject, and while sinking.
		if( alreadyCollidedThisFrame )
		{
			return;
		}
		
		IngameObject ingameobj = obj.GetComponent<IngameObject>();
		if( ingameobj == null )
		{
			return;
		}
		
		if( Gamelogic.GameMode.state == GameMode.State.Sink )
		{
			return;
		}
		
		// Any handled contact drops the launch kick push.
		kickVelocity = Vector3.zero;
		
		IngameObject.Type type = ingameobj.type;
		
		ingameobj.PlayParticle();
		
		IngameMovingObject imo = obj.GetComponent<IngameMovingObject>();
		if( imo != null )
		{
			imo.OnHit();
		}
		
		// Stars under an active magnet leave the frame open, so several can be taken together.
		if( isMagnetInUse() == false || type != IngameObject.Type.star )
		{
		    alreadyCollidedThisFrame = true;
		}
		
		bool hitAlreadyExists = false;
		
		// Debug mode may ignore birds, pins speed to its peak, and returns early for many hazards
		// and pickups.
		if( GameMode.debug_no_collision )
		{
			if( GameMode.debug_no_collision_with_bird && type == IngameObject.Type.bird )
			{
				return;
			}
			
			speed = max_speed;
			
			switch(type)
			{
			case IngameObject.Type.waterlily:
			case IngameObject.Type.faronk:
			case IngameObject.Type.barrel:
			case IngameObject.Type.akna:
			case IngameObject.Type.bouy:
			case IngameObject.Type.chicken:
			case IngameObject.Type.magnet:
			case IngameObject.Type.yacht:
			case IngameObject.Type.lava_stone:
			case IngameObject.Type.best_distance_marker:
			case IngameObject.Type.icewall:
			case IngameObject.Type.icecube:
				return;
			}
		}
		
		switch(Gamelogic.GameMode.state)
		{
		case GameMode.State.Fly:
		{
			switch(type)
			{
			case IngameObject.Type.water:
			case IngameObject.Type.lava:
			case IngameObject.Type.waterlily:
			case IngameObject.Type.faronk:
			case IngameObject.Type.bouy:
			case IngameObject.Type.chicken:
			case IngameObject.Type.yacht:
			case IngameObject.Type.icecube:
			{
				// In Fly, touching water-like objects while slow (under 100 overall or in x)
				// starts sinking.
				if( velocity.magnitude < 100 || velocity.x < 100 )
				{
					Gamelogic.GameMode.ChangeState(GameMode.State.Sink);
				}
			} break;
			}
		} break;
		
		case GameMode.State.Surf:
		{
			switch(type)
			{
			case IngameObject.Type.waterlily:
			case IngameObject.Type.beachball:
			case IngameObject.Type.bird:
			case IngameObject.Type.faronk:
			case IngameObject.Type.barrel:
			case IngameObject.Type.akna:
			case IngameObject.Type.bouy:
			case IngameObject.Type.chicken:
			case IngameObject.Type.yacht:
			case IngameObject.Type.icecube:
			{
				// In Surf these objects end the surf, except a bird struck from above within 50 in
				// x.
				bool hitBirdViaYPos = transform.position.y > obj.transform.position.y && Mathf.Abs(transform.position.x - obj.transform.position.x) < 50;
				
				if( type != IngameObject.Type.bird || (type == IngameObject.Type.bird && hitBirdViaYPos == false) )
				{
					hitAlreadyExists = true;
					EndSurf();
				}
			} break;
			}
		} break;
		}
		
		// Ragdoll force grows with speed: water, lava, waterlily, bouncy objects and bubbles push
		// at 20000 per unit, birds and hard obstacles at 10000.
		if( Gamelogic.GameMode.state == GameMode.State.Fly )
		{
			switch(type)
			{
			case IngameObject.Type.water:
			case IngameObject.Type.lava:
			case IngameObject.Type.waterlily:
			{
				if( visual_ragdoll != null )
				{
					visual_ragdoll.AddForce(20000 * speed, visual_ragdoll.transform.position + new Vector3(-10, 5, 0), 1000, 2);
				}
			} break;
			
			case IngameObject.Type.bird:
			case IngameObject.Type.faronk:
			case IngameObject.Type.chicken:
			case IngameObject.Type.yacht:
			case IngameObject.Type.lava_stone:
			case IngameObject.Type.icecube:
			{
				if( visual_ragdoll != null )
				{
					visual_ragdoll.AddForce(10000 * speed, visual_ragdoll.transform.position + new Vector3(-10, 5, 0), 1000, 2);
				}
			} break;
				
			case IngameObject.Type.beachball:
			case IngameObject.Type.barrel:
			case IngameObject.Type.akna:
			case IngameObject.Type.bubble:
			{
				if( visual_ragdoll != null )
				{
					visual_ragdoll.AddForce(20000 * speed, visual_ragdoll.transform.position + new Vector3(-10, 5, 0), 1000, 2);
				}
			} break;
			}
		}
		
		switch(type)
		{
		case IngameObject.Type.water:
		{
			ResetWooHooFeedback();
			
			switch(Gamelogic.GameMode.state)
			{
			case GameMode.State.Fly:
			{
				theme.CreateWaterSplashEffect();
				
				// Water bounces in Fly only with x over 300 and |y| over 200, and at most every
				// 0.2 s; otherwise the frog sinks.
				if( velocity.x > 300 && Mathf.Abs(velocity.y) > 200 )
				{
					if( !GameMode.debug_no_collision && (Time.time - lastWaterCollide) > 0.2f )
					{
						lastWaterCollide = Time.time;
						
						// The bounce turns y upward with 2.5% extra, and a weak result under 800
						// loses 10% of the whole velocity. Example: y -700 becomes 717.5, then
						// below 800 both axes scale by 0.9.
						velocity.y = Mathf.Abs(velocity.y * 1.025f);
						if( velocity.y < 800 )
						{
							velocity *= 0.9f;
						}
						theme.DynamicWater.Splash(transform.position.x - Camera.main.transform.position.x + speed, velocity.y * 0.025f + velocity.x * 0.0025f);
						// The bounce is marked for HandleBounce, which grades it at once if a tap
						// is already waiting.
						lastBounceTime = Time.time;
						HandleBounce();
					}
				}
				else
				{
					Gamelogic.GameMode.ChangeState(GameMode.State.Sink);
					velocity = Vector3.zero;
				}
				
			} break;
			
			case GameMode.State.Surf:
			{
				// In Surf, landing stops the fall and allows another surf jump.
				velocity.y = 0;
				
				isSurfJumped = false;
				
			} break;
			
			case GameMode.State.Sink:
			{
				
			} break;
			}
			
			break;
		}
		
		case IngameObject.Type.lava:
		{
			ResetWooHooFeedback();
			
			switch(Gamelogic.GameMode.state)
			{
			case GameMode.State.Fly:
			{
				// Without LavaResist, lava sinks the frog at once. With it, lava bounces like
				// water but needs over 350 in speed and in x, adds only 1% to y and splashes less.
				if( Gamelogic.Me.upgrades[Upgrade.Type.LavaResist].Value == 0 )
				{
					Gamelogic.GameMode.ChangeState(GameMode.State.Sink);
					velocity = Vector3.zero;
				}
				else
				if( velocity.magnitude > 350 && velocity.x > 350 )
				{
					if( !GameMode.debug_no_collision && (Time.time - lastWaterCollide) > 0.2f )
					{
						lastWaterCollide = Time.time;
						
						lastBounceTime = Time.time;
	
						velocity.y = Mathf.Abs(velocity.y * 1.010f);
						if( velocity.y < 800 )
						{
							velocity *= 0.9f;
						}
						theme.DynamicWater.Splash(transform.position.x - Camera.main.transform.position.x + speed, velocity.y * 0.0075f + velocity.x * 0.0010f);
						lastBounceTime = Time.time;
						HandleBounce();
					}
				}
				else
				{
					Gamelogic.GameMode.ChangeState(GameMode.State.Sink);
					velocity = Vector3.zero;
				}
				
			} break;
			
			case GameMode.State.Surf:
			{
				velocity.y = 0;
				
				isSurfJumped = false;
				
			} break;
			
			case GameMode.State.Sink:
			{
				
			} break;
			}
			
			break;
		}
			
		case IngameObject.Type.star:
		{
			if( Time.time - lastStarSoundPlayTime < 0.2f )
			{
				lastStarSoundPlayPitch++;
			}
			else
			{
				lastStarSoundPlayPitch = 0;
			}
			
			lastStarSoundPlayTime = Time.time;
			
			// Pitch rises 1.5% for each chained star.
			SoundManager.Instance.Play(SoundManager.SoundClips.yellow_star, 1, 1.0f + lastStarSoundPlayPitch * 0.015f);
			
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.pickup_stars, 1);
			
			// A star in the magnet was counted when the magnet caught it.
			if( !imo.isInMagnet ) Gamelogic.GameMode.OnStarCollected();
			imo.Die();
			break;
		}
		
		case IngameObject.Type.star_gold:
		{
			SoundManager.Instance.Play(SoundManager.SoundClips.red_star);
			
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.pickup_redstars, 1);
			
			if( !imo.isInMagnet ) Gamelogic.GameMode.OnStarCollected();
			imo.Die();
			
			// Refuels by the StarBoost value up to capacity, and in Fly sets the star push to
			// level * 150, e.g. 450 at level 3.
			jetpackFuel = Mathf.Min(jetpackFuel + Gamelogic.Me.upgrades[Upgrade.Type.StarBoost].Value, jetpackCapacity);
			
			if( Gamelogic.GameMode.state == GameMode.State.Fly )
			{
				starVelocity = Vector3.right * Gamelogic.Me.upgrades[Upgrade.Type.StarBoost].Level * 150;
			}
			
			break;
		}

		case IngameObject.Type.bubble:
		{
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.jump_on_bubble, 1);
			
			lastBigForceTime = Time.time;
			lastBigForceDuration = 1.0f;
			
			SoundManager.Instance.Play(SoundManager.SoundClips.bubbles);
			
			// When not jetpacking, y becomes 500 in Seagull. Otherwise y is at least 600, keeping
			// upward speed plus 50 or reflecting a fall, and x is made positive: y -900 gives 900,
			// y 300 gives 600.
			if( IsJetpacking() == false )
			{
				float newy;
				
				if( Gamelogic.GameMode.state == GameMode.State.Seagull )
				{
					newy = 500;
				}
				else
				{
					newy = velocity.y > 0 ? Mathf.Max(velocity.y + 50, 600) : Mathf.Max(-velocity.y, 600);
					velocity.x = Mathf.Abs(velocity.x);
				}

				velocity.y = Mathf.Abs(newy);
				
				Gamelogic.GameMode.icewallCollided = false;
				
				if( visual_ragdoll != null )
				{
					visual_ragdoll.RandomFace(true);
				}
				
				AddWooHooFeedback(0.5f);
			}
			
			// The bubble shows its burst state, stops interacting, and is removed by the 0.25
			// timer.
			obj.GetComponent<PackedSprite>().SetState(1);
			imo.Inactivate();
			TimerManager.Instance.AddTimer(new Timer(0.25f, true, 1, delegate()
			{
				obj.GetComponent<IngameMovingObject>().Die();
			}));
			
			break;
		}
		
		case IngameObject.Type.beachball:
		{
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.jump_on_beachball, 1);
			
			lastBigForceTime = Time.time;
			lastBigForceDuration = 0.5f;
			
			SoundManager.Instance.Play(SoundManager.SoundClips.balljump);
			
			theme.DynamicWater.Splash(transform.position.x - Camera.main.transform.position.x + speed, (Mathf.Abs(velocity.y) * 0.025f + velocity.x * 0.0025f) * 2);
			
			// Beach ball: x becomes at least 900 or |x| + 150, and y at least 700 or |y| + 100, so
			// (1000, -300) gives (1150, 700).
			velocity.x = Mathf.Max(Mathf.Abs(velocity.x) + 150, 900);
			velocity.y = Mathf.Max(Mathf.Abs(velocity.y) + 100, 700);
			
			Gamelogic.GameMode.icewallCollided = false;
			
			if( visual_ragdoll != null )
			{
				visual_ragdoll.RandomFace(true);
			}
			
			imo.Inactivate();
			
			AddWooHooFeedback(1.4f);
			
			int achievementTarget = 100;
			Gamelogic.Me.saveData.GameCenter_JumpOnBall++;
			// Progress is the bounce count over 100, capped at 100: 25 bounces report 25.
			PluginManager.Instance.ReportAchievement(eAchievement.FS_JUMP_ON_BEACHBALL, Mathf.Min(100, (float)Gamelogic.Me.saveData.GameCenter_JumpOnBall / achievementTarget * 100));
			
			break;
		}
		
		case IngameObject.Type.barrel:
		case IngameObject.Type.akna:
		{
			// A barrel also refuels. Both give the largest fixed push: x at least 1100 or |x| +
			// 250, y at least 800 or |y| + 200.
			if( type == IngameObject.Type.barrel )
			{
				jetpackFuel = Mathf.Min(jetpackFuel + Gamelogic.Me.upgrades[Upgrade.Type.StarBoost].Value, jetpackCapacity);
			}
			
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.jump_on_mine, 1);
			
			lastBigForceTime = Time.time;
			lastBigForceDuration = 2.0f;
			
			SoundManager.Instance.Play(SoundManager.SoundClips.Bomb);
			
			TimerManager.Instance.AddTimer(new Timer(0.15f, true, 1, delegate()
			{
				SoundManager.Instance.Play(SoundManager.SoundClips.jump_whoosh);
			}));
			
			TimerManager.Instance.AddTimer(new Timer(0.45f, true, 1, delegate()
			{
				PlaySound(eFrogSoundType.big_fly);
			}));
			
			theme.DynamicWater.Splash(transform.position.x - Camera.main.transform.position.x + speed, 30);
			
			velocity.x = Mathf.Max(Mathf.Abs(velocity.x) + 250, 1100);
			velocity.y = Mathf.Max(Mathf.Abs(velocity.y) + 200, 800);
			
			Gamelogic.GameMode.icewallCollided = false;
			
			if( visual_ragdoll != null )
			{
				visual_ragdoll.RandomFace(true);
			}
			
			AddWooHooFeedback(2.0f);
			
			imo.Die();
			
			break;
		}
		
		case IngameObject.Type.faronk:
		case IngameObject.Type.bouy:
		case IngameObject.Type.chicken:
		case IngameObject.Type.yacht:
		case IngameObject.Type.icecube:
		{
			if( Gamelogic.GameMode.state == GameMode.State.Fly )
			{
				// In Fly, y is turned upward, then each axis loses 8% or a fixed amount, whichever
				// loss is smaller: x 3000 loses 200, x 1000 loses 80.
				velocity.y = Mathf.Abs(velocity.y);
				
				velocity.x = Mathf.Max(velocity.x * 0.92f, velocity.x - 200);
				velocity.y = Mathf.Max(velocity.y * 0.92f, velocity.y - 150);
				
				theme.CreateWaterSplashNotification(eTapType.BAD);
				theme.DynamicWater.Splash(transform.position.x - Camera.main.transform.position.x + speed, (Mathf.Abs(velocity.y) * 0.015f + velocity.x * 0.0015f) * 2);

				nConsequtivePerfects = 0;
				
				if( visual_ragdoll != null )
				{
					visual_ragdoll.RandomFace(false);
				}
				
				if( visual_ragdoll != null )
				{
					visual_ragdoll.ShowStars(1.5f);
				}
				
				ResetWooHooFeedback();
				
				switch(type)
				{
				case IngameObject.Type.bouy: SoundManager.Instance.Play(SoundManager.SoundClips.bouy_jump); break;
				case IngameObject.Type.faronk: SoundManager.Instance.Play(SoundManager.SoundClips.faronk_jump); break;
				case IngameObject.Type.yacht: SoundManager.Instance.Play(SoundManager.SoundClips.yacht_jump); break;
				case IngameObject.Type.icecube: SoundManager.Instance.Play(SoundManager.SoundClips.icecube_jump); break;
				case IngameObject.Type.chicken: SoundManager.Instance.Play(SoundManager.SoundClips.meteorhit); break;
				}
			}
			
			break;
		}
		
		case IngameObject.Type.bird:
		{
			// Impact sound only when no shield is left.
			if( Gamelogic.GameMode.birdShieldCount == 0 )
			{
				SoundManager.Instance.Play(SoundManager.SoundClips.duck_impact);
			}
			
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.kill_birds, 1);
			
			Transform birdVisual = obj.transform.FindChild("visual");
			
			// With a visual child, the bird plays its hit animation, slides back at -200 and dies
			// after 0.7; without one it dies at once.
			if( birdVisual != null )
			{
				birdVisual.GetComponent<Animation>().Play();
				birdVisual.GetComponent<PackedSprite>().SetState(1);
				imo.SetStaticSpeed(-200);
				imo.Inactivate();
				TimerManager.Instance.AddTimer(new Timer(0.7f, true, 1, delegate()
				{
					if( birdVisual != null )
					{
						birdVisual.GetComponent<Animation>().Stop();
						birdVisual.localPosition = Vector3.zero;
						birdVisual.localRotation = Quaternion.Euler(0, 0, 0);
					}
					
					if( obj != null )
					{
						imo.Die();
					}
				}));
			}
			else
			{
				imo.Die();
			}
				
			// Slowdown or shield applies only when not jetpacking, not in Bash or Seagull, and not
			// when this hit already ended a surf.
			if( IsJetpacking() == false && Gamelogic.GameMode.state != GameMode.State.Bash && Gamelogic.GameMode.state != GameMode.State.Seagull && hitAlreadyExists == false )
			{
				// no shield: slow down
				if( Gamelogic.GameMode.birdShieldCount == 0 )
				{
					// Without a shield, x loses 15% or 300, whichever is less, and y moves toward
					// zero by 10% or 200: (1500, 400) becomes (1275, 360).
					velocity.x = Mathf.Max(velocity.x * 0.85f, velocity.x - 300);
					velocity.y -= Mathf.Sign(velocity.y) * Mathf.Min(Mathf.Abs(velocity.y) * 0.1f, 200);
					
					if( visual_ragdoll != null )
					{
						visual_ragdoll.ShowStars(1.5f);
					}
				}
				else
				{
					SoundManager.Instance.Play(SoundManager.SoundClips.use_shield);
					Gamelogic.GameMode.OnShieldUse();
					StartCoroutine(UseShieldEffect());
				}
			}
			
			hitAlreadyExists = false;
			
			// A bird ends the seagull ride.
			if( Gamelogic.GameMode.state == GameMode.State.Seagull )
			{
				EndSeagull();
			}
			
			if( Gamelogic.GameMode.state == GameMode.State.Surf )
			{
				EnableFxTrail(false);
			}
			
			int achievementTarget = 100;
			Gamelogic.Me.saveData.GameCenter_KillBirds++;
			PluginManager.Instance.ReportAchievement(eAchievement.kill_birds, Mathf.Min(100, (float)Gamelogic.Me.saveData.GameCenter_KillBirds / achievementTarget * 100));
			
			break;
		}
		
		case IngameObject.Type.lava_stone:
		{
			// The stone shows its hit state and dies after 0.5; unless jetpacking, the frog loses
			// 10% of x and 20% of y.
			obj.GetComponent<PackedSprite>().SetState(1);
			imo.Inactivate();
			
			SoundManager.Instance.Play(SoundManager.SoundClips.meteorhit);
			
			TimerManager.Instance.AddTimer(new Timer(0.1f, true, 1, delegate()
			{
				PlaySound(eFrogSoundType.splash);
			}));
				
			TimerManager.Instance.AddTimer(new Timer(0.5f, true, 1, delegate()
			{
				obj.GetComponent<IngameMovingObject>().Die();
			}));
			
			if( IsJetpacking() == false )
			{
				velocity.x *= 0.9f;
				velocity.y *= 0.8f;
			}
			
			break;
		}
		
		case IngameObject.Type.mystery_box:
		{
			SoundManager.Instance.Play(SoundManager.SoundClips.mystery_box);
			
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.pickup_mysterybox, 1);
			
			Gamelogic.GameMode.OnMysteryBoxCollected();
			imo.Die();
			
			if( visual_ragdoll != null )
			{
				visual_ragdoll.RandomFace(true);
			}
			
			// Only this box type clears the seagull mystery flag.
			Gamelogic.GameMode.isSeagullMysteryExists = false;
			
			break;
		}
			
		case IngameObject.Type.mysterx_box_blue:
		{
			SoundManager.Instance.Play(SoundManager.SoundClips.mystery_box);
			
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.pickup_mysterybox, 1);
			
			Gamelogic.GameMode.OnMysteryBoxCollected();
			imo.Die();
			
			if( visual_ragdoll != null )
			{
				visual_ragdoll.RandomFace(true);
			}
			
			break;
		}
			
		case IngameObject.Type.surf:
		{
			SoundManager.Instance.Play(SoundManager.SoundClips.picks);
			
			Gamelogic.GameMode.OnSurfCollected();
			imo.Die();

			if( visual_ragdoll != null )
			{
				visual_ragdoll.RandomFace(true);
			}
			
			break;
		}
		
		case IngameObject.Type.magnet:
		{
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.pickup_magnet, 1);
 
			OnMagnetUse(true);
			
			imo.Die();
			
			if( visual_ragdoll != null )
			{
				visual_ragdoll.RandomFace(true);
			}
			
			break;
		}
		
		case IngameObject.Type.collection_box:
		{
			Gamelogic.Me.missions.OnMissionEvent(MissionSystem.eType.pickup_treasures, 1);
			
			// A copy stripped of its game components and collider is handed to the HUD, while the
			// original dies.
			GameObject s = Instantiate(obj) as GameObject;
			s.transform.position = obj.transform.position;
			s.transform.rotation = obj.transform.rotation;
			s.SetActive(true);
			imo.Die();

			Destroy(s.GetComponent<IngameMovingObject>());
			Destroy(s.GetComponent<IngameObject>());
			Destroy(s.collider);
			
			if( visual_ragdoll != null )
			{
				visual_ragdoll.RandomFace(true);
			}
			
			IngameTheme.isCollection = false;
			IngameTheme.collectionPos = float.MaxValue;
			
			// One collection item is picked uniformly at random and its count raised.
			int r = Random.Range(0, Gamelogic.Instance.collectionItems.Count);
			
			Gamelogic.Instance.collectionItems[r].count++;
			Gamelogic.GameMode.hud.FoundCollectible(Gamelogic.Instance.collectionItems[r], s);
			
			PluginManager.Instance.ReportAchievement(eAchievement.FS_COLLECTIONS, Gamelogic.Instance.GetCollectionPercent());
			
			SoundManager.Instance.Play(SoundManager.SoundClips.collection_box);
			
			break;
		}
			
		case IngameObject.Type.vehicle:
		{
			VehicleCollided(obj);
			
			break;
		}
		
		case IngameObject.Type.slowmo_trigger:
		{
			// Unlike StartSlowMotionEffect, this plays no sound and uses a 0.008 fixed step; it
			// lasts 1.2 s of real time.
			Time.timeScale = 0.15f;
			Time.fixedDeltaTime = 0.008f;
			
			slowMoTime = Time.realtimeSinceStartup + 1.2f;
			
			isMutedBeforeSlowmo = GameObject.Find("BGMusic").audio.mute;
			if( isMutedBeforeSlowmo == false )
			{
				GameObject.Find("BGMusic").audio.mute = true;
			}
			
			break;
		}
		
		case IngameObject.Type.icewall:
		{
			// Outside Fly, or faster than 15, the wall breaks and costs 20% of x. Otherwise the
			// frog rebounds at half its x reversed with 150 upward, and the jetpack is switched
			// off.
			if( Gamelogic.GameMode.state != GameMode.State.Fly || speed > 15 )
			{
				ObjectPool.Instance.BreakIceWall(position);
				velocity.x *= 0.8f;
			}
			else
			{
				Gamelogic.GameMode.icewallCollided = true;
				
				ObjectPool.Instance.NoBreakIceWall(position + Vector3.right * 20);
				
				if( visual_ragdoll != null )
				{
					visual_ragdoll.ShowStars(1.5f);
				}
				
				velocity.x *= -0.5f;
				velocity.y = 150;
				
				if( IsJetpacking() )
				{
					EnableJetpackEffects(0);
					Gamelogic.GameMode.hud.jetpackOn = false;
				}
			}
			
			break;
		}
		}
	}
	
	/// <summary>
	/// VehicleCollided(); helper. handle if vehicle collided
	/// </summary>
	private void VehicleCollided(GameObject obj)
	{
		// Removes the vehicle, mutes music for the start sequence, and picks joyride or surf with
		// equal odds, since Random.Range(0, 2) returns 0 or 1.
		obj.GetComponent<IngameMovingObject>().Die();
		
		int r = Random.Range(0,2);
		
		Debug.Log(r);
		
		
		SoundManager.Instance.Play(SoundManager.SoundClips.vehicle_start);
		
		isMutedBeforeVehicleStart = GameObject.Find("BGMusic").audio.mute;
		if( isMutedBeforeVehicleStart == false )
		{
			GameObject.Find("BGMusic").audio.mute = true;
		}
		
		switch(r)
		{
		case 0:
		{
			StartCoroutine(WaitForVehicleAnim(VehicleStartGUI.eType.joyRide));
			
			break;
		}
		
		case 1:
		{
			StartCoroutine(WaitForVehicleAnim(VehicleStartGUI.eType.surf));
			
			break;
		}
		}
	}
	
	/// <summary>
	/// WaitForVehicleAnim(); Wait for vehicle type animation to end
	/// </summary>
	private IEnumerator WaitForVehicleAnim(VehicleStartGUI.eType type)
	{
		// The state changes before the popup, which runs at time scale 0.1; afterwards the
		// matching loop starts if none is playing, and time and music are restored.
		switch(type)
		{
		case VehicleStartGUI.eType.joyRide:
			UseSeagull();
			break;
		case VehicleStartGUI.eType.surf:
			Gamelogic.GameMode.ChangeState(GameMode.State.Surf);
			break;
		}
		
		// The fixed step is saved and restored, but the time scale goes back to 1 rather than its
		// earlier value.
		float savedFixedDeltaTime = Time.fixedDeltaTime;
		
		Time.timeScale = 0.1f;
		Time.fixedDeltaTime = 0.1f;
		
		yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowVehicleStartGUI(type, 0.2f));
		
		switch(type)
		{
		case VehicleStartGUI.eType.joyRide:
			if( ufoSoundLoop == null )
			{
				ufoSoundLoop = SoundManager.Instance.Play(SoundManager.SoundClips.ufo_loop, 0);
			}
			break;
		case VehicleStartGUI.eType.surf:
			if( surfSoundLoop == null )
			{
				surfSoundLoop = SoundManager.Instance.Play(SoundManager.SoundClips.surf_loop, 0);
			}
			break;
		}
			
		isSeagulTutorialHitted = false;
		
		Time.fixedDeltaTime = savedFixedDeltaTime;
		Time.timeScale = 1;
		
		if( isMutedBeforeVehicleStart == false )
		{
			GameObject.Find("BGMusic").audio.mute = false;
		}
	}
	
	/// <summary>
	/// UseSeagull(); Send by frog
	/// </summary>
	public void UseSeagull()
	{
		// The magnet loop is only stopped, not destroyed, so EndSeagull can play it again.
		if( magnetSound != null )
		{
			magnetSound.Stop();
		}
		
		// Before the ragdoll is hidden, as stopping the jetpack effects rebuilds it.
		EnableJetpackEffects(0);
		seagull.gameObject.SetActive(true);
		
		if( visual_ragdoll != null )
		{
			visual_ragdoll.gameObject.SetActive(false);
		}
		
		if( visual_ragdoll != null )
		{
			visual_skeletal.gameObject.SetActive(false);
		}

		seagull_ragdoll.gameObject.SetActive(true);
		
		// The ride starts at (1200, 200); vehicles and birds are cleared and the jetpack greyed
		// before the state changes.
		velocity.x = 1200;
		velocity.y = 200;
		
		ObjectPool.Instance.CleanupAllVehicles();
		ObjectPool.Instance.CleanupAllBirds();
		EnableFxTrail(true);
		Gamelogic.GameMode.hud.GreyOutJetpack();
		Gamelogic.GameMode.ChangeState(GameMode.State.Seagull);
	}
	
	/// <summary>
	/// CreateRagdoll();
	/// </summary>
	private void CreateRagdoll()
	{
		// Builds any missing ragdoll as a child at the frog's origin and keeps existing ones; the
		// seagull ragdoll starts hidden.
		if( visual_ragdoll == null )
		{
			Transform tr = Instantiate(ragdollPrefab) as Transform;
			tr.parent = transform;
			tr.localPosition = Vector3.zero;
			tr.rotation = Quaternion.identity;
			visual_ragdoll = tr.GetComponent<FroggyRagdoll>();
		}
		
		if( seagull_ragdoll == null )
		{
			Transform tr = Instantiate(seagull_ragdollPrefab) as Transform;
			tr.parent = transform;
			tr.localPosition = Vector3.zero;
			tr.rotation = Quaternion.identity;
			seagull_ragdoll = tr.GetComponent<FroggyRagdoll>();
			seagull_ragdoll.gameObject.SetActive(false);
		}
		
		// Keeps the magnet object hidden unless the magnet is running.
		if( isMagnetInUse() == false )
		{
			OnMagnetUse(false);
		}
	}
	
	/// <summary>
	/// DestroyRagdoll();
	/// </summary>
	private void DestroyRagdoll()
	{
		// Removes only the main ragdoll; the seagull ragdoll stays.
		if( visual_ragdoll != null )
		{
			Destroy(visual_ragdoll.gameObject);
		}
		visual_ragdoll = null;
	}
	
	/// <summary>
	/// ChangeVisualAnimation(); Send by Gamelogic
	/// null = ragdolls
	/// </summary>
	public void ChangeVisualAnimation(string anim, SimulatedAnimation.dOnFinished onFinished)
	{
		// Not forced, so repeating the current animation name is skipped.
		ChangeVisualAnimation(anim, onFinished, false);
	}
	
	/// <summary>
	/// ChangeVisualAnimation(); Send by Gamelogic
	/// null = ragdolls
	/// </summary>
	public void ChangeVisualAnimation(string anim, SimulatedAnimation.dOnFinished onFinished, bool force)
	{
		// A repeated name is skipped unless forced, while null always goes through, showing the
		// ragdoll and hiding the skeleton.
		if( force == false && anim != null && lastAnim == anim )
		{
			return;
		}
		lastAnim = anim;
		
		// A ragdoll is built on demand so there is one to show.
		if( visual_ragdoll == null )
		{
			CreateRagdoll();
		}
		
		if( visual_ragdoll != null )
		{
			visual_ragdoll.gameObject.SetActive(anim == null);
		}
		visual_skeletal.gameObject.SetActive(anim != null);
		
		if( anim != null )
		{
			visual_skeletal.ChangeDataState(anim, onFinished);
		}
	}
	
	/// <summary>
	/// UseShieldEffect();
	/// </summary>
	private IEnumerator UseShieldEffect()
	{
		// Shows the shield for 0.8 s of scaled time.
		shield.gameObject.SetActive(true);
		shield.PlayAnim(0);
		yield return new WaitForSeconds(0.8f);
		shield.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// playSound(); 
	/// </summary>
	public bool PlaySound(eFrogSoundType type)
	{
		bool played = false;
		
		// Only one voice is tracked, and the previous one is stopped before a new one starts.
		if( actualFrogSound != null )
		{
			actualFrogSound.Stop();
			actualFrogSound = null;
		}
		
		// One roll per call. Big_fly, splash and perfect_jump play only when it falls under
		// Config.vFrogSoundPercent, other types always play, and the return value says whether a
		// clip started.
		bool chancePassed = Random.Range(0.0f, 1.0f) < Config.vFrogSoundPercent;
		
		switch(type)
		{
		case eFrogSoundType.big_fly:
		{
			if( chancePassed )
			{
				SoundManager.SoundClips r = big_fly_sound_clips[Random.Range(0, big_fly_sound_clips.Count)];
				actualFrogSound = SoundManager.Instance.Play(r);
				played = true;
			}
		} break;
			
		case eFrogSoundType.before_throw:
		{
			SoundManager.SoundClips r = before_throw_sound_clips[Random.Range(0, before_throw_sound_clips.Count)];
			actualFrogSound = SoundManager.Instance.Play(r);
			played = true;
		} break;
		
		case eFrogSoundType.after_throw:
		{
			SoundManager.SoundClips r = after_throw_sound_clips[Random.Range(0, after_throw_sound_clips.Count)];
			actualFrogSound = SoundManager.Instance.Play(r);
			played = true;
		} break;
		
		case eFrogSoundType.splash:
		{
			if( chancePassed )
			{
				SoundManager.SoundClips r = splash_sound_clips[Random.Range(0, splash_sound_clips.Count)];
				actualFrogSound = SoundManager.Instance.Play(r);
				played = true;
			}
		} break;
		
		case eFrogSoundType.perfect_jump:
		{
			if( chancePassed )
			{
				SoundManager.SoundClips r = perfect_jump_sound_clips[Random.Range(0, perfect_jump_sound_clips.Count)];
				actualFrogSound = SoundManager.Instance.Play(r);
				played = true;
			}
		} break;
		
		case eFrogSoundType.fall_into_water:
		{
			SoundManager.SoundClips r = fall_into_water_sound_clips[Random.Range(0, fall_into_water_sound_clips.Count)];
			actualFrogSound = SoundManager.Instance.Play(r);
			played = true;
		} break;
		}

		return played;
	}
	
	/// <summary>
	/// Mute();
	/// </summary>
	public void Mute(bool mute)
	{
		// Mutes or unmutes the four loops without stopping them.
		if( magnetSound != null )
		{
			magnetSound.mute = mute;
		}
		
		if( jetpackSoundLoop != null )
		{
			jetpackSoundLoop.mute = mute;
		}
		
		if( surfSoundLoop != null )
		{
			surfSoundLoop.mute = mute;
		}
		
		if( ufoSoundLoop != null )
		{
			ufoSoundLoop.mute = mute;
		}
	}
	
	public void SetJetPackSound(bool enabled)
	{
		bool hasNuclear = (Gamelogic.Me.upgrades[Upgrade.Type.JetpackNuclear].Value > 0);
		
		// Old jetpack sounds are cleared first. The start clip plays, and after 1.566 (nuclear) or
		// 1.301 the loop starts if still jetpacking and not sinking.
		DestroyJetpackSound();
		
		if( enabled )
		{
			jetpackSoundStart = SoundManager.Instance.Play(hasNuclear ? SoundManager.SoundClips.nuclearjetpack_start : SoundManager.SoundClips.jetpack_start);
			TimerManager.Instance.AddTimer(new Timer(hasNuclear ? 1.566f : 1.301f, true, 1, delegate()
			{
				if( IsJetpacking() && Gamelogic.GameMode.state != GameMode.State.Sink )
				{
					if( jetpackSoundLoop != null )
					{
						jetpackSoundLoop.Stop();
						Destroy(jetpackSoundLoop.gameObject);
					}
					
					jetpackSoundLoop = SoundManager.Instance.Play(hasNuclear ? SoundManager.SoundClips.nuclearjetpack_loop : SoundManager.SoundClips.jetpack_loop, 0);
				}
			}));
		}
	}
	
	private void DestroyJetpackSound()
	{
		// A shutdown clip plays for each of the start and loop clips that was running.
		if( jetpackSoundStart != null )
		{
			bool hasNuclear = (Gamelogic.Me.upgrades[Upgrade.Type.JetpackNuclear].Value > 0);
			jetpackSoundStart.Stop();
			Destroy(jetpackSoundStart.gameObject);
			jetpackSoundStart = null;
			
			SoundManager.Instance.Play(hasNuclear ? SoundManager.SoundClips.nuclearjetpack_shutdown : SoundManager.SoundClips.jetpack_shutdown);
		}
		
		if( jetpackSoundLoop != null )
		{
			bool hasNuclear = (Gamelogic.Me.upgrades[Upgrade.Type.JetpackNuclear].Value > 0);
			jetpackSoundLoop.Stop();
			Destroy(jetpackSoundLoop.gameObject);
			jetpackSoundLoop = null;
			
			SoundManager.Instance.Play(hasNuclear ? SoundManager.SoundClips.nuclearjetpack_shutdown : SoundManager.SoundClips.jetpack_shutdown);
		}
	}
	
	/// <summary>
	/// StopAllSounds();
	/// </summary>
	public void StopAllSounds()
	{
		// Stops and destroys the jetpack, surf, ufo and magnet loops; the frog voice is left
		// alone.
		DestroyJetpackSound();
		
		if( surfSoundLoop != null )
		{
			surfSoundLoop.Stop();
			Destroy(surfSoundLoop.gameObject);
			surfSoundLoop = null;
		}
		
		if( ufoSoundLoop != null )
		{
			ufoSoundLoop.Stop();
			Destroy(ufoSoundLoop.gameObject);
			ufoSoundLoop = null;
		}
		
		if( magnetSound != null )
		{
			magnetSound.Stop();
			Destroy(magnetSound.gameObject);
			magnetSound = null;
		}
	}
	
	/// <summary>
	/// SignedAngle();
	/// </summary>
	public static float SignedAngle(Vector2 from, Vector2 to)
	{
		// Radians between -pi and pi, positive when turning counterclockwise from from to to, via
		// atan2(cross, dot): (1, 0) to (0, 1) gives pi / 2. Vector3 arguments lose their z.
		float cross = from.x * to.y - from.y * to.x;
		return Mathf.Atan2(cross, Vector2.Dot(from, to));
	}
}
