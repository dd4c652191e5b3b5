// Stand-in for NGUI 2.x UIWidget: the base of sprites and labels. Nothing is drawn; the widget's size is transform.localScale.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	// The widget's size in pixels, as its atlas would give it (there is no atlas here): MakePixelPerfect scales to it.
	public Vector2 pixelSize;

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// Sets the scale to the pixel size; a widget whose pixel size is not given keeps its scale.
	public virtual void MakePixelPerfect()
	{
		if (pixelSize.x > 0 && pixelSize.y > 0) {
			transform.localScale = new Vector3(pixelSize.x, pixelSize.y, 1);
		}
	}

	// Fills the widget's vertices, texture coordinates and colours (the geometry NGUI would draw).
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}
}
