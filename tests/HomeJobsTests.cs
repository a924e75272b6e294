using System.Linq;
using JALRERA.Hostesses;
using JALRERA.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace JALRERA.Tests
{
	/// <summary>A player past the tutorial, at Home.</summary>
	[Collection("engine")]
	public class HomeJobsTests
	{
		readonly EngineFixture _game;

		public HomeJobsTests(EngineFixture game)
		{
			_game = game;
			EngineFixture.NewDataPath();
			DataManager.LoadSaveData();
			DataManager.SaveData.ChangeName("Taro");
			TutorialManager.Index = TutorialIndex.Complete;
			TutorialManager.SubIndex = TutorialSubIndex.Complete;
			DataManager.SaveData.LastLoginDate = System.DateTime.Today.ToShortDateString();
			DataManager.SaveData.LastDailyBonusDate = DataManager.SaveData.LastLoginDate;
			Characters.GetKajita().Get();
			UIManager.LoadScene("Home", false, 0f);
			_game.RunUntil(() => EngineFixture.Scenes().SequenceEqual(new[] { "Home" }) && EngineFixture.Active<Button>("menuCast") != null, 10f);
			_game.Run(2f);
		}

		[Fact]
		public void MenuEntriesOpenTheirScreensAndReturnHome()
		{
			foreach (var menu in new[] { "Cast", "Shop", "Item", "Staff", "Work" })
			{
				_game.Tap("menu" + menu);
				System.Func<Button> close = () => Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == "_btnClose" && b.transform.parent.name == menu + "List(Clone)");
				_game.RunUntil(() => close() != null, 10f);
				Assert.Equal(new[] { "Home", menu }, EngineFixture.Scenes());
				Assert.True(close().Tap());
				_game.RunUntil(() => EngineFixture.Scenes().Length == 1, 10f);
				Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
			}
			foreach (var menu in new[] { "Gacha", "Casino", "Option", "Line", "Credit" })
			{
				_game.Tap("menu" + menu);
				Assert.Equal(new[] { "Home", menu }, EngineFixture.Scenes());
				_game.Tap("BackCurrentScene");
				_game.RunUntil(() => EngineFixture.Scenes().Length == 1, 10f);
				Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
			}
		}

		[Fact]
		public void HeaderShowsTheTotals()
		{
			DataManager.SaveData.Money = 12345;
			DataManager.SaveData.AddDia(7);
			_game.Run(0.5f);
			Assert.Equal("12,345", EngineFixture.Active<Text>("_txtMoneyValue").text);
			Assert.Equal("7", EngineFixture.Active<Text>("_txtDiaValue").text);
		}

		[Fact]
		public void CreditPurchaseIsAnsweredUnpaid()
		{
			_game.Tap("menuCredit");
			_game.Tap("_btnPurchase");
			Assert.Equal(0, DataManager.SaveData.Dia);
			Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.text.Contains("追加しました"));
		}

		[Fact]
		public void BackKeyAsksToQuit()
		{
			Input.Press(KeyCode.Escape);
			_game.Run(1f);
			Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "txtTitle" && t.text.Contains("終了しますか"));
			_game.Tap("btnNo");
			Assert.False(Application.QuitRequested);
		}
	}
}
