// Stand-in for the engine's Application, Time, PlayerPrefs, Screen, Cursor and Input: plain static state that
// the host sets (platform, screen, input) and reads (Quit); prefs are kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, Android }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool runInBackground;
		/// <summary>Set by the host: desktop platforms take the scripts' mouse-and-keys paths.</summary>
		public static RuntimePlatform platform;
		/// <summary>Read by the host: Quit was called.</summary>
		public static bool quitCalled { get; private set; }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static void Quit() { quitCalled = true; }
		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }

		internal static void Reset()
		{
			platform = RuntimePlatform.Android;
			quitCalled = false;
			loadedLevel = -1;
			loadedLevelName = "";
			Time.time = 0;
			PlayerPrefs.prefs.Clear();
			Screen.width = 800;
			Screen.height = 480;
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			Random.InitState(0);
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
		public static int GetInt(string key) { return prefs.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
	}

	public static class Screen
	{
		public static int width, height;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static bool visible;
		public static CursorLockMode lockState;
	}

	public enum KeyCode { Return, Space }

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
	}

	public class Gyroscope
	{
		public bool enabled;
		public Vector3 gravity, rotationRate;
	}

	/// <summary>What the host sets: axes, buttons, keys, mouse, touches and gyroscope. A press or release is seen
	/// by GetButtonDown/Up (GetKeyDown, GetMouseButtonDown/Up) during the next frame only.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;
		public static Touch[] touches;
		public static Gyroscope gyro;
		public static int touchCount { get { return touches.Length; } }

		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetButtonUp(string name) { return up.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains("key " + key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse " + button); }

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetKey(KeyCode key, bool pressed) { SetButton("key " + key, pressed); }
		public static void SetMouseButton(int button, bool pressed) { SetButton("mouse " + button, pressed); }

		public static void SetButton(string name, bool pressed)
		{
			if (pressed ? held.Add(name) : held.Remove(name))
				(pressed ? down : up).Add(name);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			EndFrame();
			mousePosition = Vector3.zero;
			mouseScrollDelta = new Vector2();
			touches = new Touch[0];
			gyro = new Gyroscope();
		}
	}
}
