using UnityEngine;

// The MP upgrade button of the battle screen: a tap, when it may pass and the player has the MP that the generator's
// next level asks (RequireMP), pays it, makes the generator faster and calls mpLevelUpHandler.
public class MPButton : MonoBehaviour
{
	public delegate void MPLevelUpHandler();

	public MPLevelUpHandler mpLevelUpHandler;
	public MPGenerator mpGenerator;
	public float mpPerSecondStep = 1f;

	[SerializeField]
	private bool allowPass = true;

	public bool AllowPass
	{
		get { return allowPass; }
		set { allowPass = value; }
	}

	private void OnClick()
	{
		if (!allowPass || MPGenerator.PlayerMP < mpGenerator.RequireMP)
		{
			return;
		}
		MPGenerator.PlayerMP -= (float)mpGenerator.RequireMP;
		mpGenerator.mpPerSecond += mpPerSecondStep;
		if (mpLevelUpHandler != null)
		{
			mpLevelUpHandler();
		}
	}
}
