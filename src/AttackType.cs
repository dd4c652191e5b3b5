/// <summary>
/// Attack categories, where Mix is first and so is the default value 0.
/// </summary>
public enum AttackType {
	Mix,
	Melee,
	Range,
	Heal,
	Summoner
}
