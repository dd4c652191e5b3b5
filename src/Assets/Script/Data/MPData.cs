// The PVP enemy's MP.
public struct MPData
{
	public float CurrentMP;
}
