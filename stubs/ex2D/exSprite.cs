// Stand-in for ex2D's exSprite: a sprite with its tint colour.
using UnityEngine;

public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
}
