// Stand-in player: small builders for the blank placeholder objects the scenes are made of.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class Make
	{
		// A new object under parent; it gets a RectTransform when the parent has one.
		public static GameObject Go(string name, GameObject parent = null, bool active = true)
		{
			GameObject _go = new GameObject(name);
			if (parent != null)
			{
				if (parent.GetComponent<RectTransform>() != null) _go.AddComponent<RectTransform>();
				_go.transform.SetParent(parent.transform, false);
			}
			if (!active) _go.SetActive(false);
			return _go;
		}

		// A UI object: always has a RectTransform.
		public static GameObject Ui(string name, GameObject parent)
		{
			GameObject _go = new GameObject(name);
			_go.AddComponent<RectTransform>();
			if (parent != null) _go.transform.SetParent(parent.transform, false);
			return _go;
		}

		public static Text Text(string name, GameObject parent, string text = "")
		{
			Text _t = Ui(name, parent).AddComponent<Text>();
			_t.text = text;
			return _t;
		}

		// Image + Button on one object.
		public static Button Button(string name, GameObject parent)
		{
			GameObject _go = Ui(name, parent);
			_go.AddComponent<Image>();
			return _go.AddComponent<Button>();
		}

		public static Image Image(string name, GameObject parent)
		{
			return Ui(name, parent).AddComponent<Image>();
		}

		public static Slider Slider(string name, GameObject parent)
		{
			return Ui(name, parent).AddComponent<Slider>();
		}

		public static InputField InputField(string name, GameObject parent)
		{
			GameObject _go = Ui(name, parent);
			_go.AddComponent<Image>();
			return _go.AddComponent<InputField>();
		}

		// Root "Canvas" with a RectTransform.
		public static GameObject Canvas()
		{
			GameObject _go = new GameObject("Canvas");
			_go.AddComponent<RectTransform>();
			return _go;
		}

		// "Main Camera" tagged MainCamera with a Camera.
		public static Camera Camera()
		{
			GameObject _go = new GameObject("Main Camera");
			_go.tag = "MainCamera";
			return _go.AddComponent<Camera>();
		}

		// The scene curtain: Animator whose "CurtainDown" fires GoToScene2, a "Circle" child, CurtainScript.
		public static CurtainScript Curtain(GameObject parent)
		{
			GameObject _go = Ui("Curtain", parent);
			Animator _anim = _go.AddComponent<Animator>();
			_anim.AddEvent("CurtainDown", "GoToScene2");
			Ui("Circle", _go);
			return _go.AddComponent<CurtainScript>();
		}

		// An Animator on obj whose trigger fires the animation-event method.
		public static Animator Anim(GameObject obj, params string[] triggerMethodPairs)
		{
			Animator _anim = obj.GetComponent<Animator>();
			if (_anim == null) _anim = obj.AddComponent<Animator>();
			for (int i = 0; i + 1 < triggerMethodPairs.Length; i += 2) _anim.AddEvent(triggerMethodPairs[i], triggerMethodPairs[i + 1]);
			return _anim;
		}
	}
}
