// The player's input: typed commands become clicks, touches and frames, as the Unity player and
// its event system deliver them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
	// Runs one command line; an unknown command or path says so.
	public static void Run(string p_line)
	{
		string[] p_words = p_line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (p_words.Length == 0)
			return;
		float p_number;
		float p_step = 30;
		switch (p_words[0])
		{
			case "click" when p_words.Length == 2:
				if (!Click(p_words[1]))
					Console.WriteLine("no active object at " + p_words[1]);
				break;
			case "swipe" when float.TryParse(p_words.ElementAtOrDefault(1), out p_number) && (p_words.Length == 2 || float.TryParse(p_words[2], out p_step) && p_step > 0):
				Swipe(p_number, p_step);
				break;
			case "wait" when p_words.Length == 2 && float.TryParse(p_words[1], out p_number):
				Wait(p_number);
				break;
			case "set" when p_words.Length == 3:
				if (!Set(p_words[1], p_words[2]))
					Console.WriteLine("no dropdown or toggle at " + p_words[1] + " for " + p_words[2]);
				break;
			case "show" when p_words.Length == 1:
				Show();
				break;
			case "show" when p_words.Length == 2:
				if (!Show(p_words[1]))
					Console.WriteLine("no active object at " + p_words[1]);
				break;
			default:
				Console.WriteLine("unknown command: " + p_line + " (click PATH, swipe DEGREES [STEP], wait SECONDS, set PATH VALUE, show [PATH])");
				break;
		}
	}

	// An active object's name, then "/child/...".
	public static GameObject Find(string p_path)
	{
		string[] p_parts = p_path.Split('/', 2);
		Transform p_found = GameObject.Find(p_parts[0])?.transform;
		if (p_found != null && p_parts.Length > 1)
			p_found = p_found.FindChild(p_parts[1]);
		return p_found != null && p_found.gameObject.activeInHierarchy ? p_found.gameObject : null;
	}

	// The Button's onClick, or NGUI's OnClick message where there is no Button; then a frame.
	public static bool Click(string p_path)
	{
		GameObject p_object = Find(p_path);
		if (p_object == null)
			return false;
		Button p_button = p_object.GetComponent<Button>();
		if (p_button != null)
			p_button.onClick.Invoke();
		else
			p_object.SendMessage("OnClick");
		Engine.Frame();
		return true;
	}

	// A Dropdown's value or a Toggle's isOn; then a frame.
	public static bool Set(string p_path, string p_value)
	{
		GameObject p_object = Find(p_path);
		int p_index;
		bool p_on;
		if (p_object?.GetComponent<Dropdown>() != null && int.TryParse(p_value, out p_index))
			p_object.GetComponent<Dropdown>().value = p_index;
		else if (p_object?.GetComponent<Toggle>() != null && bool.TryParse(p_value, out p_on))
			p_object.GetComponent<Toggle>().isOn = p_on;
		else
			return false;
		Engine.Frame();
		return true;
	}

	public static void Wait(float p_seconds)
	{
		for (int i = 0; i < Math.Round(p_seconds / Time.deltaTime); i++)
			Engine.Frame();
	}

	static void Send<T>(Action<T> p_send)
	{
		foreach (T p_handler in Object.FindObjectsOfType<MonoBehaviour>().OfType<T>().ToArray())
			p_send(p_handler);
	}

	// One finger round the screen's centre, 300 px out, through p_degrees (minus: the other way),
	// p_step degrees a frame: pointer down, begin drag, drags, pointer up, end drag.
	public static void Swipe(float p_degrees, float p_step = 30)
	{
		Vector2 p_centre = new Vector2(Screen.width / 2, Screen.height / 2);
		PointerEventData p_event = new PointerEventData { position = p_centre + new Vector2(300, 0) };
		Input.touchCount = 1;
		Input.touchPhase = TouchPhase.Began;
		Send<IPointerDownHandler>(p => p.OnPointerDown(p_event));
		Engine.Frame();
		for (int i = 1; i <= (int)(Math.Abs(p_degrees) / p_step); i++)
		{
			double p_angle = Math.Sign(p_degrees) * p_step * i * Math.PI / 180;
			Vector2 p_position = p_centre + new Vector2((float)Math.Cos(p_angle), (float)Math.Sin(p_angle)) * 300;
			p_event.delta = p_position - p_event.position;
			p_event.position = p_position;
			Input.touchPhase = TouchPhase.Moved;
			Input.mouseDelta = p_event.delta * 0.1f;
			if (i == 1)
				Send<IBeginDragHandler>(p => p.OnBeginDrag(p_event));
			Send<IDragHandler>(p => p.OnDrag(p_event));
			Engine.Frame();
		}
		Input.touchPhase = TouchPhase.Ended;
		Input.mouseDelta = new Vector2(0, 0);
		Send<IPointerUpHandler>(p => p.OnPointerUp(p_event));
		Send<IEndDragHandler>(p => p.OnEndDrag(p_event));
		Engine.Frame();
		Input.touchCount = 0;
	}

	static string PathOf(Transform p_transform)
	{
		string p_path = p_transform.name;
		for (Transform p_parent = p_transform.parent; p_parent != null; p_parent = p_parent.parent)
			p_path = p_parent.name + "/" + p_path;
		return p_path;
	}

	// Each active Text as "path: text".
	public static void Show()
	{
		foreach (Text p_text in Object.FindObjectsOfType<Text>())
			Console.WriteLine(PathOf(p_text.transform) + ": " + p_text.text);
	}

	// The object at PATH and every object below it as "path: active|inactive", then its local
	// rotation when that is not zero.
	public static bool Show(string p_path)
	{
		GameObject p_object = Find(p_path);
		if (p_object == null)
			return false;
		ShowTree(p_object.transform);
		return true;
	}

	static void ShowTree(Transform p_transform)
	{
		Vector3 p_euler = p_transform.localEulerAngles;
		Console.WriteLine(PathOf(p_transform) + ": " + (p_transform.gameObject.activeInHierarchy ? "active" : "inactive")
			+ (p_euler == Vector3.zero ? "" : string.Format(" ({0:0.#}, {1:0.#}, {2:0.#})", p_euler.x, p_euler.y, p_euler.z)));
		for (int i = 0; i < p_transform.childCount; i++)
			ShowTree(p_transform.GetChild(i));
	}
}
