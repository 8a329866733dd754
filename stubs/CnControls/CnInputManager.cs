// Stand-in for the on-screen joystick and buttons of the touch build (CnControls, outside code):
// reports the axes and buttons the host sets; with no touch controls, axes are 0 and buttons up.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static readonly Dictionary<string, int> s_buttonsSince = new Dictionary<string, int>();

		public static void SetAxis(string name, float value) { s_axes[name] = value; }

		/// <summary>Holds or lets go of a button from the next frame on.</summary>
		public static void SetButton(string name, bool held)
		{
			if (!held) s_buttonsSince.Remove(name);
			else s_buttonsSince.TryAdd(name, Time.frameCount + 1);
		}

		public static void Reset()
		{
			s_axes.Clear();
			s_buttonsSince.Clear();
		}

		public static float GetAxis(string name) => s_axes.TryGetValue(name, out float l_value) ? l_value : 0;
		public static bool GetButton(string name) => s_buttonsSince.ContainsKey(name);
		/// <summary>True on the first frame the button is held only.</summary>
		public static bool GetButtonDown(string name) => s_buttonsSince.TryGetValue(name, out int l_frame) && l_frame == Time.frameCount;
	}
}
