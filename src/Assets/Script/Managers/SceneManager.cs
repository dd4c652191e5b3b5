using System.Collections;
using UnityEngine;

// The scene flow: loads the level named as the Scene value, remembers the scene before the current one, and sets the
// store's banner ads for the scene.
public class SceneManager : MonoBehaviour
{
	public Scene CurrentScene { get; private set; }

	public Scene LastScene { get; private set; }

	public void LoadScene(Scene scene)
	{
		if (scene != CurrentScene)
		{
			LastScene = CurrentScene;
			CurrentScene = scene;
		}
		Manager.M2Wrapper.LoadAdsWithScene(scene);
		Application.LoadLevel(scene.ToString());
	}

	// The Loading scene first, the scene asked for on the next frame.
	public void LoadSceneWithLoadingScreen(Scene scene)
	{
		Application.LoadLevel(Scene.Loading.ToString());
		StartCoroutine(LoadAfterLoadingScreen(scene));
	}

	private IEnumerator LoadAfterLoadingScreen(Scene scene)
	{
		yield return null;
		LoadScene(scene);
	}

	// Back from a menu: the options to where they were opened from, the map to the profile, the profile to the title.
	public void OnClickBack()
	{
		if (CurrentScene == Scene.Option)
		{
			LoadScene(LastScene);
		}
		else if (CurrentScene == Scene.MapSelection)
		{
			LoadScene(Scene.UserProfile);
		}
		else
		{
			LoadScene(Scene.Title);
		}
	}

	// On from the profile (the hero chosen) and from the ending: to the map.
	public void OnClickContinue()
	{
		LoadScene(Scene.MapSelection);
	}
}
