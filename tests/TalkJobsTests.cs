/*
 * Plays cast talks for a player at Home: a story replay from the cast album, a talk with an order
 * and a present, the slot tutorial reached through a talk, and the interstitial after a talk past
 * level 10. Choose picks a talk list row by tapping its toggle and then Enter. SkipTalkMenu closes
 * the order list and then the present list. Played scenario labels are read from AdvEngine and ad
 * calls from AdfurikunUtility.
 */
using JALRERA.Hostesses.Talk;
using Utage;

namespace JALRERA.Tests
{
	[Collection("engine")]
	public class TalkJobsTests
	{
		readonly EngineFixture _game;

		public TalkJobsTests(EngineFixture game)
		{
			_game = game;
			_game.CompletedPlayerAtHome();
		}

		static Button First(string name, string parent)
		{
			// Both the name and the parent's name are matched, since rows share button names. The
			// result is null until the row exists.
			return Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.transform.parent.name == parent);
		}

		[Fact]
		public void StoryReplayFromTheCastAlbumPlaysTheChapterAndReturnsToTheCastScreen()
		{
			var cast = Casts.GetData("ID_1");
			cast.ScenarioLevel = 4;
			// Point and love at twice the level's thresholds must be clamped, not overflow the
			// gauges.
			cast.Point = cast.ScenarioLevelsRow().Point * 2;
			cast.Love = cast.ScenarioLevelsRow().Love * 2;
			_game.Tap("menuCast");
			_game.RunUntil(() => First("_btnContents", "CastListRow(Clone)") != null, 10f);
			Assert.True(First("_btnContents", "CastListRow(Clone)").Tap());
			_game.Run(2f);
			_game.Tap("_btnAlbum");
			// point and love past the level's thresholds fill the bars and no more
			Assert.Equal(1f, EngineFixture.Active<Image>("_imgPointGauge").rectTransform.anchorMax.x);
			Assert.Equal(0f, EngineFixture.Active<Image>("_imgLoveGauge").rectTransform.anchorMin.x);
			Assert.True(First("_btnContents", "CastStoryRow(Clone)").Tap());
			_game.Run(2f);
			_game.Tap("_btnAllPlay");
			// All-play stacks the talk scene on Cast. Once it unloads, chapter 1 must be recorded,
			// reflection mode must be off and the default canvas enabled again.
			Assert.Equal(new[] { "Home", "Cast", "CabaretClubTalk_ID_1" }, EngineFixture.Scenes());

			_game.RunUntil(() => EngineFixture.Scenes().Length == 2, 15f);
			Assert.Contains("ID_1_Chapter1", AdvEngine.PlayedLabels);
			Assert.False(CabaretClubTalkScene.IsReflectionMode);
			Assert.Equal(new[] { "Home", "Cast" }, EngineFixture.Scenes());
			Assert.True(UIManager.DefaultCanvas.enabled);
		}

		[Fact]
		public void CastTalkTakesATicketThenAnOrderRaisesPointAndAPresentRaisesLove_AndEndsAtHome()
		{
			var cast = Casts.CurrentData();
			var gift = Presents.Rows().Find(p => p.ID == "ID_1");
			gift.Add();
			DataManager.SaveData.Money = 100;
			int tickets = DataManager.SaveData.CabaretClubTicket, point = cast.Point, love = cast.Love;
			_game.Tap("menuTalk");
			// The played label is the cast ID and scenario level, e.g. "ID_1_3". One ticket must
			// be taken.
			Assert.Contains(cast.CastID + "_" + cast.ScenarioLevel, AdvEngine.PlayedLabels);
			Assert.Equal(tickets - 1, DataManager.SaveData.CabaretClubTicket);

			// an order the money can't pay is refused and offered again
			var order = Orders.CurrentCastRows()[0];
			Choose<OrderListRow>();
			_game.Tap("btnYes");
			Assert.Equal(100, DataManager.SaveData.Money);
			Assert.Equal(point, cast.Point);
			// The first order costs more than the 100 held. At its price plus 100, choosing must
			// charge exactly the price, bringing money back to 100, and add the order's Point.
			DataManager.SaveData.Money = order.Money + 100;
			Choose<OrderListRow>();
			Assert.Equal(100, DataManager.SaveData.Money);
			Assert.Equal(point + order.Point, cast.Point);

			// the held gift is given
			Choose<PresentListRow>();
			Assert.Equal(0, gift.HoldCount());
			// Giving the held gift must use it up and add TalkLove to love.
			Assert.Equal(love + UtageTalkMainGame.TalkLove, cast.Love);

			// at the menu's end the curtain closes and the farewell message is tapped through to Home
			_game.RunUntil(() => EngineFixture.Active<Button>("_btnArrow") != null, 15f);
			_game.Tap("_btnArrow");
			_game.RunUntil(() => EngineFixture.Scenes().SequenceEqual(new[] { "Home" }), 10f);
			Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
		}

