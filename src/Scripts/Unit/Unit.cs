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
}
