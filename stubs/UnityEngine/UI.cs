// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events) and the event system's
// pointer data and handlers (UnityEngine.EventSystems): the values the scripts set and read, and
// events that call their listeners. Nothing is drawn. Not Unity's code.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	/// <summary>
	/// Unlike Unity's Slider, setting this plain field neither clamps it nor calls onValueChanged.
	/// </summary>
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_calls.Add(call); }
		public void RemoveAllListeners() { m_calls.Clear(); }
		public void Invoke() { foreach (UnityAction p_call in m_calls.ToArray()) p_call(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
		public void RemoveAllListeners() { m_calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> p_call in m_calls.ToArray()) p_call(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
		public Color color = Color.white;
	}

	public class Image : MonoBehaviour
	{
		public float fillAmount = 1;
		public Sprite overrideSprite;
	}

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : MonoBehaviour
	{
		public float value;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn = true;
	}

	public class Dropdown : MonoBehaviour
	{
		int m_value;
		public UnityEvent<int> onValueChanged = new UnityEvent<int>();

		/// <summary>
		/// Unlike Unity, which clamps the index to its options, any index is kept here; only a
		/// change calls the listeners, as in Unity.
		/// </summary>
		public int value
		{
			get { return m_value; }
			set
			{
				if (m_value == value)
					return;
				m_value = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 delta;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }

	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
