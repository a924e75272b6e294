// Stand-in for the Unity engine's uGUI (UnityEngine.UI, UnityEngine.EventSystems): the components
// keep their state and raise their events when the host taps them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
		protected override void OnEnable() { current = this; }
	}

	public class BaseEventData { }
	public class PointerEventData : BaseEventData
	{
		public Vector2 position, delta;
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }
		/// <summary>
		/// The alpha is written into color at once, and duration and ignoreTimeScale are ignored,
		/// unlike Unity, which fades the CanvasRenderer's alpha over the duration and leaves color
		/// alone.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
	}
	public class MaskableGraphic : Graphic { public bool maskable = true; }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public float lineSpacing = 1;
		public bool supportRichText = true, resizeTextForBestFit;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		/// <summary>
		/// Width is the character count times fontSize, not a measure from the font as in Unity, so
		/// "abc" at size 14 gives 42.
		/// </summary>
		public float preferredWidth { get { return text.Length * fontSize; } }
		public float preferredHeight { get { return (text.Count(c => c == '\n') + 1) * fontSize * lineSpacing; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite, overrideSprite;
		public Type type;
		public float fillAmount = 1f;
		public bool preserveAspect, fillClockwise = true;
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which sizes the rect to the sprite's pixel
		/// size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
		public void SetNativeSize() { }
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public bool interactable = true;
		public Graphic targetGraphic;
		public Transition transition = Transition.ColorTint;
		public bool IsInteractable() { return interactable; }
		/// <summary>
		/// Adds an Animator when none is there, unlike Unity, whose animator gives null in that
		/// case.
		/// </summary>
		public Animator animator { get { return GetComponent<Animator>() ?? gameObject.AddComponent<Animator>(); } }
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>A tap, as the host's input reaches it: only an active, interactable button answers.</summary>
		public bool Tap()
		{
			if (!IsActive() || !interactable) return false;
			onClick.Invoke();
			return true;
		}
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		ToggleGroup _group;
		bool _isOn;
		public ToggleGroup group
		{
			get { return _group; }
			set { if (_group != null) _group.toggles.Remove(this); _group = value; if (value != null) { value.toggles.Add(this); if (_isOn) value.NotifyToggleOn(this); } }
		}
		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value) return;
				if (!value && _group != null && !_group.allowSwitchOff && _group.toggles.Count(t => t.isOn) == 1 && !_group.switching) return;
				_isOn = value;
				if (value && _group != null) _group.NotifyToggleOn(this);
				onValueChanged.Invoke(value);
			}
		}
		protected override void Awake() { if (_group != null && !_group.toggles.Contains(this)) _group.toggles.Add(this); }
		public bool Tap()
		{
			if (!IsActive() || !interactable) return false;
			isOn = !isOn;
			return true;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		internal readonly List<Toggle> toggles = new List<Toggle>();
		internal bool switching;
		public void NotifyToggleOn(Toggle toggle)
		{
			// A toggle that is not in the group is not checked here, unlike Unity, which throws an
			// ArgumentException.
			switching = true;
			foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false;
			switching = false;
		}
		public void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
		public void UnregisterToggle(Toggle t) { toggles.Remove(t); }
		public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
		public void SetAllTogglesOff()
		{
			switching = true;
			foreach (var t in toggles.ToArray()) t.isOn = false;
			switching = false;
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public int characterLimit;
		public Text textComponent;
		public Graphic placeholder;
		public ContentType contentType;
		string _text = "";
		public string text
		{
			get { return _text; }
			set
			{
				var v = value ?? "";
				// contentType is not applied here, unlike Unity, which drops the characters the
				// content type does not allow.
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == _text) return;
				_text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
		public bool isFocused { get; private set; }
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
		/// <summary>Typing as the host's input reaches it: the text is set, then editing ends.</summary>
		public void Type(string value)
		{
			text = value;
			onEndEdit.Invoke(text);
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public MovementType movementType = MovementType.Elastic;
		public RectTransform content, viewport;
		public bool horizontal, vertical = true;
		public Vector2 velocity;
		public Vector2 normalizedPosition = new Vector2(0, 1);
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public float verticalNormalizedPosition { get { return normalizedPosition.y; } set { if (normalizedPosition.y == value) return; normalizedPosition.y = value; onValueChanged.Invoke(normalizedPosition); } }
		public float horizontalNormalizedPosition { get { return normalizedPosition.x; } set { if (normalizedPosition.x == value) return; normalizedPosition.x = value; onValueChanged.Invoke(normalizedPosition); } }
		public void StopMovement() { velocity = Vector2.zero; }
	}

	/// <summary>
	/// value is a plain field here that nothing clamps and no event follows, unlike Unity's
	/// Scrollbar and Slider, which clamp it and invoke onValueChanged.
	/// </summary>
	public class Scrollbar : Selectable { public float value, size; }
	public class Slider : Selectable { public float value, minValue, maxValue = 1; }
	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class RectMask2D : UIBehaviour { }

	public class Shadow : UIBehaviour
	{
		public Color effectColor = new Color(0, 0, 0, 0.5f);
		public Vector2 effectDistance = new Vector2(1, -1);
		public bool useGraphicAlpha = true;
	}
	public class Outline : Shadow { }

	public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
	public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth, childForceExpandHeight; }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize, spacing; public int constraintCount; }
	public class ContentSizeFitter : UIBehaviour { }
	public class LayoutElement : UIBehaviour { public float preferredWidth, preferredHeight, minWidth, minHeight; }
	public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution; }
	public class GraphicRaycaster : UIBehaviour { }
	public static class LayoutRebuilder
	{
		/// <summary>
		/// No layout is computed in this stub, unlike Unity, so sizes and positions stay as they
		/// were set.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform rect) { }
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}
}

namespace UnityEngine
{
	public class RectOffset { public int left, right, top, bottom; }
}
