/*
 * Field holder for one chat row, with separate frames for a text message with an icon, an
 * illustration and a stamp. It declares no logic, so nothing here chooses which frame is shown.
 */
using JALRERA.Manager;

#region uGUI

using JALRERA.UI.uGUI;
using JALRERA.ExSpriteFontPro;
using JALRERA.ExSpriteAnimationUGUI;

#endregion

#region System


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

public class ChatItemsRow : MonoBehaviour
{
	public GameObject frameMessage;
	public Image imgIcon;
	public Text txtChat;
	public GameObject frameIllust;
	public Image imgIllust;
	public GameObject frameStamp;
	public Image imgStamp;
}
