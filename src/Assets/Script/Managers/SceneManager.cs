using UnityEngine;

public class SceneManager : MonoBehaviour
{
	public Scene CurrentScene { get; set; }

	public Scene LastScene { get; set; }

	public void LoadScene(Scene scene)
	{
		throw new System.NotImplementedException();
	}

	public void LoadSceneWithLoadingScreen(Scene scene)
	{
		throw new System.NotImplementedException();
	}

	public void OnClickBack()
	{
		throw new System.NotImplementedException();
	}

	public void OnClickContinue()
	{
		throw new System.NotImplementedException();
	}
}
