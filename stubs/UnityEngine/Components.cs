// Stands in for the Unity engine's colliders, animator, audio, particles, resources, input, player prefs and application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
	public bool enabled = true;

	internal static void Touch()
	{
		Collider[] all = GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
		HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
		for(int i = 0; i < all.Length; i++)
		{
			for(int j = i + 1; j < all.Length; j++)
			{
				// Contact here is any two enabled colliders less than 1 unit apart, with no shape,
				// isTrigger or Rigidbody needed, unlike Unity.
				if(Vector3.Distance(all[i].transform.position, all[j].transform.position) < 1)
				{
					now.Add((all[i], all[j]));
					if(!touching.Contains((all[i], all[j])))
					{
						all[i].gameObject.Call("OnTriggerEnter", all[j]);
						all[j].gameObject.Call("OnTriggerEnter", all[i]);
					}
				}
			}
		}
		touching = now;
	}
}

public class Animator : Component
{
	public Dictionary<string, string> states = new Dictionary<string, string>();
	public Dictionary<string, bool> parameters = new Dictionary<string, bool>();
	string state;
	double until;

	/// <summary>
	/// Every triggered state lasts exactly one second and then reads as "Idle", unlike Unity, where
	/// the animator controller decides.
	/// </summary>
	public string stateName => Time.time < until - 1e-6 ? state : "Idle";

	public void SetBool(string name, bool value)
	{
		parameters[name] = value;
	}

	public void SetTrigger(string name)
	{
		parameters[name] = true;
		if(states.ContainsKey(name))
		{
			state = states[name];
			until = Time.time + 1;
		}
	}

	public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
	{
		return new AnimatorStateInfo { state = stateName };
	}
}

public struct AnimatorStateInfo
{
	internal string state;

	public bool IsName(string name)
	{
		return state == name;
	}
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
	public bool isPlaying;

	public void Play()
	{
		isPlaying = true;
	}

	public void PlayOneShot(AudioClip clip)
	{
		isPlaying |= clip != null;
	}
}

public class ParticleSystem : Component
{
	public bool isPlaying;

	public void Play()
	{
		isPlaying = true;
	}

	public void Stop()
	{
		isPlaying = false;
	}
}

public static class Resources
{
	public static Object Load(string path)
	{
		return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav")) ? new AudioClip { name = path } : null;
	}
}

public enum KeyCode
{
	E,
	R,
	T,
	Y,
	Escape
}

public static class Input
{
	static Dictionary<object, int> pressed = new Dictionary<object, int>();
	static Dictionary<string, float> axes = new Dictionary<string, float>();

	public static void PressKey(KeyCode key)
	{
		pressed[key] = Time.frameCount + 1;
	}

	public static void PressButton(string buttonName)
	{
		pressed[buttonName] = Time.frameCount + 1;
	}

	public static void SetAxis(string axisName, float value)
	{
		axes[axisName] = value;
	}

	public static void ResetInputAxes()
	{
		pressed.Clear();
		axes.Clear();
	}

	static bool Pressed(object input, int framesLater)
	{
		return pressed.TryGetValue(input, out int frame) && frame + framesLater == Time.frameCount;
	}

	public static bool GetKeyDown(KeyCode key)
	{
		return Pressed(key, 0);
	}

	public static bool GetKeyUp(KeyCode key)
	{
		return Pressed(key, 1);
	}

	public static bool GetButtonDown(string buttonName)
	{
		return Pressed(buttonName, 0);
	}

	public static float GetAxis(string axisName)
	{
		return axes.GetValueOrDefault(axisName);
	}
}

public static class PlayerPrefs
{
	static Dictionary<string, int> ints = new Dictionary<string, int>();

	public static int GetInt(string key)
	{
		return ints.GetValueOrDefault(key);
	}

	public static void SetInt(string key, int value)
	{
		ints[key] = value;
	}

	public static bool HasKey(string key)
	{
		return ints.ContainsKey(key);
	}

	/// <summary>
	/// This stub does nothing here and keeps prefs only in memory, unlike Unity, which writes them
	/// to storage.
	/// </summary>
	public static void Save()
	{
	}

	public static void DeleteAll()
	{
		ints.Clear();
	}
}

public static class Application
{
	public static string identifier;
	public static event Action quitting;

	public static void OpenURL(string url)
	{
		Console.WriteLine("open " + url);
	}

	public static void Quit()
	{
		quitting();
	}
}
