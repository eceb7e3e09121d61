// Part of the engine stand-in: stands in for UnityEngine.UI.Selectable and the controls built on it
// (Button, Slider, Scrollbar, InputField). There is no input module: the player clicks a Button through
// OnPointerClick, moves a Slider through value, types into an InputField through text and onEndEdit.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		private bool FInteractable = true;

		public bool interactable
		{
			get { return FInteractable; }
			set { FInteractable = value; }
		}

		public virtual bool IsInteractable()
		{
			return FInteractable;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent FOnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return FOnClick; }
		}

		// As the engine's Button.Press: only an active, enabled, interactable button raises onClick.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!enabled || !gameObject.activeInHierarchy || !IsInteractable()) return;
			FOnClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		private SliderEvent FOnValueChanged = new SliderEvent();
		private float FValue;

		public SliderEvent onValueChanged
		{
			get { return FOnValueChanged; }
		}

		// As the engine's setter: clamped to the default range 0..1; listeners hear only a change.
		public virtual float value
		{
			get { return FValue; }
			set
			{
				float _v = Mathf.Clamp01(value);
				if (FValue == _v) return;
				FValue = _v;
				FOnValueChanged.Invoke(_v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		private float FValue;

		public float value
		{
			get { return FValue; }
			set { FValue = Mathf.Clamp01(value); }
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string>
		{
		}

		private SubmitEvent FOnEndEdit = new SubmitEvent();
		private string FText = string.Empty;

		public SubmitEvent onEndEdit
		{
			get { return FOnEndEdit; }
		}

		public string text
		{
			get { return FText; }
			set { FText = value ?? string.Empty; }
		}
	}
}
