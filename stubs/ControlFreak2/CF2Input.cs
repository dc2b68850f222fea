// Stands in for the ControlFreak2 touch-input package: CF2Input hands on to the engine stand-in's Input.
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input
	{
		public static float GetAxis(string axisName)
		{
			return Input.GetAxis(axisName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return Input.GetButtonDown(buttonName);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Input.GetKeyDown(key);
		}
	}
}

namespace ControlFreak2.Internal
{
}
