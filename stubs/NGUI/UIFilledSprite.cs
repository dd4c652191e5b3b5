// Stand-in for NGUI 2.x UIFilledSprite: a sprite shown filled to a share (0 to 1).
public class UIFilledSprite : UISprite
{
	/// <summary>
	/// Not clamped here; NGUI's fillAmount keeps to 0 to 1.
	/// </summary>
	public float fillAmount = 1;
}
