/*
 * Extends the sprite widget with optional horizontal and vertical flipping. It emits one stretched
 * quad with fixed vertices and only permutes which UV corner each vertex samples.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite (Basic)")]
public class UIEnhancedSprite : UISprite
{
	public bool vflip = false;
	public bool hflip = false;
	
	// Basic unchopped sprite -- the texture is stretched to fill the bounds
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Vector2 uv0 = new Vector2(mOuterUV.xMin, mOuterUV.yMin);
		Vector2 uv1 = new Vector2(mOuterUV.xMax, mOuterUV.yMax);
	
		// The vertices run top-right, bottom-right, bottom-left, top-left over x 0..1 and y 0..-1,
		// and each UV set below follows that order.
		verts.Add(new Vector3(1f, 0f, 0f));
		verts.Add(new Vector3(1f, -1f, 0f));
		verts.Add(new Vector3(0f, -1f, 0f));
		verts.Add(new Vector3(0f, 0f, 0f));
		
		if(!vflip && !hflip)
		{
			// With hflip the x coordinates swap, so the top-right vertex samples xMin. With vflip
			// the y coordinates swap. With both, the image turns 180 degrees.
			uvs.Add(uv1);
			uvs.Add(new Vector2(uv1.x, uv0.y));
			uvs.Add(uv0);
			uvs.Add(new Vector2(uv0.x, uv1.y));
		}
		else if(vflip && hflip)
		{
			uvs.Add(uv0);
			uvs.Add(new Vector2(uv0.x, uv1.y));			
			uvs.Add(uv1);
			uvs.Add(new Vector2(uv1.x, uv0.y));			
		}
		else if(hflip)
		{
			uvs.Add(new Vector2(uv0.x, uv1.y));
			uvs.Add(uv0);			
			uvs.Add(new Vector2(uv1.x, uv0.y));
			uvs.Add(uv1);
		}
		else if(vflip)
		{
			uvs.Add(new Vector2(uv1.x, uv0.y));
			uvs.Add(uv1);			
			uvs.Add(new Vector2(uv0.x, uv1.y));
			uvs.Add(uv0);
		}

	
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
	}
}
