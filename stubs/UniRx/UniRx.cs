// Replacement for UniRx: the operators the game calls. Plain operators hand on to System.Reactive;
// time operators run on FrameScheduler, the engine stand-in's frame clock, so a stream fires or
// ends in the same frames as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	/// <summary>A scheduler whose clock is Time.time and whose work runs at the end of each frame.</summary>
	public sealed class FrameScheduler : IScheduler
	{
		public static readonly FrameScheduler Instance = new FrameScheduler();
		static readonly DateTimeOffset epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
		readonly List<(double due, Action run)> queue = new List<(double, Action)>();

		FrameScheduler() { Frame.EndOfFrame += Tick; }

		public DateTimeOffset Now { get { return epoch.AddSeconds(Time.time); } }

		void Tick()
		{
			var now = Time.time + 1e-4;
			var due = queue.FindAll(q => q.due <= now);
			queue.RemoveAll(q => q.due <= now);
			foreach (var q in due) q.run();
		}

		public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
		{
			return Schedule(state, TimeSpan.Zero, action);
		}
		public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			var d = new SingleAssignmentDisposable();
			var inner = new SerialDisposable();
			Action run = () => { if (!d.IsDisposed) inner.Disposable = action(this, state); };
			var entry = (Time.time + Math.Max(0, dueTime.TotalSeconds), run);
			queue.Add(entry);
			d.Disposable = Disposable.Create(() => queue.Remove(entry));
			return new CompositeDisposable(d, inner);
		}
		public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			return Schedule(state, dueTime - Now, action);
		}
	}

	public static partial class Observable
	{
		static IScheduler Clock { get { return FrameScheduler.Instance; } }

		public static IObservable<long> Timer(TimeSpan dueTime) { return Rx.Timer(dueTime, Clock); }
		public static IObservable<long> Interval(TimeSpan period) { return Rx.Interval(period, Clock); }
		public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Throttle(source, dueTime, Clock); }
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Delay(source, dueTime, Clock); }
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Timeout(source, dueTime, Clock); }
		public static IObservable<T> Skip<T>(this IObservable<T> source, TimeSpan duration) { return Rx.Skip(source, duration, Clock); }

		/// <summary>Passes a value on, then drops the others until the time has passed.</summary>
		public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return Rx.Create<T>(observer =>
			{
				DateTimeOffset? open = null;
				return source.Subscribe(x =>
				{
					var now = Clock.Now;
					if (open.HasValue && now < open.Value) return;
					open = now + dueTime;
					observer.OnNext(x);
				}, observer.OnError, observer.OnCompleted);
			});
		}

		public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) { return Rx.Select(source, selector); }
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }
		public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) { return Rx.DistinctUntilChanged(source); }
		public static IObservable<T> DistinctUntilChanged<T, TKey>(this IObservable<T> source, Func<T, TKey> keySelector) { return Rx.DistinctUntilChanged(source, keySelector); }
		public static IObservable<T> Scan<T>(this IObservable<T> source, Func<T, T, T> accumulator) { return Rx.Scan(source, accumulator); }
		public static IObservable<TA> Scan<T, TA>(this IObservable<T> source, TA seed, Func<TA, T, TA> accumulator) { return Rx.Scan(source, seed, accumulator); }
		/// <summary>
		/// First here completes without a value when the source ends empty, unlike UniRx, whose
		/// First raises an InvalidOperationException then.
		/// </summary>
		public static IObservable<T> First<T>(this IObservable<T> source) { return Rx.Take(source, 1); }
		public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Take(Rx.Where(source, predicate), 1); }
		/// <summary>
		/// Last here completes without a value or an error on an empty source, unlike UniRx, which
		/// reports an error.
		/// </summary>
		public static IObservable<T> Last<T>(this IObservable<T> source) { return Rx.TakeLast(source, 1); }
		public static IObservable<T> Take<T>(this IObservable<T> source, int count) { return Rx.Take(source, count); }
		public static IObservable<T> Skip<T>(this IObservable<T> source, int count) { return Rx.Skip(source, count); }
		public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.TakeWhile(source, predicate); }
		public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.SkipWhile(source, predicate); }
		public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.TakeUntil(source, other); }
		public static IObservable<T> SkipUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.SkipUntil(source, other); }
		public static IObservable<T> Repeat<T>(this IObservable<T> source) { return Rx.Repeat(source); }
		public static IObservable<T> Share<T>(this IObservable<T> source) { return Rx.RefCount(Rx.Publish(source)); }
		public static IObservable<T> Empty<T>() { return Rx.Empty<T>(); }
		public static IObservable<T> Return<T>(T value) { return Rx.Return(value); }

		public static IDisposable Subscribe<T>(this IObservable<T> source) { return source.Subscribe(new Sink<T>(_ => { }, null, null)); }
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return source.Subscribe(new Sink<T>(onNext, null, null)); }
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) { return source.Subscribe(new Sink<T>(onNext, onError, null)); }
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) { return source.Subscribe(new Sink<T>(onNext, null, onCompleted)); }
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) { return source.Subscribe(new Sink<T>(onNext, onError, onCompleted)); }

		/// <summary>Runs the coroutine on the dispatcher; emits Unit when it has finished.</summary>
		public static IObservable<Unit> ToObservable(this IEnumerator coroutine, bool publishEveryYield = false)
		{
			// publishEveryYield is ignored in this stub and only one Unit comes, at the end,
			// unlike UniRx, which with true emits a Unit on every yield.
			return Rx.Create<Unit>(observer =>
			{
				var cancel = new BooleanDisposable();
				MainThreadDispatcher.Instance.StartCoroutine(Run(coroutine, observer, cancel));
				return cancel;
			});
		}
		static IEnumerator Run(IEnumerator coroutine, IObserver<Unit> observer, BooleanDisposable cancel)
		{
			yield return coroutine;
			if (cancel.IsDisposed) yield break;
			observer.OnNext(Unit.Default);
			observer.OnCompleted();
		}

		/// <summary>Emits each frame, from the dispatcher.</summary>
		public static IObservable<long> EveryUpdate()
		{
			// Each value is Time.frameCount, the global frame number, unlike UniRx, whose
			// EveryUpdate counts up from 0 for each subscription.
			return Rx.Create<long>(observer => Triggers.ObservableTriggerExtensions.UpdateAsObservable(MainThreadDispatcher.Instance).Subscribe(_ => observer.OnNext(Time.frameCount)));
		}

		/// <summary>An error is logged, as UniRx does, when nobody handles it.</summary>
		sealed class Sink<T> : IObserver<T>
		{
			readonly Action<T> next; readonly Action<Exception> error; readonly Action completed;
			public Sink(Action<T> next, Action<Exception> error, Action completed) { this.next = next; this.error = error; this.completed = completed; }
			public void OnNext(T value) { next(value); }
			public void OnError(Exception e) { if (error != null) error(e); else UnityEngine.Debug.LogException(e); }
			public void OnCompleted() { completed?.Invoke(); }
		}
	}

	public struct Unit : IEquatable<Unit>
	{
		public static readonly Unit Default = new Unit();
		public bool Equals(Unit other) { return true; }
	}

	/// <summary>The hidden object that runs coroutines started from streams.</summary>
	public class MainThreadDispatcher : MonoBehaviour
	{
		static MainThreadDispatcher instance;
		public static MainThreadDispatcher Instance
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject("MainThreadDispatcher");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<MainThreadDispatcher>();
				}
				return instance;
			}
		}
	}

	public static class DisposableExtensions
	{
		/// <summary>Disposes the subscription when the object is destroyed.</summary>
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null) { disposable.Dispose(); return disposable; }
			var trigger = gameObject.GetComponent<Triggers.ObservableDestroyTrigger>() ?? gameObject.AddComponent<Triggers.ObservableDestroyTrigger>();
			trigger.Add(disposable);
			return disposable;
		}
		public static T AddTo<T>(this T disposable, Component component) where T : IDisposable { return AddTo(disposable, component == null ? null : component.gameObject); }
		public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable { container.Add(disposable); return disposable; }
	}

	public class Subject<T> : IObserver<T>, IObservable<T>
	{
		readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();
		public void OnNext(T value) { inner.OnNext(value); }
		public void OnError(Exception error) { inner.OnError(error); }
		public void OnCompleted() { inner.OnCompleted(); }
		public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
	}

	public class WWWErrorException : Exception
	{
		public WWW WWW { get; private set; }
		public string RawErrorMessage { get; private set; }
		public WWWErrorException(WWW www) : base(www.error) { WWW = www; RawErrorMessage = www.error; }
	}

	public static class ObservableWWW
	{
		/// <summary>Emits the WWW once it is done, or a WWWErrorException.</summary>
		public static IObservable<WWW> GetWWW(string url)
		{
			return Rx.Create<WWW>(observer =>
			{
				var www = new WWW(url);
				var cancel = new BooleanDisposable();
				MainThreadDispatcher.Instance.StartCoroutine(Poll(www, cancel, () =>
				{
					if (!string.IsNullOrEmpty(www.error)) observer.OnError(new WWWErrorException(www));
					else { observer.OnNext(www); observer.OnCompleted(); }
				}));
				// Disposing only stops the callback here, and the WWW keeps loading and is never
				// disposed, unlike UniRx, which disposes the WWW when the subscription is
				// cancelled.
				return cancel;
			});
		}
		public static IObservable<string> Get(string url) { return Rx.Select(GetWWW(url), w => w.text); }
		static IEnumerator Poll(WWW www, BooleanDisposable cancel, Action done)
		{
			while (!www.isDone) yield return null;
			if (!cancel.IsDisposed) done();
		}
	}
}

namespace UniRx.Diagnostics
{
	public static class ObservableDebugExtensions
	{
		/// <summary>Logs each notification with the label.</summary>
		public static IObservable<T> Debug<T>(this IObservable<T> source, string label = null)
		{
			var l = label == null ? "" : "[" + label + "]";
			return Rx.Do(source, x => UnityEngine.Debug.Log(l + "OnNext(" + x + ")"), e => UnityEngine.Debug.Log(l + "OnError(" + e + ")"), () => UnityEngine.Debug.Log(l + "OnCompleted()"));
		}
	}
}
