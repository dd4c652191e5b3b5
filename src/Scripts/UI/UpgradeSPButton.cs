using UnityEngine;

public class UpgradeSPButton : UpgradeButton
{
}
