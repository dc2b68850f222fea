/*
 * Main menu. Awake seeds the saved progress keys and finds the load screen parts, and Start hides
 * that screen and initialises the ad wrapper. Play maps the saved "level" onto one of five level
 * scenes and loads it in the background behind the load screen. The other buttons open the level
 * select scene or a store page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Index : MonoBehaviour
{
	GameObject loadScreen;
	AsyncOperation ao;
	GameObject loadingScreenBg;
	Slider loadingBar;
	Text loadingText;
	bool isFakeloadingBar;
	float fakeIncrement;
	float fakeTime;
	int currentLevel;

	void Awake()
	{
		// Runs before anything reads the keys, so a fresh install starts with both "level" and
		// "currentLevel" at 1.
		LevelData();

		loadScreen = GameObject.Find("LoadScreen");
		loadingScreenBg = GameObject.Find("LoadScreen/LevelSelectBG");
		loadingBar = GameObject.Find("LoadScreen/Slider").GetComponent<Slider>();
		loadingText = GameObject.Find("LoadScreen/LoadingText").GetComponent<Text>();
	}
		
	void Start()
	{
		loadScreen.SetActive(false);
		StartApp.StartAppWrapper.init();
	}

	public void PlayScene()
	{
		int lvl = PlayerPrefs.GetInt("level");

		// Levels cycle through five scenes named "1" to "5". Level 7 gives 7 % 5 = 2, so scene "2"
		// loads; level 10 gives 0, which becomes scene "5".
		int result = lvl % 5;

		if(result == 0)
		{
			result = 5;
		}
			
		// The level scene's UIManager reads this key as the level being played.
		PlayerPrefs.SetInt("currentLevel", lvl);
		LoadLevel(result.ToString());
	}

	public void SelectLevel()
	{
		LoadLevel("LevelSelect");
	}

	public void MoreApps()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
	}

	public void Rate()
	{
		Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	public void LoadLevel(string level)
	{
		loadScreen.SetActive(true);
		loadingScreenBg.SetActive(true);
		loadingBar.gameObject.SetActive(true);
		loadingText.gameObject.SetActive(true);
		loadingText.text = "Loading...";

		if (!isFakeloadingBar)
		{
			StartCoroutine(LoadLevelWithRealProgress(level));
		}
	}

	IEnumerator LoadLevelWithRealProgress(string level)
	{
		// The one-second wait keeps the load screen on view before loading starts.
		yield return new WaitForSeconds(1);
		ao = SceneManager.LoadSceneAsync(level);// switch scenes
		// Activation is held back, so Unity stops reporting progress at 0.9 until it is allowed.
		// At that point the scene is let through and the time scale is set to 1, so the new scene
		// does not start paused.
		ao.allowSceneActivation = false;

		while (!ao.isDone)
		{
			loadingBar.value = ao.progress;
			if (ao.progress == 0.9f)
			{
				ao.allowSceneActivation = true;
				Time.timeScale = 1;
			}
			yield return null;//continue looping the coroutine until the level is fully loaded
		}
	}

	void OnGUI()
	{
		StartApp.StartAppWrapper.showSplash();
	}
		
	void LevelData()
	{
		if(!PlayerPrefs.HasKey("level"))
		{
			PlayerPrefs.SetInt("level",1);
			PlayerPrefs.Save();
		}
		if(!PlayerPrefs.HasKey("currentLevel"))
		{
			PlayerPrefs.SetInt("currentLevel",1);
			PlayerPrefs.Save();
		}
	}
}
