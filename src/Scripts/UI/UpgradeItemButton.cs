using UnityEngine;

public class UpgradeItemButton : UpgradeButton
{
}
