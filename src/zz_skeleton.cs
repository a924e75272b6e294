namespace JALRERA.Utility {
}
namespace JALRERA.Manager {
}
namespace JALRERA.UI {
public class ProgressBar : UnityEngine.MonoBehaviour {}
public enum DialogStyle {OK, YesNo}
public enum Position {Top, Bottom, Right}
public enum ScrollState {}
public enum ShareType {}
public class ShareItems {}
public class LoginBonusPanelRow : UnityEngine.MonoBehaviour {}
public class WebViewPanel : UnityEngine.MonoBehaviour {}
}
namespace JALRERA.UI.uGUI {
public class uGUIRichOutline : UnityEngine.UI.Outline {}
}
namespace JALRERA.Slot {
}
namespace JALRERA.Hostesses {
public class ReleaseBonusPanel : UnityEngine.MonoBehaviour {}
public class WorkList : UnityEngine.MonoBehaviour {}
public class SQBanners : UnityEngine.MonoBehaviour {}
public class CabaretClubTalkScene : JALRERA.UI.BaseScene {}
}
namespace JALRERA.Hostesses.Talk {
public class UtageTalkMainGame : Utage.UguiView {}
public class UtageTalkLoadWait : Utage.UguiView {}
public class UtageTalkReflection : Utage.UguiView {}
public class UtageTalkTutorial : Utage.UguiView {}
public class UtageTalkIntroduction : Utage.UguiView {}
}
