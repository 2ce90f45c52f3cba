// Stand-in for Unity's Time, Debug, Application, Screen, Input, Camera and the inspector
// attributes: Time advances only when World runs a frame; Input holds what a test or the example sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			unscaledTime += step;
			time += deltaTime;
		}
		internal static void Reset()
		{
			timeScale = 1f; fixedDeltaTime = 0.02f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { LogError(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool quitRequested { get; internal set; }
		public static string persistentDataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "PersistentData"); }
		}
		public static void Quit() { quitRequested = true; PlayerPrefs.Save(); Debug.Log("Application.Quit"); }
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static float dpi = 160f;
	}

	public enum KeyCode { None = 0, Escape = 27, A = 97, E = 101, Q = 113, S = 115, W = 119, Mouse0 = 323 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly bool[] held = new bool[3], pressed = new bool[3], released = new bool[3];

		/// <summary>Where the pointer is; the example or a test sets it.</summary>
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return pressed[button]; }
		public static bool GetMouseButtonUp(int button) { return released[button]; }

		/// <summary>A key pressed for the next frame (set by the example or a test).</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		/// <summary>A mouse button pressed or released at a screen point, seen in the next frame.</summary>
		public static void SetMouseButton(int button, bool down, Vector3 position)
		{
			mousePosition = position;
			if (down && !held[button]) pressed[button] = true;
			if (!down && held[button]) released[button] = true;
			held[button] = down;
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			Array.Clear(pressed, 0, 3); Array.Clear(released, 0, 3);
		}
		internal static void Reset()
		{
			EndFrame(); Array.Clear(held, 0, 3);
			mousePosition = Vector3.zero; touches = new Touch[0];
		}
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (var c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
