using UnityEngine;
using Xunit;

// UIEnhancedSprite flips its texture coordinates.
public class UIEnhancedSpriteTest : GameTest
{
	// Corners of the sprite's UV rectangle, "x,y" with 0 the min and 1 the max side, for the four vertices.
	[Theory]
	[InlineData(false, false, "1,1 1,0 0,0 0,1")]
	[InlineData(false, true, "0,1 0,0 1,0 1,1")]
	[InlineData(true, false, "1,0 1,1 0,1 0,0")]
	[InlineData(true, true, "0,0 0,1 1,1 1,0")]
	public void FillsTheQuadWithFlippedUVs(bool vflip, bool hflip, string corners)
	{
		GameObject go = Engine.Build("Sprite\n\t+UIEnhancedSprite color=1,0,0,1 vflip=" + vflip + " hflip=" + hflip);
		UIEnhancedSprite sprite = go.GetComponent<UIEnhancedSprite>();
		// The outer rectangle spans x 0.25 to 0.5 and y 0.5 to 1, so every corner maps to one of
		// these four values.
		Set(sprite, "mOuterUV", new Rect(0.25f, 0.5f, 0.25f, 0.5f));
		BetterList<Vector3> verts = new BetterList<Vector3>();
		BetterList<Vector2> uvs = new BetterList<Vector2>();
		BetterList<Color32> cols = new BetterList<Color32>();

		sprite.OnFill(verts, uvs, cols);

		Assert.Equal(4, verts.Count);
		string[] expected = corners.Split(' ');
		for (int i = 0; i < 4; i++) {
			// A '0' in the expected corner means the min side, so x is 0.25 and y 0.5; a '1' means
			// x 0.5 and y 1.
			Assert.Equal(expected[i][0] == '0' ? 0.25f : 0.5f, uvs[i].x);
			Assert.Equal(expected[i][2] == '0' ? 0.5f : 1f, uvs[i].y);
			Assert.Equal(new Color32(255, 0, 0, 255), cols[i]);
		}
	}
}
