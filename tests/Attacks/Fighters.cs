using UnityEngine;

// Units for the attack tests, laid out as the unit prefabs are (a root, and under it the unit with a kinematic body), with
// the body's trigger on the unit itself, 100 life and 10 attack damage. A range is a trigger with its own kinematic body
// (a sensor, which ammo takes for no unit).
public static class Fighters
{
	public const string Range = "\t\tRange\n\t\t\t+Rigidbody isKinematic=true\n\t\t\t+BoxCollider isTrigger=true size=6,2,1\n\t\t\t+PhysicsEventDispatcher\n";

	public static Character Unit(string name, string pos, UnitOwner owner, string parts)
	{
		GameObject root = Engine.Build(name + " pos=" + pos + "\n\tUnit\n\t\t+Rigidbody isKinematic=true\n\t\t+BoxCollider isTrigger=true size=1,2,1\n\t\t+Character bodyCollider=@Unit\n" + parts);
		Character unit = root.GetComponentInChildren<Character>();
		unit.UnitOwner = owner;
		unit.MaxHp = unit.Hp = 100;
		unit.AttackDamage = 10;
		return unit;
	}

	// Ammo prefabs, kept under an inactive holder as assets are: their copies fly.
	public static GameObject Prefab(string text)
	{
		return Engine.Build("Prefabs active=false\n\t" + text.Replace("\n", "\n\t")).transform.GetChild(0).gameObject;
	}
}
