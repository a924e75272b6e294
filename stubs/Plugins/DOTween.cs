// Stand-in for DOTween (DG.Tweening): a tween moves its value on the engine stand-in's frame clock,
// sets the final value and calls OnComplete. Only the calls this project makes are here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear, OutBack, InBack, OutCubic }

	public class Tween
	{
		static readonly List<Tween> running = new List<Tween>();
		static bool hooked;
		readonly Action<float> _apply;
		readonly float _duration;
		float _delay, _elapsed;
		Action _onComplete;
		public bool IsActive { get; private set; } = true;

		internal Tween(float duration, Action<float> apply)
		{
			_duration = duration;
			_apply = apply;
			if (!hooked) { hooked = true; Frame.EndOfFrame += Advance; }
			running.Add(this);
		}

		public Tween SetDelay(float delay) { _delay = delay; return this; }
		/// <summary>
		/// The ease is ignored, so every tween runs linearly; DOTween shapes its progress with the
		/// chosen curve.
		/// </summary>
		public Tween SetEase(Ease ease) { return this; }
		public Tween OnComplete(Action action) { _onComplete = action; return this; }
		public void Kill() { IsActive = false; running.Remove(this); }

		static void Advance()
		{
			foreach (var tween in running.ToArray()) tween.Step(Time.deltaTime);
		}

		void Step(float delta)
		{
			_elapsed += delta;
			if (_elapsed < _delay) return;
			float rate = _duration <= 0f ? 1f : Mathf.Clamp01((_elapsed - _delay) / _duration);
			_apply(rate);
			if (rate < 1f) return;
			Kill();
			if (_onComplete != null) _onComplete();
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOScale(this Transform target, Vector3 to, float duration)
		{
			var from = target.localScale;
			return new Tween(duration, rate => target.localScale = Vector3.Lerp(from, to, rate));
		}

		public static Tween DOFade(this CanvasGroup target, float to, float duration)
		{
			var from = target.alpha;
			return new Tween(duration, rate => target.alpha = Mathf.Lerp(from, to, rate));
		}
	}
}
