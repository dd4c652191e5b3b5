/*
 * Adds health and attack readouts to hero rows. Locked rows hide the icons and blank both texts.
 * Otherwise health comes from the level entry, or from the base definition at level -1. At a real
 * level, attack comes from the attribute named by the definition's upgradeAttribute if the level
 * entry has it, and otherwise from SetupAttackText. At level -1, two specific keys read
 * attackDamage and every other key reads rangeAtkDamage.
 */
using UnityEngine;
using System.Globalization;

public class UpgradeHeroButton : UpgradeButton 
{
    [SerializeField]
    private UISprite healthIcon;
    [SerializeField]
    private UILabel healthText;
    [SerializeField]
    private UISprite atkIcon;
    [SerializeField]
    private UILabel atkText;

    public override void SetupButton(UIPanel buttonOwner, PurchaseType type, Configuration config, Definition def, int currentLevel)
    {
        base.SetupButton(buttonOwner, type, config, def, currentLevel);
    }

    public override void RefreshButton()
    {
        base.RefreshButton();
        if (isLocked)
        {
            healthIcon.enabled = false;
            atkIcon.enabled = false;
            // The texts become a single space instead of being disabled, so the labels stay
            // enabled.
            healthText.text = " ";
            atkText.text = " ";
        }
        else
        {
            healthIcon.enabled = true;
            atkIcon.enabled = true;
            if (currentLevel != -1)
            {
                ObjectLevelDefinition levelDef = config.GetSpecificLevel(def.Key, currentLevel);
                healthText.text = levelDef.GetAttributeValue("maxLife");
                if (def.AttributeMap["upgradeAttribute"] != null && levelDef.GetAttributeValue((string)def.AttributeMap["upgradeAttribute"]) != null)
                {
                    atkText.text = levelDef.GetAttributeValue((string)def.AttributeMap["upgradeAttribute"]);
                }
                else
                {
                    SetupAttackText(def, currentLevel);
                }
            }
            else
            {
                healthText.text = def.GetAttributeValue("maxLife");
                if (def.Key == "Hero2" || def.Key == "B02")
                {
                    atkText.text = def.GetAttributeValue("attackDamage");
                }
                else
                {
                    atkText.text = def.GetAttributeValue("rangeAtkDamage");
                }
            }
        }
    }

    private void SetupAttackText(Definition def, int level)
    {
        // Indexes the level list at level minus 1, clamped at 0; levels 0 and 1 both read the
        // first entry, and level 3 reads the third.
        ObjectLevelDefinition lvDef = (ObjectLevelDefinition)def.LevelArray[Mathf.Max(level - 1, 0)];
        // For a special-attack configuration, the shown damage is the sum, over every damage key
        // that the level entry has, of its damage times the definition's hit count at the same
        // index. Both are parsed with the invariant culture. For example, 10×3 plus 5×2 gives 40.
        if (config is SpecialAttackConfiguration)
        {
            float damage = 0.0f;
            for (int i = 0; i < Manager.SpConfig.KEY_ATTACK_DAMAGE.Length; i++)
            {
                if (lvDef.HasAttribute(Manager.SpConfig.KEY_ATTACK_DAMAGE[i]))
                {
                    damage += float.Parse(lvDef.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_DAMAGE[i]), CultureInfo.InvariantCulture) * float.Parse(def.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_HIT_COUNT[i]), CultureInfo.InvariantCulture);
                }
            }
            atkText.text = damage.ToString();
        }
        else if (def.AttributeMap["attackDamage"] != null)
        {
            atkText.text = lvDef.GetAttributeValue("attackDamage");
        }
        else if (def.AttributeMap["rangeAtkDamage"] != null)
        {
            atkText.text = lvDef.GetAttributeValue("rangeAtkDamage");
        }
        else if (def.AttributeMap["damage"] != null)
        {
            atkText.text = lvDef.GetAttributeValue("damage");
        }
    }
}
