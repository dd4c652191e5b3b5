using UnityEngine;

// The hero's special attack button of the battle screen (with its UIFilledButton cool-down): a tap on the enabled button,
// not cooling down, starts the hero's equipped special attack spIndex (its state machine hears the attack's key; a PVP
// client asks the host) and calls skillActivedHandler.
public class SkillButton : MonoBehaviour
{
	public delegate void SkillActivedHandler(int spIndex);

	public SkillActivedHandler skillActivedHandler;
	public UnitManager unitManager;
	public int spIndex;

	private bool ready;

	public UIFilledButton FilledButton { get; set; }

	private void Awake()
	{
		FilledButton = GetComponent<UIFilledButton>();
	}

	public void DisableButton(bool disable)
	{
		collider.enabled = !disable;
		FilledButton.allowPress = !disable;
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			ready = !FilledButton.filling;
		}
	}

	private void OnClick()
	{
		if (!ready)
		{
			return;
		}
		ready = false;
		if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVP && !Manager.PhotonNetworkManager.IsHost())
		{
			Manager.RequestManager.SendRequestSpecialAttack(Utils.Hash(ParamKeySPAttack.SPIndex, spIndex));
		}
		else
		{
			unitManager.SummonedHero.UseSpecialAttack(spIndex);
		}
		if (skillActivedHandler != null)
		{
			skillActivedHandler(spIndex);
		}
	}
}