		/// <summary>Picks the first row of the talk's order or present list and enters it.</summary>
		void Choose<TRow>() where TRow : Component
		{
			// The row is found by its type name plus "(Clone)", e.g. "OrderListRow(Clone)".
			_game.RunUntil(() => EngineFixture.Active<TRow>(typeof(TRow).Name + "(Clone)") != null, 10f);
			Assert.True(EngineFixture.Active<TRow>(typeof(TRow).Name + "(Clone)").GetComponentInChildren<Toggle>().Tap());
			_game.Run(0.5f);
			_game.Tap("_btnEnter");
		}

		/// <summary>Closes the talk's order and present lists without a choice.</summary>
		void SkipTalkMenu()
		{
			foreach (var list in new[] { "OrderList(Clone)", "PresentList(Clone)" })
			{
				// The order list closes first, then the present list.
				_game.RunUntil(() => First("_btnClose", list) != null, 10f);
				Assert.True(First("_btnClose", list).Tap());
				_game.Run(1f);
			}
		}

		[Fact]
		public void SpendingTheTicketsAfterTheFirstTalkMenuLeadsThroughTheSlotTutorialToTheCasinoStakes()
		{
			// Sub-tutorials are left unfinished and one ticket is given, so skipping this first
			// talk menu must move the sub index to CabaretMenuComplete.
			_game.CompletedPlayerAtHome(subTutorials: false);
			DataManager.SaveData.CabaretClubTicket = 1;
			_game.Tap("menuTalk");
			SkipTalkMenu();
			Assert.Equal(TutorialSubIndex.CabaretMenuComplete, TutorialManager.SubIndex);
			_game.RunUntil(() => EngineFixture.Active<Button>("_btnArrow") != null, 15f);
			_game.Tap("_btnArrow");

			// Home hands on to the casino, the casino to the slot at the first stake
			_game.RunUntil(() => EngineFixture.Scenes().SequenceEqual(new[] { "Slot" }) && EngineFixture.Active<Button>("_btnStart") != null, 30f);
			Assert.Equal(TutorialSubIndex.Slot, TutorialManager.SubIndex);
			// The tutorial slot offers no Finish button, and three spins are needed.
			Assert.Null(EngineFixture.Active<Button>("_btnFinish"));
			for (int spin = 0; spin < 3; spin++)
			{
				// Each spin waits for Start to become interactable again.
				_game.RunUntil(() => EngineFixture.Active<Button>("_btnStart")?.interactable == true, 10f);
				_game.Tap("_btnStart");
				foreach (var stop in new[] { "_btnStops0", "_btnStops1", "_btnStops2" }) _game.Tap(stop);
			}

			// the third spin opens the slot tutorial's talk, whose end opens the casino's stakes
			_game.RunUntil(() => EngineFixture.Active<Button>("_rateButtons0") != null, 20f);
			Assert.Contains("Tutorial_Slot", AdvEngine.PlayedLabels);
			Assert.Equal(TutorialSubIndex.Complete, TutorialManager.SubIndex);
			Assert.True(EngineFixture.Active<Button>("_rateButtons0").interactable);
		}

		[Fact]
		public void PastLevelTenATalkEndsThroughTheMovieInterstitialBeforeHome()
		{
			Casts.GetData("ID_1").ScenarioLevel = 10;
			AdfurikunUtility.Calls.Clear();
			_game.Tap("menuTalk");
			SkipTalkMenu();
			// The adsense text marks the talk's ending. After it, Home must be reached with a
			// MovieInterstitial play recorded and no completion callback left pending.
			System.Func<bool> adsense = () => Object.FindObjectsOfType<Text>().Any(t => t.text.Contains("CabaretClubTalk Adsense"));
			_game.RunUntil(adsense, 15f);
			Assert.True(adsense());

			_game.RunUntil(() => EngineFixture.Scenes().SequenceEqual(new[] { "Home" }), 10f);
			Assert.Contains("play MovieInterstitial", AdfurikunUtility.Calls);
			Assert.Null(SystemManager.ADFMovieInterstitialCompletion);
			Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
		}
	}
}
