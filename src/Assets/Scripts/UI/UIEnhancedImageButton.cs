using UnityEngine;

// An image button that can be turned off: disabled, its collider takes no taps and its sprite shows the disabled image.
public class UIEnhancedImageButton : MonoBehaviour
{
	[SerializeField]
	private UISprite target;
	[SerializeField]
	private string normalSprite;
	[SerializeField]
	private string disabledSprite;

	private void OnEnable()
	{
		collider.enabled = true;
		target.spriteName = normalSprite;
	}

	private void OnDisable()
	{
		collider.enabled = false;
		target.spriteName = disabledSprite;
	}
}
