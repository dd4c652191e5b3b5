using UnityEngine;

// The item slots panel of the battle screen.
public class ItemPanel : MonoBehaviour
{
	public void OnReleaseItemButton()
	{
		throw new System.NotImplementedException();
	}
}
