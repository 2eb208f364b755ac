/*
 * Moves scenery and pickup objects sideways relative to the camera, and tests their contact with
 * Froggy by distance instead of by physics. Awake records the starting local height and a random
 * vertical speed, then deactivates the object. One of the Create methods reactivates it just right
 * of the view at a chosen height. Each LateUpdate shifts it left by camera movement times
 * layerSpeed plus its static speed, and can apply wave height and angle, gravity, a magnet pull
 * and a hit bounce. It then checks overlap with Froggy, and in Seagull state with two points
 * beside the UFO position. Die deactivates it once it drifts too far from the camera, the magnet
 * pull finishes, or a caller asks.
 */
using UnityEngine;

/**
 *	Felhőkre használjuk
 */
public class IngameMovingObject : MonoBehaviour
{
	public float ySpeedMin = 0f; // felhő függőleges mozgásának minimum sebessége
	
	public float ySpeedMax = 0f; // felhő függőleges mozgásának maximum sebessége

	public bool isAffectedByWaveHeight = false; // hatással van-e rá a víz hullámzása, animálja-e egy hullám mozgását

	public bool isAffectedByWaveAngle = false;

	public float rateAffectedByWaveAngle = 1.0f;
	
	public bool rotateToVelocity = false;

	public bool isAffectedByGravity = false;
	
	/// <summary>
	/// Copied from IngameObject in Start and added to the position before the distance test.
	/// </summary>
	private Vector2 colliderOffset = Vector2.zero; // a gameobject és a collider közötti eltérés (x,y) míg pozíciók esetén (z)

	/// <summary>
	/// Replaced with Screen.width in Awake; used for both the spawn offset and the despawn limits.
	/// </summary>
	private float screenWidth = 1000f;
	
	private float lastCamPos; // utolsó pozición a kamerának

	private float layerSpeed; // réteg-speed

	private float staticSpeed; // statikus sebesség
	
	private float ySpeed; // mozgási sebesség

	private float default_y = 0f;

	private float width; // szélesség halványítás visszaszámlálásra

	/// <summary>
	/// Object radius squared plus Froggy's squared value, e.g. radius 30 and 1600 gives 2500, so
	/// contact at distance 50; stays 0 without an IngameObject, which turns the test off.
	/// </summary>
	private float colliderRadiusSqr = 0; // ütközési rádiusz szorzata

	/// <summary>
	/// Set on the first contact so HandleObjectCollide fires once per Create; Create clears it.
	/// </summary>
	private bool isCollisionHandled = false; // ütközés lekezelve

	[System.NonSerialized]
	public bool isVisible = false;

	[System.NonSerialized]
	public bool isInMagnet = false;

	[System.NonSerialized]
	public Vector3 magnetStartPos = Vector3.zero;
	
	[System.NonSerialized]
	public float magnetPercent = 0f;

	[System.NonSerialized]
	public bool isOnWaterObject = false;

	[System.NonSerialized]
	public int onHitAnimState = 0; // 0: nincs animálva, -1: ráugrik a halra: 1: eltűnésnél ugrik vissza

	/// <summary>
	/// Runs from 0 to 1 and back at 5 per second; times 50 it gives the downward offset.
	/// </summary>
	public float onHitAnimTime = 0f; // mennyit ugrott fel

	public IngameObject.Type type = IngameObject.Type.water;

	private bool isSeagullMystery = false;

	void Awake(){
		// első alkalommal setup
		screenWidth = Screen.width;
		// Captured before any Create so the shorter Create overloads can put the object back at
		// its original height under the parent.
		default_y = transform.localPosition.y;
		// Rolled only here; Create does not reset it, so gravity's changes carry into the next
		// Create.
		ySpeed = Random.Range(ySpeedMin, ySpeedMax);
		width = GetComponent<PackedSprite>() != null ? GetComponent<PackedSprite>().width : 0f;
		
		// Objects stay inactive until a Create call.
		Die(); // kikapcsolás
	}

