using UnityEngine;
using System.Collections.Generic;

public class TutorialManagerOld : MonoBehaviour
{
	public Dictionary<string, Transform> TutorialPointsObject { get; set; }
}
