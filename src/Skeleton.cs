using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A 2D rig made from SkeletonData: the bone with the given root id and every bone below it. Each
/// bone gets a GameObject under its parent bone's (the root's under the owner), clips pose the
/// bones over their length in game time, and the pose is pushed to the bone objects.
/// </summary>
public class Skeleton
{
	[Serializable]
	public class BoneFixData
	{
		public int Id;
		public string Name;
		public int ParentId;
		public Vector3 Position;
		public float Angle;
	}

	public class Bone
	{
		public BoneFixData fixData;
		public bool active = true;
		public GameObject boneObject;
		public Vector3 position;
		public float angle;

		public Bone(BoneFixData fixData)
		{
			this.fixData = fixData;
			position = fixData.Position;
			angle = fixData.Angle;
		}
	}

	public string objName;

	private SkeletonData data;
	private int rootId;
	private List<Bone> bones = new List<Bone>();
	private Dictionary<string, SimulatedAnimation> animations = new Dictionary<string, SimulatedAnimation>();
	private List<SimulatedAnimation> playing = new List<SimulatedAnimation>();
	private bool changed = true;

	public Skeleton(SkeletonData data, int rootId)
	{
		this.data = data;
		this.rootId = rootId;

		foreach (BoneFixData fix in data.Bones)
		{
			if (fix.Id == rootId)
				AddBone(fix);
		}
	}

	private void AddBone(BoneFixData fix)
	{
		bones.Add(new Bone(fix));

		foreach (BoneFixData child in data.Bones)
		{
			if (child.ParentId == fix.Id && child.Id != rootId)
				AddBone(child);
		}
	}

	public List<Bone> GetBones()
	{
		return bones;
	}

	public Bone GetBone(int id)
	{
		return bones.Find(delegate(Bone b) { return b.fixData.Id == id; });
	}

	public void CreateBoneObjects(GameObject parent)
	{
		foreach (Bone bone in bones)
		{
			bone.boneObject = new GameObject(objName == null ? bone.fixData.Name : objName + "_" + bone.fixData.Name);
		}

		foreach (Bone bone in bones)
		{
			Bone parentBone = bone.fixData.Id == rootId ? null : GetBone(bone.fixData.ParentId);
			bone.boneObject.transform.parent = parentBone != null ? parentBone.boneObject.transform : parent.transform;
			bone.boneObject.transform.localScale = Vector3.one;
		}

		changed = true;
	}

	public void SimulateAnimations()
	{
		animations.Clear();

		foreach (SkeletonData.Clip clip in data.Clips)
		{
			animations[clip.Name] = new SimulatedAnimation(clip, this);
		}
	}

	/// <summary>
	/// Pushes the pose to the bone objects, mirrored on x when flipped. Hidden bones are skipped.
	/// </summary>
	public void RefreshBoneObjects(bool flipped)
	{
		foreach (Bone bone in bones)
		{
			if (bone.boneObject == null || !bone.active)
				continue;

			bone.boneObject.transform.localPosition = new Vector3(flipped ? -bone.position.x : bone.position.x, bone.position.y, bone.position.z);
			bone.boneObject.transform.localEulerAngles = new Vector3(0, 0, flipped ? -bone.angle : bone.angle);
		}
	}

	/// <summary>
	/// Moves the playing clips on by Time.deltaTime and refreshes the bone objects. A clip that has
	/// reached its end stops on its last pose, and then its onFinished is called.
	/// </summary>
	public void Update(bool flipped)
	{
		List<SimulatedAnimation> finished = new List<SimulatedAnimation>();
		foreach (SimulatedAnimation anim in playing)
		{
			if (anim.Advance(Time.deltaTime))
				finished.Add(anim);
		}

		RefreshBoneObjects(flipped);
		changed = false;

		foreach (SimulatedAnimation anim in finished)
		{
			playing.Remove(anim);
		}

		foreach (SimulatedAnimation anim in finished)
		{
			if (anim.onFinished != null)
				anim.onFinished();
		}
	}

	public bool NeedUpdate()
	{
		return changed || playing.Count > 0;
	}

	/// <summary>
	/// Starts the named clip from its beginning, beside the clips already playing. An unknown name
	/// calls onFinished at once.
	/// </summary>
	public void Play(string name, SimulatedAnimation.dOnFinished onFinished)
	{
		SimulatedAnimation anim;
		if (!animations.TryGetValue(name, out anim))
		{
			if (onFinished != null)
				onFinished();
			return;
		}

		playing.Remove(anim);
		anim.Start(onFinished);
		playing.Add(anim);
		changed = true;
	}

	/// <summary>
	/// Stops every clip on its current pose.
	/// </summary>
	public void Pause()
	{
		playing.Clear();
	}

	/// <summary>
	/// Stops the clips and destroys the bone objects, with whatever hangs on them.
	/// </summary>
	public void Dispose()
	{
		playing.Clear();

		foreach (Bone bone in bones)
		{
			if (bone.boneObject != null)
				GameObject.Destroy(bone.boneObject);
			bone.boneObject = null;
		}
	}
}
