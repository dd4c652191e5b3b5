/*
 * Hero special attack whose damage changes across its combo. Power is looked up per hit from
 * configuration, then used by a shared-damage melee step or a projectile step. Hit counts per
 * stage come from the SpConfig definition keyed by this object's name, and the damage values from
 * the owning hero's own special attack entry.
 */
using UnityEngine;
using System.Globalization;

public class SpecialAttack : Action {
	
	[SerializeField]
	private GameObject[] bulletPrefabs;
	
	[SerializeField]
	private Vector2[] startPositions;
	
	// The hero's special attack of this object's name (its key), at its level: hit i of the attack's kind deals damage<i>,
	// hitCount<i> hits in a row (the combo counts the hits).
	protected override float power {
		// With hit counts 2, 3 and currentCombo 3, stage 0 absorbs 2 hits (hit 1, i 1), then 1 < 3
		// stops the loop, so damage key 1 is used. i never passes the last hit-count index, so
		// later hits use that stage. The owner must be a Hero or the cast throws. Damage is parsed
		// with the invariant culture, so 1.5 reads the same under any locale.
		get {
			SpecialAttackConfiguration config = Manager.SpConfig;
			Definition def = config.GetDefinitionByInternalKey(name);
			int hit = currentCombo, i = 0;
			while (i < config.KEY_ATTACK_HIT_COUNT.Length - 1 && hit >= int.Parse(def.GetAttributeValue(config.KEY_ATTACK_HIT_COUNT[i]))) {
				hit -= int.Parse(def.GetAttributeValue(config.KEY_ATTACK_HIT_COUNT[i]));
				i++;
			}
			return float.Parse(((Hero)OwnerCharacter).SpecialAttacks[name].GetAttributeValue(config.KEY_ATTACK_DAMAGE[i]), CultureInfo.InvariantCulture);
		}
	}
	
	public void DoMeleeDamage() {
		ResetCooldown();
		
		if(targets.Count > 0) {
			// power is read again on each call, so each combo step can deal a different total,
			// still split evenly across targets.
			float damage = power / targets.Count;
			Vector3? effectPos = null;
			foreach(Unit unit in targets) {
				if(hitEffects.Length > currentCombo) {
					BoxCollider col = unit.BodyCollider;
					Vector2 correction = new Vector2(col.size.x / 4, col.size.y / 4);
					Vector2 randomPos = new Vector2(Random.Range(-correction.x, correction.x), Random.Range(-correction.y, correction.y));
					Transform parent = unit.transform.parent;
					Vector2 localPos = col.transform.localPosition;
					Vector2 colPos = col.center;
					colPos = new Vector2(localPos.x + colPos.x, localPos.y + colPos.y);
					colPos = parent.TransformPoint(colPos);
					Vector3 hitEffectPos = new Vector3(colPos.x + randomPos.x, colPos.y + randomPos.y, -8f);					
					effectPos = (effectPos == null) ? hitEffectPos : Vector3.Lerp(effectPos.Value, hitEffectPos, 0.5f);
				}
				unit.DealDamage(damage, criticalRate, knockbackDistance);
			}
			if(hitEffects.Length > currentCombo) {
				Instantiate(hitEffects[currentCombo], effectPos.Value, Quaternion.identity);
			}
		}
		
		AccumulateCombo();
	}
	
	/// <summary>
	/// The spawn z is the shooter's own, without the prefab's depth offset, and the projectile
	/// carries the current stage's power.
	/// </summary>
	public void FireShot() {
		ResetCooldown();
		
		if(bulletPrefabs.Length > currentCombo) {
			Vector3 startPos;
			if(startPositions.Length > currentCombo) {
				if(!OwnerCharacter.InverseDirection) {
					startPos = new Vector3(transform.position.x + startPositions[currentCombo].x, transform.position.y + startPositions[currentCombo].y, transform.position.z);
				}
				else {
					startPos = new Vector3(transform.position.x - startPositions[currentCombo].x, transform.position.y + startPositions[currentCombo].y, transform.position.z);
				}
			}
			else {
				startPos = transform.position;
			}
			
			GameObject bulletObj = (GameObject)Instantiate(bulletPrefabs[currentCombo], startPos, Quaternion.identity);
			Ammo ammo = bulletObj.GetComponent<Ammo>();	
			ammo.AttackPower = power;
			ammo.CriticalRate = criticalRate;
			ammo.KnockbackDistance = knockbackDistance;
			if(OwnerCharacter.UnitOwner == UnitOwner.Player) {
				ammo.FlyingDirection = Character.Direction.Right;
				ammo.gameObject.layer = (int)CustomLayer.AllySight;
			}
			else {
				ammo.FlyingDirection = Character.Direction.Left;
				ammo.gameObject.layer = (int)CustomLayer.EnemySight;		
			}			
			if(OwnerCharacter.InverseDirection) {			
				ammo.transform.localScale = Vector3.Scale(ammo.transform.localScale, new Vector3(-1, 1, 1));
			}
			if(hitEffects.Length > numberOfCombo) {
				ammo.hitEffects = this.hitEffects;
			}
			else if(hitEffects.Length > currentCombo) {
				ammo.hitEffects = new GameObject[] {
					hitEffects[currentCombo]
				};
			}
		}
		AccumulateCombo();
	}
}
