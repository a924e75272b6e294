// Stand-ins for the renderer plug-ins: Spine (SkeletonGraphic and its AnimationState), the Live2D
// Cubism and sample namespaces, and the ExSprite font/animation renderers. Nothing is drawn: a
// Spine animation keeps its name and ends after a fixed time on the frame clock, raising Complete.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		public string Name;
		public bool Loop;
		public float Delay, Time;
		public int LoopCount;
		public event AnimationState.CompleteDelegate Complete;
		internal void RaiseComplete(AnimationState state, int track) { if (Complete != null) Complete(state, track, LoopCount); }
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
		public event CompleteDelegate Complete;
		/// <summary>Length of every animation: no skeleton data is loaded.</summary>
		public static float Duration = 1f;
		readonly Dictionary<int, Queue<TrackEntry>> tracks = new Dictionary<int, Queue<TrackEntry>>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var queue = new Queue<TrackEntry>();
			var entry = new TrackEntry { Name = animationName, Loop = loop };
			queue.Enqueue(entry);
			tracks[trackIndex] = queue;
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			if (!tracks.ContainsKey(trackIndex)) return SetAnimation(trackIndex, animationName, loop);
			var entry = new TrackEntry { Name = animationName, Loop = loop, Delay = delay };
			tracks[trackIndex].Enqueue(entry);
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			Queue<TrackEntry> queue;
			return tracks.TryGetValue(trackIndex, out queue) && queue.Count > 0 ? queue.Peek() : null;
		}

		public void Update(float delta)
		{
			foreach (var track in new List<int>(tracks.Keys))
			{
				var queue = tracks[track];
				if (queue.Count == 0) continue;
				var entry = queue.Peek();
				entry.Time += delta;
				if (entry.Time < entry.Delay + Duration * (entry.LoopCount + 1)) continue;
				entry.LoopCount++;
				if (!entry.Loop || queue.Count > 1) queue.Dequeue();
				entry.RaiseComplete(this, track);
				if (Complete != null) Complete(this, track, entry.LoopCount);
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
	{
		/// <summary>
		/// Never played here; Spine's SkeletonGraphic sets this animation on track 0 when it
		/// initializes.
		/// </summary>
		public string startingAnimation;
		public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
		void Update() { AnimationState.Update(Time.deltaTime); }
	}
}

namespace Live2D.Cubism.Rendering { public class CubismRenderController : MonoBehaviour { } }
namespace Live2D.Cubism.Framework.MouthMovement { public class CubismMouthController : MonoBehaviour { } }
namespace Live2D.Cubism.Framework.Expression { public class CubismExpressionController : MonoBehaviour { } }
namespace Live2D.UnitySample { public class LAppModelProxy : MonoBehaviour { } }
namespace JALRERA.ExSpriteFontPro { public class ExSpriteFont : MonoBehaviour { public string text; } }
namespace JALRERA.ExSpriteAnimationUGUI { public class ExSpriteAnimation : MonoBehaviour { public bool isPlaying; } }
