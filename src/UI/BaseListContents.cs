/*
 * Base for scrolling list screens: on Start it builds the list contents, then keeps the scroll
 * view pinned to the top whenever the user is not touching or flinging it. The scroll state moves
 * to BeginDrag on touch and to EndDrag on release, and returns to Wait once the view has stopped.
 */
using UniRx;
using UniRx.Triggers;
using JALRERA.Utility;

namespace JALRERA.UI
{
	/// <summary>
	/// ベース リストコンテンツクラス.
	/// </summary>
	public class BaseListContents<T>:TweenBaseObject<T> where T:TweenBaseObject<T>
	{
		[UnityEngine.Header("BaseListContents")]
		[UnityEngine.SerializeField] protected UnityEngine.UI.ScrollRect _scrollRect;
		[UnityEngine.SerializeField] protected UnityEngine.RectTransform _rectContentsParent;
		protected bool _escapeContentsUpdate;
		protected ScrollState _scrollState;

		protected override void Start ()
		{
			base.Start ();
			// Setting _escapeContentsUpdate before Start skips the initial ContentsUpdate.
			if (!_escapeContentsUpdate){
				ContentsUpdate ();
			}
			if (_scrollRect != null){
				_scrollState = ScrollState.Wait;
				_scrollRect.OnEndDragAsObservable ()
					.Subscribe(_=>_scrollState = ScrollState.EndDrag);
				_scrollRect.OnInitializePotentialDragAsObservable ()
					.Subscribe(_=>_scrollState = ScrollState.BeginDrag);
				_scrollRect.OnValueChangedAsObservable ()
					.Subscribe (_ => {
						// While in Wait, any scroll change resets the view to the top (normalized
						// position 1).
						if(_scrollState == ScrollState.Wait){
							_scrollRect.verticalNormalizedPosition = 1f;
						}
					});
				this._scrollRect.gameObject.UpdateAsObservable()
					.Select(_=>_scrollState)
					.Subscribe(state=>{
						// Checked every frame in EndDrag, so the state returns to Wait once the
						// fling has stopped.
						if (state == ScrollState.EndDrag){
							if (_scrollRect.velocity.Equals(UnityEngine.Vector2.zero)){
								_scrollState = ScrollState.Wait;
							}
						}
					});
			}
		}
		protected virtual void ContentsUpdate(){
			_rectContentsParent.RemoveChildrens ();
		}


	}
}
