/*
 * Attack for an Action with two modes: DoPowerDamage hits every current target directly, and
 * FirePowerShot spawns one projectile carrying full power. Both reset cooldown first and advance
 * the combo last, and NeedToUse reports readiness.
 */
using UnityEngine;

public class PowerAttack : Action {
	public GameObject[] bulletPrefabs;
	public Vector2[] startPositions;
	
	/// <summary>
	/// True only when cooldown has run out (zero or below) and at least one target is present; the
	/// targets are counted by enumeration.
	/// </summary>
	public bool NeedToUse {
		get {
			if(cooldown > 0f)
				return false;
			int count = 0;
			foreach(Unit unit in targets) {
				count++;
			}
			return (count > 0);
		}
	}
	
	/// <summary>
	/// Power is split evenly across targets, but each target gets its own hit effect at a random
	/// point near its collider centre. With no targets the loop does not run.
	/// </summary>
	void DoPowerDamage() {
		ResetCooldown();
		
		float damage = power / targets.Count;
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
				Vector3 effectPos = new Vector3(colPos.x + randomPos.x, colPos.y + randomPos.y, -8f);
				Instantiate(hitEffects[currentCombo], effectPos, Quaternion.identity);
			}
			unit.DealDamage(damage, criticalRate, knockbackDistance);
		}
		
		AccumulateCombo();
	}
	
	void FirePowerShot() {
		ResetCooldown();
		
		// Nothing spawns when there is no prefab for the current combo step, though the combo
		// still advances.
		if(bulletPrefabs.Length > currentCombo) {
			Vector3 startPos;
			if(startPositions.Length > currentCombo) {
				if(!OwnerCharacter.InverseDirection) {
					startPos = new Vector3(transform.position.x + startPositions[currentCombo].x, transform.position.y + startPositions[currentCombo].y, transform.position.z);
				}
				else {
					// Facing the other way mirrors the x offset, so an offset of (1.5, 0.5)
					// becomes -1.5 on x.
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
			if(OwnerCharacter.InverseDirection) {			
				ammo.transform.localScale = Vector3.Scale(ammo.transform.localScale, new Vector3(-1, 1, 1));
			}
			// With more effects than combo steps, such as 4 for 3 steps, the ammo gets the whole
			// array; otherwise it gets only the current step's effect, or none.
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
	
	void TriggerPowerEffect(int index) {
		TriggerEffect(index);
	}
	
	public void PlayPowerSfx(int index) {
		PlaySfx(index);
	}
}
