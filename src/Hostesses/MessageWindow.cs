/*
 * Shows a character's message in a window, typing it one letter per frame after a half-second
 * pause, with an arrow button that jumps to the full text. Show(CharacterMessageRow) fills the
 * sender label and hands the name and message to the string overload. That overload swaps the
 * <name> tag for the player's saved name. Once the full text is shown, it waits 0.5 s after a skip
 * or 1 s otherwise, then runs the completion callback. The window hides itself in Start until the
 * tutorial is complete.
 */
using System.Linq;
using UniRx;
using UniRx.Triggers;

namespace JALRERA.Hostesses
{
    public class MessageWindow : UI.ContentChildren<MessageWindow>
    {
        #region DataMember

        //    ~ Character ~
        [UnityEngine.Header("Character")]
        [UnityEngine.SerializeField]
        UnityEngine.GameObject  _frameCharacter;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtPost;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtName;

        //    ~ Message ~
        [UnityEngine.Header("Message")]
        [UnityEngine.SerializeField]
        UnityEngine.UI.Text     _txtMessage;
        [UnityEngine.SerializeField]
        UnityEngine.UI.Button   _btnArrow;

        System.IDisposable      _arrowSubscription;

        #endregion


        #region Unity Methods

        /// <summary>
        /// Before the tutorial is done the whole window is deactivated; afterwards only the arrow
        /// starts hidden, and it appears once typing begins.
        /// </summary>
        private void Start()
        {
            if(!Manager.TutorialManager.IsCompleted())
            {
                gameObject.SetActive(false);
            }
            else
            {
                this._btnArrow.gameObject.SetActive(false);
            }
        } 

        #endregion


        #region Custom Methods

        /// <summary>
        /// 送り主
        /// </summary>
        public string CharacterPost
        {
            get
            {
                return _txtPost.text;
            }

            set
            {
                _txtPost.text = value;
            }
        }

        /// <summary> 
        /// 表示するキャラクターの名前
        /// </summary>
        public string CharacterName
        {
            get
            {
                return _txtName.text;
            }

            set
            {
                _txtName.text = value;
            }
        }

        /// <summary> 
        /// 表示するメッセージ内容
        /// </summary>
        public string MessageValue
        {
            get
            {
                return _txtMessage.text;
            }

            set
            {
                _txtMessage.text = value;
            }
        }

        public void TextReset()
        {
            _txtPost.text = string.Empty;
            _txtName.text = string.Empty;
            _txtMessage.text = string.Empty;
        }

        /// <summary>
        /// メッセージを表示
        /// </summary>
        public void Show(CharacterMessageRow messageRow, System.Action onComplete = null)
        {
            _txtPost.text = messageRow.CharacterPost;   

            this.Show(
                messageRow.CharacterName,
                messageRow.Message,
                onComplete
            );
        }

        public void Show(string name, string message, System.Action onComplete = null)
        {
            _txtName.text = name;
            // The tag is replaced before typing starts, so the per-letter indices below count the
            // substituted text.
            message = message.Replace("<name>", Manager.DataManager.SaveData.Name); //  <name>をプレイヤー名に置換
            _txtMessage.text = string.Empty;

            // Only the first arrow tap in this call sets the flag and plays the sound; the previous
            // call's arrow subscription is ended first.
            bool isSkip = false;    //    アロー押下中はスキップ
            if (_arrowSubscription != null) _arrowSubscription.Dispose();
            _arrowSubscription = _btnArrow
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    if(!isSkip){
                        isSkip = true;
                        Manager.SoundManager.PlaySE("OK");
                    }
                });

            // After the first 0.5 s, each frame emits a running count 1, 2, 3 and so on, capped at
            // the message length. While the count is below the length and no skip has happened,
            // the letter at count - 1 is appended; the last count, or any count after a skip, sets
            // the whole message. For "Hi!" the counts 1 and 2 add 'H' and 'i', and count 3 sets
            // "Hi!". An empty message emits nothing, so onComplete is not called.
            this
                .UpdateAsObservable()
                .Skip(System.TimeSpan.FromSeconds(0.5f))
                .Select(_ => 1)
                .Scan((sum, a) => sum + a)
                .Take(message.Length)
                .Subscribe(count =>
                {
                    if (message.Length > count && !isSkip)     //  1文字づつ表示
                    {
                        this._btnArrow.gameObject.SetActive(true);
                        _txtMessage.text += message[count - 1];
                    }
                    else
                    {
                        // Stops the full-text step, the arrow hiding and the callback from
                        // repeating on the counts that still arrive after a skip.
                        if (_txtMessage.text != message)    //  メッセージ全表示
                        {
                            _txtMessage.text = message;
                            this._btnArrow.gameObject.SetActive(false);

                            //    少し待ってコールバック実行
                            Manager.SystemManager.CallWaitForSeconds(isSkip ? 0.5f : 1.0f, () =>
                            {
                                if (onComplete != null)
                                {
                                    onComplete();

                                    // The window may be destroyed during the wait, hence the null
                                    // check before hiding the arrow.
                                    if(this._btnArrow != null)
                                        this._btnArrow.gameObject.SetActive(false);
                                }
                            });
                        }
                    }
                });
        }
        #endregion
    }
}
