/*
 * Defines a simpler triad and state pair, plus a component that builds a skeleton with a sprite
 * for each bone. Start runs Init, which creates the skeleton and makes a BoneSprite on an
 * instantiated plane for every bone except id 1. It sorts these sprites by bone id, creates the
 * bone objects, parents each sprite under its bone and runs a forced UpdateTriads. LateUpdate
 * steps the skeleton only when it reports that it needs an update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SkeletonTriad
{
	public SkeletonTriad()
	{
	}
	
	public SkeletonTriad(int bone, int st, int spr)
	{
		StateId = st;
		BoneId = bone;
		SpriteId = spr;
	}
	
	public int StateId;
	public int BoneId;
	public int SpriteId;

	public override bool Equals(object obj)
	{
		SkeletonTriad triad = obj as SkeletonTriad;
		// As with the serialisable triad, equality ignores the sprite id.
		return BoneId == triad.BoneId && StateId == triad.StateId;
	}
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}

public class SkeletonDataState
{
	public static string DEFAULT_NAME = "Default State";
	
	public SkeletonDataState()
	{
		Name = DEFAULT_NAME;
	}
	
	public int Id { get; set; }
	public string Name { get; set; }
	public bool IsDefault { get; set; }
	public List<string> Animations { get; set; }
}


public class FroggySkeleton : MonoBehaviour {
	private SkeletonData skeletonData = new SkeletonData();
	private FroggyAtlas atlas;
	private Skeleton skeleton;
	private List<BoneSprite> boneSprites = new List<BoneSprite>();
	
	public Dictionary<string, SkeletonDataState> States = new Dictionary<string, SkeletonDataState>();
	public List<SkeletonTriad> Triads = new List<SkeletonTriad>();

	public Transform planePrefab;
	
	public SkeletonDataState dataState;
	
	private bool isDisposed = false;
	
	/// <summary>
	/// Bone objects must already exist, so LoadSkeleton calls this after CreateBoneObjects. Sprites
	/// whose bone is not found keep their current parent.
	/// </summary>
	public void SetBonePlaneParents()
	{
		foreach (BoneSprite bs in boneSprites) {
			if (bs == null) {
				continue;
			}

			Skeleton.Bone bone = skeleton.GetBone(bs.boneID);
			if (bone == null)
				continue;

			bs.transform.parent = bone.boneObject.transform;
			bs.transform.localEulerAngles = Vector3.zero;
			bs.transform.localPosition = Vector3.zero;
		}
	}
	
	void Start()
	{
		Init();
	}
	
	public void Init()
	{
		LoadSkeleton();
	}
	
	void LateUpdate()
	{
		EntityUpdate();
	}
	
	private void EntityStart()
	{
		skeleton.Update(false);
	}

	private void EntityUpdate()
	{
		if (skeleton != null && skeleton.NeedUpdate())
		{
			skeleton.Update(false);
		}		
	}

	private void Dispose()
	{
		if (isDisposed)
			return;
		
		boneSprites.Clear();

		skeleton.Dispose();
		skeleton = null;
		
		gameObject.active = false;
		GameObject.Destroy(gameObject);
	}

	private void LoadSkeleton()
	{	
		skeleton = new Skeleton(skeletonData, 1);
		skeleton.objName = name;

		List<Skeleton.Bone> bones = skeleton.GetBones();
		
		foreach(Skeleton.Bone bone in bones)
		{
			// Bone id 1 gets no sprite plane.
			if (bone.fixData.Id == 1)
				continue;

			BoneSprite bs = CreateBoneSprite();
			
			bs.transform.parent = transform;
			bs.boneID = bone.fixData.Id;
			boneSprites.Add(bs);
		}

		// Sorting by bone id gives the sprite list a fixed order, whatever order the bones come
		// back in.
		boneSprites.Sort((BoneSprite p1, BoneSprite p2) => { return p1.boneID.CompareTo(p2.boneID); });
		
		skeleton.SimulateAnimations();
		
		skeleton.CreateBoneObjects(transform.gameObject);
		
		SetBonePlaneParents();
		
		UpdateTriads(true);
	}
	
	private BoneSprite CreateBoneSprite()
	{	
		Transform plane = Instantiate(planePrefab) as Transform;

		plane.gameObject.AddComponent<BoneSprite>();

		BoneSprite bs = plane.gameObject.GetComponent<BoneSprite>();
		// Init runs a forced pass, but with no sprite assigned yet it changes nothing. The real
		// sizing happens later through SetSprite.
		bs.Init(atlas);
		
		return bs;
	}
	
	public BoneSprite GetBoneSpriteByBoneID(int boneID)
	{
		// Returns null when no sprite has the given bone id.
		return boneSprites.Find(delegate(BoneSprite e) { return e.boneID == boneID; });
	}
	
	public void PlayAnimation(string name, SimulatedAnimation.dOnFinished onFinished)
	{
		if (skeleton != null)
		{
			skeleton.Play(name, onFinished);
		}
	}
	
	public void StopAnimation()
	{
		if (skeleton != null)
		{
			skeleton.Pause();
		}
	}

	/// <summary>
	/// With forced false, this only hides every sprite and bone. With forced true, it then shows
	/// those whose triad matches dataState's id, so dataState must be set. A sprite is replaced,
	/// unflipped, only when it is missing or its id differs.
	/// </summary>
	public void UpdateTriads(bool forced)
	{
		foreach (BoneSprite bs in boneSprites) {
			if(bs == null) continue;

			Skeleton.Bone bone = skeleton.GetBone(bs.boneID);
			bs.gameObject.active = false;
			bone.active = false;
		}

		if(forced == false)
			return;

		foreach (SkeletonTriad triad in Triads) {
			if (triad.StateId == dataState.Id) {
				BoneSprite bs = GetBoneSpriteByBoneID(triad.BoneId);
				
				if (bs != null) {
					Skeleton.Bone bone = skeleton.GetBone(bs.boneID);
					bs.gameObject.active = true;
					bone.active = true;
					
					FroggySprite spr = bs.GetSprite();
					if (spr == null || spr.spriteData.Id != triad.SpriteId) {
						bs.SetSprite(new FroggySprite(triad.SpriteId, false));
					}
				}

			}
		}
	}
}
