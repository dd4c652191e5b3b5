/// <summary>
/// Owner sides: Player 0, Unit 1 and Enemy 2, also used as the first parameter of
/// GenMPRateChangeHandler.
/// </summary>
public enum UnitOwner
{
	Player,Unit,Enemy
}
