/*
 * Plays the end-of-slot scene: it slides the character and the message window in, then after one
 * second shows one message. The checks run in order: out of money, then today's limit reached,
 * then a random advert offer, otherwise a plain finish. onRestart gets true only when the player
 * accepts the advert dialog. It gets false on refusal or a plain finish, and it is not called in
 * the out-of-money or limit cases.
 */
using UnityEngine;

namespace JALRERA.Hostesses{
	/// <summary>
	/// スロットを終了する時の処理.
	/// </summary>
	public class SlotFinishPanel : MonoBehaviour {

		//--------------------------------------------
		[Header("キャバ嬢")]
		//--------------------------------------------
		[SerializeField] private GameObject _imgCharacter = null;

		[SerializeField] private MessageWindow _messageWindow = null;

		/// <summary>
		/// シーンを表示.
		/// </summary>
		public void ShowFinish(string dateTimeStamp, bool isEmptyMoney, System.Action<bool> onRestart = null){

			this.gameObject.SetActive( true );
			// Clears the previous round's text before the panel animates in.
			this._messageWindow.TextReset();

			// MoveFrom starts each object 1000 units off to one side and moves it back to its
			// placed position over 1 second. The 1.0 second wait below matches that time.
			iTween.MoveFrom( this._imgCharacter.gameObject, iTween.Hash( "x",  -1000, "time", 1 ) );
			iTween.MoveFrom( this._messageWindow.gameObject, iTween.Hash( "x",  1000, "time", 1 ) );

			Manager.SystemManager.CallWaitForSeconds (1.0f, () => {

				// ゲームが遊べないほどに所持金がなくなった時は強制終了
				if(isEmptyMoney){
					this._messageWindow.Show( CharacterMessage.GetRow( "Slot", "Empty") );
	
				// 本日の上限を超えた時は延長出来ない
				}else if(Manager.DataManager.SaveData.IsSlotLimitOverToday(dateTimeStamp)){
					this._messageWindow.Show( CharacterMessage.GetRow( "Slot", "Finish") );
	
				// 一定の確率で広告による延長を提示
				}else if( UnityEngine.Random.Range(1, 10) <= 3){

					// The dialog opens only from the message window's callback, after the advert
					// message has been shown.
					this._messageWindow.Show( CharacterMessage.GetRow( "Slot", "Adsense"), () => {

						Utility.Analytics.Retention("Adsense Slot", "Open dialog", false);

						var dialog = UI.Dialog.Create( UI.DialogStyle.YesNo, "広告動画を再生しますか？\n\n<color=#ffaa99><size=46>動画を再生していただけると\n「さらに 100ゲーム」\n追加で遊べるようになります！</size></color>", null );
						// The Yes path leaves the message window as it is and reports the reward
						// before onRestart(true).
						dialog.SetButtonYes( "", () => {

							Utility.Analytics.Retention("Adsense Slot", "Get reward", false);
							if(onRestart != null){
								onRestart(true);
							}
						});
						dialog.SetButtonNo( "", () => {
							Utility.Analytics.Retention("Adsense Slot", "No thank you", false);

							this._messageWindow.Show( CharacterMessage.GetRow( "Slot", "Finish") );

							if(onRestart != null){
								onRestart(false);
							}
						});
						dialog.Show();
					});
				// 延長の表示しない時
				}else{
					this._messageWindow.Show( CharacterMessage.GetRow( "Slot", "Finish") );	

					if(onRestart != null){
						onRestart(false);
					}
				}


			} );

		}
	}
}
