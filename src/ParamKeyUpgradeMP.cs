/// <summary>
/// Upgrade MP keys: IsHostUpgrade is 0, UpgradeSuccess is 1 and MPData is 2.
/// </summary>
public enum ParamKeyUpgradeMP{
	IsHostUpgrade = 0,
	UpgradeSuccess = 1,
	MPData = 2
}
