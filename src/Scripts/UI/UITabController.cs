using UnityEngine;

public class UITabController : MonoBehaviour
{
	public virtual void ShowPanel(bool show)
	{
		throw new System.NotImplementedException();
	}

	public void RefreshTab()
	{
		throw new System.NotImplementedException();
	}
}
