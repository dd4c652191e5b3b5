using UnityEngine;
using HutongGames.PlayMaker.Actions;
using System.Globalization;

// One summon slot of the battle screen (under SummonControl): its unit's icon, its MP price on the label and its
// cool-down on the UIFilledButton on it. A disabled slot takes no tap; a tap on a slot with a unit asks SummonControl
// (while its state runs) to summon, and hands the summoned unit to summonHandler.
public class SummonButton : MonoBehaviour
{
	private const string LOCK_ICON = "icon_lock";

	public delegate void SummonHandler(GameObject summoned);

	public UISprite icon;
	public SummonControl summonControl;
	public SummonHandler summonHandler;
	public int summonIndex;
	public int coolDownTimerIndex;
	public float coolDownTime;

	public UIFilledButton FilledButton { get; set; }

	public int SummonIndex
	{
		get { return summonIndex; }
	}

	private void Awake()
	{
		FilledButton = GetComponent<UIFilledButton>();
	}

	public void SetupButton(Definition def)
	{
		icon.enabled = true;
		icon.spriteName = def.GetAttributeValue("icon");
		FilledButton.Label.text = def.GetAttributeValue("requireMP");
		// The cool-down is parsed with the invariant culture, so "2.5" reads the same in every
		// locale. It throws if the attribute is missing or is not a number.
		coolDownTime = float.Parse(def.GetAttributeValue("coolDownTime"), CultureInfo.InvariantCulture);
	}

	public void EmptyButton()
	{
		icon.enabled = false;
		FilledButton.Label.text = string.Empty;
	}

	public void LockButton()
	{
		icon.enabled = true;
		icon.spriteName = LOCK_ICON;
		FilledButton.Label.text = string.Empty;
	}

	/// <summary>
	/// Blocks a slot both ways: the collider takes no tap and the filled button takes no press.
	/// </summary>
	public void DisableButton(bool disable)
	{
		collider.enabled = !disable;
		FilledButton.allowPress = !disable;
	}

	private void OnClick()
	{
		// A negative summonIndex marks a slot without a unit. A null summonControl means
		// SummonControl's state has exited.
		if (summonControl == null || summonIndex < 0)
		{
			return;
		}
		GameObject summoned = summonControl.PressedSummonButton(summonIndex, coolDownTimerIndex);
		// The result is null when the summon is refused, and always null in PVP, where the summon
		// goes over the network.
		if (summoned != null && summonHandler != null)
		{
			summonHandler(summoned);
		}
	}
}
