/// <summary>
/// Kinds of configuration data, numbered 0 for ArmyUnit through 10 for Achievement.
/// </summary>
public enum ConfigType
{
	ArmyUnit,
	Item,
	Level,
	EnvUnit,
	SpecialAttack,
	Game,
	Dungeon,
	Package,
	Tutorial,
	Gift,
	Achievement
}
