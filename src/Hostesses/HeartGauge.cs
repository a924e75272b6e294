/*
 * Drives two progress bars, point and love, that show how far the current cast has moved from the
 * previous scenario level's threshold toward the current level's threshold. InitialGaugeValues
 * draws the bars straight from the data, while StartGaugeUpdate and AddGaugeValues run timed fill
 * animations. Two flags are set from animator state events and two from the fill timers, and
 * together they make up IsAnimated. A per-frame watcher sees IsAnimated fall back to false after
 * an animation was requested, redraws the bars from the cast data and invokes AnimationComplete.
 * CurrentCastData must be set before any public method runs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using JALRERA.UI;
using JALRERA.Utility;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class HeartGauge : ContentChildren<HeartGauge>
	{
		//
		// Contents
		//

		[Header("Story"), SerializeField]
		private Text _txtStoryValue;
		[SerializeField]
		private Image _imgHeartLampFull;

		[Header("Point"), SerializeField]
		private Animator _animatorPoint;
		[SerializeField]
		private Image _imgPointGauge;
		[SerializeField]
		private Text _txtPointValue;

		[Header("Love"), SerializeField]
		private Animator _animatorLove;
		[SerializeField]
		private Image _imgLoveGauge;
		[SerializeField]
		private Text _txtLoveValue;

		//
		// Values
		//

		public CastData CurrentCastData { set { _currentCastData = value; } }
		public Action AnimationComplete { set { _animationComplete = value; } }

		private CastData _currentCastData;
		private Action _animationComplete;
		private bool _isPointAnimated;
		private bool _isLoveAnimated;
		private bool _isPointGaugeAnimated;
		private bool _isLoveGaugeAnimated;
		/// <summary>
		/// Set by each Animate call and cleared by the per-frame watcher. The completion callback
		/// therefore fires only after an animation was requested, not on the watcher's first false
		/// value.
		/// </summary>
		private bool _doAnimated;

		//
		// Properties
		//

		public bool IsAnimated { get { return _isPointAnimated || _isLoveAnimated || _isPointGaugeAnimated || _isLoveGaugeAnimated; } }

		//
		// Initialize
		//

		protected override void Awake()
		{
			base.Awake();
			_imgHeartLampFull.enabled = false;
		}

		private void Start()
		{
			// Throttle passes on only the last state entered once 0.1 s pass with no newer entry.
			// Entering either idle state clears the busy flag and drops any pending Start trigger;
			// any other state marks the point animator as busy.
			_animatorPoint.GetBehaviour<StateMachineObservalbes>()
				.OnStateEnterObservable
				.Throttle(TimeSpan.FromSeconds(0.1f))
				.Subscribe(stateInfo =>
				{
					if (stateInfo.IsName("Base Layer.Normal"))
					{
						_animatorPoint.ResetTrigger("Start");
						_isPointAnimated = false;
					}
					else if (stateInfo.IsName("Base Layer.Normal_Point"))
					{
						_animatorPoint.ResetTrigger("Start");
						_isPointAnimated = false;
					}
					else
					{
						_isPointAnimated = true;
					}
				});

			// Same rule as the point animator, with "Normal_Love" as this gauge's second idle
			// state.
			_animatorLove.GetBehaviour<StateMachineObservalbes>()
				.OnStateEnterObservable
				.Throttle(TimeSpan.FromSeconds(0.1f))
				.Subscribe(stateInfo =>
				{
					if (stateInfo.IsName("Base Layer.Normal"))
					{
						_animatorLove.ResetTrigger("Start");
						_isLoveAnimated = false;
					}
					else if (stateInfo.IsName("Base Layer.Normal_Love"))
					{
						_animatorLove.ResetTrigger("Start");
						_isLoveAnimated = false;
					}
					else
					{
						_isLoveAnimated = true;
					}
				});

			// DistinctUntilChanged makes this react only when IsAnimated flips, so the body runs
			// once per true-to-false edge rather than every frame.
			this.gameObject.UpdateAsObservable()
				.Select(_ => IsAnimated)
				.DistinctUntilChanged()
				.Subscribe(isAnimated =>
				{
					if (!isAnimated && _doAnimated)
					{
						_doAnimated = false;
						// Redraws from the cast data, which AddGaugeValues has already increased,
						// so the bars settle on the stored values whatever the timers last drew.
						InitialGaugeValues();

						if (_animationComplete != null)
						{
							_animationComplete();
						}
					}
				});
		}

		public void InitialGaugeValues()
		{
			if (_currentCastData.IsLevelMax())
			{
				UpdateStoryComplete();
			}
			else
			{
				// In the first chapter the bar widths and texts are left as they are; only the
				// lamp and the story label are refreshed.
				if (!_currentCastData.IsScenarioFirstChapter())
				{
					var prevScenarioLevel = _currentCastData.ScenarioLevelsRow().PrevRow();
					// Progress is measured within the current level only. For example, previous
					// threshold 100, current threshold 300 and cast point 250 give between 150 and
					// next 200, so the percent is 0.75.
					int betweenPoint = _currentCastData.Point - (prevScenarioLevel != null ? prevScenarioLevel.Point : 0);
					int nextPoint = _currentCastData.ScenarioLevelsRow().Point - (prevScenarioLevel != null ? prevScenarioLevel.Point : 0);
					float percentPoint = (float)betweenPoint / nextPoint;
					SetGaugeValues(true, percentPoint);

					int betweenLove = _currentCastData.Love - (prevScenarioLevel != null ? prevScenarioLevel.Love : 0);
					int nextLove = _currentCastData.ScenarioLevelsRow().Love - (prevScenarioLevel != null ? prevScenarioLevel.Love : 0);
					float percentLove = (float)betweenLove / nextLove;
					SetGaugeValues(false, percentLove);
				}
					
				_imgHeartLampFull.enabled = _currentCastData.CanLevelUP();
					
				UpdateStoryValues();
			}
		}

		/// <summary>
		/// Replays the fill from the stored values without adding anything. A gauge whose progress
		/// within the level is zero is not animated.
		/// </summary>
		public void StartGaugeUpdate()
		{
			AnimatePointGauge(0, true);
			AnimateLoveGauge(0, true);
		}

		/// <summary>
		/// A negative argument, the default, leaves that gauge alone. Each Animate call reads the
		/// cast value before the amount is added and adds the amount itself, so it must run before
		/// the data update or the gain would be counted twice.
		/// </summary>
		public void AddGaugeValues(int point = -1, int love = -1)
		{
			if (0 <= point)
			{
				AnimatePointGauge(point);
				_currentCastData.Point += point;
			}

			if (0 <= love)
			{
				AnimateLoveGauge(love);
				_currentCastData.Love += love;
			}
		}

		//
		// UpdateGauge
		//

		private void AnimatePointGauge(int addPoint = 0, bool isStart = false)
		{
			_doAnimated = true;
			var prevScenarioLevel = _currentCastData.ScenarioLevelsRow().PrevRow();

			int currentPoint = _currentCastData.Point - (prevScenarioLevel != null ? prevScenarioLevel.Point : 0);
			int nextPoint = _currentCastData.ScenarioLevelsRow().Point - (prevScenarioLevel != null ? prevScenarioLevel.Point : 0);

			bool isAnimation = false;
			// For a gain the Get trigger is always set, but the fill runs only while the bar is
			// not already at IsOver. For a start replay it runs only when there is progress to
			// show.
			if (!isStart)
			{
				_animatorPoint.SetTrigger("Get");
				if (!_animatorPoint.GetBool("IsOver"))
				{
					isAnimation = true;
				}
			}
			else
			{
				if (0 < currentPoint)
				{
					_animatorPoint.SetTrigger("Start");
					isAnimation = true;
				}
			}

			if (isAnimation)
			{
				// Clamps the gain so the bar stops at the threshold. With current 150, next 200
				// and a gain of 80, the total 230 is not below 200, so betweenPoint becomes 50.
				int betweenPoint = currentPoint + addPoint < nextPoint ? addPoint : nextPoint - currentPoint;

				// After a 1.5 s delay a counter ticks every 0.01 s from 1 to 60. Ticks 1 to 59
				// interpolate the bar; at tick 30 with current 150, between 50 and next 200, it
				// draws 175/200 = 0.875. Tick 60 draws the final value and decides Full. AddTo
				// ends the stream if the GameObject is destroyed.
				Observable
					.Interval(TimeSpan.FromSeconds(0.01f))
					.Delay(TimeSpan.FromSeconds(1.5f))
					.Select(_ => 1)
					.Scan((sum, a) => sum + a)
					.TakeWhile(a => a <= 60)
					.Subscribe(timeCount => 
					{
						float percent = 0;
						if (timeCount < 60)
						{
							_isPointGaugeAnimated = true;
							float shownPoint = currentPoint + betweenPoint * ((float)timeCount / 60);
							percent = shownPoint / nextPoint;
						}
						else
						{
							_isPointGaugeAnimated = false;
							percent = (float)(currentPoint + betweenPoint) / nextPoint;

							// Full is raised only when the final value reaches the threshold;
							// otherwise any leftover Full trigger is cleared.
							if (1f <= percent)
							{
								_animatorPoint.SetTrigger("Full");
							}
							else
							{
								_animatorPoint.ResetTrigger("Full");
							}
						}

						SetGaugeValues(true, percent);
					})
					.AddTo(this.gameObject);
			}
		}

		/// <summary>
		/// Mirrors AnimatePointGauge using the Love values, the love animator and the love timer
		/// flag.
		/// </summary>
		private void AnimateLoveGauge(int addLove = 0, bool isStart = false)
		{
			_doAnimated = true;
			var prevScenarioLevel = _currentCastData.ScenarioLevelsRow().PrevRow();

			int currentLove = _currentCastData.Love - (prevScenarioLevel != null ? prevScenarioLevel.Love : 0);
			int nextLove = _currentCastData.ScenarioLevelsRow().Love - (prevScenarioLevel != null ? prevScenarioLevel.Love : 0);

			bool isAnimation = false;
			if (!isStart)
			{
				_animatorLove.SetTrigger("Get");
				if (!_animatorLove.GetBool("IsOver"))
				{
					isAnimation = true;
				}
			}
			else
			{
				if (0 < currentLove)
				{
					isAnimation = true;
					_animatorLove.SetTrigger("Start");
				}
			}

			if (isAnimation)
			{
				int betweenLove = currentLove + addLove < nextLove ? addLove : nextLove - currentLove;

				Observable
					.Interval(TimeSpan.FromSeconds(0.01f))
					.Delay(TimeSpan.FromSeconds(1.5f))
					.Select(_ => 1)
					.Scan((sum, a) => sum + a)
					.TakeWhile(a => a <= 60)
					.Subscribe(timeCount => 
					{
						float percent = 0;
						if (timeCount < 60)
						{
							_isLoveGaugeAnimated = true;
							float shownLove = currentLove + betweenLove * ((float)timeCount / 60);
							percent = shownLove / nextLove;
						}
						else
						{
							_isLoveGaugeAnimated = false;
							percent = (float)(currentLove + betweenLove) / nextLove;

							if (1f <= percent)
							{
								_animatorLove.SetTrigger("Full");
							}
							else
							{
								_animatorLove.ResetTrigger("Full");
							}	
						}

						SetGaugeValues(false ,percent);
					})
					.AddTo(this.gameObject);
			}
		}

		/// <summary>
		/// The point bar grows rightward by moving anchorMax.x to percent. The love bar grows
		/// leftward from the right edge by moving anchorMin.x to 1 - percent, with its position
		/// reset to zero. A percent of 1 or more shows "MAX" with a full bar, and IsOver is written
		/// only when it changes.
		/// </summary>
		private void SetGaugeValues(bool isPoint, float percent)
		{
			bool isOver = 1f <= percent;
			percent = Mathf.Min(percent, 1f);
			if (isPoint)
			{
				_imgPointGauge.rectTransform.anchorMax = new Vector2(percent, 1);
				_txtPointValue.text = isOver ? "MAX" : percent.Percent();

				if (_animatorPoint.GetBool("IsOver") != isOver)
				{
					_animatorPoint.SetBool("IsOver", isOver);
				}
			}
			else
			{
				_imgLoveGauge.rectTransform.anchoredPosition = Vector2.zero;
				_imgLoveGauge.rectTransform.anchorMin = new Vector2(1 - percent, 0);
				_txtLoveValue.text = isOver ? "MAX" : percent.Percent();

				if (_animatorLove.GetBool("IsOver") != isOver)
				{
					_animatorLove.SetBool("IsOver", isOver);
				}
			}
		}

		//
		// UpdateValues
		//

		private void UpdateStoryComplete()
		{
			// Shows both bars as full and lights the lamp, regardless of the current point and
			// love values.
			_txtStoryValue.text = "Complete!!";

			_imgHeartLampFull.enabled = true;

			_imgPointGauge.rectTransform.anchorMax = Vector2.one;
			_imgLoveGauge.rectTransform.anchorMin = Vector2.zero;
			_txtLoveValue.text = "MAX";
			_txtPointValue.text = "MAX";

			_animatorPoint.SetBool("IsOver", true);
			_animatorLove.SetBool("IsOver", true);
		}

		private void UpdateStoryValues()
		{
			// Shows the chapter and episode of the current scenario level as "Chapter - EP".
			_txtStoryValue.text = string.Format("{0} - {1}", _currentCastData.ScenarioLevelsRow().Chapter, _currentCastData.ScenarioLevelsRow().EP) ;
		}
	}
}