	void Start()
	{
		// collider radius
		if(GetComponent<IngameObject>() != null){
			colliderRadiusSqr = GetComponent<IngameObject>().colliderRadius;
			colliderRadiusSqr *= colliderRadiusSqr;
			// a békának is vesszük a collider radiusát
			colliderRadiusSqr += Gamelogic.Instance.Froggy.GetColliderRadiusSqr();
			
			colliderOffset = GetComponent<IngameObject>().colliderOffset;
		}
		IngameObject ingameObject = GetComponent<IngameObject>();
		if(ingameObject != null) {
			type = ingameObject.type;
		}
		else {
			// Without an IngameObject the radius stays 0, so no collision test runs for this type.
			type = IngameObject.Type.MAX;
		}

	}

	void LateUpdate()
	{
		// Pause -> Main menu leaves no round while the options are open.
		if(! isVisible || Gamelogic.GameMode == null)
			return;

		// Only forward camera movement pushes the object; a backward step is clamped to 0.
		float camDiff = Camera.main.transform.position.x - lastCamPos;
		if( camDiff < 0)
			camDiff = 0;
		lastCamPos = Camera.main.transform.position.x;

		Vector3 newP = transform.position;
		if(isAffectedByWaveHeight){
			// The y term cancels the current y, so y becomes the parent base plus 30% of the wave
			// height minus one frame's step, e.g. base 100, heightDiff 20, ySpeed 0 gives y 120;
			// vertical speed does not build up here.
			float heightDiff = Gamelogic.GameMode.GetCurrentTheme().DynamicWater.GetHeightDiff((newP.x - Camera.main.transform.position.x))*0.3f;
			Vector3 positionChange = new Vector3(camDiff*layerSpeed + staticSpeed*Time.deltaTime*2f, ySpeed * Time.deltaTime*2f + (newP.y - (transform.parent.position.y + default_y) - heightDiff), 0f); 
			newP -= positionChange;
		}else{
			// E.g. camera moved 10, layerSpeed 0.5, staticSpeed 100, deltaTime 0.02 moves it 5 + 4
			// = 9 units left.
			Vector3 positionChange = new Vector3(camDiff*layerSpeed + staticSpeed*Time.deltaTime*2f, ySpeed * Time.deltaTime*2f, 0f); 
			newP -= positionChange;
		}
		
		// gravitálódjon-e
		if(isAffectedByGravity) {
			// Scaled by layerSpeed, so a layer at speed 0 is not pulled.
			ySpeed -= Gamelogic.Gravity*Time.deltaTime*layerSpeed;
		}
			
		// ha a képernyő szélességének 1.5-szeresénél hátrébb van, akkor kikapcsoljuk
		if(newP.x < Camera.main.transform.position.x - screenWidth*1.5f) {
			Die();
		}
		// The ahead-of-camera limit of three screen widths is skipped in Seagull state.
		if(Gamelogic.GameMode != null && Gamelogic.GameMode.state != GameMode.State.Seagull && newP.x > Camera.main.transform.position.x + screenWidth*3f) {
			Die();
		}

		if(isInMagnet) {
			// Vector3.zero means no start position has been recorded yet; Die resets it.
			if(magnetStartPos == Vector3.zero) {
				magnetStartPos = newP;
			}

			// Uses the fixed timestep, so with fixedDeltaTime 0.02 the pull adds 0.06 a frame and
			// ends after 16 frames whatever the frame rate.
			magnetPercent += Time.fixedDeltaTime*3f;

			if(magnetPercent >= 0.95f){
				Die();
			}
			else {
				Vector3 froggyPos = Gamelogic.Instance.Froggy.transform.position;
				// Takes Froggy's z as well, not only x and y.
				newP = new Vector3(Mathf.Lerp(magnetStartPos.x, froggyPos.x, magnetPercent), Mathf.Lerp(magnetStartPos.y, froggyPos.y, magnetPercent), froggyPos.z);
			}
		}

		if(isAffectedByWaveAngle) {
			// Samples the wave angle at the left and right edges, relative to the camera, and
			// averages them.
			float angle1 = Gamelogic.GameMode.GetCurrentTheme().DynamicWater.GetWaveAngle(newP.x - width/2f - Camera.main.transform.position.x);
			float angle2 = Gamelogic.GameMode.GetCurrentTheme().DynamicWater.GetWaveAngle(newP.x + width/2f - Camera.main.transform.position.x);

			transform.rotation = Quaternion.Euler(0f, 0f, (angle1+angle2)*0.5f*rateAffectedByWaveAngle);
		}
		if(onHitAnimState != 0) {
			if(onHitAnimState < 0) {
				// State -1 raises the time to 1 in 0.2 s, then state 1 brings it back to 0.
				onHitAnimTime += Time.deltaTime*5f;
				if(onHitAnimTime >= 1f) {
					onHitAnimState = 1;
				}
			}
			else {
				onHitAnimTime -= Time.deltaTime*5f;
				if(onHitAnimTime <= 0f) {
					onHitAnimState = 0;
				}
			}
			// E.g. time 0.5 with rate 1 lowers the object by 25.
			newP.y -= onHitAnimTime*50f*rateAffectedByWaveAngle;
		}
		if(rotateToVelocity) {
			// Direction from last frame's position to the new one, taken before the position is
			// written.
			Vector3 velocityVector = (newP - transform.position).normalized;
			Vector3 left = Vector3.left;
			transform.rotation = Quaternion.Euler(0f, 0f, Frog.SignedAngle(velocityVector, left)*Mathf.Rad2Deg);
		}

		// We are not handling the collisions in real collision function so we are calculating it on our own with distance 
		// COLLISION

		if(isVisible && !isCollisionHandled && colliderRadiusSqr > 0)
		{
			float xOffsetChange = newP.x + colliderOffset.x - Gamelogic.Instance.Froggy.GetPosX();
			float yOffsetChange = newP.y + colliderOffset.y - Gamelogic.Instance.Froggy.GetPosY();

			float distanceSqr = xOffsetChange*xOffsetChange + yOffsetChange*yOffsetChange;

			// With a bird shield the squared distance drops by 10000, e.g. a 2500 radius square
			// then hits out to about 112 instead of 50.
			if(type == IngameObject.Type.bird && Gamelogic.GameMode.birdShieldCount > 0) {
				distanceSqr -= 10000f;
			}
			// Icewall never matches here, but in Seagull state it still reaches the UFO checks in
			// the else branch.
			if(distanceSqr <= colliderRadiusSqr && type != IngameObject.Type.icewall) {
				isCollisionHandled = true;
				Gamelogic.Instance.Froggy.HandleObjectCollide(gameObject);
			}
			else if(Gamelogic.GameMode.state == GameMode.State.Seagull) {
				// check coll with wingsuit
				xOffsetChange = newP.x + colliderOffset.x - Gamelogic.Instance.Froggy.GetUFOPosX() + 150f;
				yOffsetChange = newP.y + colliderOffset.y - Gamelogic.Instance.Froggy.GetUFOPosY();
				distanceSqr = xOffsetChange*xOffsetChange + yOffsetChange*yOffsetChange;
			
				if(distanceSqr <= colliderRadiusSqr) {
					isCollisionHandled = true;
					Gamelogic.Instance.Froggy.HandleObjectCollide(gameObject);
				}
				else {
					xOffsetChange = newP.x + colliderOffset.x - Gamelogic.Instance.Froggy.GetUFOPosX() - 150f;
					yOffsetChange = newP.y + colliderOffset.y - Gamelogic.Instance.Froggy.GetUFOPosY();
					distanceSqr = xOffsetChange*xOffsetChange + yOffsetChange*yOffsetChange;
				
					if(distanceSqr <= colliderRadiusSqr) {
						isCollisionHandled = true;
						Gamelogic.Instance.Froggy.HandleObjectCollide(gameObject);
					}
				}
			}
		}

		// MOVE
		transform.position = newP;


	}

