/*
 * Ranged attack steps for an Action. DoRangedDamage hits the nearest target at once with full
 * power, while FireShot and FireTargetedShot spawn a projectile, configured by SetupAmmo, from the
 * shooter or on the first target. Each step resets cooldown first and advances the combo last,
 * even when nothing is hit or spawned.
 */
using UnityEngine;

public class RangedAttack : Action {
	public GameObject[] bulletPrefabs;
	public Vector2[] startPositions;
	
	void DoRangedDamage() {
		ResetCooldown();
		
		// Finds the nearest target by world distance; the damage is not split across targets.
		Unit closestUnit = null;
		float distance = int.MaxValue;
		foreach(Unit unit in targets) {
			float unitDistance = Vector3.Distance(unit.transform.position, transform.position);
			if(unitDistance < distance) {
				distance = unitDistance;
				closestUnit = unit;
			}
		}
		if(closestUnit != null) {
			GameObject hitEffect = null;
			// More effects than combo steps means a random effect per hit; otherwise the current
			// step's effect is used.
			if(hitEffects.Length > numberOfCombo) {
				hitEffect = hitEffects[Random.Range(0, hitEffects.Length)];
			}
			else if(hitEffects.Length > currentCombo) {
				hitEffect = hitEffects[currentCombo];
			}
			
			// The effect spawns only when an entry exists at the current combo index, whichever
			// way it was chosen.
			if(hitEffects.Length > currentCombo) {
				BoxCollider col = closestUnit.BodyCollider;
				Vector2 correction = new Vector2(col.size.x / 4, col.size.y / 4);
				Vector2 randomPos = new Vector2(Random.Range(-correction.x, correction.x), Random.Range(-correction.y, correction.y));
				Transform parent = closestUnit.transform.parent;
				Vector2 localPos = col.transform.localPosition;
				Vector2 colPos = col.center;
				colPos = new Vector2(localPos.x + colPos.x, localPos.y + colPos.y);
				colPos = parent.TransformPoint(colPos);
				Vector3 effectPos = new Vector3(colPos.x + randomPos.x, colPos.y + randomPos.y, -8f);					
				Instantiate(hitEffect, effectPos, Quaternion.identity);
			}
			closestUnit.DealDamage(power, criticalRate, knockbackDistance);
		}
		
		AccumulateCombo();
	}
	
	void FireShot() {
		ResetCooldown();
		
		if(bulletPrefabs.Length > currentCombo) {		
			Vector3 startPos;
			if(startPositions.Length > currentCombo) {
				if(!OwnerCharacter.InverseDirection) {
					// The prefab's own z is added so its depth offset survives: shooter z 0 and
					// prefab z -2 spawn at -2. The x offset is mirrored when facing the other way.
					startPos = new Vector3(transform.position.x + startPositions[currentCombo].x, transform.position.y + startPositions[currentCombo].y, transform.position.z + bulletPrefabs[currentCombo].transform.position.z);
				}
				else {
					startPos = new Vector3(transform.position.x - startPositions[currentCombo].x, transform.position.y + startPositions[currentCombo].y, transform.position.z + bulletPrefabs[currentCombo].transform.position.z);
				}
			}
			else {
				startPos = new Vector3(transform.position.x, transform.position.y, transform.position.z + bulletPrefabs[currentCombo].transform.position.z);
			}
					
			GameObject bulletObj = (GameObject)Instantiate(bulletPrefabs[currentCombo], startPos, Quaternion.identity);
			SetupAmmo(bulletObj);
		}
		
		AccumulateCombo();
	}
	
	void FireTargetedShot() {
		ResetCooldown();
		
		if(bulletPrefabs.Length > currentCombo && targets.Count > 0) {
			// Spawns at the first target's position instead of the shooter's, and needs at least
			// one target.
			Transform target = targets[0].transform;
			Vector3 startPos = target.position;	
			GameObject bulletObj = (GameObject)Instantiate(bulletPrefabs[currentCombo], startPos, Quaternion.identity);
			SetupAmmo(bulletObj);
		}
		
		AccumulateCombo();
	}
	
	/// <summary>
	/// Hands the attack stats to the projectile, sets its flight direction and physics layer from
	/// the owner's side, records the shooter's y as its floor height, and mirrors it when the owner
	/// faces the other way.
	/// </summary>
	private void SetupAmmo(GameObject bulletObject) {
		Ammo ammo = bulletObject.GetComponent<Ammo>();	
		ammo.AttackPower = Power;
		ammo.CriticalRate = criticalRate;
		ammo.KnockbackDistance = knockbackDistance;
		ammo.FloorHeight = transform.position.y;
		// Player projectiles fly right on the ally layer; all other owners fly left on the enemy
		// layer.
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
		// Same effect rule as FirePowerShot: the whole array when effects outnumber combo steps,
		// otherwise only the current step's effect.
		if(hitEffects.Length > numberOfCombo) {
			ammo.hitEffects = this.hitEffects;
		}
		else if(hitEffects.Length > currentCombo) {
			ammo.hitEffects = new GameObject[] {
				hitEffects[currentCombo]
			};
		}
	}
	
	void TriggerRangedEffect(int index) {
		TriggerEffect(index);
	}
	
	public void PlayRangedSfx(int index) {
		PlaySfx(index);
	}
}
