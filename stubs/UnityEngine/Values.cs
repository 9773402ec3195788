// Stand-in for Unity's value types and static services (vectors, colours, maths, time, input,
// screen, application, device, saved settings, log, attributes). Written from what the game's
// scripts and player/ call; not Unity's code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public record struct Vector2(float x, float y)
	{
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	// Keeps its Euler angles; nothing here needs more of a rotation.
	public record struct Quaternion(Vector3 eulerAngles)
	{
		public static Quaternion identity { get { return new Quaternion(Vector3.zero); } }
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public static Color operator /(Color c, float d) { return new Color(c.r / d, c.g / d, c.b / d, c.a / d); }
	}

	public record struct Rect(float x, float y, float width, float height);

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float DeltaAngle(float current, float target) { float d = (target - current) % 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
	}

	public static class Random
	{
		static readonly System.Random s_random = new System.Random();
		public static int Range(int min, int max) { return s_random.Next(min, max); }
	}

	public static class Time
	{
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		public static float time { get; internal set; }
		/// <summary>
		/// This is fixed at 0.02 seconds a frame, unlike Unity, where deltaTime is the measured
		/// length of the last frame; 0.02 is also Unity's default fixedDeltaTime.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	// The touch and mouse state that player/ sets; touches drive the mouse, as on a phone.
	public static class Input
	{
		public static int touchCount;
		public static TouchPhase touchPhase;
		public static Vector2 mouseDelta;
		/// <summary>
		/// The index is ignored, and every touch gets the one shared phase, unlike Unity, which
		/// returns the touch at that index.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { phase = touchPhase }; }
		/// <summary>
		/// The button number is ignored: any touch counts as held, whereas Unity reports that
		/// particular mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return touchCount > 0; }
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed at 720 by 1280 until a caller sets them, unlike Unity, where they read
		/// the real display.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	/// <summary>
	/// This enum has far fewer languages than Unity's, so any other culture reads as Unknown.
	/// </summary>
	public enum SystemLanguage { Chinese, English, French, Portuguese, Russian, Spanish, Unknown }

	public static class Application
	{
		public static string loadedLevelName = "";

		public static SystemLanguage systemLanguage
		{
			get
			{
				string p_name = new CultureInfo(CultureInfo.CurrentCulture.TwoLetterISOLanguageName).EnglishName;
				SystemLanguage p_language;
				return Enum.TryParse(p_name, out p_language) ? p_language : SystemLanguage.Unknown;
			}
		}
	}

	public static class SystemInfo
	{
		// Stable for the machine.
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int p_value; return s_ints.TryGetValue(key, out p_value) ? p_value : defaultValue; }
		public static void SetInt(string key, int value) { s_ints[key] = value; }
		public static void DeleteAll() { s_ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class SerializeField : Attribute { }

	public class ExecuteInEditMode : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