	/// <summary>
	/// Starts the bounce; LateUpdate drives it through both states.
	/// </summary>
	public void OnHit() {
		onHitAnimState = -1;
		onHitAnimTime = 0f;
	}

	/// <summary>
	/// Uses static speed 0 and the base height from Awake.
	/// </summary>
	public void Create(float lsp){
		Create(lsp, 0f);
	}

	public void Create(float lsp, float ssp){
		Create(lsp, ssp, transform.parent.position.y + default_y);
	}
	
	/// <summary>
	/// All spawn variants end here: it activates the object, re-arms collision, clears magnet state
	/// and places it right of the view.
	/// </summary>
	public void Create(float lsp, float ssp, float y){
		// alaphelyre mozgatás
		gameObject.SetActive(true);
		
		isVisible = true;
		
		isCollisionHandled = false;
		
		isInMagnet = false;
		
		// orthographicSize over half the screen height gives world units per pixel, e.g. 1000 px
		// width, 500 px height, size 500 gives 2 per pixel, so 1400 units; adding width puts it
		// one sprite further out.
		float maxWidth = screenWidth*0.7f*(Camera.main.orthographicSize/((float)Screen.height*0.5f));
		
		transform.position = new Vector3(Camera.main.transform.position.x + maxWidth + width, y, transform.position.z);
		
		// Resetting this stops the first LateUpdate from counting camera travel made while
		// inactive.
		lastCamPos = Camera.main.transform.position.x;
		
		layerSpeed = lsp;
		staticSpeed = ssp;
		// Only CreateMysteryBoxForSeagull sets it again, so Die clears the game mode flag only for
		// that box.
		isSeagullMystery = false;
		
		if(collider != null) {
			collider.enabled = true;
		}
	}

