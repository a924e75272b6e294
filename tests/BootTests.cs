/*
 * Checks the game's first start end to end on the shared engine. It confirms the master data is
 * stored in the fixture's first data folder with every deployed member filled. Then a fresh player
 * taps start, types a name in Introduction and confirms until Home is the only scene, with the
 * name saved and the tutorial complete.
 */
using System.IO;

namespace JALRERA.Tests
{
	[Collection("engine")]
	public class BootTests
	{
		readonly EngineFixture _game;
		public BootTests(EngineFixture game) { _game = game; }

		[Fact]
		public void FirstStartDownloadsAndStoresTheMasterData_NewPlayerRegistersAndFinishesTheTutorialAtHome()
		{
			Assert.True(File.Exists(Path.Combine(_game.FirstDataPath, "MasterData.json")));
			Assert.Equal("1", DataManager.MasterData.Version);
			Assert.All(MasterData.DeployMembers(), name => Assert.NotNull(typeof(MasterData).GetField(name).GetValue(DataManager.MasterData)));

			EngineFixture.NewPlayer();
			UIManager.LoadScene("Initalize", false, 0f);
			_game.RunUntil(() => EngineFixture.Active<UnityEngine.UI.Button>("_btnStart") != null, 30f);
			_game.Tap("_btnStart");
			Assert.Equal(new[] { "Introduction" }, EngineFixture.Scenes());
			_game.Type("inputField", "Taro");
			_game.Tap("btnYes");
			_game.RunUntil(() => EngineFixture.Scenes().Contains("Home"), 30f);

			Assert.Equal("Taro", DataManager.SaveData.Name);
			Assert.True(TutorialManager.IsCompleted());
			Assert.Equal(TutorialSubIndex.CabaretMenuStart, TutorialManager.SubIndex);
			Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
		}
	}
}
