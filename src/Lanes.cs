/// <summary>
/// Three lanes, numbered FRONT 0, MID 1 and BACK 2.
/// </summary>
public enum Lanes{
	FRONT, MID, BACK
}
