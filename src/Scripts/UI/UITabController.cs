using UnityEngine;

// One page of a UITabHost, on its tab button: tapping the tab shows this page in place of the host's current one.
public class UITabController : MonoBehaviour
{
	// Shows or hides the page (the pages show their own buttons); the tab button looks pressed while its page shows.
	public virtual void ShowPanel(bool show)
	{
		GetComponent<UIButton>().UpdateColor(show, true);
	}

	// Draws the shown page again.
	public void RefreshTab()
	{
		ShowPanel(true);
	}

	private void OnClick()
	{
		UITabHost host = NGUITools.FindInParents<UITabHost>(gameObject);
		host.CurrentTab.ShowPanel(false);
		host.CurrentTab = this;
		ShowPanel(true);
	}
}
