/*
 * Drives the scrolling game world around the frog: it places the camera and zoom, scrolls the
 * background layers and spawns pooled objects as the frog moves right. Restart resets the spawn
 * markers and, for the first theme, the camera, start objects and the per-run collection roll.
 * After that, each UpdateTheme call moves the camera, runs GenerateObjects and updates the mission
 * height lines. LateUpdate then moves the layers and texture offsets from the resulting camera
 * position. Spawning depends on distance-since-last-spawn markers kept in fields, and each spawn
 * takes a random hidden object from a list through GetRandomNotVisibleObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class IngameTheme : GUIBar
{

	public enum eIngameThemeType : int
	{
		sea 	 = 1,
		vulkhan	 = 2,
		iceland	 = 3
	}
	
	
	/// <summary>
	/// Layer speed factors passed as the first speed argument of the IngameMovingObject Create
	/// calls; LAYER_SPEED_SPLASH also serves as the 0.2 jitter factor for on-water spacing, and
	/// LAYER_SPEED_LAVASTONE also scales the water surface height in MoveLayers.
	/// </summary>
	const float LAYER_SPEED_MOUNTAIN = 0.01f;
	const float LAYER_SPEED_UNDERWATER_MOUNTAIN = 0.05f;
	const float LAYER_SPEED_FARWATEROBJECT = 0.02f;
	const float LAYER_SPEED_CLOUD = 0.015f;
	const float LAYER_SPEED_STAR = 0.5f;
	const float LAYER_SPEED_SPLASH = 0.2f;
	const float LAYER_SPEED_ONWATERINGAMEOBJECT = 0.5f;
	const float LAYER_SPEED_FLYINGINGAMEOBJECT = 0.7f;
	const float LAYER_SPEED_SEAGULLBIRD = 1.0f;
	const float LAYER_SPEED_MYSTERYBOX = 0.7f;
	const float LAYER_SPEED_WINGSUIT = 0.7f;
	const float LAYER_SPEED_SURF = 0.7f;
	const float LAYER_SPEED_LAVASTONE = 0.3f;
	const float LAYER_SPEED_VEHICLE = 0.7f;
	const float LAYER_STATICSPEED_CLOUD = 2.0f;
	const float LAYER_STATICSPEED_SPLASH = 100.0f;
	const float LAYER_STATICSPEED_ONWATERINGAMEOBJECT = 0.0f;


	/// <summary>
	/// The MIN/MAX pairs are bounds for Random.Range, so each mystery box, magnet powerup or
	/// vehicle gets its own static speed, for example a value between -500 and -100 for mystery
	/// boxes.
	/// </summary>
	const float STATIC_SPEED_FLYINGINGAMEOBJECT = 30.0f;
	const float STATIC_SPEED_SEAGULLBIRD = 0f;
	const float STATIC_SPEED_MYSTERYBOX_MIN = -500;
	const float STATIC_SPEED_MYSTERYBOX_MAX = -100;
	const float STATIC_SPEED_MAGNET_MIN	= -300;
	const float STATIC_SPEED_MAGNET_MAX = -50;

	const float STATIC_SPEED_VEHICLE_MIN = -400;
	const float STATIC_SPEED_VEHICLE_MAX = -200;

	/// <summary>
	/// Compared with Random.Range(0, 100), which returns 0 to 99, so a value of 100 makes the
	/// collection roll in Restart pass every time.
	/// </summary>
	const float COLLECTION_CHANCE = 100f;
	
	public eIngameThemeType Type;

	/// <summary>
	/// Added to the camera x when MoveLayers positions the background, foreground and in-air
	/// layers; Restart sets it back to 0.
	/// </summary>
	[NonSerialized]
	public float themeOffset;
	
	public Transform Sky;
	public Transform Clouds;
	public Transform FarWaterObjects;
	public Transform WaterSurface;
	public Water DynamicWater;
	public Transform UnderWater1;
	public Transform UnderWater2;
	public Transform Mountains;
	public Transform WaterSplashEffect;
	public WaterSplash WaterSplashNotification;
	public Transform OnWaterIngameObjects;
	public ParticleSystem FxWaterSplash;
	public ParticleSystem FxWaterSurf;
	public Transform BackGroundMountains;
	public Transform Layer_Background;
	public Transform Layer_Foreground;

	/// <summary>
	/// Pools of scene objects for each spawn kind; an entry can be reused only while its isVisible
	/// is false.
	/// </summary>
	public List< IngameMovingObject > FarWaterObjectList = new List< IngameMovingObject >();
	public List< IngameMovingObject > CloudList = new List< IngameMovingObject >();
	public List< IngameMovingObject > MountainList = new List< IngameMovingObject >();
	public List< IngameMovingObject > OnWaterHelperIngameObjectList_mines = new List< IngameMovingObject >();
	public List< IngameMovingObject > OnWaterHelperIngameObjectList_bubbles = new List< IngameMovingObject >();
	public List< IngameMovingObject > OnWaterHelperIngameObjectList_others = new List< IngameMovingObject >();
	public List< IngameMovingObject > OnWaterCollectionIngameObjectList = new List< IngameMovingObject >();
	public List< IngameMovingObject > OnWaterEnemyIngameObjectList = new List< IngameMovingObject >();

	public List< IngameMovingObject > UnderWaterMountainList = new List< IngameMovingObject >();

	/// <summary>
	/// Computed in positionThis as the water x and z with y = -screenHeight/2 + 200.
	/// </summary>
	public Vector3 DynamicWaterLayerOffset;

	/// <summary>
	/// Minimum frog x travel between star spawns, taken from the MoreStars upgrade in Restart.
	/// </summary>
	float starsDistance;
	/// <summary>
	/// Two-letter language suffix of the loaded splash notification prefab; it starts empty, so the
	/// first InitWatersplashNoti call always counts as a language change.
	/// </summary>
	string lan = string.Empty;

	
	Camera cameraNoZoom;
	/// <summary>
	/// Spawn markers: an object kind spawns again once the frog's x has moved the required spacing
	/// beyond its marker.
	/// </summary>
	Vector3 lastCloudPos 		= Vector3.zero;
	Vector3 lastStarPos 		= Vector3.zero;
	/// <summary>
	/// Random starting markers hold back the first spawn, e.g. a marker of 20000 with the 13000
	/// spacing used below dist 1000 gives the first mystery box only after x &gt; 33000.
	/// </summary>
	Vector3 lastMysteryBoxPos 	= new Vector3(UnityEngine.Random.Range(10000f, 40000f), 0, 0);
	Vector3 lastPowerupPos 		= new Vector3(UnityEngine.Random.Range(10000f, 20000f), 0, 0);
	Vector3 lastWingsuitPos		= new Vector3(UnityEngine.Random.Range(10000, 15000), 0, 0);
	Vector3 lastSurfPos			= new Vector3(UnityEngine.Random.Range(13000, 20000), 0, 0);
	Vector3 lastFlyingIngameObjectPos 	= new Vector3(UnityEngine.Random.Range(15000, 25000), 0, 0);
	Vector3 lastSeagullSamplePos = new Vector3(UnityEngine.Random.Range(1000, 2500), 0, 0);
	[NonSerialized]
	public Vector3 lastVehiclePos = new Vector3(UnityEngine.Random.Range(10000f, 40000f), 0, 0);
	/// <summary>
	/// Float markers that track x only; GenerateStartObjects moves some of them far negative.
	/// </summary>
	float lastFarWaterObjectPos = 0;
	float lastMountainPos = 0;
	float lastOnWaterIngameObjectPos = 0;
	float lastLavaStonePos = 0;
	float lastUnderWaterMountainPos = 0;

	/// <summary>
	/// seagullTutorialIndex walks the first three seagull samples in order, and seagullTriggerIndex
	/// walks SeagullTutorialTriggerList; neither is reset here.
	/// </summary>
	int seagullTutorialIndex;
	int seagullTriggerIndex;

	
	public GameObject ThemeChangeStoneExplosionPrefab;
	/// <summary>
	/// Holds the single live explosion, so CreateThemeChangeExplosion makes no new one until the
	/// timer clears this field.
	/// </summary>
	private GameObject themeChangeExplosion;
	
	/// <summary>
	/// Set by ShakeCamera; UpdateCamera decays shakeAmount every frame.
	/// </summary>
	public float shakeTime;
	public float shakeAmount;
	
	/// <summary>
	/// Largest orthographic size, 1.8 times the no-zoom size, computed in UpdateCamera.
	/// </summary>
	float MAX_ZOOM;

	/// <summary>
	/// Frog distance at which the next collection object spawns; static, so it is shared by every
	/// theme instance and survives theme changes.
	/// </summary>
	static public float collectionPos = 0;

	/// <summary>
	/// Calls Die on every enemy and helper on-water object; OnWaterCollectionIngameObjectList is
	/// left untouched.
	/// </summary>
	public void ClearWaterOjects() {
		foreach (var o in OnWaterEnemyIngameObjectList) {
			o.Die();
		}
		foreach (var o in OnWaterHelperIngameObjectList_bubbles) {
			o.Die();
		}
		foreach (var o in OnWaterHelperIngameObjectList_mines) {
			o.Die();
		}
		foreach (var o in OnWaterHelperIngameObjectList_others) {
			o.Die();
		}
		
	}
	
	/// <summary>
	/// Returns the x distance to the nearest visible enemy more than 50 units ahead of froggyX, or
	/// 99999 when there is none.
	/// </summary>
	public float GetClosestWaterEnemyObjectDist(float froggyX) {
		
		var inFrontObjects = new List<IngameMovingObject>();
		
		foreach (var o in OnWaterEnemyIngameObjectList) {
			if (o.isVisible) {
				if (o.transform.position.x > froggyX + 50f) {
					inFrontObjects.Add(o);
				}
			}
		}
		
		// Sorting ascending by x puts the nearest qualifying enemy first.
		inFrontObjects.Sort(delegate(IngameMovingObject o1, IngameMovingObject o2) {
			return o1.transform.position.x.CompareTo(o2.transform.position.x);
		});
		
		// Example: froggyX 1000 with enemies at 1030, 1200 and 1500 leaves 1030 out (within 50),
		// so the result is 1200 - 1000 = 200.
		return inFrontObjects.Count > 0 ? inFrontObjects[0].transform.position.x - froggyX : 99999f;
	}
	
    #region Restart functions

	/// <summary>
	/// Static flag for a collection run; set in Restart and cleared in GenerateObjects when the
	/// chain ends.
	/// </summary>
	static public bool isCollection = false;

	public IEnumerator RestartDelayed(bool firstTheme){
		// wait one frame to make sure all MonoBehaviours are destroyed before using ObjectPool
		yield return new WaitForFixedUpdate();
		Restart(firstTheme);
	}


	/// <summary>
	/// Restores every spawn marker: the float markers go to 0 and the vector markers to new random
	/// distances, so each run delays its first powerup, vehicle and similar spawns by a different
	/// amount.
	/// </summary>
	public void ResetVariables()
	{
		lastFarWaterObjectPos = 0;
		lastMountainPos = 0;
		lastUnderWaterMountainPos = 0;
		lastOnWaterIngameObjectPos = 0;
		lastLavaStonePos = 0;

		lastCloudPos = Vector3.zero;
		lastStarPos = Vector3.zero;
		lastMysteryBoxPos = new Vector3(UnityEngine.Random.Range(10000f, 40000f), 0, 0);
		lastPowerupPos = new Vector3(UnityEngine.Random.Range(10000f, 20000f), 0, 0);
		lastWingsuitPos = new Vector3(UnityEngine.Random.Range(10000, 15000), 0, 0);
		lastSurfPos	= new Vector3(UnityEngine.Random.Range(13000, 20000), 0, 0);
		lastFlyingIngameObjectPos = new Vector3(UnityEngine.Random.Range(15000, 25000), 0, 0);
		lastSeagullSamplePos = new Vector3(UnityEngine.Random.Range(1000, 2000), 0, 0);
		lastVehiclePos = new Vector3(UnityEngine.Random.Range(10000f, 40000f), 0, 0);
	
	}
	
	/*
	 * Restarts the whole theme...
	 * sets all background objects to their inital position
	 * sets all peaces of themes far away at the right side of the screen where they cannot be seen
	 */
	public void Restart(bool firstTheme) 
	{
		// The collection roll runs only for the first theme, so it applies to the whole run; it
		// needs a best distance over 300.
		if (firstTheme) {
			if (Gamelogic.Me.saveData.BestDistance > 300f && UnityEngine.Random.Range(0, 100) < COLLECTION_CHANCE) {
				isCollection = true;
				if (Gamelogic.Me.saveData.BestDistance > 2000f) {
					// Int Range gives 800 to 1999; otherwise the start lies between 300 and the
					// best distance, e.g. 300 to 1000 for a best of 1000.
					collectionPos = UnityEngine.Random.Range(800, 2000);
				} else {
					collectionPos = UnityEngine.Random.Range(300f, Gamelogic.Me.saveData.BestDistance);	
				}
			} else {
				isCollection = false;
			}
		}
		
		
		// Markers and themeOffset are reset before any layer is placed, and cameraNoZoom is found
		// before positionThis and UpdateCamera use it.
		ResetVariables();
		
		themeOffset = 0;

        // The camera is found by name, so a scene without an object named IngameCameraNoZoom fails
        // here.
        cameraNoZoom = GameObject.Find("IngameCameraNoZoom").camera;
		positionThis();
		
		
		// WaterSplashNotification sprites depend on current language
		InitWatersplashNoti();
		// Comes after InitWatersplashNoti because that call may destroy and reload the
		// notification.
		WaterSplashNotification.OnGameStart();
			
		EnableWaterSurf(false);
		if (firstTheme) {
			// The main camera starts at the no-zoom size, and both cameras are centred at x 0 and
			// y 0.
			Camera.main.orthographicSize = cameraNoZoom.orthographicSize;
			
			// The theme root sits half a screen down, at the bottom edge of the view.
			transform.position = new Vector3(0, -GfxSettings.Instance().GetScreenHeight()/2, 0);
			
			cameraNoZoom.transform.position 
			= Camera.main.transform.position 
			= new Vector3(
				0,
				0,
				Camera.main.transform.position.z
				);
			
			Sky.localPosition = new Vector3(
				0, 
				GfxSettings.Instance().GetScreenHeight()/2 + 5f, 
				Sky.transform.position.z
				);
			// The pool sets up the start scene before the start objects are placed; the
			// UpdateTheme call with zero vectors then runs the first spawn pass at x 0.
			ObjectPool.Instance.InitStartScene();
			GenerateStartObjects();
			
			// With froggyPos at zero, the far water marker of -50000 gives 50000 > 40000, so a
			// second far water object spawns at once. The underwater marker of -30000 also passes
			// 15000. The mountain marker gives exactly 30000, which is not over the limit, so no
			// mountain spawns.
			UpdateTheme(Vector3.zero, Vector3.zero);
			
			Gamelogic.GameMode.InitHeightLines();
		}
		// Example: a MoreStars value of 1000 with the DoubleStars mystery box active gives 650, so
		// stars come closer together.
		starsDistance = Gamelogic.Me.upgrades[Upgrade.Type.MoreStars].Value;
		if (Gamelogic.Me.saveData.Mysterybox_DoubleStars > 0) {
			starsDistance *= 0.65f;
		}
		
		ObjectPool.Instance.Restart();
	}
	
	/// <summary>
	/// Maps the current language to a suffix and, when it differs from the last one, replaces the
	/// notification with the Resources prefab named with that suffix. Unknown languages fall back
	/// to EN.
	/// </summary>
	private void InitWatersplashNoti(){
		string tmpLan = string.Empty;
		
		switch(Localization.Instance.CurrentLanguageId){
		case Language.eLanguage.English:
			tmpLan = "EN";
			break;
		case Language.eLanguage.French:
			tmpLan = "FR";
			break;
		case Language.eLanguage.German:
			tmpLan = "DE";
			break;
		case Language.eLanguage.Italian:
			tmpLan = "IT";
			break;
		case Language.eLanguage.Spanish:
			tmpLan = "SP";
			break;
		case Language.eLanguage.Portugal:
			tmpLan = "PO";
			break;
		case Language.eLanguage.Russian:
			tmpLan = "RU";
			break;
		case Language.eLanguage.Korean:
			tmpLan = "KO";
			break;
		case Language.eLanguage.Chinese:
			tmpLan = "CH";
			break;
		case Language.eLanguage.Japanese:
			tmpLan = "JP";
			break;
		default:
			tmpLan = "EN";
			break;
		}
		
		// Destroying the old notification and nulling the field makes the load below run.
		if(tmpLan != lan && WaterSplashNotification != null){
			Destroy(WaterSplashNotification.gameObject);
			WaterSplashNotification = null;
		}
		
		lan = tmpLan;
		
		if(WaterSplashNotification == null){
			// The loaded instance is parented to the water so it moves with it.
			WaterSplashNotification = Instantiate(
				Resources.Load("water_splash_notification_" + lan, typeof(WaterSplash)) as WaterSplash) as WaterSplash;
			WaterSplashNotification.transform.parent = DynamicWater.transform;
			
		}
	}

	/// <summary>
	/// Moves the sky to y 5 and refreshes the notification in case the language changed since
	/// Restart.
	/// </summary>
	public void StartGame()
	{
        Sky.transform.position = new Vector3(0, 5, Sky.transform.position.z);
		
		InitWatersplashNoti();
	}
	
	#endregion
	
    #region Update world functions

	/// <summary>
	/// LateUpdate runs after every Update of the frame, so the layers follow the camera position
	/// set in that frame.
	/// </summary>
	void LateUpdate () 
	{
		MoveLayers();
	}
	
	public void UpdateTheme(Vector3 froggyPos, Vector3 froggyPosChange)
	{
		// Water displacement and camera tracking run only for states whose enum value is at least
		// Fly; object generation and height lines run in every state.
		if(Gamelogic.GameMode.state >= GameMode.State.Fly){
			DynamicWater.Displace(froggyPosChange.x);
			
			UpdateCamera(froggyPos);
		}
		
		float dist = Gamelogic.Instance.Froggy.GetDistance();
        
		// Spawning uses froggyPos.x and the markers for spacing, and uses the frog's GetDistance
		// for the difficulty brackets.
		GenerateObjects(froggyPos, froggyPosChange);
		
		
		UpdateHeightLines();
	}
	
	/// <summary>
	/// heightLinesType 0 shows no lines; 1 checks the upper bound, 2 checks both bounds and 3
	/// checks the lower bound. Each line turns green while the frog's height meets its bound and
	/// red otherwise.
	/// </summary>
	private void UpdateHeightLines(){
		if(Gamelogic.GameMode.heightLinesType == 0){
			return;
		}
		
		// xpos
		Vector3 missionLinePos1 = ObjectPool.Instance.MissionLineGreenDown.transform.position;
		// Each line keeps its y and follows the zoom camera's x, so it spans the view.
		missionLinePos1.x = Gamelogic.Instance.ZoomCamera.transform.position.x;
		ObjectPool.Instance.MissionLineGreenDown.transform.position = missionLinePos1;
		
		Vector3 missionLinePos2 = ObjectPool.Instance.MissionLineGreenUp.transform.position;
		missionLinePos2.x = Gamelogic.Instance.ZoomCamera.transform.position.x;
		ObjectPool.Instance.MissionLineGreenUp.transform.position = missionLinePos2;
		
		Vector3 missionLinePos3 = ObjectPool.Instance.MissionLineRedDown.transform.position;
		missionLinePos3.x = Gamelogic.Instance.ZoomCamera.transform.position.x;
		ObjectPool.Instance.MissionLineRedDown.transform.position = missionLinePos3;
		
		Vector3 missionLinePos4 = ObjectPool.Instance.MissionLineRedUp.transform.position;
		missionLinePos4.x = Gamelogic.Instance.ZoomCamera.transform.position.x;
		ObjectPool.Instance.MissionLineRedUp.transform.position = missionLinePos4;
		
		
		float lower = Gamelogic.GameMode.missionLowerHeight;
		float upper = Gamelogic.GameMode.missionUpperHeight;
		
		
		// up
		if(Gamelogic.GameMode.heightLinesType == 1){
			// Green while the frog is below the upper height; the activeInHierarchy check switches
			// the pair only on a change, while the red branch sets both lines every call.
			if(upper > Gamelogic.Instance.Froggy.GetHeight()){
				if(!ObjectPool.Instance.MissionLineGreenUp.activeInHierarchy){
					ObjectPool.Instance.MissionLineGreenUp.SetActive(true);
					ObjectPool.Instance.MissionLineRedUp.SetActive(false);
				}
			}else{
				ObjectPool.Instance.MissionLineGreenUp.SetActive(false);
				ObjectPool.Instance.MissionLineRedUp.SetActive(true);
			}
		}else if(Gamelogic.GameMode.heightLinesType == 2){
			// Both pairs turn green only while the frog's height lies strictly between the lower
			// and upper bounds; otherwise both turn red.
			if(upper > Gamelogic.Instance.Froggy.GetHeight() && lower < Gamelogic.Instance.Froggy.GetHeight()){
				if(!ObjectPool.Instance.MissionLineGreenUp.activeInHierarchy){
					ObjectPool.Instance.MissionLineGreenUp.SetActive(true);
					ObjectPool.Instance.MissionLineRedUp.SetActive(false);
				}
				if(!ObjectPool.Instance.MissionLineGreenDown.activeInHierarchy){
					ObjectPool.Instance.MissionLineGreenDown.SetActive(true);
					ObjectPool.Instance.MissionLineRedDown.SetActive(false);
				}
			}else{
				ObjectPool.Instance.MissionLineGreenUp.SetActive(false);
				ObjectPool.Instance.MissionLineRedUp.SetActive(true);
				ObjectPool.Instance.MissionLineGreenDown.SetActive(false);
				ObjectPool.Instance.MissionLineRedDown.SetActive(true);
			}
		}else if(Gamelogic.GameMode.heightLinesType == 3){
			// Green while the frog is above the lower height.
			if(lower < Gamelogic.Instance.Froggy.GetHeight()){
				if(!ObjectPool.Instance.MissionLineGreenDown.activeInHierarchy){
					ObjectPool.Instance.MissionLineGreenDown.SetActive(true);
					ObjectPool.Instance.MissionLineRedDown.SetActive(false);
				}
			}else{
				ObjectPool.Instance.MissionLineGreenDown.SetActive(false);
				ObjectPool.Instance.MissionLineRedDown.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Records the strength and the start time; UpdateCamera decays the strength.
	/// </summary>
	public void ShakeCamera(float shake)
	{
		shakeAmount = shake;
		shakeTime = Time.time;
	}
	
	/// <summary>
	/// Sets the main camera's size and position from the frog position and moves the no-zoom camera
	/// to the same x with y 0.
	/// </summary>
	void UpdateCamera(Vector3 froggyPos)
	{
		float viewArea = cameraNoZoom.orthographicSize;
		
		// Example: a no-zoom size of 500 gives MAX_ZOOM 900.
		MAX_ZOOM = viewArea * 1.8f;
		
		Vector3 cameraPos = Vector3.zero;

		// In Seagull mode, zoom moves toward MAX_ZOOM - 100 at 150 units per second; e.g. from 600
		// to 800 in about 1.3 seconds. Any value above the target is clamped to it at once.
		if ( Gamelogic.GameMode.state == GameMode.State.Seagull ) {
			zoom += 150f *  Time.deltaTime * ( ( zoom - (MAX_ZOOM - 100) > 0 ) ? -1 : 1 );
			if (zoom > MAX_ZOOM - 100) {
				zoom = MAX_ZOOM - 100;
			}
		}
		
		else {
			// Zoom grows by half of the frog's height above 200; e.g. a size of 500 and y = 600
			// give 500 + 200 = 700.
			zoom = viewArea + Mathf.Max(froggyPos.y - 200f, 0)*0.5f;
		}
		
		
		// When zoom would shrink, a Lerp at Time.deltaTime * 2 of the gap per frame slows it, e.g.
		// about 4% at 0.02 s.
		if(zoom < MAX_ZOOM){ 
			//Current zoom value
			if( zoom < Camera.main.orthographicSize ) {
				// The camera is zooming in at the moment -> client lags cause camera to jump.. making this smooth by slowing it down with lerp
				zoom = Mathf.Lerp(Camera.main.orthographicSize, zoom, Time.deltaTime*2);
			}
			
			// Centring at zoom - viewArea keeps the bottom edge fixed: size 700 centred at y 200
			// ends at -500, the same as size 500 centred at 0.
			cameraPos.y = zoom - viewArea;
			
		}else{
			// Beyond MAX_ZOOM the y uses the unclamped zoom while the size is capped, so the view
			// rises with the frog instead of growing; e.g. zoom 1400 gives camera y 900 with size
			// 900.
			float cameraOffset = zoom - MAX_ZOOM;
			cameraPos.y = zoom - viewArea;
			
			zoom = MAX_ZOOM;	
		}
		
		
		// The frog stays a sixth of a screen width left of the centre, plus the extra zoom, so a
		// wider view also looks further ahead.
		cameraPos.x = froggyPos.x + GfxSettings.Instance().GetScreenWidth()/6 + (zoom-viewArea);
		cameraPos.z = -1500f;
		
		
		
		// Shake camera
		if (shakeAmount > 0f) {
			// The shake strength falls by 2 * deltaTime of itself per frame, e.g. factor 0.968 at
			// 0.016 s, and drops to 0 below 1.
			shakeAmount *= 1f - Time.deltaTime * 2f;
			
			if (shakeAmount < 1f) {
				shakeAmount = 0f;
			}
		}

		
		// The size and position are written only after zoom is final, including the MAX_ZOOM
		// clamp.
		Camera.main.orthographicSize = zoom;
		Camera.main.transform.position = cameraPos;
		cameraNoZoom.transform.position = new Vector3(cameraPos.x, 0, cameraPos.z);
	}
	
	/// <summary>
	/// Kept between frames because Seagull mode changes it step by step.
	/// </summary>
	float zoom;
	/// <summary>
	/// Scrolls repeating textures by taking the camera x modulo 1 of each texture width, and moves
	/// the layer roots with the camera.
	/// </summary>
	void MoveLayers()
	{
		
		Vector3 camPos = Camera.main.transform.position;

        // Layers that move infinitely because it has the same x texture
		
		if(BackGroundMountains != null){
			// The divisors set parallax: the offset wraps once every 130000 units for the
			// background mountains and every 20000 for the water, which also drifts 0.005 per
			// second. The underwater layers wrap every 15000 and 35000.
			BackGroundMountains.renderer.material.mainTextureOffset = new Vector2((camPos.x / 130000.0f) % 1, 0);
		}
		
		DynamicWater.renderer.material.mainTextureOffset = new Vector2((2 * (camPos.x/40000f)) %1 + Time.time * 0.005f, 0);
		
		UnderWater1.renderer.material.mainTextureOffset = new Vector2(camPos.x/15000f % 1, 0);
		UnderWater2.renderer.material.mainTextureOffset = new Vector2(camPos.x/35000f % 1, 0);
		
		
		// World point at the bottom centre of the screen, used as the y for the foreground and
		// in-air layers.
		Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width >> 1, 0, 0));
	
		if(cameraNoZoom != null && WaterSurface != null){
			// The height scale runs from 0.45 at no zoom to 0.75 at MAX_ZOOM (0.45 + 0.3 times the
			// zoom fraction); MAX_ZOOM is set in UpdateCamera.
			WaterSurface.localScale = new Vector3( GfxSettings.Instance().GetScreenWidth() / 1024f,
													(0.45f + LAYER_SPEED_LAVASTONE * (Camera.main.orthographicSize - cameraNoZoom.orthographicSize) / (MAX_ZOOM - cameraNoZoom.orthographicSize)),
																	 1);
		}
		
		// The background stays half a screen below 0, while the foreground and in-air layers
		// follow the screen bottom as the zoom changes.
		Layer_Background.position = new Vector3(themeOffset + camPos.x,
										-GfxSettings.Instance().GetScreenHeight()/2,
										Layer_Background.position.z);
				
		Layer_Foreground.position = new Vector3(	themeOffset + camPos.x,
										screenPos.y,
										Layer_Foreground.position.z);

		
		ObjectPool.Instance.Layer_InAir.position = new Vector3(
										themeOffset + camPos.x,
										screenPos.y,
										ObjectPool.Instance.Layer_InAir.position.z);
	}
	
	
	
	/// <summary>
	/// Sizes the sky to the screen plus a 250 margin, records the water offset and gives the layers
	/// their first positions before MoveLayers runs.
	/// </summary>
	private void positionThis()
	{
		float screenWidth	= GfxSettings.Instance().GetScreenWidth();
		float screenHeight	= GfxSettings.Instance().GetScreenHeight();
		
		Sky.localScale = new Vector3(screenWidth + 250, screenHeight + 250, 1);
		
		DynamicWaterLayerOffset = new Vector3(
						DynamicWater.transform.position.x, 
						-screenHeight/2 + 200,							// MaxWaterHeight - WaterHeight 
						DynamicWater.transform.position.z);

		// Position Moving layers that need static Y position and move with camera x pos (only the first time)
		Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width >> 1, 0, 0));
		
		// The first background y uses Screen.height, while MoveLayers uses GfxSettings height; the
		// foreground waits at -1000 until MoveLayers runs.
		Layer_Background.position = 
								new Vector3(transform.position.x,
											-Screen.height/2f,
											Layer_Background.position.z);
				
		Layer_Foreground.position = 
								new Vector3(
											transform.position.x,
											-1000,
											Layer_Foreground.position.z);

		ObjectPool.Instance.Layer_InAir.position = new Vector3(transform.position.x,
																screenPos.y,
																ObjectPool.Instance.Layer_InAir.position.z);

	}

	
	/// <summary>
	/// Places one far water object, one mountain, one underwater mountain when the list has
	/// entries, and one cloud near the background layer. The markers are set so that the following
	/// GenerateObjects passes continue the spacing.
	/// </summary>
	public void GenerateStartObjects()
	{
		// A marker of -50000 is already more than 40000 behind x 0, so the first generation pass
		// adds another far water object.
		lastFarWaterObjectPos = -50000;
		var o = GetRandomNotVisibleObject(FarWaterObjectList);
		if ( o != null )
		{
			o.Create(LAYER_SPEED_FARWATEROBJECT);
			o.transform.position = new Vector3(UnityEngine.Random.Range(-200, 700) + Layer_Background.position.x,
																			o.transform.position.y,
																			o.transform.position.z);
		}
	
	
		lastMountainPos = -30000;
		var m = GetRandomNotVisibleObject(MountainList);
		if ( m != null )
		{
			m.Create(LAYER_SPEED_MOUNTAIN);
			m.transform.position = new Vector3(UnityEngine.Random.Range(0, 300) + Layer_Background.position.x,
																				m.transform.position.y,
																				m.transform.position.z);
		}

		if (UnderWaterMountainList.Count > 0) {
			lastUnderWaterMountainPos = -30000;
			var e = GetRandomNotVisibleObject(UnderWaterMountainList);
			if (e != null) {
				e.Create(LAYER_SPEED_UNDERWATER_MOUNTAIN);
				e.transform.position = new Vector3(UnityEngine.Random.Range (0, 300) + Layer_Background.position.x,
				                                                         e.transform.position.y,
				                                                         e.transform.position.z);
			}
		}
		
		// The cloud check uses full vector distance, so the next cloud comes after the frog is
		// 20000 from (-10000, 0, 0), e.g. at x 10000 on the water line.
		lastCloudPos = new Vector3(-10000, 0, 0);
		var c = GetRandomNotVisibleObject(CloudList);
		if ( c != null )
		{
			c.CreateCloud(Vector3.zero, Vector3.zero, LAYER_STATICSPEED_CLOUD, LAYER_STATICSPEED_CLOUD);
			c.transform.position = new Vector3(UnityEngine.Random.Range(-300, 500) + Layer_Background.position.x,
																			UnityEngine.Random.Range(400f, 700f),
																			c.transform.position.z);
		}

	}
	
	
	
	/// <summary>
	/// Checks each object kind against its marker and spacing, and on a hit moves the marker and
	/// takes a random hidden pooled object. Any exception is logged and skips the rest of the pass
	/// for that call.
	/// </summary>
	private void GenerateObjects(Vector3 froggyPos, Vector3 froggyPosChange)
	{
		try{
			float dist = Gamelogic.Instance.Froggy.GetDistance();
			// The marker gets ±5000 jitter, so mountains spawn roughly 25000 to 35000 apart.
			if(MountainList.Count > 0 && froggyPos.x - lastMountainPos > 30000)
			{
				lastMountainPos = froggyPos.x + UnityEngine.Random.Range(-5000f, 5000f);
				IngameMovingObject m = GetRandomNotVisibleObject(MountainList);
				if ( m != null )
				{
					m.Create(LAYER_SPEED_MOUNTAIN);
				}
			}

			// A spacing of 15000 with ±3000 jitter.
			if (UnderWaterMountainList.Count > 0 && froggyPos.x - lastUnderWaterMountainPos > 15000)
			{
				lastUnderWaterMountainPos = froggyPos.x + UnityEngine.Random.Range(-3000f, 3000f);
				IngameMovingObject m = GetRandomNotVisibleObject(UnderWaterMountainList);
				if ( m != null ) {
					m.Create(LAYER_SPEED_UNDERWATER_MOUNTAIN);
				}
			}
			
			// Far water objects use a fixed spacing of 40000 with no jitter.
			if(froggyPos.x - lastFarWaterObjectPos > 40000)
			{
				lastFarWaterObjectPos = froggyPos.x;
				IngameMovingObject m = GetRandomNotVisibleObject(FarWaterObjectList);
				if ( m != null )
				{
					m.Create(LAYER_SPEED_FARWATEROBJECT);
				}
			}
			
			// Uses 3D distance, so vertical flight also brings clouds closer together.
			if((froggyPos - lastCloudPos).magnitude > 20000 )
			{
				lastCloudPos = froggyPos;
				IngameMovingObject o = GetRandomNotVisibleObject(CloudList);
				if ( o != null )
				{
					o.CreateCloud(froggyPos, froggyPosChange, LAYER_SPEED_CLOUD, LAYER_STATICSPEED_CLOUD);
				}
			}
			
			// Fast climbing packs stars tighter: speedY up to 500 gives a factor of 1, 700 gives
			// 0.8 and 800 or more gives 0.7; e.g. a starsDistance of 1000 becomes 800 at speedY
			// 700.
			float dynamicStarDistMod = Mathf.Clamp(1f - (Gamelogic.Instance.Froggy.GetSpeedY() - 500f) / 1000f, 0.7f, 1f); 
			if((froggyPos.x - lastStarPos.x > starsDistance * dynamicStarDistMod) && Gamelogic.GameMode.state != GameMode.State.Seagull) {
				lastStarPos = froggyPos;
				
				// Needs the StarBoost upgrade. The gold chance is 10% at distance 0, 8% at 1000
				// and at least 5% from 2500.
				var golden = (Gamelogic.Me.upgrades[Upgrade.Type.StarBoost].Level > 0 &&
				              UnityEngine.Random.value < 0.1f - Mathf.Min(dist/50000, 0.05f));
				IngameMovingObject s = GetRandomNotVisibleObject(golden ? ObjectPool.Instance.StarGoldList : ObjectPool.Instance.StarList);
				if ( s != null )
				{
					s.CreateStar(froggyPos, froggyPosChange, LAYER_SPEED_ONWATERINGAMEOBJECT, LAYER_STATICSPEED_ONWATERINGAMEOBJECT);
				}
			}
			
			// In any state other than Fly, Surf or Seagull the spacing stays 0, so a flying object
			// is requested as soon as the frog passes the ±1000 jittered marker.
			if (Gamelogic.GameMode.state != GameMode.State.Seagull) {
				float flyingObjectDist = 0f;
				
				if ( Gamelogic.GameMode.state == GameMode.State.Fly ) {
					
					if ( dist < 500 )
					{
						flyingObjectDist = 6000f;
					}
					else if ( dist < 1200 )
					{
						flyingObjectDist = 5000f;
					}
					else
					{
						flyingObjectDist = 3500f;
					}
				} else if ( Gamelogic.GameMode.state == GameMode.State.Surf ) {
					flyingObjectDist = 6000f;
				}
				
				if(froggyPos.x - lastFlyingIngameObjectPos.x > flyingObjectDist) {
					lastFlyingIngameObjectPos = froggyPos + Vector3.right * UnityEngine.Random.Range(-1000, 1000);
					var f = GetRandomNotVisibleObject(ObjectPool.Instance.FlyingIngameObjectList);
					if ( f != null ) {
						f.CreateBird(froggyPos, froggyPosChange, LAYER_SPEED_FLYINGINGAMEOBJECT, STATIC_SPEED_FLYINGINGAMEOBJECT);
					}
			
				}
			} else {	// GameMode.State.Seagull
				// The marker is set 2300 ahead of the frog, so samples come every 6100 units; e.g.
				// a sample at x 10000 gives the next one after x 16100.
				var tmpSeagullSampleDist = 3800f;
				if(froggyPos.x - lastSeagullSamplePos.x > tmpSeagullSampleDist) {
					lastSeagullSamplePos = froggyPos + Vector3.right * 2300;
					var go = InstantiateRandomSeagullSample(froggyPos);
				}
			}

			// The frenzy timer counts down only while this method runs.
			if (Gamelogic.GameMode.bubbleFrenzyTime > 0) {
				Gamelogic.GameMode.bubbleFrenzyTime -= Time.deltaTime;
			}
			
			// SPlash Bubble ...
			float tmpSpaceBetweenOnWaterIngameObjects = 0;
			// Base on-water spacing narrows with distance, from 4000 below 200 down to 1000 from
			// 3000 on; Seagull, frenzy and Surf override it below.
			if (dist < 200) {
				tmpSpaceBetweenOnWaterIngameObjects = 4000; 
			} else if (dist < 500) {
				tmpSpaceBetweenOnWaterIngameObjects = 3000;
			} else if (dist < 3000) {
				tmpSpaceBetweenOnWaterIngameObjects = 2000;	
			} else {
				tmpSpaceBetweenOnWaterIngameObjects = 1000;	
			}
			
			if (Gamelogic.GameMode.state == GameMode.State.Seagull) {
				tmpSpaceBetweenOnWaterIngameObjects = 5000;
			} else if (Gamelogic.GameMode.bubbleFrenzyTime > 0 && Gamelogic.GameMode.state != GameMode.State.Surf) {
				tmpSpaceBetweenOnWaterIngameObjects = UnityEngine.Random.Range(500,1500);
			} else if (Gamelogic.GameMode.state == GameMode.State.Surf) {
				// The Surf range narrows by 80 per unit of timeSinceSurfActivated down to floors:
				// 4500–6500 at 0, and 1500–3500 at 40.
				tmpSpaceBetweenOnWaterIngameObjects = UnityEngine.Random.Range(Mathf.Max(1500, 4500 - Gamelogic.GameMode.timeSinceSurfActivated * 80), Mathf.Max(3500, 6500 - Gamelogic.GameMode.timeSinceSurfActivated * 80));
			}
			
			// Marker jitter is ±20% of the spacing through LAYER_SPEED_SPLASH; e.g. spacing 2000
			// gives the next gap between 1600 and 2400. Seagull uses ±1000 and frenzy ±200.
			if(froggyPos.x - lastOnWaterIngameObjectPos > tmpSpaceBetweenOnWaterIngameObjects) {
				var helperChance = 100;
				if (dist < 300) {
					helperChance = 90;
				} else if (dist < 1200) {
					helperChance = 75;
				} else if (dist < 2300) {
					helperChance = 65;
				} else if (dist < 3500) {
					helperChance = 50;
				} else {
					helperChance = 40;
				}
				
				// A helper chance of 0 makes every Surf spawn an enemy; a chance of 100 makes the
				// 0–99 roll always pick a helper.
				if(Gamelogic.GameMode.state == GameMode.State.Surf) {
					helperChance = 0;
					lastOnWaterIngameObjectPos = froggyPos.x + UnityEngine.Random.Range(-tmpSpaceBetweenOnWaterIngameObjects * LAYER_SPEED_SPLASH, tmpSpaceBetweenOnWaterIngameObjects * LAYER_SPEED_SPLASH);
				} else if (Gamelogic.GameMode.state == GameMode.State.Seagull) {
					helperChance = 100;
					lastOnWaterIngameObjectPos = froggyPos.x + UnityEngine.Random.Range(-1000, 1000);
				} else if (Gamelogic.GameMode.bubbleFrenzyTime > 0) {
					helperChance = 100;
					lastOnWaterIngameObjectPos = froggyPos.x + UnityEngine.Random.Range(-200, 200);
				} else {
					lastOnWaterIngameObjectPos = froggyPos.x + UnityEngine.Random.Range(-tmpSpaceBetweenOnWaterIngameObjects * LAYER_SPEED_SPLASH, tmpSpaceBetweenOnWaterIngameObjects * LAYER_SPEED_SPLASH);
				}
				
				
				// Collection objects take priority in Fly without frenzy once the distance passes
				// collectionPos.
				if (isCollection && dist > collectionPos && Gamelogic.GameMode.state == GameMode.State.Fly && Gamelogic.GameMode.bubbleFrenzyTime <= 0) {
					
					var s = GetRandomNotVisibleObject(OnWaterCollectionIngameObjectList);
					if ( s != null ) {
						s.Create(LAYER_SPEED_ONWATERINGAMEOBJECT);
					}
					
					// There is a 90% chance to move the next collection spawn 500–999 further on,
					// and a 10% chance to end the chain; float.MaxValue keeps the distance check
					// false for the rest of the run.
					if (UnityEngine.Random.Range(0,100) < 90) {
						collectionPos +=  UnityEngine.Random.Range(500,1000);
					} else {
						isCollection = false;
						collectionPos = float.MaxValue;
					}
					
				} else if(UnityEngine.Random.Range(0,100) < helperChance) {
					// rand picks a helper kind by range: below chanceBubbles gives bubbles, below
					// chanceBubbles + chanceMines gives mines, and anything above gives other
					// helpers.
					var rand = UnityEngine.Random.value;
				
					var chanceBubbles = 0f;
					var chanceMines = 0f;
					
					if ( OnWaterHelperIngameObjectList_bubbles.Count > 0 ) {
						chanceBubbles =  Gamelogic.Me.upgrades[Upgrade.Type.MoreBubbles].Value;
						// Bonus for the first five jump attempts after the upgrade; e.g. upgrade
						// day 10 and 12 attempts add (5 - 2) * 0.1 = 0.3. Mines use the same
						// formula with 0.05.
						if (chanceBubbles > 0 && Upgrade.bubblesFirstUpgradeDay > 0 
						    && Gamelogic.Me.saveData.JumpAttempts < Upgrade.bubblesFirstUpgradeDay + 5) {
							chanceBubbles +=  (5.0f - (Gamelogic.Me.saveData.JumpAttempts - Upgrade.bubblesFirstUpgradeDay)) * 0.1f;
						}
					}
					
					if ( OnWaterHelperIngameObjectList_mines.Count > 0 ) {
						chanceMines =  Gamelogic.Me.upgrades[Upgrade.Type.MoreMines].Value;
						if (chanceMines > 0 && Upgrade.minesFirstUpgradeDay > 0 
						    && Gamelogic.Me.saveData.JumpAttempts < Upgrade.minesFirstUpgradeDay + 5) {
							chanceMines +=  (5.0f - (Gamelogic.Me.saveData.JumpAttempts - Upgrade.minesFirstUpgradeDay)) * 0.05f;
						}
					}
					
					if (Gamelogic.GameMode.state == GameMode.State.Seagull) {
						chanceBubbles = 0f;
					}
					if (Gamelogic.GameMode.bubbleFrenzyTime > 0) {
						chanceBubbles = 1f;
					}
					
					IngameMovingObject s = null;
					if ( rand < chanceBubbles ) {
						s = GetRandomNotVisibleObject(OnWaterHelperIngameObjectList_bubbles);
						// A bubble spawn in Fly can start a frenzy with chance twice the upgrade
						// value, lasting twice its level in seconds, e.g. 6 seconds at level 3.
						if (Gamelogic.GameMode.state == GameMode.State.Fly && Gamelogic.GameMode.bubbleFrenzyTime <= 0
						    && UnityEngine.Random.value < Gamelogic.Me.upgrades[Upgrade.Type.MoreBubbles].Value * 2f) {
							Gamelogic.GameMode.bubbleFrenzyTime = Gamelogic.Me.upgrades[Upgrade.Type.MoreBubbles].Level * 2;
						}
					} else if ( rand < chanceBubbles + chanceMines ) {
						s = GetRandomNotVisibleObject(OnWaterHelperIngameObjectList_mines);
					} else {
						s = GetRandomNotVisibleObject(OnWaterHelperIngameObjectList_others);
					}
					
					if ( s != null ) {
						
						s.Create(LAYER_SPEED_ONWATERINGAMEOBJECT);
						
						// Reused sprites with animations return to state 0 so they start in their
						// first animation.
						var packedSprite = s.transform.GetComponent<PackedSprite>();
						if ( packedSprite.animations != null && packedSprite.animations.Length > 0 )
							packedSprite.SetState(0);
					}
					
				} else {
					// A failed helper roll spawns an enemy instead.
					var s = GetRandomNotVisibleObject(OnWaterEnemyIngameObjectList);
					if ( s != null ) {
						s.Create(LAYER_SPEED_ONWATERINGAMEOBJECT);
					}
					
				}
			}
			
			
			// Powerups
			var tmpPowerupDist = 8500f;
			// Powerup spacing is 8500 below distance 2000, 12000 below 3000 and 30000 after that,
			// with a ±3000 marker jitter; there are none in Seagull mode.
			if ( dist < 2000 ) {
				tmpPowerupDist = 8500;
			} else if ( dist < 3000 )	
			{
				tmpPowerupDist = 12000;
			} else		
			{
				tmpPowerupDist = 30000;
			}
			
			if(froggyPos.x - lastPowerupPos.x > tmpPowerupDist && Gamelogic.GameMode.state != GameMode.State.Seagull) {
				lastPowerupPos = froggyPos + Vector3.right * UnityEngine.Random.Range(-3000, 3000);
				var p = GetRandomNotVisibleObject(ObjectPool.Instance.PowerupList);
				if ( p != null )
				{
					p.CreatePowerUp(froggyPos, 
											 froggyPosChange, 
											 LAYER_SPEED_MYSTERYBOX, 
											 UnityEngine.Random.Range(STATIC_SPEED_MAGNET_MIN, STATIC_SPEED_MAGNET_MAX));	
				}
		
			}

			// The starting 10000 is replaced in every branch, which gives spacings of 13000,
			// 25000, 35000 or 50000 by distance.
			float tmpMysteryBoxDist = 10000f;
			if ( dist < 1000 ) {
				tmpMysteryBoxDist = 13000;
			} else if ( dist < 2000 ) {
				tmpMysteryBoxDist = 25000;
			} else if ( dist < 3000 )	
			{
				tmpMysteryBoxDist = 35000;
			} else		
			{
				tmpMysteryBoxDist = 50000;
			}
			
			// Seagull mode keeps at most one box, using isSeagullMysteryExists, which is not
			// cleared here; the box is pushed 1000–2999 further ahead after creation.
			if(Gamelogic.GameMode.state == GameMode.State.Seagull) {
				if (!Gamelogic.GameMode.isSeagullMysteryExists) {
					lastMysteryBoxPos = froggyPos + Vector3.right * UnityEngine.Random.Range(0, 5000);
					var m = GetRandomNotVisibleObject(ObjectPool.Instance.MysteryBoxList);
					if ( m != null ) {
						m.CreateMysteryBoxForSeagull(0.06f, LAYER_STATICSPEED_ONWATERINGAMEOBJECT);
						m.transform.Translate(UnityEngine.Random.Range(1000, 3000), 0, 0);
						Gamelogic.GameMode.isSeagullMysteryExists = true;
					}
				}
			} else {
				if(froggyPos.x - lastMysteryBoxPos.x > tmpMysteryBoxDist) {
					lastMysteryBoxPos = froggyPos + Vector3.right * UnityEngine.Random.Range(0, 3000);
					var m = GetRandomNotVisibleObject(ObjectPool.Instance.MysteryBoxList);
					if ( m != null ) {
						m.CreateMysteryBox(froggyPos, froggyPosChange, LAYER_SPEED_MYSTERYBOX, UnityEngine.Random.Range(STATIC_SPEED_MYSTERYBOX_MIN, STATIC_SPEED_MYSTERYBOX_MAX));
					}
				}
			}
			
			
			// Vehicle spacing is the Vehicle upgrade value, times 1.5 from distance 2000 and times
			// 3 from 3000; a value of 0 turns vehicles off, as do the Surf and Seagull states.
			float tmpVehicleDist = Gamelogic.Me.upgrades[Upgrade.Type.Vehicle].Value;
			if ( dist < 2000 ) {
				tmpVehicleDist = Gamelogic.Me.upgrades[Upgrade.Type.Vehicle].Value;
			} else if ( dist < 3000 ) {
				tmpVehicleDist = Gamelogic.Me.upgrades[Upgrade.Type.Vehicle].Value * 1.5f;
			} else {
				tmpVehicleDist = Gamelogic.Me.upgrades[Upgrade.Type.Vehicle].Value * 3;
			}
			if(froggyPos.x - lastVehiclePos.x > tmpVehicleDist && Gamelogic.GameMode.state != GameMode.State.Seagull && Gamelogic.GameMode.state != GameMode.State.Surf && Gamelogic.Me.upgrades[Upgrade.Type.Vehicle].Value != 0) {
				lastVehiclePos = froggyPos + Vector3.right * UnityEngine.Random.Range(-3000, 2000);
				var v = GetRandomNotVisibleObject(ObjectPool.Instance.VehicleList);
				if ( v != null ) {
					v.CreateVehicle(froggyPos, froggyPosChange, LAYER_SPEED_VEHICLE, UnityEngine.Random.Range(STATIC_SPEED_VEHICLE_MIN, STATIC_SPEED_VEHICLE_MAX));	
				}
			}
			
			
			
			// Called on every pass that gets this far without an exception.
			ObjectPool.Instance.ShowBestDistance();
			ObjectPool.Instance.ShowIceWall();
		}catch (System.Exception ex)
		{
			Debug.Log(ex.Data);
			Debug.Log(ex.Message);
			Debug.Log(ex.StackTrace);
			Debug.Log(ex.ToString());
		}
	}
	
	/// <summary>
	/// Moves a pooled seagull sample 2000 ahead of pos at y -307 and fills its bird, star and
	/// tutorial trigger points with pooled objects. Points without a free object only log a
	/// warning.
	/// </summary>
	private GameObject InstantiateRandomSeagullSample(Vector3 pos) {
		GameObject sample;
		
		// Before the tutorial is marked played, samples 0, 1 and 2 are used in order; after the
		// third one the flag is set and saved to PlayerPrefs.
		if (Gamelogic.isSeagullTutorialPlayed) {
			// random sample
			var sampleIndex = UnityEngine.Random.Range(0,  ObjectPool.Instance.SeagullSampleList.Count);
			sample = ObjectPool.Instance.SeagullSampleList[sampleIndex].gameObject;
		} else {
			sample = ObjectPool.Instance.SeagullSampleList[seagullTutorialIndex].gameObject;
			seagullTutorialIndex += 1;
			if (seagullTutorialIndex > 2) {
				Gamelogic.isSeagullTutorialPlayed = true;
				UnityEngine.PlayerPrefs.SetInt("SeagullTutorial", 1);
			}
		}

		sample.transform.position = new Vector3(pos.x + 2000, -307f, 0f);
		var spawner = sample.GetComponent<SeagullSpawner>();
		
		foreach (var p in spawner.GetBirdPoints()) {
			var bird = GetRandomNotVisibleObject(ObjectPool.Instance.FlyingIngameObjectList);
			if ( bird != null ) {
				bird.CreateSeagullBird(LAYER_SPEED_FLYINGINGAMEOBJECT, STATIC_SPEED_FLYINGINGAMEOBJECT);
				bird.transform.position = p.transform.position;
			} else {
				Debug.LogWarning("Not enough birds in pool!");
			}
		}
		
		foreach (var p in spawner.GetStarPoints()) {
			var star = GetRandomNotVisibleObject(ObjectPool.Instance.StarList);
			if ( star != null ) {
				star.Create(LAYER_SPEED_FLYINGINGAMEOBJECT, STATIC_SPEED_FLYINGINGAMEOBJECT, 0f);
				star.transform.position = p.transform.position;
			} else {
				Debug.LogWarning("Not enough stars in pool!");
			}
		}
		
		// Triggers are taken from SeagullTutorialTriggerList in sequence across calls, not by
		// visibility.
		if (!Gamelogic.isSeagullTutorialPlayed) {
			foreach (var p in spawner.GetTriggerPoints()) {
				var trigger = ObjectPool.Instance.SeagullTutorialTriggerList[seagullTriggerIndex];
				seagullTriggerIndex += 1;
				if ( trigger != null ) {
					trigger.Create(LAYER_SPEED_FLYINGINGAMEOBJECT, STATIC_SPEED_FLYINGINGAMEOBJECT, 0f);
					trigger.transform.position = p.transform.position;
				} else {
					Debug.LogWarning("Not enough triggers in pool!");
				}
			}
		}

		return sample;
	}
	
	
	
	/// <summary>
	/// Gathers the indices of every hidden object and picks one uniformly; returns null for a null
	/// list, an empty list or when all objects are visible.
	/// </summary>
	IngameMovingObject  GetRandomNotVisibleObject(List< IngameMovingObject > objs)
    {
		
        if (objs == null)
            return null;
		
		List< int > ind = new List< int >();
		for (int i = 0; i < objs.Count; i++)
		{
			if (!objs[i].isVisible)
				ind.Add(i);
		}
		
		if ( ind.Count > 0 )
			return objs[ind[UnityEngine.Random.Range(0, ind.Count)]];
		else
			return null;

	}

	
	#endregion
	
    #region Helper functions
	
	/// <summary>
	/// Needs the notification loaded by InitWatersplashNoti; it starts the splash movement and then
	/// sets the sprite for the tap type.
	/// </summary>
	public void CreateWaterSplashNotification(Frog.eTapType type)
	{
		// water splash ingame notifications
		WaterSplashNotification.GetComponent<IngameMovingObject>().CreateSplash(LAYER_SPEED_SPLASH, LAYER_STATICSPEED_SPLASH);
		WaterSplashNotification.Init(type);
	}
	
	/// <summary>
	/// Moves the splash particles to the frog's x, keeps their y and z, and plays them with their
	/// children.
	/// </summary>
	public void CreateWaterSplashEffect() {
		if (FxWaterSplash != null) {
			FxWaterSplash.transform.position = new Vector3(Gamelogic.Instance.Froggy.transform.position.x,
			                                               FxWaterSplash.transform.position.y,
			                                               FxWaterSplash.transform.position.z);
			FxWaterSplash.Play(true);
		}
	}
	/// <summary>
	/// Plays or stops the surf particles and their children; nothing happens when none are
	/// assigned.
	/// </summary>
	public void EnableWaterSurf(bool e) {
		if (FxWaterSurf != null) {
			if (e) {
				FxWaterSurf.Play(true);
			} else {
				FxWaterSurf.Stop(true);
			}
		}
	}
	/// <summary>
	/// Creates the explosion only when none exists, parents it to the theme and starts the frog's
	/// slow-motion effect.
	/// </summary>
	public void CreateThemeChangeExplosion(Vector3 pos){
		if(themeChangeExplosion == null){
			themeChangeExplosion = Instantiate(ThemeChangeStoneExplosionPrefab) as GameObject;
			themeChangeExplosion.transform.parent = transform;
			themeChangeExplosion.transform.position = pos;
			
			// The timer callback destroys the explosion and clears the field, which lets a later
			// call create a new one.
			TimerManager.Instance.AddTimer(new Timer(1f, true, 1, delegate(){
				Destroy(themeChangeExplosion);
				themeChangeExplosion = null;
			}));
			
			Gamelogic.Instance.Froggy.StartSlowMotionEffect(0.15f, 0.5f);
		}
	}
	
	#endregion
}
