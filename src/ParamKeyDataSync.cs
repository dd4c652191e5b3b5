/// <summary>
/// A single parameter key, GameData, which is fixed at 0.
/// </summary>
public enum ParamKeyDataSync{
	GameData = 0
}
