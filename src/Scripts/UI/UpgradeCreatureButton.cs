/*
 * Adds health and attack readouts for army units to the upgrade button. After the base refresh, a
 * locked row hides all four stat widgets. Otherwise the values come from the level entry when the
 * level is not -1, and from the base definition when it is. When there is no health value, the
 * health widgets are hidden and the attack icon and text move to the health widgets' x positions,
 * so the row has no gap. The attack value is taken from the first attribute present in a fixed
 * order.
 */
using UnityEngine;

public class UpgradeCreatureButton : UpgradeButton 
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
        // Runs first so that isLocked reflects this refresh.
        base.RefreshButton();
        if (isLocked)
        {
            healthIcon.enabled = false;
            healthText.enabled = false;
            atkIcon.enabled = false;
            atkText.enabled = false;
        }
        else
        {
            healthIcon.enabled = true;
            healthText.enabled = true;
            atkIcon.enabled = true;
            atkText.enabled = true;
            if (currentLevel != -1)
            {
                ObjectLevelDefinition levelDef = config.GetSpecificLevel(def.Key, currentLevel);
                if (levelDef.GetAttributeValue("maxLife") == null)
                {
                    healthIcon.enabled = false;
                    healthText.enabled = false;
                    // Only x changes; y and z stay. Nothing in this class moves the widgets back
                    // on a later refresh.
                    Vector3 temp2 = atkIcon.transform.localPosition;
                    temp2.x = healthIcon.transform.localPosition.x;
                    atkIcon.transform.localPosition = temp2;
                    temp2 = atkText.transform.localPosition;
                    temp2.x = healthText.transform.localPosition.x;
                    atkText.transform.localPosition = temp2;
                }
                else
                {
                    healthText.text = levelDef.GetAttributeValue("maxLife");
                }
                // The attack value is looked up in order: the attribute named by the definition's
                // upgradeAttribute, then attackDamage, then rangeAtkDamage, then rangeHeal.
                // rangeHeal also swaps the icon to icon_heal and resizes it. When none exists, the
                // attack widgets are hidden.
                if (def.AttributeMap["upgradeAttribute"] != null && levelDef.GetAttributeValue((string)def.AttributeMap["upgradeAttribute"]) != null)
                {
                    atkText.text = levelDef.GetAttributeValue((string)def.AttributeMap["upgradeAttribute"]);
                }
                else if (levelDef.GetAttributeValue("attackDamage") != null)
                {
                    atkText.text = levelDef.GetAttributeValue("attackDamage");
                }
                else if (levelDef.GetAttributeValue("rangeAtkDamage") != null)
                {
                    atkText.text = levelDef.GetAttributeValue("rangeAtkDamage");
                }
                else if (levelDef.GetAttributeValue("rangeHeal") != null)
                {
                    atkIcon.spriteName = "icon_heal";
                    atkIcon.MakePixelPerfect();
                    atkText.text = levelDef.GetAttributeValue("rangeHeal");
                }
                else
                {
                    atkIcon.enabled = false;
                    atkText.enabled = false;
                }
            }
            else
            {
                // Without a level entry, the base definition supplies the stats, and damage
                // replaces rangeHeal as the last attack fallback.
                if (def.AttributeMap["maxLife"] != null)
                {
                    healthText.text = def.GetAttributeValue("maxLife");
                }
                else
                {
                    healthIcon.enabled = false;
                    healthText.enabled = false;
                    Vector3 temp = atkIcon.transform.localPosition;
                    temp.x = healthIcon.transform.localPosition.x;
                    atkIcon.transform.localPosition = temp;
                    temp = atkText.transform.localPosition;
                    temp.x = healthText.transform.localPosition.x;
                    atkText.transform.localPosition = temp;
                }

                if (def.AttributeMap["attackDamage"] != null)
                {
                    atkText.text = def.GetAttributeValue("attackDamage");
                }
                else if (def.AttributeMap["rangeAtkDamage"] != null)
                {
                    atkText.text = def.GetAttributeValue("rangeAtkDamage");
                }
                else if (def.AttributeMap["damage"] != null)
                {
                    atkText.text = def.GetAttributeValue("damage");
                }
                else
                {
                    atkIcon.enabled = false;
                    atkText.enabled = false;
                }
            }
        }
    }
}
