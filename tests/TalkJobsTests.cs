using System.Linq;
using JALRERA.Hostesses;
using JALRERA.Manager;
using UnityEngine;
using UnityEngine.UI;
using Utage;
using Xunit;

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
			return Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.transform.parent.name == parent);
		}

		[Fact]
		public void StoryReplayFromTheCastAlbumPlaysTheChapterAndReturnsToTheCastScreen()
		{
			Casts.GetData("ID_1").ScenarioLevel = 4;
			_game.Tap("menuCast");
			_game.RunUntil(() => First("_btnContents", "CastListRow(Clone)") != null, 10f);
			Assert.True(First("_btnContents", "CastListRow(Clone)").Tap());
			_game.Run(2f);
			_game.Tap("_btnAlbum");
			Assert.True(First("_btnContents", "CastStoryRow(Clone)").Tap());
			_game.Run(2f);
			_game.Tap("_btnAllPlay");
			Assert.Equal(new[] { "Home", "Cast", "CabaretClubTalk_ID_1" }, EngineFixture.Scenes());

			_game.RunUntil(() => EngineFixture.Scenes().Length == 2, 15f);
			Assert.Contains("ID_1_Chapter1", AdvEngine.PlayedLabels);
			Assert.False(CabaretClubTalkScene.IsReflectionMode);
			Assert.Equal(new[] { "Home", "Cast" }, EngineFixture.Scenes());
			Assert.True(UIManager.DefaultCanvas.enabled);
		}

		[Fact]
		public void CastTalkFromHomeTakesATicketRaisesTheCastAndEndsAtHome()
		{
			var cast = Casts.CurrentData();
			int tickets = DataManager.SaveData.CabaretClubTicket, love = cast.Love;
			_game.Tap("menuTalk");
			Assert.Contains(cast.CastID + "_" + cast.ScenarioLevel, AdvEngine.PlayedLabels);
			Assert.Equal(tickets - 1, DataManager.SaveData.CabaretClubTicket);

			// at the scenario's end the curtain closes and the farewell message is tapped through to Home
			_game.RunUntil(() => EngineFixture.Active<Button>("_btnArrow") != null, 10f);
			Assert.True(cast.Love > love);
			_game.Tap("_btnArrow");
			_game.RunUntil(() => EngineFixture.Scenes().SequenceEqual(new[] { "Home" }), 10f);
			Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
		}

		[Fact]
		public void PastLevelTenATalkEndsThroughTheMovieInterstitialBeforeHome()
		{
			Casts.GetData("ID_1").ScenarioLevel = 10;
			AdfurikunUtility.Calls.Clear();
			_game.Tap("menuTalk");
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
