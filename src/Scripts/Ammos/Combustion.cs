/*
 * Area ammo driven by the default clip of its legacy Animation. Fire can move it by distance over
 * the clip length, and Update destroys it once the clip time passes its length. Instead of dealing
 * damage on contact, it overrides the trigger handlers to keep a list of the Units currently
 * inside it. DoCombustionDamage then applies a hit effect and damage to each unit in that list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Combustion : Ammo
{
	private List<Unit> targets;
	private AnimationState defaultAnimation;

	protected override void Awake()
	{
		base.Awake();

		// The default clip's state is looked up by name so that its time and length can be polled.
		defaultAnimation = animation[animation.clip.name];
		targets = new List<Unit>();
	}
	
	protected override void Fire()
	{
		IsFlying = true;
		
		if (distance.x != 0)
		{
			RefreshFlyingDirection();
			iTween.MoveTo(gameObject, iTween.Hash("x", ammoTransform.position.x + distance.x, 
			                                      "y", ammoTransform.position.y + distance.y, 
			                                      "time", defaultAnimation.length, 
			                                      "easetype", iTween.EaseType.linear));
		}
	}

	void Update()
	{
		if (defaultAnimation.time > defaultAnimation.length)
		{
			Explode();
		}
	}

	protected override void Explode()
	{
		IsFlying = false;
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}

	protected override void OnTriggerEnter(Collider other)
	{
		Unit target = other.attachedRigidbody.GetComponent<Unit>();
		
		if (target != null)
		{
			// Duplicates are skipped, so a unit appears once in the list even if it enters more
			// than once.
			if (!targets.Contains(target))
			{
				targets.Add(target);
			}
		}
	}

	protected void OnTriggerExit(Collider other)
	{
		Unit target = other.attachedRigidbody.GetComponent<Unit>();
		
		if (target != null)
		{
			// A unit that is not in the list is ignored by Remove.
			targets.Remove(target);
		}
	}

	private void DoCombustionDamage()
	{
		foreach (Unit target in targets)
		{
			// Hit effects are placed with the same quarter-size random offset around the body
			// centre as in the base Ammo handler.
			if (hitEffects != null && hitEffects.Length > 0)
			{
				GameObject hitEffectPrefab =
					hitEffects[Random.Range(0, hitEffects.Length)];
				
				BoxCollider bodyCollider = target.BodyCollider;
				Vector2 randomWeight = new Vector2(bodyCollider.size.x / 4, bodyCollider.size.y / 4);
				Vector2 position = new Vector2(
					Random.Range(-randomWeight.x, randomWeight.x),
					Random.Range(-randomWeight.y, randomWeight.y)
					);
				
				Transform parentTransform = target.transform.parent;
				Vector2 localPosition = bodyCollider.transform.localPosition;
				Vector2 bodyCenter = bodyCollider.center;
				bodyCenter = new Vector2(localPosition.x + bodyCenter.x, localPosition.y + bodyCenter.y);
				bodyCenter = parentTransform.TransformPoint(bodyCenter);

				Vector3 instantiatePosition = new Vector3(bodyCenter.x + position.x, bodyCenter.y + position.y, -8);
				Instantiate(hitEffectPrefab, instantiatePosition, Quaternion.identity);
			}
			
			// Every listed unit takes the full AttackPower.
			target.DealDamage(AttackPower, CriticalRate, KnockbackDistance);
		}
	}

	public void PlayAmmoSfx(int index)
	{
		if (sfxClips.Length > index)
		{
			Manager.Audio.Play(sfxClips[index]);
		}
	}
}
