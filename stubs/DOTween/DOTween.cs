// Replacement for the DOTween library: delayed calls, an audio fade and a punch of scale, advanced each
// frame by a hidden component of the engine's loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tween
	{
		internal float delay, duration;
		internal bool autoKill = true, started, complete;
		internal TweenCallback onComplete;
		internal System.Action onStart;
		/// <summary>Applies the tween at a share of its duration, from 0 to 1.</summary>
		internal System.Action<float> apply;
		internal float createdAt = Time.time;

		public Tween SetDelay(float d) { delay = d; return this; }
		public Tween SetAutoKill(bool kill) { autoKill = kill; return this; }
		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

		/// <summary>Returns true when the tween has ended.</summary>
		internal bool Advance()
		{
			float t = Time.time - createdAt - delay;
			if (t < 0) return false;
			if (!started) { started = true; onStart?.Invoke(); }
			float share = duration <= 0 ? 1 : Mathf.Clamp01(t / duration);
			apply?.Invoke(share);
			if (share < 1) return false;
			onComplete?.Invoke();
			return true;
		}
	}

	public class Tweener : Tween { }

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static TweenRunner runner;

		public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) => tweens.EnsureCapacity(tweenersCapacity);

		internal static T Add<T>(T tween) where T : Tween
		{
			if (runner == null)
			{
				// A new world: tweens of the old one went with it.
				tweens.Clear();
				var go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void Update()
		{
			foreach (Tween t in tweens.ToArray())
				if (!t.complete && t.Advance())
				{
					t.complete = true;
					if (t.autoKill) tweens.Remove(t);
				}
		}
	}

	/// <summary>The hidden component that advances the tweens each frame.</summary>
	public class TweenRunner : MonoBehaviour
	{
		void Update() => DOTween.Update();
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
			DOTween.Add(new Tween { duration = delay, onComplete = callback });
	}

	public static class ShortcutExtensions
	{
		/// <summary>Takes the volume to endValue over the duration, easing out.</summary>
		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			float from = 0;
			var t = new Tweener { duration = duration };
			t.onStart = () => from = target.volume;
			t.apply = s => { if (target) target.volume = from + (endValue - from) * (1 - (1 - s) * (1 - s)); };
			return DOTween.Add(t);
		}

		/// <summary>Shakes the scale around its start value, vibrato times, dying out and back to the start.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			Vector3 from = Vector3.zero;
			var t = new Tweener { duration = duration };
			t.onStart = () => from = target.localScale;
			t.apply = s =>
			{
				float wave = Mathf.Sin(s * vibrato * Mathf.PI);
				if (wave < 0) wave *= elasticity;
				if (target) target.localScale = s >= 1 ? from : from + punch * (wave * (1 - s));
			};
			return DOTween.Add(t);
		}
	}
}
