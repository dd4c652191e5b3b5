using UnityEngine;

// The hero's special attack button of the battle screen.
public class SkillButton : MonoBehaviour
{
	public delegate void SkillActivedHandler(int spIndex);

	public SkillActivedHandler skillActivedHandler;

	public UIFilledButton FilledButton { get; set; }

	public void DisableButton(bool disable)
	{
		throw new System.NotImplementedException();
	}
}
