using UnityEngine;
using System.Collections.Generic;

public class Action : MonoBehaviour {
	protected List<Unit> targets;
	protected GameObject[] hitEffects;
	protected float power;
	protected float criticalRate;
	protected float knockbackDistance;
	protected float cooldown;
	protected int currentCombo;
	protected int numberOfCombo;

	protected float Power {
		get { throw new System.NotImplementedException(); }
	}

	protected Character OwnerCharacter {
		get { throw new System.NotImplementedException(); }
	}

	public bool HasTarget {
		get { throw new System.NotImplementedException(); }
	}

	public bool CanAttack {
		get { throw new System.NotImplementedException(); }
	}

	public void AccumulateCombo() {
		throw new System.NotImplementedException();
	}

	public void ResetCombo() {
		throw new System.NotImplementedException();
	}

	protected void ResetCooldown() {
		throw new System.NotImplementedException();
	}

	protected void TriggerEffect(int index) {
		throw new System.NotImplementedException();
	}

	protected void PlaySfx(int index) {
		throw new System.NotImplementedException();
	}
}
