/*
 * Arcing ammo that flies to a point set relative to its start in x and to FloorHeight in y, then
 * hands its stats to a spawned explosion. Fire runs two iTween value tweens, each lasting
 * dropDuration. The x tween eases out and the y tween eases in, so the missile moves sideways fast
 * at first and falls faster near the end. The y tween's completion calls Explode. UpdatePositionX
 * also tilts the missile by how much x distance remains.
 */
using UnityEngine;

public class DropMissle : Ammo
{
	/// <summary>
	/// Offset of the impact point: x is measured from the launch position and mirrored for Left,
	/// and y is measured above FloorHeight.
	/// </summary>
	public Vector2 targetLocation;
	private Vector2 worldTargetLocation;
	public GameObject explosion;
	public float dropDuration = 1f;

	protected override void Fire()
	{
		IsFlying = true;

		RefreshFlyingDirection();
		
		// For example, launched at x 2 facing Left, with targetLocation (6, 0) and FloorHeight -1,
		// the missile aims at (-4, -1).
		worldTargetLocation = new Vector2(ammoTransform.position.x + (FlyingDirection == Character.Direction.Left ? -targetLocation.x : targetLocation.x), 
		                                  FloorHeight + targetLocation.y);

		iTween.ValueTo(gameObject, iTween.Hash("from", ammoTransform.position.x, 
		                                       "to", worldTargetLocation.x, 
		                                       "time", dropDuration, 
		                                       "easetype", iTween.EaseType.easeOutSine,
		                                       "onupdate", "UpdatePositionX"));

		// Only the y tween calls Explode. Both tweens last dropDuration, so x has arrived by then
		// too.
		iTween.ValueTo(gameObject, iTween.Hash("from", ammoTransform.position.y, 
		                                       "to", worldTargetLocation.y, 
		                                       "time", dropDuration, 
		                                       "easetype", iTween.EaseType.easeInQuad,
		                                       "onupdate", "UpdatePositionY",
		                                       "oncomplete", "Explode"));

		ammoRigidbody.WakeUp();
	}

	void UpdatePositionX(float value)
	{
		ammoTransform.position = new Vector3(value, ammoTransform.position.y, ammoTransform.position.z);
		// The tilt is the remaining x distance divided by targetLocation.x, times 90 degrees: 90
		// at launch and 0 on arrival. With targetLocation.x 6 and 3 units left, the angle is 45.
		ammoTransform.eulerAngles = new Vector3(0,
		                                  0, 
		                                  Mathf.Abs(worldTargetLocation.x - ammoTransform.position.x) /
		                                  targetLocation.x * 90);
	}
	
	void UpdatePositionY(float value)
	{
		ammoTransform.position = new Vector3(ammoTransform.position.x, value, ammoTransform.position.z);
	}

	protected override void Explode()
	{
		iTween.Stop(gameObject);

		if (explosion != null)
		{
			GameObject explosionObject = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;;
			// The spawned explosion must carry an Ammo component. It receives this missile's
			// damage, crit rate, knockback, direction and layer, so its hits use the same numbers
			// and layer.
			Ammo explosionAmmo = explosionObject.GetComponent<Ammo>();
			explosionAmmo.AttackPower = AttackPower;
			explosionAmmo.CriticalRate = CriticalRate;
			explosionAmmo.KnockbackDistance = KnockbackDistance;
			explosionAmmo.FlyingDirection = FlyingDirection;
			explosionObject.layer = gameObject.layer;
		}

		Destroy(gameObject);
	}
}
