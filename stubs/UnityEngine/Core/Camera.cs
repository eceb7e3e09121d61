// Engine stand-in: UnityEngine.Camera (main = the enabled camera on an active object tagged MainCamera;
// an orthographic view on a 1280x720 screen), UnityEngine.Animator (parameters recorded; a trigger may
// carry an animation event, sent 0.5 s later) and UnityEngine.GUISkin (a type only).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		const float ScreenWidth = 1280f, ScreenHeight = 720f;

		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindLive(typeof(Camera)))
				{
					var c = (Camera)o;
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = 2f * orthographicSize, w = h * ScreenWidth / ScreenHeight;
			return new Vector3((position.x - p.x) / w + 0.5f, (position.y - p.y) / h + 0.5f, position.z - p.z);
		}
	}

	public sealed class Animator : Behaviour
	{
		Dictionary<string, bool> FBools = new Dictionary<string, bool>();
		Dictionary<string, string> FEvents = new Dictionary<string, string>();

		/// <summary>Stand-in only: SetTrigger(trigger) sends method to this object 0.5 s (unscaled) later.</summary>
		public void AddEvent(string trigger, string method) => FEvents[trigger] = method;

		public void SetTrigger(string name)
		{
			if (FEvents.TryGetValue(name, out string method))
				Engine.FAnimEvents.Add((Engine.FUnscaledTime + 0.5, this, method));
		}

		public void SetBool(string name, bool value) => FBools[name] = value;
	}

	public sealed class GUISkin : Object { }
}
