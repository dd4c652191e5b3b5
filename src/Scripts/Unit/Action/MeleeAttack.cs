/*
 * Melee hit step for an Action: it resets cooldown, splits power across the current targets,
 * spawns one hit effect for the current combo step and then advances the combo.
 */
using UnityEngine;

public class MeleeAttack : Action {
	/// <summary>
	/// Damage is shared, so power 90 over 3 targets deals 30 each. Each target adds a random point
	/// within a quarter of its collider size around the centre. The points are blended by halving,
	/// so with A, B and C the effect lands at A/4 + B/4 + C/2.
	/// </summary>
	void DoMeleeDamage() {
		ResetCooldown();
		
		if(targets.Count > 0) {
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
	
	void TriggerMeleeEffect(int index) {
		TriggerEffect(index);
	}	
	
	public void PlayMeleeSfx() {
		PlaySfx(0);
	}
	
	public void PlayMeleeSfx(int index) {
		PlaySfx(index);
	}

}
