// Stand-in for Unity's UI, EventSystems and Events: buttons with click listeners, images, texts,
// scroll rects, and the event system's current selection (set by Host.Click, cleared by a press).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; internal set; }
		public GameObject currentSelectedGameObject { get; internal set; }
		void OnEnable() { current = this; }
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Image : MonoBehaviour { public Sprite sprite; }
	public class Text : MonoBehaviour { public string text = ""; }
	public class ScrollRect : MonoBehaviour { public bool vertical = true; }
}
