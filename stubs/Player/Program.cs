// Stand-in player: the console program that plays the engine's part. It registers the scenes and
// prefabs, loads the first scene, runs frames and takes typed commands on standard input:
//   wait N | click NAME | press NAME | release NAME | key KEY N | type NAME TEXT | slide NAME VALUE | show | quit
// NAME is an object name or the end of its hierarchy path ("Options_Window/OK_Button"); when several
// active objects match, the last one in hierarchy order (the one drawn on top) is used.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class Program
	{
		// The last "music ..." line printed: the current music.
		static string FMusic = "none";

		public static int Main(string[] args)
		{
			string _scene = args.Length > 0 ? args[0] : "Title";
			Console.OutputEncoding = Encoding.UTF8;
			Console.SetOut(new TWatch_Writer(Console.Out));

			MenuScenes.Register();
			PlayScenes.Register();

			Engine.LoadScene(_scene);
			Frames(5);

			string _line;
			while (!Engine.QuitRequested && (_line = Console.ReadLine()) != null)
			{
				_line = _line.Trim();
				if (_line.Length == 0 || _line.StartsWith("#")) continue;
				Console.WriteLine("> " + _line);
				if (_line == "quit") break;
				try
				{
					Run(_line);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
				}
			}
			if (Engine.QuitRequested) Console.WriteLine("quit");
			return 0;
		}

		// Runs frames, stopping once the game asked to quit.
		static void Frames(int n)
		{
			for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step(1);
		}

		public static void Run(string line)
		{
			int _sp = line.IndexOf(' ');
			string _cmd = _sp < 0 ? line : line.Substring(0, _sp);
			string _rest = _sp < 0 ? "" : line.Substring(_sp + 1).Trim();
			switch (_cmd)
			{
				case "wait":
					Frames(_rest.Length == 0 ? 1 : int.Parse(_rest));
					break;
				case "click":
					Click(_rest);
					Frames(1);
					break;
				case "press":
					Pointer(_rest, EventTriggerType.PointerDown);
					Frames(1);
					break;
				case "release":
					Pointer(_rest, EventTriggerType.PointerUp);
					Frames(1);
					break;
				case "key":
				{
					string[] _p = _rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					KeyCode _key = (KeyCode)Enum.Parse(typeof(KeyCode), _p[0], true);
					int _n = _p.Length > 1 ? int.Parse(_p[1]) : 1;
					Engine.HoldKey(_key, _n);
					Frames(_n);
					break;
				}
				case "type":
				{
					int _i = _rest.IndexOf(' ');
					string _name = _i < 0 ? _rest : _rest.Substring(0, _i);
					string _text = _i < 0 ? "" : _rest.Substring(_i + 1);
					InputField _field = Find<InputField>(_name);
					if (_field == null) Console.WriteLine("no " + _name);
					else if (!_field.interactable) Console.WriteLine(_name + " is not interactable");
					else
					{
						_field.text = _text;
						// The typing is imitated by putting the whole text in at once and invoking
						// onEndEdit directly, whereas Unity's InputField raises onEndEdit only
						// when editing ends through focus loss or submit.
						_field.onEndEdit.Invoke(_text);
					}
					Frames(1);
					break;
				}
				case "slide":
				{
					int _i = _rest.LastIndexOf(' ');
					string _name = _i < 0 ? _rest : _rest.Substring(0, _i);
					float _value = _i < 0 ? 0f : float.Parse(_rest.Substring(_i + 1), CultureInfo.InvariantCulture);
					Slider _slider = Find<Slider>(_name);
					if (_slider == null) Console.WriteLine("no " + _name);
					else if (!_slider.interactable) Console.WriteLine(_name + " is not interactable");
					else _slider.value = _value;
					Frames(1);
					break;
				}
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("unknown command " + _cmd);
					break;
			}
		}

		static void Click(string name)
		{
			// The click goes straight to the Button found by name, with no raycast through an
			// EventSystem, so a UI object drawn over the button does not stop it as it would in
			// Unity.
			Button _button = Find<Button>(name);
			if (_button == null) Console.WriteLine("no " + name);
			else if (!_button.interactable) Console.WriteLine(name + " is not interactable");
			else _button.OnPointerClick(new PointerEventData(null));
		}

		static void Pointer(string name, EventTriggerType type)
		{
			EventTrigger _trigger = Find<EventTrigger>(name);
			if (_trigger == null)
			{
				Console.WriteLine("no " + name);
				return;
			}
			// The pointer events go straight to the EventTrigger found by name, with no raycast,
			// the same way as clicks.
			if (type == EventTriggerType.PointerDown) _trigger.OnPointerDown(new PointerEventData(null));
			else _trigger.OnPointerUp(new PointerEventData(null));
		}

		// Every active object of the loaded scenes, in hierarchy order (depth first).
		static List<GameObject> Active_Objects()
		{
			List<GameObject> _list = new List<GameObject>();
			foreach (GameObject _root in SceneManager.GetActiveScene().GetRootGameObjects()) Walk(_root.transform, _list);
			return _list;
		}

		static void Walk(Transform t, List<GameObject> list)
		{
			if (!t.gameObject.activeSelf) return;
			list.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), list);
		}

		static string Path_Of(Transform t)
		{
			string _path = t.name;
			for (Transform p = t.parent; p != null; p = p.parent) _path = p.name + "/" + _path;
			return _path;
		}

		// The active component T on the last active object whose name or path end is NAME.
		static T Find<T>(string name) where T : Component
		{
			T _found = null;
			foreach (GameObject _go in Active_Objects())
			{
				string _path = Path_Of(_go.transform);
				if (_go.name != name && _path != name && !_path.EndsWith("/" + name)) continue;
				T _c = _go.GetComponent<T>();
				if (_c == null) continue;
				Behaviour _b = _c as Behaviour;
				if (_b != null && !_b.enabled) continue;
				_found = _c;
			}
			return _found;
		}

		static string F(float v)
		{
			return v.ToString("0.##", CultureInfo.InvariantCulture);
		}

		static string Quote(string s)
		{
			return "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n").Replace("\t", "\\t") + "\"";
		}

		// The active plain Images right under a button (its marks: stars, lock, tick, disabled mark), as " [A B]".
		static string Marks(Transform t)
		{
			string _marks = "";
			for (int i = 0; i < t.childCount; i++)
			{
				GameObject _c = t.GetChild(i).gameObject;
				if (_c.activeSelf && _c.GetComponent<Image>() != null && _c.GetComponent<Button>() == null) _marks += (_marks.Length == 0 ? "" : " ") + _c.name;
			}
			return _marks.Length == 0 ? "" : " [" + _marks + "]";
		}

		static void Show()
		{
			Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
			foreach (GameObject _go in Active_Objects())
			{
				string _path = Path_Of(_go.transform);
				Text _text = _go.GetComponent<Text>();
				if (_text != null && _text.enabled) Console.WriteLine("  text   " + _path + " " + Quote(_text.text));
				Button _button = _go.GetComponent<Button>();
				if (_button != null && _button.enabled) Console.WriteLine("  button " + _path + (_button.interactable ? "" : " (not interactable)") + Marks(_go.transform));
				Slider _slider = _go.GetComponent<Slider>();
				if (_slider != null && _slider.enabled) Console.WriteLine("  slider " + _path + " " + F(_slider.value) + (_slider.interactable ? "" : " (not interactable)"));
				Scrollbar _bar = _go.GetComponent<Scrollbar>();
				if (_bar != null && _bar.enabled) Console.WriteLine("  scroll " + _path + " " + F(_bar.value));
				InputField _field = _go.GetComponent<InputField>();
				if (_field != null && _field.enabled) Console.WriteLine("  input  " + _path + " " + Quote(_field.text) + (_field.interactable ? "" : " (not interactable)"));
			}
			GameObject _player = GameObject.Find("Player");
			if (_player != null)
			{
				Vector3 _p = _player.transform.position;
				Console.WriteLine("  player (" + F(_p.x) + ", " + F(_p.y) + ")");
			}
			Console.WriteLine("  music " + FMusic);
		}

		// Passes output through and remembers the last "music PATH VOLUME" line (MusicManager prints it).
		class TWatch_Writer : TextWriter
		{
			readonly TextWriter FOut;
			readonly StringBuilder FLine = new StringBuilder();

			public TWatch_Writer(TextWriter output) { FOut = output; }

			public override Encoding Encoding { get { return FOut.Encoding; } }

			public override void Write(char value)
			{
				FOut.Write(value);
				Watch(value);
			}

			public override void Write(string value)
			{
				if (value == null) return;
				FOut.Write(value);
				foreach (char c in value) Watch(c);
			}

			void Watch(char value)
			{
				if (value == '\n')
				{
					string _l = FLine.ToString().TrimEnd('\r');
					if (_l.StartsWith("music ")) FMusic = _l.Substring(6);
					FLine.Clear();
				}
				else FLine.Append(value);
			}

			public override void WriteLine(string value)
			{
				Write(value);
				Write('\n');
			}

			public override void Flush() { FOut.Flush(); }
		}
	}
}
