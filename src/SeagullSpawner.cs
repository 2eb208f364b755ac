using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layout of a seagull ride section. Its marker children give the places of the birds, the stars
/// and the tutorial triggers, told apart by the start of their names: "bird", "star", "trigger".
/// </summary>
public class SeagullSpawner : MonoBehaviour
{
	public List<Transform> GetBirdPoints()
	{
		return GetPoints("bird");
	}

	public List<Transform> GetStarPoints()
	{
		return GetPoints("star");
	}

	public List<Transform> GetTriggerPoints()
	{
		return GetPoints("trigger");
	}

	private List<Transform> GetPoints(string prefix)
	{
		List<Transform> points = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.name.StartsWith(prefix))
				points.Add(child);
		}
		return points;
	}
}
