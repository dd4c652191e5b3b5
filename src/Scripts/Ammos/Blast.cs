/*
 * Blast ammo. On Fire it tweens its scale by scale and moves by distance over time seconds with
 * iTween, optionally fading its sprite alpha from 1 to 0 at the same time. It destroys itself when
 * the move completes. Its trigger handler can reduce its own AttackPower by the damage each hit
 * did, so later targets take less.
 */
using UnityEngine;
using System.Collections;

public class Blast : Ammo
{
	private exSprite sprite;
	public float scale = 1f;
	public float time = 0.5f;
	public bool fadeOut = false;
	public bool damageTideOut = false;

	protected override void Awake()
	{
		base.Awake();
		sprite = GetComponent<exSprite>();
	}

	protected override void Fire()
	{
		IsFlying = true;

		RefreshFlyingDirection();

		if (fadeOut)
		{
			Hashtable alphaHash = new Hashtable();
			alphaHash.Add("from", 1);
			alphaHash.Add("to", 0);
			alphaHash.Add("time", time);
			alphaHash.Add("easetype", iTween.EaseType.linear);
			// iTween calls UpdateSpriteAlpha by name with each interpolated value.
			alphaHash.Add("onupdate", "UpdateSpriteAlpha");
			iTween.ValueTo(gameObject, alphaHash);
		}

		iTween.ScaleBy(gameObject, iTween.Hash("amount", new Vector3(scale, scale), 
		                                       "time", time, 
		                                       "easetype", iTween.EaseType.linear));

		iTween.MoveTo(gameObject, iTween.Hash("x", ammoTransform.position.x + distance.x, 
		                                      "y", ammoTransform.position.y + distance.y, 
		                                      "time", time, 
		                                      "easetype", iTween.EaseType.linear,
		                                      "oncomplete", "Explode"));
	}

	void UpdateSpriteAlpha(float value)
	{
		sprite.color = new Color(1, 1, 1, value);
	}

	protected override void Explode()
	{
		IsFlying = false;
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}

	protected override void OnTriggerEnter(Collider other)
	{
		// This looks for the Unit on the hit collider itself, while the base handler looks on the
		// attached rigidbody. The base handler runs only when this lookup succeeds.
		Unit target = other.GetComponent<Unit>();
		if (target != null)
		{
			float preDamageHp = target.Hp;
			float damageDealt;
			base.OnTriggerEnter(other);
			if (damageTideOut)
			{
				// Hp below zero counts as zero, so overkill is not subtracted. If a hit takes a
				// unit from 10 Hp to -20, only 10 counts, and an AttackPower of 30 drops to 20.
				damageDealt = preDamageHp - Mathf.Max(target.Hp, 0);
				AttackPower -= damageDealt;
			}
		}
	}
}
