/*
 * Drives the Android Adbrix plugin's lifecycle from a MonoBehaviour. Awake initialises the plugin
 * and starts the application, Start opens a session, and pausing or resuming ends or reopens the
 * session. Static wrappers forward first-time, retention, cohort, purchase and manual session
 * calls to the plugin; they do no initialisation themselves, which happens only in Awake.
 */
using System;
using UnityEngine;
using IgaworksUnityAOS;

namespace JALRERA.Manager
{
    public class IGAWorksManager : MonoBehaviour
    {
    	void Awake()
		{
	        // InitPlugin runs before any other plugin call; Awake precedes Start, so the session
	        // opened there comes after this.
	        IgaworksUnityPluginAOS.InitPlugin();
        	IgaworksUnityPluginAOS.Common.startApplication(); // 자동 세션 사용 시 startApplication은 필수 API입니다.
		}
    	void Start()
        {
			IgaworksUnityPluginAOS.Common.startSession();
			// Also reports a retention event through Utility.Analytics with an empty parameter.
			Utility.Analytics.Retention("Game Wake Up", string.Empty, true);
        }
		
		void OnApplicationPause(bool pauseStatus)
        {
			if (pauseStatus){
				Debug.Log("go to Background");
				IgaworksUnityPluginAOS.Common.endSession();
			}else{	
				Debug.Log("go to Foreground");
				// reactive track session
				IgaworksUnityPluginAOS.Common.startSession();
			}
        }
		
		/// <summary>
		/// 최초 실행 시점에 1회 호출을 권장하는 이벤트
		/// Event recommended for calling only once at first run time
		/// </summary>
		/// <param name="name">event name (필수, length <= 50, 숫자 및 영문만 허용, OS Native 공용)</param>
		/// <param name="param">event param (선택, length <= 100, OS Native 공용)</param>
		public static void FirstTimeExp(string name, string param = "")
		{
			// A null or empty param selects the single-argument SDK overload.
			if(string.IsNullOrEmpty(param)){
				IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
			}else{
				IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name, param);
			}
		}
		
		/// <summary>
		/// 앱 재실행을 유도하는 이벤트
		/// Retention is event to induce re-execution of the application
		/// </summary>
		/// <param name="name">event name (필수, length <= 50, 숫자 및 영문만 허용, OS Native 공용)</param>
		/// <param name="param">event param (선택, length <= 100, OS Native 공용)</param>
		public static void Retention(string name, string param = "")
		{
			// Uses the same empty-param overload choice as FirstTimeExp.
			if(string.IsNullOrEmpty(param)){
				IgaworksUnityPluginAOS.Adbrix.retention(name);
			}else{
				IgaworksUnityPluginAOS.Adbrix.retention(name, param);
			}
		}
		
		/// <summary>
		/// 고객 정의 분석 변수를 설정합니다. (최대 5개) 마지막으로 설정된 분석 변수 값만 저장됩니다.
		/// Sets custom analysis variables. (Max 5) Only the last analysis value set is stored.
		/// </summary>
		/// <param name="index">분석 변수($igaw1~$igaw5)를 뜻하며 통계 분석에 사용할 변수를 신중히 선택해야 합니다. (IgaWorksUnityPluginAOS.CohortVariable Enum 사용)</param>
		/// <param name="name">분석 변수에 설정될 값 (직접 입력, length <= 50, 숫자 및 영문만 허용)</param>
		public static void CustomCohort(int index, string name)
		{			
			// The int is cast straight to CohortVariable; C# does not range-check the cast, so
			// out-of-range values reach the SDK unchanged.
			IgaworksUnityPluginAOS.Adbrix.setCustomCohort((IgaworksUnityPluginAOS.CohortVariable)index, name);
		}
		
		/// <summary>
		/// 결제 성능분석 값을 수집
		/// Collect payment performance analysis value
		/// </summary>
		public static void Purchase(String orderId, String productId, String productName, double price, int quantity, String currencyString, String category)
		{
			// Passes the arguments through with no check of price, quantity or currency.
			IgaworksUnityPluginAOS.Adbrix.purchase(orderId, productId, productName, price, quantity, currencyString, category);
		}
		/// <summary>
		/// Makes the same calls as the pause handler, so session tracking can be switched by hand.
		/// </summary>
		public static void Session(bool isOn)
		{
			if(isOn){	
				// reactive track session
				IgaworksUnityPluginAOS.Common.startSession();
			}else{
				IgaworksUnityPluginAOS.Common.endSession();
			}
		}
    }
}
