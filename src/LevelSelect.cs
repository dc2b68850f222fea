/*
 * Level select screen with 100 level buttons, shown ten to a page. Awake finds the buttons named 1
 * to 100, labels them, unlocks those up to the saved "level" and hides them all. Start then shows
 * the page that holds the saved "currentLevel". Prev and Next move currentLevel by ten and redraw
 * the page. Button clicks go through SelectLevel, and LoadLevel maps a level number onto one of
 * five scenes and loads it in the background behind the load screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour
{
	/// <summary>
	/// Index i holds the button named i + 1.
	/// </summary>
	GameObject[] btn = new GameObject[100];
	int lvl;
	int currentLevel;
	int nav;
	GameObject navPrev;
	GameObject navNext;
	GameObject sceneNav;
	GameObject loadScreen;
	AsyncOperation ao;
	GameObject loadingScreenBg;
	Slider loadingBar;
	Text loadingText;
	bool isFakeloadingBar;
	float fakeIncrement;
	float fakeTime;

	void Awake()
	{
		loadScreen = GameObject.Find("LoadScreen");
		loadingScreenBg = GameObject.Find("LoadScreen/LevelSelectBG");
		loadingBar = GameObject.Find("LoadScreen/Slider").GetComponent<Slider>();
		loadingText = GameObject.Find("LoadScreen/LoadingText").GetComponent<Text>();

		lvl = PlayerPrefs.GetInt("level");
		currentLevel = PlayerPrefs.GetInt("currentLevel");
		GameObject.Find("CurrentLevel").GetComponent<Text>().text = "Level " + lvl.ToString();

		// Each button starts locked and is unlocked only when its number is at most lvl. With lvl
		// = 3, buttons 1 to 3 are playable and 4 to 100 keep their lock icon.
		for(int i = 0; i <= 99; i ++)
		{
			int c = i + 1;
			btn[i] = GameObject.Find("Levels/Panel/" + c);
			btn[i].GetComponent<Button>().interactable = false;
			GameObject.Find("Levels/Panel/" + c + "/Text").GetComponent<Text>().text = c.ToString();

			if(c <= lvl)
			{
				GameObject.Find("Levels/Panel/" + c + "/Lock").SetActive(false);
				btn[i].GetComponent<Button>().interactable = true;
			}
			// All buttons start hidden, and cLevels shows only the current page.
			btn[i].SetActive(false);
		}
		navPrev = GameObject.Find("Levels/Prev");
		navNext = GameObject.Find("Levels/Next");
	}

	// Use this for initialization
	void Start()
	{
		cLevels(currentLevel);
		loadScreen.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Picks the page of ten that holds clevels and shows only its buttons. For example, 35 gives
	/// page 4 with min 31 and max 40, so indices 30 to 39 are shown. Values above 100 are capped at
	/// 100, and any value up to 10, including zero or negative, gives page 1. Only pages 1 and 2
	/// set Prev, and only pages 9 and 10 set Next; pages 3 to 8 leave both buttons as they were.
	/// </summary>
	public void cLevels(int clevels)
	{
		int min = 0;
		int max = 0;
		if(clevels > 100)
		{
			clevels = 100;
		}
		if(clevels <= 10)
		{
			navPrev.GetComponent<Button>().interactable = false;
			nav = 1;
			min = 1;
			max = 10;
		}
		else if(clevels >= 11 && clevels <= 20)
		{
			navPrev.GetComponent<Button>().interactable = true;
			nav = 2;
			min = 11;
			max = 20;
		}
		else if(clevels >= 21 && clevels <= 30)
		{
			nav = 3;
			min = 21;
			max = 30;
		}
		else if(clevels >= 31 && clevels <= 40)
		{
			nav = 4;
			min = 31;
			max = 40;
		}
		else if(clevels >= 41 && clevels <= 50)
		{
			nav = 5;
			min = 41;
			max = 50;
		}
		else if(clevels >= 51 && clevels <= 60)
		{
			nav = 6;
			min = 51;
			max = 60;
		}
		else if(clevels >= 61 && clevels <= 70)
		{
			nav = 7;
			min = 61;
			max = 70;
		}
		else if(clevels >= 71 && clevels <= 80)
		{
			nav = 8;
			min = 71;
			max = 80;
		}
		else if(clevels >= 81 && clevels <= 90)
		{
			nav = 9;
			min = 81;
			max = 90;
			navNext.GetComponent<Button>().interactable = true;
		}
		else if(clevels >= 91 && clevels <= 100)
		{
			nav = 10;
			min = 91;
			max = 100;
			navNext.GetComponent<Button>().interactable = false;
		}

		for(int i = 0; i <= 99; i ++)
		{
			btn[i].SetActive(false);
		}
			
		// Subtracting 1 turns the level numbers into zero-based array indices.
		for(int i = min - 1; i <= max - 1; i ++)
		{
			btn[i].SetActive(true);
		}
	}

	/// <summary>
	/// The name of the clicked object decides what loads. A number is stored as currentLevel and
	/// loaded. "Continue" loads the highest unlocked level, and "Back" loads the "main" scene. Any
	/// other name is used as a scene name as it stands.
	/// </summary>
	public void SelectLevel()
	{
		string navBtnName = EventSystem.current.currentSelectedGameObject.name;
		int levelParse;
		if(int.TryParse(navBtnName, out levelParse))
		{
			PlayerPrefs.SetInt("currentLevel", levelParse);
		}
		else if(navBtnName == "Continue")
		{
			navBtnName = PlayerPrefs.GetInt("level").ToString();
			PlayerPrefs.SetInt("currentLevel", lvl);
		}
		else if(navBtnName == "Back")
		{
			navBtnName = "main";
		}
		LoadLevel(navBtnName);
	}

	/// <summary>
	/// The field itself is not capped, because cLevels caps only its own copy. So 95 + 10 = 105
	/// shows page 10, and one Prev brings it back to 95.
	/// </summary>
	public void LevelNav()
	{
		string load = EventSystem.current.currentSelectedGameObject.name;
		if(load == "Prev")
		{
			currentLevel -= 10;
		}
		else if(load == "Next")
		{
			currentLevel += 10;
		}
		cLevels(currentLevel);
	}

	/// <summary>
	/// Numbers map to scenes 1 to 5 as in the menu, so 12 gives "2" and 15 gives "5". A number
	/// never leaves result at 0, so 0 below means the name was not a number and is loaded as a
	/// scene name.
	/// </summary>
	public void LoadLevel(string level)
	{
		int result = 0;
		string sceneName = string.Empty;

		if(int.TryParse(level, out result))
		{
			result = result % 5;
			if(result == 0)
			{
				result = 5;
			}
		}
		else
		{
			sceneName = level;
		}
			
		loadScreen.SetActive(true);	
		// The time scale is reset so the load does not run frozen after a pause.
		Time.timeScale = 1;
		loadingScreenBg.SetActive(true);
		loadingBar.gameObject.SetActive(true);
		loadingText.gameObject.SetActive(true);
		loadingText.text = "Loading...";

		if (!isFakeloadingBar)
		{
			if(result == 0)
			{
				StartCoroutine(LoadLevelWithRealProgress(sceneName));
			}
			else
			{
				StartCoroutine(LoadLevelWithRealProgress(result.ToString()));
			}
		}
	}

	/// <summary>
	/// Activation is held until progress reaches 0.9, then allowed, with the time scale set back to
	/// 1.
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
