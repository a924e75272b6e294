// Stand-in for the Utage visual-novel engine: AdvEngine plays a scenario label for a fixed time on
// the frame clock (no scenario files, nothing is drawn) and raises its end; UguiView opens and
// closes a view by activating its object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utage
{
	public class UguiView : MonoBehaviour
	{
		public virtual void Open()
		{
			gameObject.SetActive(true);
			OnOpen();
		}

		public virtual void Close()
		{
			gameObject.SetActive(false);
			OnClose();
		}

		protected virtual void OnOpen() { }
		protected virtual void OnClose() { }
	}

	public class AdvEngine : MonoBehaviour
	{
		public static readonly List<string> PlayedLabels = new List<string>();
		/// <summary>Playing time of every scenario.</summary>
		public float scenarioSeconds = 1f;
		public event Action<AdvEngine> OnEndScenario = delegate { };
		public bool IsWaitBootLoading { get { return false; } }
		public string CurrentLabel { get; private set; }
		public bool IsEndScenario { get; private set; } = true;
		float _left;

		public void JumpScenario(string label)
		{
			CurrentLabel = label;
			PlayedLabels.Add(label);
			IsEndScenario = false;
			_left = scenarioSeconds;
		}

		void Update()
		{
			if (IsEndScenario) return;
			_left -= Time.deltaTime;
			if (_left > 0f) return;
			IsEndScenario = true;
			OnEndScenario(this);
		}
	}
}
