using UnityEngine;

// The tab container of the upgrade menu: one UITabController page shows at a time, the first one when the menu opens.
public class UITabHost : MonoBehaviour
{
	[SerializeField]
	private UITabController firstTab;

	public UITabController CurrentTab { get; set; }

	// The pages set themselves up hidden in their Start; the first frame shows the first page.
	private void Update()
	{
		if (CurrentTab == null)
		{
			CurrentTab = firstTab;
			CurrentTab.ShowPanel(true);
		}
	}

	public void RefreshCurrentTab()
	{
		CurrentTab.RefreshTab();
	}
}