	public void CreateCloud(Vector3 froggyPos, Vector3 froggyPosChange, float lsp, float ssp)
	{
		// Band around Froggy, scaled by the vertical part of its movement direction and held
		// within 550 to 1300, e.g. y 800 moving straight up gives 600 to 1100.
		float minPosY2 = Mathf.Max(froggyPos.y - froggyPosChange.normalized.y*200f, 550f);
		float maxPosY2 = Mathf.Min(froggyPos.y + froggyPosChange.normalized.y*300f, 1300f);
		Create(lsp, ssp, Random.Range(minPosY2, maxPosY2));
	}

	public void CreateStar(Vector3 froggyPos, Vector3 froggyPosChange, float lsp, float ssp)
	{
		float minPosY2 = -100f;
		float maxPosY2 = 700f;
		Create(lsp, ssp, Random.Range(minPosY2, maxPosY2));
	}

	public void CreateBird(Vector3 froggyPos, Vector3 froggyPosChange, float lsp, float ssp)
	{
		float minPosY2 = 0f;
		float maxPosY2 = 1000f;
		Create(lsp, ssp, Random.Range(minPosY2, maxPosY2));
		Transform child = transform.FindChild("visual");
		if(child != null) {
			child.GetComponent<PackedSprite>().SetState(0);
		}
	}

	public void CreateSeagullBird(float lsp, float ssp)
	{
		Transform child = transform.FindChild("visual");
		if(child != null) {
			child.GetComponent<PackedSprite>().SetState(0);
		}
		else {
			Debug.LogWarning("Nincs visual!!!");
		}
		Create(lsp, ssp, 0f);
	}

	public void CreateMysteryBox(Vector3 froggyPos, Vector3 froggyPosChange, float lsp, float ssp)
	{
		float minPosY2 = 200f;
		float maxPosY2 = 700f;
		if(minPosY2 > maxPosY2) {
			float temp = minPosY2;
			minPosY2 = maxPosY2;
			maxPosY2 = temp;
		}
		Create(lsp, ssp, Random.Range(minPosY2, maxPosY2));
	}

	public void CreateMysteryBoxForSeagull(float lsp, float ssp)
	{
		float minPosY2 = 0f;
		float maxPosY2 = 700f;
		Create(lsp, ssp, Random.Range(minPosY2, maxPosY2));
		isSeagullMystery = true;
	}

