/*
 * Re-raises Unity's collision and trigger callbacks on this object as C# events, so components
 * elsewhere can react to its contacts by subscribing. Each callback first checks the event for
 * null, since raising an event that has no subscribers would throw.
 */
using UnityEngine;

public class PhysicsEventDispatcher : MonoBehaviour {

	/// <summary>
	/// Handlers get the Collision for contact callbacks and the other Collider for trigger
	/// callbacks.
	/// </summary>
	public delegate void CollisionHandler(Collision collision);
	public delegate void TriggerHandler(Collider other);

	public event CollisionHandler CollisionEnterHandler;
	public event CollisionHandler CollisionStayHandler;
	public event CollisionHandler CollisionExitHandler;
	public event TriggerHandler TriggerEnterHandler;
	public event TriggerHandler TriggerStayHandler;
	public event TriggerHandler TriggerExitHandler;

	void OnCollisionEnter(Collision collision) {
		if (CollisionEnterHandler != null) {
			CollisionEnterHandler(collision);
		}
	}
	void OnCollisionStay(Collision collision) {
		if (CollisionStayHandler != null) {
			CollisionStayHandler(collision);
		}
	}
	void OnCollisionExit(Collision collision) {
		if (CollisionExitHandler != null) {
			CollisionExitHandler(collision);
		}
	}
	void OnTriggerEnter(Collider other) {
		if (TriggerEnterHandler != null) {
			TriggerEnterHandler(other);
		}
	}
	void OnTriggerStay(Collider other) {
		if (TriggerStayHandler != null) {
			TriggerStayHandler(other);
		}
	}
	void OnTriggerExit(Collider other) {
		if (TriggerExitHandler != null) {
			TriggerExitHandler(other);
		}
	}
}
