// Stand-in for the NGUI plug-in: the tweens, EventDelegate, UIPopupList, Localization and
// NGUITools members that the game's scripts call. Written from those callers; not NGUI's code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback m_callback;

	public EventDelegate(Callback call) { m_callback = call; }

	public void Execute() { m_callback(); }

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }
}

// Once played, runs over its duration in the frames' updates, ends at its target, disables itself
// and calls its finished callbacks.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float m_factor;

	public void ResetToBeginning()
	{
		m_factor = 0;
		OnUpdate(0);
	}

	public void Play() { enabled = true; }

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	void Update()
	{
		m_factor = Math.Min(1f, m_factor + Time.deltaTime / duration);
		OnUpdate(m_factor);
		if (m_factor < 1f)
			return;
		enabled = false;
		foreach (EventDelegate p_finished in onFinished.ToArray())
			p_finished.Execute();
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from + (to - from) * factor; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float value = 1f;

	/// <summary>
	/// Only this field changes here; NGUI's TweenAlpha also sets the alpha of the widget or panel
	/// on its object.
	/// </summary>
	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }
}

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float factor)
	{
		// Only the position moves here; NGUI's TweenTransform also blends the rotation.
		if (from != null && to != null)
			transform.position = from.position + (to.position - from.position) * factor;
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string m_value;

	public string value
	{
		get { return m_value; }
		set
		{
			m_value = value;
			UIPopupList p_previous = current;
			current = this;
			foreach (EventDelegate p_change in onChange.ToArray())
				p_change.Execute();
			current = p_previous;
		}
	}

	public void Clear() { items.Clear(); }
}

public static class Localization
{
	static string s_language;

	// From the text resource Localization, one language a line.
	public static string[] knownLanguages
	{
		get
		{
			string p_file = Resources.Find("Localization");
			return p_file == null ? null : Array.FindAll(File.ReadAllLines(p_file), p => p.Trim().Length > 0);
		}
	}

	public static string language
	{
		get { return s_language ?? knownLanguages?[0]; }
		set { s_language = value; }
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
