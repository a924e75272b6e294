/*
 * Holds references for a chat screen: a title text, close, skip and album buttons, a spacer
 * prefab, and separate row prefabs for the two sides of the talk. It also has an event-mode flag
 * and a Finish callback. It only declares fields; nothing here reads them.
 */
using JALRERA.Manager;

#region uGUI

using JALRERA.UI.uGUI;
using JALRERA.ExSpriteFontPro;
using JALRERA.ExSpriteAnimationUGUI;

#endregion

#region System

using System;

#endregion

#region UGUI

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

#endregion

#region UniRx

using UniRx;
using UniRx.Triggers;

#endregion

using DG.Tweening;
using NAsoft_EasyFlow;
using JALRERA.UI;

public class ChatItems : ContentChildren<ChatItems>
{
	public Text txtTitle;
	public Button btnClose;
	public Button btnSkip;
	public Button btnAlbum;
	public RectTransform ChatItemsSpacePrefab;
	public ChatItemsRow ChatItemsSelfRowPrefab;
	public ChatItemsRow ChatItemsPlayerRowPrefab;
	public bool IsEventMode;
	public Action Finish;
}
