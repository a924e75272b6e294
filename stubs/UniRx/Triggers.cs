// Replacement for UniRx.Triggers and the uGUI stream helpers: per-object trigger components that
// turn the engine's callbacks and UI events into streams.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx.Triggers
{
	public abstract class ObservableTriggerBase : MonoBehaviour
	{
		protected readonly Subject<Unit> subject = new Subject<Unit>();
		public IObservable<Unit> AsObservable() { return subject; }
		protected virtual void OnDestroy() { subject.OnCompleted(); }
	}
	public class ObservableUpdateTrigger : ObservableTriggerBase { void Update() { subject.OnNext(Unit.Default); } }
	public class ObservableDestroyTrigger : MonoBehaviour
	{
		readonly List<IDisposable> disposables = new List<IDisposable>();
		public void Add(IDisposable d) { if (destroyed) d.Dispose(); else disposables.Add(d); }
		void OnDestroy() { foreach (var d in disposables) d.Dispose(); disposables.Clear(); }
	}

	/// <summary>Pointer and drag events, raised by the host on the object.</summary>
	public class ObservableEventTrigger : MonoBehaviour
	{
		internal readonly Dictionary<string, Subject<PointerEventData>> subjects = new Dictionary<string, Subject<PointerEventData>>();
		internal Subject<PointerEventData> Get(string name)
		{
			if (!subjects.TryGetValue(name, out var s)) subjects[name] = s = new Subject<PointerEventData>();
			return s;
		}
		/// <summary>
		/// Each raise passes a new PointerEventData with no position or button; UniRx passes the
		/// event system's own data for the pointer.
		/// </summary>
		public void Raise(string name) { if (subjects.TryGetValue(name, out var s)) s.OnNext(new PointerEventData()); }
	}

	public static class ObservableTriggerExtensions
	{
		static T Trigger<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }
		public static IObservable<Unit> UpdateAsObservable(this Component component) { return UpdateAsObservable(component.gameObject); }
		public static IObservable<Unit> UpdateAsObservable(this GameObject gameObject)
		{
			if (gameObject == null) return Rx.Empty<Unit>();
			return Trigger<ObservableUpdateTrigger>(gameObject).AsObservable();
		}
		static IObservable<PointerEventData> Event(Component c, string name) { return Trigger<ObservableEventTrigger>(c.gameObject).Get(name); }
		public static IObservable<PointerEventData> OnPointerDownAsObservable(this UIBehaviour c) { return Event(c, "PointerDown"); }
		public static IObservable<PointerEventData> OnPointerUpAsObservable(this UIBehaviour c) { return Event(c, "PointerUp"); }
		public static IObservable<PointerEventData> OnEndDragAsObservable(this UIBehaviour c) { return Event(c, "EndDrag"); }
		public static IObservable<PointerEventData> OnInitializePotentialDragAsObservable(this UIBehaviour c) { return Event(c, "InitializePotentialDrag"); }
	}
}

namespace UniRx
{
	public static class UnityUIComponentExtensions
	{
		public static IObservable<Unit> OnClickAsObservable(this Button button)
		{
			return Rx.Create<Unit>(o =>
			{
				UnityEngine.Events.UnityAction h = () => o.OnNext(Unit.Default);
				button.onClick.AddListener(h);
				return System.Reactive.Disposables.Disposable.Create(() => button.onClick.RemoveListener(h));
			});
		}
		/// <summary>Emits the current value on subscribe, then each change.</summary>
		public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
		{
			return Rx.Create<bool>(o =>
			{
				o.OnNext(toggle.isOn);
				UnityEngine.Events.UnityAction<bool> h = o.OnNext;
				toggle.onValueChanged.AddListener(h);
				return System.Reactive.Disposables.Disposable.Create(() => toggle.onValueChanged.RemoveListener(h));
			});
		}
		public static IObservable<Vector2> OnValueChangedAsObservable(this ScrollRect scroll)
		{
			return Rx.Create<Vector2>(o =>
			{
				o.OnNext(scroll.normalizedPosition);
				UnityEngine.Events.UnityAction<Vector2> h = o.OnNext;
				scroll.onValueChanged.AddListener(h);
				return System.Reactive.Disposables.Disposable.Create(() => scroll.onValueChanged.RemoveListener(h));
			});
		}
		public static IObservable<string> OnValueChangedAsObservable(this InputField input)
		{
			return Rx.Create<string>(o =>
			{
				o.OnNext(input.text);
				UnityEngine.Events.UnityAction<string> h = o.OnNext;
				input.onValueChanged.AddListener(h);
				return System.Reactive.Disposables.Disposable.Create(() => input.onValueChanged.RemoveListener(h));
			});
		}
	}
}