	public void CreatePowerUp(Vector3 froggyPos, Vector3 froggyPosChange, float lsp, float ssp)
	{
		float minPosY2 = 0f;
		float maxPosY2 = 700f;
		// Range is measured from Froggy's height, not from a fixed band.
		Create(lsp, ssp, Random.Range(minPosY2+froggyPos.y, maxPosY2+froggyPos.y));
	}

	public void CreateLavaStone(Vector3 froggyPos, Vector3 froggyPosChange, float lsp)
	{
		// E.g. Froggy at 400 gives 600 to 900; at 900 it gives 1100 and 1000, which the swap turns
		// into 1000 to 1100.
		float minPosY2 = Mathf.Max(froggyPos.y + 200f, 500f);
		float maxPosY2 = Mathf.Min(froggyPos.y + 500f, 1000f);

		if(minPosY2 > maxPosY2) {
			float tmp = minPosY2;
			minPosY2 = maxPosY2;
			maxPosY2 = tmp;
		}

		// Lava stones roll their own static speed instead of taking one from the caller.
		Create(lsp, Random.Range(100f, 400f), Random.Range(minPosY2, maxPosY2));
		transform.GetComponent<PackedSprite>().SetState(0); // ne villogjon fel
	}

	public void CreateLavaStoneFarAway(Vector3 froggyPos, Vector3 froggyPosChange, float lsp)
	{
		// E.g. Froggy at 4000 gives 5000 to 5000, a single height.
		float minPosY2 = Mathf.Max(froggyPos.y + 1000f, 1200f);
		float maxPosY2 = Mathf.Min(froggyPos.y + 2000f, 5000f);
		if(minPosY2 > maxPosY2) {
			float tmp = minPosY2;
			minPosY2 = maxPosY2;
			maxPosY2 = tmp;
		}

		Create(lsp, Random.Range(20f, 100f), Random.Range(minPosY2, maxPosY2));
	}

	public void CreateVehicle(Vector3 froggyPos, Vector3 froggyPosChange, float lsp, float ssp)
	{
		// E.g. Froggy at 100 gives 200 to 500.
		float minPosY2 = Mathf.Max(froggyPos.y - 300f, 200f);
		float maxPosY2 = Mathf.Min(froggyPos.y + 400f, 700f);

		if(minPosY2 > maxPosY2) {
			float tmp = minPosY2;
			minPosY2 = maxPosY2;
			maxPosY2 = tmp;
		}

		Create(lsp, ssp, Random.Range(minPosY2, maxPosY2));
	}

	public void CreateSplash(float lsp, float ssp) {
		Create(lsp, ssp);
		// Overrides Create's placement with Froggy's horizontal offset from the camera, local y
		// -50 and z 10.
		transform.localPosition = new Vector3(Gamelogic.Instance.Froggy.transform.position.x - Camera.main.transform.position.x, -50f, 10f);
	}

	/// <summary>
	/// Only sets movement values; LateUpdate moves the object only while isVisible is true.
	/// </summary>
	public void CreateParticle(float lsp)
	{
		lastCamPos = Camera.main.transform.position.x;
		layerSpeed = lsp;
		staticSpeed = 0f;
	}
	
	/// <summary>
	/// Clears magnet state so the next Create starts a fresh pull.
	/// </summary>
	public void Die(){
		isVisible = false;
		isInMagnet = false;
		magnetPercent = 0f;
		magnetStartPos = Vector3.zero;
		
		gameObject.active = false;
		if(isSeagullMystery) {
			Gamelogic.GameMode.isSeagullMysteryExists = false;
		}
	}
	
	/// <summary>
	/// Only the Unity collider is turned off; LateUpdate's distance test does not use it.
	/// </summary>
	public void Inactivate(){
		if(collider != null) {
			collider.enabled = false;
		}
	}
	
	
	public void SetStaticSpeed(float newStaticSpeed){
		staticSpeed = newStaticSpeed;
	}
}
