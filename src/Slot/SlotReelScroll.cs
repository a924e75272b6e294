/*
 * Keeps a fixed pool of SlotReelPattern tiles along a scrolling reel and recycles them as the
 * content moves, so the reel looks endless. Start builds the pool from a hidden prototype and
 * points the parent ScrollRect at this content. Update then moves tiles from one end of
 * patternList to the other. Each placement, first or recycled, fires onUpdateSlotReelPattern with
 * the tile's index so listeners can draw the right symbol.
 */
namespace JALRERA.Slot
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	public class SlotReelScroll : InfiniteScroll
	{
		[System.Serializable]
		public class OnReelPatternUpdate : UnityEvent<int, SlotReelPattern>
		{
		}

		public OnReelPatternUpdate	onUpdateSlotReelPattern = new OnReelPatternUpdate();
		/// <summary>
		/// Tiles are kept in increasing index order, and Update relies on First and Last being the
		/// two ends of the reel.
		/// </summary>
		public LinkedList<SlotReelPattern> patternList     = new LinkedList<SlotReelPattern>();

		public Vector3 RollPosition
		{
			get
			{
				return rectTransform.anchoredPosition3D;
			}
			set
			{
				rectTransform.anchoredPosition3D = value;
			}
		}

		public float ItemHeight
		{
			get
			{
				return itemHeight;
			}
		}

		protected override void Start()
		{
			var scrollRect = GetComponentInParent<ScrollRect>();
			scrollRect.horizontal = direction == Direction.Horizontal;
			scrollRect.vertical = direction == Direction.Vertical;
			scrollRect.content = rectTransform;

			itemPrototype.gameObject.SetActive(false);
			itemHeight = itemPrototype.rect.height;
			for (int i = 0; i < InstantateItemCount; i++) {
				var patternComponent = Instantiate(itemPrototype).GetComponent<SlotReelPattern>();
				patternComponent.RectTransform.SetParent(transform, false);
				patternComponent.name = i.ToString();
				patternComponent.RectTransform.anchoredPosition = direction == Direction.Vertical ?
					new Vector2(0, -itemScale * i) : new Vector2(itemScale * i, 0);
				patternList.AddLast(patternComponent);
				patternComponent.gameObject.SetActive(true);
				onUpdateSlotReelPattern.Invoke(i, patternComponent);
			}
			// Set only after every tile exists and has been announced once.
			GetComponentInParent<SlotReel>().IsPatternInited = true;
		}

		protected override void Update()
		{
			// Once the content has moved more than two tiles' worth, the lead tile jumps to the
			// far end. Example with itemScale 100, 5 tiles and currentItemNo 0: it moves to offset
			// 500 and is announced as index 5.
			while (anchoredPosition - diffPreFramePosition < -itemScale * 2) {
				diffPreFramePosition -= itemScale;
				SlotReelPattern drawnItemComponent = patternList.First.Value;
				patternList.RemoveFirst();
				patternList.AddLast(drawnItemComponent);
				var position = itemScale * InstantateItemCount + itemScale * currentItemNo;
				drawnItemComponent.RectTransform.anchoredPosition = direction == Direction.Vertical ?
					new Vector2(0, -position) : new Vector2(position, 0);
				onUpdateSlotReelPattern.Invoke(currentItemNo + InstantateItemCount, drawnItemComponent);
				currentItemNo++;
			}

			// In the reverse case the last tile moves in front of the first, and currentItemNo is
			// lowered before use so the index matches the tile's new offset.
			while (anchoredPosition - diffPreFramePosition > 0) {
				diffPreFramePosition += itemScale;
				SlotReelPattern drawnItemComponent = patternList.Last.Value; 
				patternList.RemoveLast();
				patternList.AddFirst(drawnItemComponent);
				currentItemNo--;
				var position = itemScale * currentItemNo;
				drawnItemComponent.RectTransform.anchoredPosition = direction == Direction.Vertical ?
					new Vector2(0, -position) : new Vector2(position, 0);
				onUpdateSlotReelPattern.Invoke(currentItemNo, drawnItemComponent);
			}
		}
	}
}
