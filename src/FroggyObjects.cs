/*
 * Holds serialisable triads and states, plus the component that builds the player from shared data
 * on the "LoadedData" object. A triad ties a state, a bone and a sprite together. Init loads the
 * skeleton, atlases, triads and states. It then creates one plane per bone, parents each plane
 * under its bone, and shows the planes of the current state. ChangeDataState pauses the skeleton,
 * plays the new state's animations and shows the planes again. UpdateTriads hides every plane and
 * bone, then enables only those whose triad matches the active state's id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FroggyObjectTriad
{
	public int StateId;
	public int BoneId;
	public int SpriteId;

	public FroggyObjectTriad()
	{
	}

	public FroggyObjectTriad(int bone, int st, int spr)
	{
		StateId = st;
		BoneId = bone;
		SpriteId = spr;
	}

	override public bool Equals(object obj)
	{
		FroggyObjectTriad triad = obj as FroggyObjectTriad;
		// Only bone and state are compared, so two triads that differ only in sprite count as
		// equal.
		return BoneId == triad.BoneId && StateId == triad.StateId;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
		
}


[Serializable]
public class FroggyObjectDataState
{
	/// <summary>
	/// Name given to every state built with the parameterless constructor.
	/// </summary>
	public static string DEFAULT_NAME = "Default State";

	public class TerrainObjectStateVisibility
	{
		public bool IsEnabled{ get; set; }
		public int MinInterval{ get; set; }
		public int MaxInterval{ get; set; }
		public int MinDuration{ get; set; }
		public int MaxDuration{ get; set; }
	}

	public int Id;
	public string Name;
	public bool IsDefault;
	public bool IsPassable;
	public List<string> Animations;
	
	public FroggyObjectDataState()
	{
		Name = DEFAULT_NAME;
	}
}


public class FroggyPlayer : MonoBehaviour
{	
	/// <summary>
	/// LoadTriads replaces both collections with the ones held by the XMLHolder, so these empty
	/// instances only matter before Init runs.
	/// </summary>
	private List<FroggyObjectTriad> triads = new List<FroggyObjectTriad>();
	private DataStateDictionary dataStates = new DataStateDictionary();
	
	private SkeletonData skeletonData;
	private Skeleton skeleton;
	
	private FroggyObjectDataState dataState;

	public SpritePlaneScript prefab_plane;

	private List<SpritePlaneScript> planes = new List<SpritePlaneScript>();

	private bool isFlipped = false;
	
	/// <summary>
	/// Order matters: LoadPlanes reads the skeleton's bones, so LoadSkeleton must run first.
	/// UpdateTriads needs the planes, triads and states already loaded.
	/// </summary>
	public void Init()
	{	
		LoadSkeleton();
		LoadAtlas();
		LoadTriads();
		LoadPlanes();
		
		UpdateTriads();
	}

	void OnDestroy()
	{
		skeleton.Dispose();
		TextureAtlas.DisposeAll();
		SpriteData.DisposeAll();

		triads.Clear();
		planes.Clear();
		dataStates.Clear();
	}
	
	public void UpdateFroggy()
	{
		skeleton.Update(isFlipped);
	}

	public void SetFlipped(bool flipped)
	{
		isFlipped = flipped;

		// Sets the flip on the plane class, then flips and updates each plane that has a sprite
		// straight away.
		SpritePlaneScript.SetFlipped(flipped);

		foreach(SpritePlaneScript plane in planes)
		{
			if(plane != null && plane.GetSprite() != null)
			{
				plane.GetSprite().SetFlipped(flipped);
				plane.Update();
			}
		}
	}

	public void ChangeDataState(string name)
	{
		ChangeDataState(name, null);
	}

	/// <summary>
	/// A null name clears the active state, hides everything and calls onFinished at once. A known
	/// name pauses the old state, plays the new one and hands onFinished to the skeleton. An
	/// unknown name keeps the current state and calls onFinished at once, so a caller waiting on it
	/// still gets called back.
	/// </summary>
	public void ChangeDataState(string name, SimulatedAnimation.dOnFinished onFinished)
	{
		if (name == null) // deactivate previous
		{
			DeactivateDataState(dataState);
			dataState = null;
			
			UpdateTriads();

			if(onFinished != null)
				onFinished();
		}
		else if (dataStates.ContainsKey(name))
		{
			DeactivateDataState(dataState);
			dataState = dataStates.Get(name);
			ActivateDataState(dataState, onFinished);
			
			UpdateTriads();
		}
		else
		{
			if(onFinished != null)
				onFinished();
		}
	}

	private void ActivateDataState(FroggyObjectDataState state)
	{
		ActivateDataState(state, null);
	}
	
	/// <summary>
	/// A state with no animation list calls onFinished straight away. A null state never calls it.
	/// Every animation in the list is given the same callback.
	/// </summary>
	private void ActivateDataState(FroggyObjectDataState state, SimulatedAnimation.dOnFinished onFinished)
	{
		if (state != null)
		{
			if (state.Animations != null)
			{
				foreach (string animation in state.Animations)
				{
					if (skeleton != null) {
						skeleton.Play (animation, onFinished);
					}
				}
			}
			else
			{
				if(onFinished != null)
					onFinished();
			}
		}
	}
	
	private void DeactivateDataState(FroggyObjectDataState state)
	{
		if (skeleton != null)
		{
			// Deactivating pauses the whole skeleton, whichever state is passed in.
			skeleton.Pause();
		}
	}

	/// <summary>
	/// Linear search by bone id. Logs an error and returns null when no plane matches.
	/// </summary>
	private SpritePlaneScript GetPlaneByBoneID(int id)
	{
		foreach (SpritePlaneScript psp in planes) {
			if (psp.boneId == id) {
				return psp;
			}
		}

		Debug.LogError("Can't find plane with boneId: " + id);
		return null;
	}

	/// <summary>
	/// Because everything is hidden first, a plane stays visible only if a triad for the current
	/// state names its bone. With no active state, all planes and bones stay hidden.
	/// </summary>
	private void UpdateTriads()
	{
		if (skeleton == null)
			return;

		foreach (SpritePlaneScript psp in planes) {
			if(psp == null) continue;

			Skeleton.Bone bone = skeleton.GetBone(psp.boneId);
			psp.gameObject.active = false;
			bone.active = false;
		}

		if (dataState == null)
			return;

		foreach (FroggyObjectTriad triad in triads) {
			if (triad.StateId == dataState.Id) {
				if(triad == null) {
					Debug.LogError("Triad is null");
				}



				SpritePlaneScript psp = GetPlaneByBoneID(triad.BoneId);
					
				if (psp != null) {
					Skeleton.Bone bone = skeleton.GetBone(psp.boneId);
					psp.gameObject.active = true;
					bone.active = true;

					Tg_Sprite spr = psp.GetSprite();
					// The sprite is rebuilt only when it is missing or its id differs from the
					// triad's. Otherwise the existing sprite just takes the current flip.
					if (spr == null || spr.spriteData.Id != triad.SpriteId) {
						psp.SetSprite(new Tg_Sprite(triad.SpriteId, isFlipped));
					} else {
						psp.GetSprite().SetFlipped(isFlipped);
					}
				}

			}
		}
	}

	private void LoadPlanes()
	{
		// Planes are parented to this object, sorted by bone id, then moved under their bone's
		// object with zero local rotation and position, so they follow the bone.
		List<Skeleton.Bone> bones = skeleton.GetBones();
		
		foreach(Skeleton.Bone bone in bones)
		{
			SpritePlaneScript psp = Instantiate(prefab_plane) as SpritePlaneScript;
			psp.Init();
			
			psp.name = bone.fixData.Name;
			psp.transform.parent = transform;
			psp.boneId = bone.fixData.Id;
			planes.Add(psp);
		}

		planes.Sort((SpritePlaneScript p1, SpritePlaneScript p2) => { return p1.boneId.CompareTo(p2.boneId); });

		foreach (SpritePlaneScript psp in planes) {
			if(psp == null) continue;

			Skeleton.Bone bone = skeleton.GetBone(psp.boneId);
			if (bone == null)
				continue;

			psp.transform.parent = bone.boneObject.transform;
			psp.transform.localEulerAngles = Vector3.zero;
			psp.transform.localPosition = Vector3.zero;
		}
	}

	private void LoadSkeleton()
	{
		// Needs a "LoadedData" object that carries an XMLHolder in the scene. The atlases, triads
		// and states come from the same holder.
		skeletonData = GameObject.Find("LoadedData").GetComponent<XMLHolder>().skeletonData;
		
		skeleton = new Skeleton(skeletonData, 161);
		
		skeleton.CreateBoneObjects(gameObject);
		skeleton.SimulateAnimations();
		skeleton.RefreshBoneObjects(false);
	}
	
	private void LoadAtlas()
	{
		TextureAtlas.atlases = GameObject.Find("LoadedData").GetComponent<XMLHolder>().atlases;

		foreach (TextureAtlas atlas in TextureAtlas.atlases.values)
		{
			atlas.Init();
		}
	}
	
	private void LoadTriads()
	{
		triads = GameObject.Find("LoadedData").GetComponent<XMLHolder>().triads;
		dataStates = GameObject.Find("LoadedData").GetComponent<XMLHolder>().dataStates;
	}
}
