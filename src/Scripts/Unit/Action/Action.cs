using UnityEngine;
using System.Collections.Generic;

// The base of a unit's attacks (on the unit's Character or a part of it, run by animation events): the opposing units
// whose body is inside the attack's range (a trigger collider whose PhysicsEventDispatcher reports who enters and leaves),
// the hit, the combo (the hit of the attack's animation now due) and the cooldown (seconds left before the next attack).
public class Action : MonoBehaviour {
	[SerializeField]
	private PhysicsEventDispatcher range;
	[SerializeField]
	protected GameObject[] hitEffects = new GameObject[0];
	[SerializeField]
	private GameObject[] effects = new GameObject[0];
	[SerializeField]
	private AudioClip[] sfxClips = new AudioClip[0];
	[SerializeField]
	protected float criticalRate;
	[SerializeField]
	protected float knockbackDistance;
	[SerializeField]
	private float cooldownTime;
	[SerializeField]
	protected int numberOfCombo = 1;
	protected float cooldown;
	protected int currentCombo;
	private List<Unit> targetList = new List<Unit>();
	private Character owner;

	// The units in range, the dead and destroyed left out.
	protected List<Unit> targets {
		get {
			targetList.RemoveAll(IsGone);
			return targetList;
		}
	}

	// The damage of one attack: the owner's attack damage, as its configuration sets it.
	protected virtual float power {
		get { return OwnerCharacter.AttackDamage; }
	}

	protected float Power {
		get { return power; }
	}

	protected Character OwnerCharacter {
		get { return owner; }
	}

	public bool HasTarget {
		get { return targets.Count > 0; }
	}

	public bool CanAttack {
		get { return cooldown <= 0; }
	}

	void Awake() {
		for (Transform t = transform; owner == null && t != null; t = t.parent) {
			owner = t.GetComponent<Character>();
		}
		if (range != null) {
			range.TriggerEnterHandler += EnterRange;
			range.TriggerExitHandler += LeaveRange;
		}
	}

	void Update() {
		if (cooldown > 0) {
			cooldown -= Time.deltaTime;
		}
	}

	void EnterRange(Collider other) {
		Unit unit = Opponent(other);
		if (unit != null && !targetList.Contains(unit)) {
			targetList.Add(unit);
		}
	}

	void LeaveRange(Collider other) {
		targetList.Remove(Opponent(other));
	}

	// The unit whose body the collider is, when it fights on the other side.
	Unit Opponent(Collider other) {
		Rigidbody body = other.attachedRigidbody;
		Character unit = body == null ? null : body.GetComponent<Character>();
		if (unit == null || other != unit.BodyCollider || (unit.UnitOwner == UnitOwner.Enemy) == (owner.UnitOwner == UnitOwner.Enemy)) {
			return null;
		}
		return unit;
	}

	static bool IsGone(Unit unit) {
		return unit == null || unit.Hp <= 0;
	}

	public void AccumulateCombo() {
		currentCombo++;
		if (currentCombo >= numberOfCombo) {
			currentCombo = 0;
		}
	}

	public void ResetCombo() {
		currentCombo = 0;
	}

	protected void ResetCooldown() {
		cooldown = cooldownTime;
	}

	protected void TriggerEffect(int index) {
		if (effects.Length > index) {
			Instantiate(effects[index], transform.position, Quaternion.identity);
		}
	}

	protected void PlaySfx(int index) {
		if (sfxClips.Length > index) {
			Manager.Audio.Play(sfxClips[index]);
		}
	}
}
