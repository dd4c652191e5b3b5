/// <summary>
/// Unit kinds from Base 0 to EnemyUnit 6, followed by AllUnitType at 7.
/// </summary>
public enum UnitType
{
	Base,Hero,SummonHero,SummonUnit,EnvUnit,ItemSummon, EnemyUnit, AllUnitType
}
