// Stands in for the Unity engine's scene management: one active scene, switched at the end of a frame.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
	public string name;
}

public static class SceneManager
{
	static Scene active;
	static AsyncOperation loading;
	public static event Action<Scene> sceneLoaded;

	public static Scene GetActiveScene()
	{
		return active;
	}

	public static void LoadScene(string sceneName)
	{
		LoadSceneAsync(sceneName);
	}

	public static AsyncOperation LoadSceneAsync(string sceneName)
	{
		return loading = new AsyncOperation { scene = sceneName };
	}

	internal static void EndFrame()
	{
		if(loading != null && !loading.allowSceneActivation)
		{
			loading.progress = 0.9f;
		}
		else if(loading != null)
		{
			loading.isDone = true;
			active.name = loading.scene;
			loading = null;
			GameObject.scene.Clear();
			sceneLoaded(active);
		}
	}
}
