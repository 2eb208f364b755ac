using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clip made ready for one skeleton: its keys grouped by bone and sorted by time. While it plays
/// it poses the bones it moves, between the keys on either side of its time.
/// </summary>
public class SimulatedAnimation
{
	public delegate void dOnFinished();

	public dOnFinished onFinished;

	private float length;
	private float time;
	private Dictionary<Skeleton.Bone, List<SkeletonData.Key>> tracks = new Dictionary<Skeleton.Bone, List<SkeletonData.Key>>();

	public SimulatedAnimation(SkeletonData.Clip clip, Skeleton skeleton)
	{
		length = clip.Length;

		foreach (SkeletonData.Key key in clip.Keys)
		{
			Skeleton.Bone bone = skeleton.GetBone(key.BoneId);
			if (bone == null)
				continue;

			if (!tracks.ContainsKey(bone))
				tracks[bone] = new List<SkeletonData.Key>();
			tracks[bone].Add(key);
		}

		foreach (List<SkeletonData.Key> track in tracks.Values)
		{
			track.Sort((SkeletonData.Key k1, SkeletonData.Key k2) => { return k1.Time.CompareTo(k2.Time); });
		}
	}

	public void Start(dOnFinished onFinished)
	{
		this.onFinished = onFinished;
		time = 0;
		Pose();
	}

	/// <summary>
	/// Moves the clip on by deltaTime; true once it has reached its end.
	/// </summary>
	public bool Advance(float deltaTime)
	{
		time = Mathf.Min(time + deltaTime, length);
		Pose();
		return time >= length;
	}

	private void Pose()
	{
		foreach (KeyValuePair<Skeleton.Bone, List<SkeletonData.Key>> track in tracks)
		{
			SkeletonData.Key from = track.Value[0];
			SkeletonData.Key to = from;
			foreach (SkeletonData.Key key in track.Value)
			{
				to = key;
				if (key.Time >= time)
					break;
				from = key;
			}

			float t = to.Time > from.Time ? (time - from.Time) / (to.Time - from.Time) : 1;
			track.Key.position = Vector3.Lerp(from.Position, to.Position, t);
			track.Key.angle = Mathf.Lerp(from.Angle, to.Angle, t);
		}
	}
}
