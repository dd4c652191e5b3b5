using UnityEngine;

// Anything in battle that has life. Its object is a child of the spawned unit's root (the root moves, the unit turns).
public class Unit : MonoBehaviour
{
	private const float CRITICAL_FACTOR = 2f;

	[SerializeField]
	private BoxCollider bodyCollider;

	private bool isVisible = true;

	public float Hp { get; set; }

	public float MaxHp { get; set; }

	// Taken from each attack's power (1000: practically invulnerable).
	public float Defense { get; set; }

	public BoxCollider BodyCollider
	{
		get { return bodyCollider; }
	}

	// The unit's own object (set on waking): its art and its "Colliders" turn with it.
	public Transform UnitTransform { get; set; }

	public string LastAnimationName { get; set; }

	public bool IsVisible
	{
		get { return isVisible; }
		set
		{
			isVisible = value;
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				r.enabled = value;
			}
		}
	}

	protected virtual void Awake()
	{
		UnitTransform = transform;
	}

	public virtual void DealDamage(float damage)
	{
		Hp -= damage;
	}

	// An attack: doubled on a critical hit, less the defense; the unit is pushed back.
	public void DealDamage(float power, float criticalRate, float knockbackDistance)
	{
		float damage = Random.value < criticalRate ? power * CRITICAL_FACTOR : power;
		DealDamage(Mathf.Max(damage - Defense, 0f));
		KnockBack(knockbackDistance);
	}

	protected virtual void KnockBack(float distance)
	{
	}
}
