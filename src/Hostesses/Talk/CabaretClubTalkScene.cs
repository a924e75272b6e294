/*
 * The talk scenes: CabaretClubTalkScene is the scene class of each cast's talk scene, and the
 * Utage views run a scenario label through the AdvEngine, then hand on: a finished talk ends
 * through UtageTalkEndGame.ShowFinish, a tutorial step advances TutorialManager's index (the
 * slot tutorial's steps its sub index), and a replay returns to the cast screen.
 */
using System;
using UnityEngine;
using Utage;
using JALRERA.Manager;
using JALRERA.UI;

namespace JALRERA.Hostesses
{
	public class CabaretClubTalkScene : BaseScene
	{
		public static bool IsReflectionMode { get; private set; }
		public static string ReflectionCastID { get; private set; }
		public static int ReflectionChapter { get; private set; }
		public static bool IsReflectionLast { get; private set; }
		public static bool IsReflectionSpecial { get; private set; }

		/// <summary>Makes the next talk scene replay the cast's chapter (only its last part, or its premium story).</summary>
		public static void OpenChapterReflection(string castID, int chapter, bool isLast = false, bool isSpecial = false)
		{
			IsReflectionMode = true;
			ReflectionCastID = castID;
			ReflectionChapter = chapter;
			IsReflectionLast = isLast;
			IsReflectionSpecial = isSpecial;
		}

		public static void CloseReflection() { IsReflectionMode = false; }
	}
}

namespace JALRERA.Hostesses.Talk
{
	/// <summary>Base of the talk views: plays one scenario label, then calls back.</summary>
	public class UtageTalkView : UguiView
	{
		protected void PlayScenario(string label, Action onEnd)
		{
			var engine = FindObjectOfType<AdvEngine>();
			Action<AdvEngine> end = null;
			end = e =>
			{
				engine.OnEndScenario -= end;
				onEnd();
			};
			engine.OnEndScenario += end;
			engine.JumpScenario(label);
		}

		protected static void FinishTalk()
		{
			var endGame = FindObjectOfType<UtageTalkEndGame>();
			if (endGame != null) endGame.ShowFinish();
			else ReturnHome();
		}

		protected static void ReturnHome()
		{
			SoundManager.PlayBGM("Home", 0.9f);
			UIManager.LoadScene("Home", false, 0f);
		}
	}

	/// <summary>
	/// A talk with the current cast: it takes a club ticket, plays the cast's scenario, then offers an
	/// order (its price paid, its point to the cast) and a present (taken from the held ones, or an
	/// outfit released for the cast; it raises love), each shown on the heart gauge. During the slot
	/// tutorial it leads from Home into the casino and on to the slot instead.
	/// </summary>
	public class UtageTalkMainGame : UtageTalkView
	{
		public const int TalkLove = 10;

		[SerializeField] HeartGauge _heartGauge;

		public void OpenStartGreetings()
		{
			Open();
			if (TutorialManager.IsSlotTutorialStart())
			{
				OpenSlotTutorial();
				return;
			}
			if (DataManager.SaveData.CabaretClubTicket <= 0)
			{
				Dialog.Create(DialogStyle.OK, "「キャバクラチケット」が\n足りません。", _ => FinishTalk()).Show();
				return;
			}
			DataManager.SaveData.CabaretClubTicket--;
			CastData data = Casts.CurrentData();
			PlayScenario(string.Format("{0}_{1}", data.CastID, data.ScenarioLevel), () =>
			{
				_heartGauge.CurrentCastData = data;
				_heartGauge.InitialGaugeValues();
				ShowOrders(data);
			});
		}

		/// <summary>The slot tutorial's steps: HomeSlot goes on into the casino, SlotEntrance on to the slot at the first stake.</summary>
		void OpenSlotTutorial()
		{
			PlayScenario("Tutorial_" + TutorialManager.SubIndex.ToString("G"), () =>
			{
				if (TutorialManager.SubIndex == TutorialSubIndex.HomeSlot)
				{
					TutorialManager.SubIndex = TutorialSubIndex.SlotEntrance;
					UIManager.LoadScene("Casino", true, 0f, true, OpenSlotTutorial);
					return;
				}
				TutorialManager.SubIndex = TutorialSubIndex.Slot;
				Close();
				UIManager.LoadScene("Slot", false, 0f, true, () => FindObjectOfType<SlotScene>().SelectedRate = SlotRate.Rate_100);
			});
		}

