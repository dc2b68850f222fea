// Does the Unity player's part: builds each scene when it loads, lets time pass, feeds input and
// shows what the screen would, reading one command a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Find accepts a slash path such as "3/Lock" and sees only active objects, so a named object that
/// is hidden or absent is reported as "not shown".
/// </summary>
public static class Host
{
	/// <summary>
	/// The Application.quitting handler sets this, and Run's loop then stops after the current
	/// command without reading more input.
	/// </summary>
	static bool quit;

	/// <summary>
	/// Runs once per process, so repeated calls to Run add no second handler. Build then runs after
	/// each scene switch, once the old objects have been cleared.
	/// </summary>
	static Host()
	{
		SceneManager.sceneLoaded += Build;
		Application.quitting += () => quit = true;
	}

	static void Main()
	{
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		// A fresh launch: no input held, time scale 1, the main menu loaded and started.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Run can be called many times in one process (each test does), so the static flags, time
		// scale and held input from an earlier run are reset here; PlayerPrefs are not.
		quit = false;
		Time.timeScale = 1;
		Input.ResetInputAxes();
		// The Rate test expects this identifier inside the store link that opening the page
		// prints.
		Application.identifier = "com.example.program";
		// Loading only queues the scene. Time.Pass(0.04f) is two 0.02 s frames: the first ends by
		// switching scenes and calling Build, and the second gives the built scripts their Start
		// and first Update.
		SceneManager.LoadScene("main");
		Time.Pass(0.04f);

		string line;
		// Stops at the end of input or as soon as a command has led to quitting.
		while(!quit && (line = input.ReadLine()) != null)
		{
			// A missing word throws IndexOutOfRangeException, a bad number FormatException, and a
			// key name outside KeyCode ArgumentException. Each is reported and skipped; any other
			// exception ends Run.
			try
			{
				// Words are split on single spaces, so a doubled space gives an empty word.
				Command(line.Split(' '));
			}
			catch(Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("cannot do: " + line);
			}
		}
	}

