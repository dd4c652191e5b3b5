using UnityEngine;
using System.Globalization;

// The upgrade menu's button for a special attack: it also shows the attack's total damage at its level (level 1 when
// not owned), hidden while locked.
public class UpgradeSPButton : UpgradeButton
{
	[SerializeField]
	private UILabel atkText;

	public override void RefreshButton()
	{
		base.RefreshButton();
		atkText.enabled = !isLocked;
		SpecialAttackConfiguration sp = Manager.SpConfig;
		// An attack not owned (level 0) shows level 1's damage.
		ObjectLevelDefinition levelDef = config.GetSpecificLevel(def.Key, Mathf.Max(currentLevel, 1));
		float damage = 0;
		// Hit counts pair with damage keys by index; e.g. 20 damage x 3 hits + 10 x 1 = 70.
		for (int i = 0; i < sp.KEY_ATTACK_DAMAGE.Length; i++)
		{
			// A damage key this level lacks adds nothing.
			if (levelDef.HasAttribute(sp.KEY_ATTACK_DAMAGE[i]))
			{
				damage += float.Parse(levelDef.GetAttributeValue(sp.KEY_ATTACK_DAMAGE[i]), CultureInfo.InvariantCulture) * float.Parse(def.GetAttributeValue(sp.KEY_ATTACK_HIT_COUNT[i]), CultureInfo.InvariantCulture);
			}
		}
		atkText.text = damage.ToString();
	}
}
