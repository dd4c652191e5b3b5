/*
 * Shared base for projectiles. Awake caches the rigidbody and transform and puts the body to
 * sleep, Start calls the subclass's Fire, and each subclass ends the shot in Explode. Fire and the
 * hit handler read the public properties (direction, attack power, critical rate, knockback, floor
 * height), so these need to be set before Start. While IsFlying is set, touching a Unit spawns a
 * random hit effect near its body collider and deals damage. Single-target ammo then explodes.
 */
using UnityEngine;

/// <summary>
/// Base ammo class.
/// </summary>
public abstract class Ammo : MonoBehaviour
{
	protected Rigidbody ammoRigidbody;
	protected Transform ammoTransform;
	public Character.Direction FlyingDirection { get; set; }
	public float AttackPower { get; set; }
	public float CriticalRate { get; set; }
	public float KnockbackDistance { get; set; }
	public bool IsFlying { get; protected set; }
	public float FloorHeight { get; set; }

	public GameObject[] hitEffects;
	public AudioClip[] sfxClips;

	public bool singleTarget = true;
	/// <summary>
	/// Travel offset. RefreshFlyingDirection changes only the sign of x; its size and the y value
	/// stay as set.
	/// </summary>
	public Vector2 distance = new Vector2(5, 0);

	protected virtual void Awake()
	{
		ammoRigidbody = rigidbody;
		ammoTransform = transform;
		ammoRigidbody.Sleep();
	}

	protected virtual void Start()
	{
		// Initialization here.
		Fire();
	}

	protected abstract void Fire();

	/// <summary>
	/// Direction.None leaves distance untouched. For example, (5, 0) becomes (-5, 0) for Left, and
	/// (-5, 0) becomes (5, 0) for Right.
	/// </summary>
	protected virtual void RefreshFlyingDirection()
	{
		if (FlyingDirection == Character.Direction.Left)
		{
			distance = new Vector2(-Mathf.Abs(distance.x), distance.y);
		}
		else if (FlyingDirection == Character.Direction.Right)
		{
			distance = new Vector2(Mathf.Abs(distance.x), distance.y);
		}
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		if (IsFlying)
		{
			// The Unit is read from the collider's attached rigidbody, so a hit on any collider
			// under that body finds the same unit.
			Unit target = other.attachedRigidbody.GetComponent<Unit>();
			
			if (target != null)
			{
				if (hitEffects != null && hitEffects.Length > 0)
				{
					GameObject hitEffectPrefab =
						hitEffects[Random.Range(0, hitEffects.Length)];
					
					BoxCollider bodyCollider = target.BodyCollider;
					// The offset is random within a quarter of the collider size each way. A 2 by
					// 4 collider gives x in [-0.5, 0.5] and y in [-1, 1].
					Vector2 randomWeight = new Vector2(bodyCollider.size.x / 4, bodyCollider.size.y / 4);
					Vector2 position = new Vector2(
						Random.Range(-randomWeight.x, randomWeight.x),
						Random.Range(-randomWeight.y, randomWeight.y)
						);
					
					Transform parentTransform = target.transform.parent;
					Vector2 localPosition = bodyCollider.transform.localPosition;
					Vector2 bodyCenter = bodyCollider.center;
					// The body centre in the parent's space is the collider object's local
					// position plus the collider centre. It is then converted to world space
					// through the unit's parent transform.
					bodyCenter = new Vector2(localPosition.x + bodyCenter.x, localPosition.y + bodyCenter.y);
					bodyCenter = parentTransform.TransformPoint(bodyCenter);
	
					Vector3 instantiatePosition = 
						new Vector3(bodyCenter.x + position.x, bodyCenter.y + position.y, -8);
					Instantiate(hitEffectPrefab, instantiatePosition, Quaternion.identity);
				}
				
				target.DealDamage(AttackPower, CriticalRate, KnockbackDistance);
				
				// Ammo that is not single-target keeps flying and can damage further units it
				// touches.
				if (singleTarget)
				{
					Explode();
				}
			}
		}
	}

	protected abstract void Explode();

	protected virtual void SelfDestroy()
	{
		Destroy(gameObject);
	}

	public void PlayAmmoSfx(int index)
	{
		// Indices at or beyond the clip count are ignored.
		if (sfxClips.Length > index)
		{
			Manager.Audio.Play(sfxClips[index]);
		}
	}
}
