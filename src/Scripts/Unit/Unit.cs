using UnityEngine;

// Anything in battle that has life. Its object is a child of the spawned unit's root (the root moves, the unit turns).
public class Unit : MonoBehaviour
{
	private const float CRITICAL_FACTOR = 2f;

	[SerializeField]
	private BoxCollider bodyCollider;

	private float hp;
	private float maxHp;
	private bool isVisible = true;

	public float Hp
	{
		get { return hp; }
		set { hp = value; }
	}

	public float MaxHp
	{
		get { return maxHp; }
		set { maxHp = value; }
	}

	// Taken from each attack's power (1000: practically invulnerable).
	public float Defense { get; set; }

	public BoxCollider BodyCollider
	{
		get { return bodyCollider; }
		set { bodyCollider = value; }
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
		hp -= damage;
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
