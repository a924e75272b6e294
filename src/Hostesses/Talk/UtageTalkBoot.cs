/*
 * Starts the talk scene: plays the fade-in, optionally waits for the Utage engine's boot loading,
 * closes this view, then opens either the download wait screen or the first screen. The first
 * screen is the tutorial chapter until the tutorial is completed; after that it is the reflection
 * list in reflection mode, or the opening greetings otherwise.
 */
using UnityEngine;
using System.Collections;
using Utage;
using System.Collections.Generic;
using JALRERA.Manager;
using JALRERA.Utility;

namespace JALRERA.Hostesses.Talk
{
	public class UtageTalkBoot : Utage.UguiView
	{
        [SerializeField]
		private AdvEngine engine;
		public AdvEngine Engine {
			get {
				// Falls back to the first AdvEngine in the scene when none is assigned, and caches
				// the result.
				if (engine == null)
				{
                    engine = FindObjectOfType<AdvEngine>();
				}
				return engine;
			}
		}

		public UtageTalkMainGame talkMain;
		public UguiFadeTextureStream fadeTextureStream;
		public UtageTalkLoadWait loadWait;
		public UtageTalkReflection reflection;
		public UtageTalkTutorial tutorial;
		//ボタンやファイルを読むのを待つ
		public bool isWaitBoot;
		//ファイルのダウンロードがあるなら待つ
		public bool isWaitDownLoad;

		public void Start()
		{
            DebugEx.EditorCode(DataManager.PreLoad);
			StartCoroutine(CoUpdate());
		}

		IEnumerator CoUpdate()
		{
			if (fadeTextureStream)
			{
				fadeTextureStream.gameObject.SetActive(true);
				fadeTextureStream.Play();
				//フェードが終わるまで待つ
				while (fadeTextureStream.IsPlaying)
				{
					yield return 0;
				}
			}

			//ファイルの読み込み待ち
			if(isWaitBoot)
			{
				while (Engine.IsWaitBootLoading) {
					yield return 0;
				}
			}
			
			Close();

			//ネットワークでの読み込みがあるなら、待つ画面を入れる
			if(isWaitDownLoad && null != loadWait)
			{
				// BootMain is not called on this branch.
				loadWait.OpenOnBoot();
			}
			else
			{
				BootMain();
			}
		}

		public void BootMain()
		{
			if( TutorialManager.IsCompleted() )
			{
                if(CabaretClubTalkScene.IsReflectionMode)
				{
					reflection.OpenReflections();
				}
				else
				{
                    talkMain.OpenStartGreetings();
				}
			}
			else {
				tutorial.OpenChapter();
			}
		}
	}
}
