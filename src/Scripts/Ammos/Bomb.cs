/*
 * Physics-driven ammo. Fire launches the rigidbody with initialVelocity, with x mirrored for Left;
 * the default (10, 5) becomes (-10, 5). Update explodes the bomb once its y drops below
 * FloorHeight, and Explode spawns explosionPrefab if one is set.
 */
using UnityEngine;

public class Bomb : Ammo
{
	const string EXPLODE_ANIMATION_NAME = "Explode";
	
	public Vector2 initialVelocity = new Vector2(10, 5);
	public GameObject explosionPrefab;

	protected override void Fire()
	{
		IsFlying = true;
		ammoRigidbody.velocity = new Vector2(FlyingDirection == Character.Direction.Left ? -initialVelocity.x : initialVelocity.x, initialVelocity.y);
		ammoRigidbody.WakeUp();
	}

	protected override void Explode()
	{
		IsFlying = false;
		ammoRigidbody.Sleep();

		if (explosionPrefab != null)
		{
			Instantiate(explosionPrefab, ammoTransform.position, Quaternion.identity);
		}

		Destroy(gameObject);
	}

	protected void Update()
	{
		if (IsFlying)
		{
			if (ammoTransform.position.y < FloorHeight)
			{
				Explode();
			}
		}
	}
}
