using UnityEngine;

// The MP upgrade button of the battle screen.
public class MPButton : MonoBehaviour
{
	public delegate void MPLevelUpHandler();

	public MPLevelUpHandler mpLevelUpHandler;

	public bool AllowPass { get; set; }
}
