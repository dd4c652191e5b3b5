using UnityEngine;
using System.Collections.Generic;

// The old tutorial screens' anchors: the transforms that the Tutorial popup's pointer and arrow point at ("UI:<name>").
public class TutorialManagerOld : MonoBehaviour
{
	public Transform[] points;

	public Dictionary<string, Transform> TutorialPointsObject { get; set; }

	private void Awake()
	{
		TutorialPointsObject = new Dictionary<string, Transform>();
		foreach (Transform point in points)
		{
			// Keys are the point objects' names. If two points share a name, the later one
			// replaces the earlier.
			TutorialPointsObject[point.name] = point;
		}
	}
}
