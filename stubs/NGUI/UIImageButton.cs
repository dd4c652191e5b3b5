// Stand-in for NGUI 2.x UIImageButton: a button whose look is a sprite.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
}
