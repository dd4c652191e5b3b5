/// <summary>
/// Play modes: PVE is 0 and the default, then PVP is 1 and FakePVP is 2.
/// </summary>
public enum GamePlayMode
{
	PVE,PVP,FakePVP
}
