// Stand-in for NGUI 2.x UISprite: a widget showing a sprite of an atlas, by name.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;
	// The sprite's rectangle in texture coordinates (no atlas here: the whole texture).
	protected Rect mOuterUV = new Rect(0, 0, 1, 1);
}
