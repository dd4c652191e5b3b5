using UnityEngine;

public class UITabHost : MonoBehaviour
{
	public UITabController CurrentTab { get; set; }

	public void RefreshCurrentTab()
	{
		throw new System.NotImplementedException();
	}
}
