/*
 * Straight-line ammo that moves by distance at a constant speed with iTween. It explodes at the
 * end of the path, or on a hit if it is single-target. Explode spawns the explosion prefab if set,
 * with its x scale sign matched to the flying direction, then destroys the root object.
 */
using UnityEngine;

public class Bullet : Ammo
{
	[SerializeField]
	private GameObject explosion;
	
	public float speed = 10f;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Fire()
	{
		IsFlying = true;

		RefreshFlyingDirection();

		// With speed instead of time, the duration depends on the distance: (5, 0) at speed 10
		// takes half a second.
		iTween.MoveTo(gameObject, iTween.Hash("x", ammoTransform.position.x + distance.x, 
		                                      "y", ammoTransform.position.y + distance.y, 
		                                      "speed", speed, 
		                                      "easetype", iTween.EaseType.linear,
		                                      "oncomplete", "Explode"));
	}

	protected override void Explode()
	{
		IsFlying = false;
		
		if (explosion != null)
		{
			GameObject instanceOfExplosion = (GameObject) Instantiate(explosion, 
			                   ammoTransform.position, 
			                   ammoTransform.rotation);

			if (instanceOfExplosion != null && FlyingDirection == Character.Direction.Left)
			{
				// This uses the prefab's scale size, so a Left shot gets a negative x and a Right
				// shot a positive x. Direction.None keeps the prefab's own scale.
				instanceOfExplosion.transform.localScale = 
					new Vector3(-Mathf.Abs(explosion.transform.localScale.x), 
							    explosion.transform.localScale.y,
							    explosion.transform.localScale.z);
			}
			else if (FlyingDirection == Character.Direction.Right)
			{
				instanceOfExplosion.transform.localScale =
					new Vector3(Mathf.Abs(explosion.transform.localScale.x),
					            explosion.transform.localScale.y,
					            explosion.transform.localScale.z);
			}
		}

		// Destroys the topmost object in the hierarchy, so any parent the bullet sits under is
		// destroyed too.
		Destroy(transform.root.gameObject);
	}
}
