// Part of the engine stand-in: stands in for UnityEngine.EventSystems (UIBehaviour, EventSystem,
// BaseEventData, PointerEventData, the drag handler interfaces, EventTrigger and EventTriggerType).
// There is no input module: the player calls the handlers (EventTrigger.OnPointerDown/OnPointerUp) itself.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Unity's EventTriggerType also has PointerEnter, PointerExit, Drag, Scroll and more; this
	/// stub keeps only PointerDown and PointerUp, with Unity's values 2 and 3.
	/// </summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public interface IEventSystemHandler
	{
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public enum EventTriggerType
	{
		PointerDown = 2,
		PointerUp = 3,
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		private List<Entry> FDelegates;

		public List<Entry> triggers
		{
			get { if (FDelegates == null) FDelegates = new List<Entry>(); return FDelegates; }
		}

		private void Execute(EventTriggerType id, BaseEventData eventData)
		{
			for (int i = 0; i < triggers.Count; ++i)
			{
				var _entry = triggers[i];
				if (_entry.eventID == id && _entry.callback != null) _entry.callback.Invoke(eventData);
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
	}
}
