/*
 * In-level interface. Awake resets the time scale, records the scene name and the saved
 * currentLevel, and finds the panels; Start shows the controls and hides every popup. Pause and
 * Resume stop and restart time and show or hide a bottom ad banner. Win may unlock the next level,
 * then shows the win panel and freezes time two seconds later. NextLevel and RestartLevel move
 * between the scenes named "1" to "5".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
	GameObject controller;
	GameObject onPlay;
	GameObject popUps;
	GameObject loadScreen;
	GameObject pause;
	GameObject gameover;
	GameObject win;
	GameObject play;

	Text popTime;
	Text popKills;
	Text popRings;
	AsyncOperation ao;
	GameObject loadingScreenBg;
	Slider loadingBar;
	Text loadingText;
	bool isFakeloadingBar;
	float fakeIncrement;
	float fakeTime;

	int currentLevel;
	int restart;
	string activeScene;

	void Awake()
	{
		// Time.timeScale is global and carries over between scene loads, so a scene left paused
		// would otherwise start frozen.
		Time.timeScale = 1;
		activeScene = SceneManager.GetActiveScene().name;

		currentLevel = PlayerPrefs.GetInt("currentLevel");
		restart = currentLevel;

		controller = GameObject.Find("GUI/Controller");
		onPlay = GameObject.Find("GUI/OnPlay");
		popUps = GameObject.Find("GUI/Popups");
		loadScreen = GameObject.Find("GUI/LoadScreen");

		pause = GameObject.Find("Popups/Pause");
		gameover = GameObject.Find("Popups/GameOver");
		win = GameObject.Find("Popups/Win");

		play = GameObject.Find("OnPlay");

		loadingScreenBg = GameObject.Find("LoadScreen/LevelSelectBG");
		loadingBar = GameObject.Find("LoadScreen/Slider").GetComponent<Slider>();
		loadingText = GameObject.Find("LoadScreen/LoadingText").GetComponent<Text>();
	}

	void Start()
	{
		controller.SetActive(true);
		onPlay.SetActive(true);
		popUps.SetActive(true);
		loadScreen.SetActive(false);
		pause.SetActive(false);
		gameover.SetActive(false);
		win.SetActive(false);
	}

	public void Pause()
	{
		pause.SetActive(true);
		play.SetActive(false);
		ShowBanner();
		// A time scale of 0 stops frame-scaled movement and WaitForSeconds until Resume sets it
		// back to 1.
		Time.timeScale = 0;

	}
	public void Resume()
	{
		pause.SetActive(false);
		play.SetActive(true);
		HideBanner();
		Time.timeScale = 1;
	}

	public void GameOver()
	{
		gameover.SetActive(true);
	}

	public void Win()
	{
		int lvl = PlayerPrefs.GetInt("level");
		// Only a win at the highest unlocked level unlocks the next one; replaying an earlier
		// level unlocks nothing.
		if(currentLevel == lvl)
		{
			PlayerPrefs.SetInt("level", (lvl + 1) );
		}
		ShowBanner();
		win.SetActive(true);
		// WaitForSeconds counts scaled time, so the win animation plays for two seconds before
		// time stops.
		StartCoroutine(WaitForPause());
	}

	public void LevelMenu()
	{
		HideBanner();
		SelectLevel("LevelSelect");
	}

	/// <summary>
	/// Advances only while the played level is below the unlocked one; a Win at the top level has
	/// already raised it. The scene name must be numeric, or int.Parse throws. For example, level 7
	/// in scene "2" stores 8 and loads "3". Scene "5" gives next = 6, which wraps to "1". This load
	/// is synchronous and skips the load screen.
	/// </summary>
	public void NextLevel()
	{
		HideBanner();
		int lvl = PlayerPrefs.GetInt("level");
		int currlvl = PlayerPrefs.GetInt("currentLevel");
		int next = int.Parse(activeScene) + 1;

		if(currlvl < lvl)
		{
			PlayerPrefs.SetInt("currentLevel", (currlvl + 1));
			if(next == 6)
			{
				SceneManager.LoadScene("1");
			}
			else
			{
				SceneManager.LoadScene(next.ToString());
			}
		}
	}

	public void RestartLevel()
	{
		HideBanner();
		// The current scene is reloaded by name through the load screen, and currentLevel stays as
		// it was.
		SelectLevel(activeScene);
	}

	public void SelectLevel(string level)
	{
		loadScreen.SetActive(true);	
		Time.timeScale = 1;
		loadingScreenBg.SetActive(true);
		loadingBar.gameObject.SetActive(true);
		loadingText.gameObject.SetActive(true);
		loadingText.text = "Loading...";

		if (!isFakeloadingBar)
		{
			StartCoroutine(LoadLevelWithRealProgress(level));
		}
	}

	void ShowBanner()
	{
		StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.BOTTOM);
	}

	void HideBanner()
	{
		StartApp.StartAppWrapper.removeBanner(StartApp.StartAppWrapper.BannerPosition.BOTTOM);
	}

	IEnumerator WaitForPause()
	{
		yield return new WaitForSeconds(2f);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Activation is held until progress reaches 0.9, then released, with the time scale set back
	/// to 1.
	/// </summary>
	IEnumerator LoadLevelWithRealProgress(string level)
	{
		yield return new WaitForSeconds(1);
		ao = SceneManager.LoadSceneAsync(level);// switch scenes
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
}