	static void Command(string[] words)
	{
		bool named = words[0] == "click" || words[0] == "place" || words[0] == "send" || words[0] == "show";
		GameObject target = named ? GameObject.Find(words[1]) : null;
		if(named && target == null)
		{
			Console.WriteLine(words[1] + " is not shown");
		}
		else if(words[0] == "click")
		{
			Click(target);
		}
		else if(words[0] == "key")
		{
			// Pressing takes effect on the next frame, where GetKeyDown is true for that one frame
			// only, so a "wait" must follow before anything reacts.
			Input.PressKey(Enum.Parse<KeyCode>(words[1]));
		}
		else if(words[0] == "button")
		{
			Input.PressButton(words[1]);
		}
		else if(words[0] == "axis")
		{
			// An axis keeps its value until set again, so "axis Vertical 1" goes on moving the
			// player through every later wait.
			Input.SetAxis(words[1], float.Parse(words[2]));
		}
		else if(words[0] == "wait")
		{
			// The time is rounded to whole 0.02 s frames, so "wait 0.9" runs 45 frames.
			Time.Pass(float.Parse(words[1]));
		}
		else if(words[0] == "place")
		{
			// Only this transform moves; its children keep their own positions.
			target.transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
		}
		else if(words[0] == "send")
		{
			// Calls the named method on every script of the object; scripts without that method
			// are skipped.
			target.SendMessage(words[2]);
		}
		else if(words[0] == "show")
		{
			Show(target);
		}
		else if(words[0] == "status")
		{
			// Unset prefs read as 0. The health is GameManager's static field, so it still shows
			// the last level's value while a menu is loaded.
			Console.WriteLine("active scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale + ", level " + PlayerPrefs.GetInt("level") + ", currentLevel " + PlayerPrefs.GetInt("currentLevel") + ", health " + GameManager.health);
		}
		else
		{
			Console.WriteLine("unknown command: " + string.Join(" ", words));
		}
	}

	static void Click(GameObject target)
	{
		// Calls onClick directly, with no event handling, and only for a Button that is
		// interactable.
		Button button = target.GetComponent<Button>();
		if(button == null || !button.interactable)
		{
			Console.WriteLine(target.name + " cannot be clicked");
			return;
		}
		// The object is selected before the call so the handler sees it. The level, Continue and
		// Back buttons all call the same SelectLevel with no argument.
		EventSystem.current.currentSelectedGameObject = target;
		button.onClick();
	}

	static void Show(GameObject target)
	{
		Vector3 p = target.transform.position;
		// The tests match exact slices of this line, so the order of its parts matters. Example:
		// "Prev at (0, 0, 0) not clickable".
		string shown = target.name + " at (" + Round(p.x) + ", " + Round(p.y) + ", " + Round(p.z) + ")";
		Text text = target.GetComponent<Text>();
		Slider slider = target.GetComponent<Slider>();
		Button button = target.GetComponent<Button>();
		Collider collider = target.GetComponent<Collider>();
		Animator animator = target.GetComponent<Animator>();
		AudioSource audio = target.GetComponent<AudioSource>();
		ParticleSystem effect = target.GetComponent<ParticleSystem>();
		if(text != null)
		{
			shown += " text \"" + text.text + "\"";
		}
		if(slider != null)
		{
			shown += " value " + slider.value;
		}
		if(button != null)
		{
			shown += button.interactable ? " clickable" : " not clickable";
		}
		if(collider != null)
		{
			shown += collider.enabled ? " collider on" : " collider off";
		}
		if(animator != null)
		{
			shown += " state " + animator.stateName;
			foreach(var parameter in animator.parameters)
			{
				shown += " " + parameter.Key + "=" + parameter.Value;
			}
		}
		// && binds tighter than ||, so "plays" is added when either the audio or the particles are
		// playing.
		if(audio != null && audio.isPlaying || effect != null && effect.isPlaying)
		{
			shown += " plays";
		}
		Console.WriteLine(shown);
	}

	static float Round(float value)
	{
		// Rounded to hundredths, and a tiny negative shows as 0 rather than -0.
		return Math.Abs(value) < 0.005f ? 0 : (float)Math.Round(value, 2);
	}

	static GameObject Make(string name, GameObject parent)
	{
		// The constructor registers the object in the scene list, so a later Find can reach it.
		GameObject made = new GameObject(name);
		if(parent != null)
		{
			made.transform.SetParent(parent.transform);
		}
		return made;
	}

	static GameObject MakeButton(string name, GameObject parent, Action onClick)
	{
		GameObject made = Make(name, parent);
		made.AddComponent<Button>().onClick = onClick;
		return made;
	}

	static void MakeLoadScreen(GameObject parent)
	{
		GameObject loadScreen = Make("LoadScreen", parent);
		Make("LevelSelectBG", loadScreen);
		Make("Slider", loadScreen).AddComponent<Slider>();
		Make("LoadingText", loadScreen).AddComponent<Text>();
	}

	static void Build(Scene scene)
	{
		// Any scene other than "main" and "LevelSelect", such as "1" or "3", is built as a game
		// level.
		Console.WriteLine("scene " + scene.name);
		if(scene.name == "main")
		{
			MakeLoadScreen(null);
			GameObject menu = Make("Index", null);
			// Index must exist before the buttons, because they bind its methods directly; its
			// Awake runs here since the object is active.
			Index index = menu.AddComponent<Index>();
			menu.AddComponent<StartAppBackPlugin>();
			MakeButton("Play", null, index.PlayScene);
			MakeButton("Levels", null, index.SelectLevel);
			MakeButton("MoreApps", null, index.MoreApps);
			MakeButton("Rate", null, index.Rate);
		}
		else if(scene.name == "LevelSelect")
		{
			BuildLevelSelect();
		}
		else
		{
			BuildGame();
		}
	}

	static void BuildLevelSelect()
	{
		// The buttons call into LevelSelect, which is added last since its Awake finds them all.
		LevelSelect select = null;
		MakeLoadScreen(null);
		Make("CurrentLevel", null).AddComponent<Text>();
		GameObject levels = Make("Levels", null);
		GameObject panel = Make("Panel", levels);
		// Buttons "1" to "100" each get a Text and a Lock child, which "show 3/Lock" finds by
		// path.
		for(int i = 1; i <= 100; i++)
		{
			GameObject level = MakeButton(i.ToString(), panel, () => select.SelectLevel());
			Make("Text", level).AddComponent<Text>();
			Make("Lock", level);
		}
		MakeButton("Prev", levels, () => select.LevelNav());
		MakeButton("Next", levels, () => select.LevelNav());
		MakeButton("Continue", null, () => select.SelectLevel());
		MakeButton("Back", null, () => select.SelectLevel());
		select = Make("LevelSelect", null).AddComponent<LevelSelect>();
	}

	static void BuildGame()
	{
		// Scripts are added after the objects that their Awake finds: GUI and Player before GameManager.
		UIManager ui = null;
		GameObject gui = Make("GUI", null);
		Make("Controller", gui);
		MakeButton("PauseButton", Make("OnPlay", gui), () => ui.Pause());
		GameObject popups = Make("Popups", gui);
		GameObject pause = Make("Pause", popups);
		MakeButton("Resume", pause, () => ui.Resume());
		MakeButton("LevelMenu", pause, () => ui.LevelMenu());
		MakeButton("Restart", pause, () => ui.RestartLevel());
		GameObject gameOver = Make("GameOver", popups);
		// "Restart" and "LevelMenu" exist in two popups. Find returns the first active one in
		// creation order, so a click reaches whichever popup is showing, and the pause popup's
		// button when both are.
		MakeButton("Restart", gameOver, () => ui.RestartLevel());
		MakeButton("LevelMenu", gameOver, () => ui.LevelMenu());
		GameObject win = Make("Win", popups);
		MakeButton("Next", win, () => ui.NextLevel());
		MakeButton("LevelMenu", win, () => ui.LevelMenu());
		MakeLoadScreen(gui);
		ui = gui.AddComponent<UIManager>();

		GameObject player = Make("Player", null);
		player.tag = "Player";
		player.AddComponent<Collider>();
		Animator animator = player.AddComponent<Animator>();
		GameObject effects = Make("Effects", player);
		for(int i = 1; i <= 4; i++)
		{
			// Setting trigger isAttacking_n puts the animator in state Attack_n for one second.
			animator.states["isAttacking_" + i] = "Attack_" + i;
			Make("Effect_" + i, effects).AddComponent<ParticleSystem>();
			GameObject hit = Make("Hit_" + i, player);
			hit.tag = "attack_" + i;
			hit.AddComponent<Collider>();
		}
		player.AddComponent<PlayerControls>();

		GameObject camera = Make("Camera", null);
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<ThirdPersoncamera>().player = player.transform;

		GameObject manager = Make("GameManager", null);
		GameObject prefabs = Make("Prefabs", manager);
		GameObject powerUp = Make("PowerUp", prefabs);
		Make("Visual", powerUp);
		powerUp.AddComponent<Collider>();
		powerUp.AddComponent<AudioSource>();
		// Its Awake runs here while the template is still active; deactivating the template
		// afterwards hides it from Find, Update and contacts.
		powerUp.AddComponent<PowerUpManager>();
		prefabs.SetActive(false);
		manager.AddComponent<GameManager>().powerUp = powerUp;

		// The copy is made at the root, so it is active despite its inactive parent. It is renamed
		// from "PowerUp(Clone)" so that "show PowerUp" finds it.
		GameObject first = UnityEngine.Object.Instantiate(powerUp);
		first.name = "PowerUp";
		first.transform.position = new Vector3(0, 0, 3);
	}
}
