/*
 * A button that starts a cooldown when released. It shows the disabled sprite and drains a filled
 * sprite from 1 to 0 over FillDuration seconds, ignoring hover and press until the fill is empty.
 * If a cooldown group list is set, every button in it is put into cooldown as well. The group
 * helpers set the duration on every member, or start or cancel all members' cooldowns together.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/UI/Filled Image Button")]
[ExecuteInEditMode]
public class UIFilledButton : MonoBehaviour
{
    public bool allowPress = true;
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string disabledSprite;
    public string pressedSprite;
    private UILabel label;
    public UIFilledSprite fillTarget;
    private float fillDuration;
    public bool filling;
    private List<UIFilledButton> coolDownGroup;

    public float FillDuration
    {
        get {
            return this.fillDuration;
        }
        set {
            this.fillDuration = value;
        }
    }

    public UILabel Label
    {
        get {
            return this.label;
        }
        set {
            this.label = value;
        }
    }

    public List<UIFilledButton> CoolDownGroup
    {
        get {
            return this.coolDownGroup;
        }
        set {
            this.coolDownGroup = value;
        }
    }

    public bool AllowPress
    {
        get {
            return this.allowPress;
        }
        set {
            this.allowPress = value;
        }
    }

    /// <summary>
    /// Expects coolDownGroup to be set. removeTarget is deleted from each other member's own list
    /// and then from this button's list, so the buttons stop triggering each other.
    /// </summary>
    public void RemoveButtonInCoolDownGroup(UIFilledButton removeTarget)
    {
        foreach (UIFilledButton b in this.coolDownGroup)
        {
            if (b != removeTarget)
            {
                b.coolDownGroup.Remove(removeTarget);
            }
        }
        this.coolDownGroup.Remove(removeTarget);
    }

    /// <summary>
    /// Any references left unassigned are taken from the children. Because of ExecuteInEditMode
    /// this also runs in the editor. filling starts false, so a new button accepts input.
    /// </summary>
    private void Awake()
    {
        if (this.target == null)
        {
            this.target = this.GetComponentInChildren<UISprite>();
        }
        if (this.fillTarget == null)
        {
            this.fillTarget = this.GetComponentInChildren<UIFilledSprite>();
        }
        this.filling = false;
        if (this.label == null)
        {
            this.label = this.GetComponentInChildren<UILabel>();
        }
    }

    private void OnHover(bool isOver)
    {
        // Hover is ignored during a cooldown, so the disabled sprite stays visible until the fill
        // ends.
        if (!this.filling && (this.target != null))
        {
            this.target.spriteName = !isOver ? this.normalSprite : this.hoverSprite;
            this.target.MakePixelPerfect();
        }
    }

    public void OnPress(bool pressed)
    {
        if (!this.filling && this.allowPress)
        {
            // Only a release (pressed false) starts the cooldown, and only when a fill sprite
            // exists; pressing down changes nothing.
            if ((this.fillTarget != null) && !pressed)
            {
                if (this.target != null)
                {
                    this.target.spriteName = pressed ? this.pressedSprite : this.normalSprite;
                    this.target.MakePixelPerfect();
                }
                this.filling = true;
                this.fillTarget.fillAmount = 1f;
                this.target.spriteName = this.disabledSprite;
                // Every listed member starts its own full cooldown through TriggerButton,
                // including this button if the list contains it.
                if (this.coolDownGroup != null)
                {
                    for (int i = 0; i < this.coolDownGroup.Count; i++)
                    {
                        this.coolDownGroup[i].TriggerButton(true);
                    }
                }
            }
        }
    }

    private void Update()
    {
        if (this.filling)
        {
            // Turns the fill back into seconds left, subtracts the frame time, and normalises
            // again. Example: with a duration of 2 and a fill of 0.5 (1 s left), a 0.1 s frame
            // gives (1 − 0.1) / 2 = 0.45.
            this.fillTarget.fillAmount = ((this.fillTarget.fillAmount * this.fillDuration) - Time.deltaTime) / this.fillDuration;
            // The last frame usually overshoots below zero, so clamping to 0 lets the exact
            // equality test below end the cooldown.
            this.fillTarget.fillAmount = Mathf.Max(this.fillTarget.fillAmount, 0f);
            if (this.fillTarget.fillAmount == 0f)
            {
                this.filling = false;
                this.target.spriteName = this.normalSprite;
            }
        }
    }

    /// <summary>
    /// true starts a full cooldown whatever allowPress or the current state is; false cancels it at
    /// once, empties the fill and restores the normal sprite.
    /// </summary>
    public void TriggerButton(bool trigger)
    {
        if (trigger)
        {
            this.filling = true;
            this.fillTarget.fillAmount = 1f;
            this.target.spriteName = this.disabledSprite;
        }
        else
        {
            this.filling = false;
            this.fillTarget.fillAmount = 0f;
            this.target.spriteName = this.normalSprite;
        }
    }

    /// <summary>
    /// Sets the duration on group members only; this button's own duration changes only if the list
    /// contains it.
    /// </summary>
    public void SetGroupFillDuration(float fillDuration)
    {
        if (this.coolDownGroup != null)
        {
            for (int i = 0; i < this.coolDownGroup.Count; i++)
            {
                this.coolDownGroup[i].FillDuration = fillDuration;
            }
        }
    }

    public void TriggerGroupButton(bool trigger)
    {
        if (this.coolDownGroup != null)
        {
            for (int i = 0; i < this.coolDownGroup.Count; i++)
            {
                this.coolDownGroup[i].TriggerButton(trigger);
            }
        }
    }
}