		void ShowOrders(CastData data)
		{
			bool chosen = false;
			var orders = OrderList.ShowContents();
			orders.SelectedOrdersRow = row =>
			{
				chosen = true;
				Destroy(orders.gameObject);
				if (!row.Purchase())
				{
					Dialog.ShowMoneyConfirm().OnComplete = _ => ShowOrders(data);
					return;
				}
				_heartGauge.AnimationComplete = () => ShowPresents(data);
				_heartGauge.AddGaugeValues(row.Point);
			};
			// closed without a choice: on to the presents
			orders.OnCloseComplete += () => SystemManager.CallWaitForOneFrame(() => { if (!chosen) ShowPresents(data); });
		}

		void ShowPresents(CastData data)
		{
			bool chosen = false;
			var presents = PresentList.ShowContents();
			presents.ContentsUpdate(Casts.CurrentRow());
			presents.OnSelectedPresentsRow = row =>
			{
				chosen = true;
				Destroy(presents.gameObject);
				if (row.IsAvatar) CastAvatars.GetRowFromPresentID(row.ID).Release(data.CastID);
				else row.Use();
				_heartGauge.AnimationComplete = () => EndMenu(data);
				_heartGauge.AddGaugeValues(-1, TalkLove);
			};
			presents.OnCloseComplete += () => SystemManager.CallWaitForOneFrame(() => { if (!chosen) EndMenu(data); });
		}

		void EndMenu(CastData data)
		{
			TutorialManager.CabaretMenuComplete();
			data.LevelUP();
			Close();
			FinishTalk();
		}
	}

	/// <summary>Waits for the engine's boot download, then hands on to the boot's first screen.</summary>
	public class UtageTalkLoadWait : UtageTalkView
	{
		public void OpenOnBoot()
		{
			Open();
			StartCoroutine(Waiting());
		}

		System.Collections.IEnumerator Waiting()
		{
			while (FindObjectOfType<AdvEngine>().IsWaitBootLoading) yield return null;
			Close();
			FindObjectOfType<UtageTalkBoot>().BootMain();
		}
	}

	/// <summary>Replays a chapter from the cast's story list, then returns to the cast screen.</summary>
	public class UtageTalkReflection : UtageTalkView
	{
		public void OpenReflections()
		{
			Open();
			string label = string.Format("{0}_Chapter{1}{2}", CabaretClubTalkScene.ReflectionCastID, CabaretClubTalkScene.ReflectionChapter,
				CabaretClubTalkScene.IsReflectionSpecial ? "_Special" : CabaretClubTalkScene.IsReflectionLast ? "_Last" : string.Empty);
			PlayScenario(label, () =>
			{
				CabaretClubTalkScene.CloseReflection();
				Close();
				UIManager.UnloadCurrentScene();
				UIManager.DefaultCamera.enabled = true;
				UIManager.DefaultCanvas.enabled = true;
				SoundManager.ReStartBGM();
			});
		}
	}

	/// <summary>The tutorial's talk: plays the step of TutorialManager.Index and moves to the next one.</summary>
	public class UtageTalkTutorial : UtageTalkView
	{
		public void OpenChapter()
		{
			Open();
			if (!DataManager.SaveData.IsRegister())
			{
				Dialog.Create(DialogStyle.InputField, "名前を入力してください。", name =>
				{
					DataManager.SaveData.ChangeName((string)name);
					UIManager.Header.Show(true);
					OpenChapter();
				}).Show();
				return;
			}
			PlayScenario("Tutorial_" + TutorialManager.Index.ToString("G"), () =>
			{
				TutorialManager.Index++;
				if (TutorialManager.IsCabaretClubTalk())
				{
					UIManager.LoadScene(TutorialManager.SceneNameCabaretClubTalk(), false, 0f);
				}
				else if (TutorialManager.IsCompleted())
				{
					TutorialManager.SubIndex = TutorialSubIndex.CabaretMenuStart;
					Close();
					ReturnHome();
				}
				else
				{
					OpenChapter();
				}
			});
		}
	}

	/// <summary>The slot tutorial's talk, opened by SlotMachine; its end completes the sub tutorial.</summary>
	public class UtageTalkIntroduction : UtageTalkView
	{
		public void OpenTutorial()
		{
			Open();
			PlayScenario("Tutorial_Slot", () =>
			{
				TutorialManager.SubIndex = TutorialSubIndex.Complete;
				Close();
				// on to the casino, now with its stakes, as the slot's finish goes there
				UIManager.LoadScene("Casino", false, 0f, true, () => UIManager.LoadScene("Home", true, 0f, false, () => UIManager.CurrentSceneSet("Casino")));
			});
		}
	}
}
