using UnityEngine;

// Anything in battle that has life.
public class Unit : MonoBehaviour
{
	private float hp;
	private float maxHp;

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

	public float Defense { get; set; }

	public BoxCollider BodyCollider { get; set; }

	public Transform UnitTransform { get; set; }

	public string LastAnimationName { get; set; }

	public bool IsVisible
	{
		get { throw new System.NotImplementedException(); }
		set { throw new System.NotImplementedException(); }
	}

	public void DealDamage(float damage)
	{
		throw new System.NotImplementedException();
	}

	public void DealDamage(float power, float criticalRate, float knockbackDistance)
	{
		throw new System.NotImplementedException();
	}
}
