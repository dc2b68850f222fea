// Stands in for the Unity engine's UI components and event system.
using System;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Slider : Component
	{
		public float value;
	}

	public class Button : Component
	{
		public bool interactable = true;
		public Action onClick;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();
		public GameObject currentSelectedGameObject;
	}
}
