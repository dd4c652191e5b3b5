using UnityEngine;
using System.Collections.Generic;

// A unit's sight: a trigger collider under the unit; it keeps the opposing units it sees.
public class Vision : MonoBehaviour
{
	private List<Character> inSight = new List<Character>();

	// An opposing unit is in sight to the right of the unit.
	public bool HasRightTarget
	{
		get
		{
			foreach (Character c in inSight)
			{
				if (c && c.Hp > 0f && c.transform.position.x > transform.position.x)
				{
					return true;
				}
			}
			return false;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		Character seen = other.attachedRigidbody == null ? null : other.attachedRigidbody.GetComponent<Character>();
		Character self = collider.attachedRigidbody.GetComponent<Character>();
		if (seen != null && seen.UnitOwner != self.UnitOwner && !inSight.Contains(seen))
		{
			inSight.Add(seen);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.attachedRigidbody != null)
		{
			inSight.Remove(other.attachedRigidbody.GetComponent<Character>());
		}
	}
}
