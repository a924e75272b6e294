/*
 * The app's fixed names and addresses. URL_APP_DOMAIN, the game's server, is read from the
 * APP_DOMAIN environment value (the start program points it at its local master-data server).
 */
namespace JALRERA.Utility
{
	public static class AppData
	{
		public const string APP_NAME_FULL = "Hostess Club";
		public const string BUNDLE_VERSION = "1.0.0";
		public const string MAIL_SUPPORT = "support@example.com";
		public const string SCHEME_TWITTER = "twitter://";

		public static readonly string URL_APP_DOMAIN = System.Environment.GetEnvironmentVariable("APP_DOMAIN") ?? "http://localhost:8080";

		public static readonly string URL_APP_INFO = URL_APP_DOMAIN + "/info/index.html";
		public static readonly string URL_APP_HOWTOUSE = URL_APP_DOMAIN + "/howtouse/index.html";
		public static readonly string URL_APP_DOWNLOAD = URL_APP_DOMAIN + "/download/index.html";
		public static readonly string URL_APP_CAT_PAGE = URL_APP_DOMAIN + "/cat/index.html";
		public static readonly string URL_IMAGE_ICON = URL_APP_DOMAIN + "/images/icon.png";
		public static readonly string URL_JSON_SQBANNERS = URL_APP_DOMAIN + "/banners/banners.json";
		public static readonly string URL_SQ_INC = URL_APP_DOMAIN + "/company/index.html";
		public static readonly string URL_AZANA = URL_APP_DOMAIN + "/azana/index.html";
		public static readonly string URL_TWITTER = URL_APP_DOMAIN + "/twitter/index.html";
		public static readonly string SHARE_MESSAGE = APP_NAME_FULL + " " + URL_APP_DOWNLOAD;
	}

	public static class DataPath
	{
		/// <summary>The folder the editor keeps its data in: the persistent data path here.</summary>
		public static string BaseDirectory() { return UnityEngine.Application.persistentDataPath; }
	}

	public static class DebugEx
	{
		/// <summary>Runs the code only in the editor, never in a player build.</summary>
		public static void EditorCode(System.Action code)
		{
			if (UnityEngine.Application.isEditor) code();
		}
	}
}
