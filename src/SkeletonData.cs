using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Imported rig data: the bones (each with its rest pose) and the clips, whose keys give a bone's
/// local position and angle at a time.
/// </summary>
[Serializable]
public class SkeletonData
{
	[Serializable]
	public class Key
	{
		public int BoneId;
		public float Time;
		public Vector3 Position;
		public float Angle;
	}

	[Serializable]
	public class Clip
	{
		public string Name;
		public float Length;
		public List<Key> Keys = new List<Key>();
	}

	public List<Skeleton.BoneFixData> Bones = new List<Skeleton.BoneFixData>();
	public List<Clip> Clips = new List<Clip>();
}
