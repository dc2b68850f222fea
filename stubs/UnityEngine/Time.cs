// Stands in for the Unity engine's time and frame loop: frames of 0.02 s, scaled by timeScale.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Time
{
	public static float timeScale = 1;
	internal static int frameCount;
	internal static double time;

	public static float deltaTime => 0.02f * timeScale;

	public static void Pass(float seconds)
	{
		// Every frame is a fixed 0.02 s here, unlike Unity, where deltaTime follows the real frame
		// length.
		for(int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
		{
			frameCount++;
			time += deltaTime;
			MonoBehaviour[] behaviours = GameObject.scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.live && !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.live))
			{
				behaviour.Call("Update");
			}
			MonoBehaviour.ResumeRoutines();
			Collider.Touch();
			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.live))
			{
				behaviour.Call("OnGUI");
			}
			SceneManager.EndFrame();
		}
	}
}

public class WaitForSeconds
{
	internal float seconds;

	public WaitForSeconds(float seconds)
	{
		this.seconds = seconds;
	}
}

public class AsyncOperation
{
	internal string scene;
	public float progress;
	public bool isDone;
	public bool allowSceneActivation = true;
}
