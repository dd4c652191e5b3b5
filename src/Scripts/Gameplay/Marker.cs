/*
 * Exposes an Inspector-set id as read-only.
 */
using UnityEngine;

public class Marker : MonoBehaviour {
	[SerializeField]
	private int id;
	public int Id {
		get { return id;}
	}
}
