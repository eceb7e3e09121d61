// Stand-in for the DOTween plugin (DG.Tweening): DOTween.To float tweens driven each frame by a hidden runner.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	using DG.Tweening.Core;

	public enum Ease
	{
		OutExpo
	}

	public class Tweener
	{
		private readonly DOSetter<float> FSetter;
		private readonly float FStart;
		private readonly float FEnd;
		private readonly float FDuration;
		private float FElapsed;
		private Ease FEase = Ease.OutExpo;
		private bool FActive = true;

		internal Tweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			FSetter = setter;
			FStart = getter();
			FEnd = endValue;
			FDuration = duration;
		}

		public Tweener SetEase(Ease ease)
		{
			FEase = ease;
			return this;
		}

		public bool IsActive()
		{
			return FActive;
		}

		/// <summary>
		/// The complete argument is ignored, so the value stays where it was; DOTween's Kill(true)
		/// first moves the tween to its end value.
		/// </summary>
		public void Kill(bool complete)
		{
			FActive = false;
		}

		// Returns false once the tween is over.
		internal bool Advance(float dt)
		{
			if (!FActive) return false;
			FElapsed += dt;
			bool _done = FDuration <= 0 || FElapsed >= FDuration;
			float _t = _done ? 1f : FElapsed / FDuration;
			FSetter(FStart + (FEnd - FStart) * Evaluate(FEase, _t, _done));
			if (_done) FActive = false;
			return FActive;
		}

		static float Evaluate(Ease ease, float t, bool done)
		{
			switch (ease)
			{
				case Ease.OutExpo: return done ? 1f : 1f - (float)System.Math.Pow(2, -10 * t);
			}
			return t;
		}
	}

	public static class DOTween
	{
		private static DOTweenRunner FRunner;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			if (FRunner == null)
			{
				GameObject _go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(_go);
				FRunner = _go.AddComponent<DOTweenRunner>();
			}
			Tweener _t = new Tweener(getter, setter, endValue, duration);
			FRunner.Tweens.Add(_t);
			return _t;
		}
	}

	// Hidden object that advances the running tweens by the scaled frame time.
	public class DOTweenRunner : MonoBehaviour
	{
		internal readonly List<Tweener> Tweens = new List<Tweener>();

		void Update()
		{
			foreach (Tweener _t in Tweens.ToArray())
			{
				if (!_t.Advance(Time.deltaTime)) Tweens.Remove(_t);
			}
		}
	}
}
