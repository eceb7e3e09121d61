// Engine stand-in: UnityEngine.Component, Behaviour (enabled), MonoBehaviour (coroutines) and the
// yield instructions (WaitForSeconds, WaitForFixedUpdate, WaitForEndOfFrame, CustomYieldInstruction).
// The frame loop that drives them is in Engine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject FGameObject;

		public GameObject gameObject => FGameObject;
		public Transform transform => FGameObject.transform;
		public string tag { get { return FGameObject.tag; } set { FGameObject.tag = value; } }

		internal override bool IsDestroyed => FDestroyed || FGameObject == null || FGameObject.FDestroyed;

		public bool CompareTag(string tag) => FGameObject.CompareTag(tag);
		public T GetComponent<T>() => FGameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => FGameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool FEnabled = true;

		public bool enabled
		{
			get { return FEnabled; }
			set
			{
				if (FEnabled == value) return;
				FEnabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool FAwoken, FStarted, FOnEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour FOwner;
		internal readonly Stack<IEnumerator> FStack = new Stack<IEnumerator>();
		internal object FWait;
		internal int FWaitFrame;
		internal double FResumeAt;
		internal bool FDone;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float FSeconds;
		public WaitForSeconds(float seconds) { FSeconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Unlike Unity's CustomYieldInstruction, which also implements IEnumerator, this one has only
	/// keepWaiting, and the coroutine runner reads it during the Update phase.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
}
