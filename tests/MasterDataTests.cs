/*
 * Checks master data loading for a new player. With the works JSON moved aside, the download fails
 * and offers a retry, and once the file is back the retry completes. A second load then finishes
 * without the download progress dialog.
 */
using System.IO;

namespace JALRERA.Tests
{
	[Collection("engine")]
	public class MasterDataTests
	{
		readonly EngineFixture _game;
		public MasterDataTests(EngineFixture game) { _game = game; EngineFixture.NewPlayer(); }

		static bool Shows(string text)
		{
			return Object.FindObjectsOfType<Text>().Any(t => t.name == "txtTitle" && t.text.Contains(text));
		}

		[Fact]
		public void AFailedDownloadOffersARetryThatCompletesIt_ASameVersionIsNotDownloadedAgain()
		{
			// The path climbs four folders from the test assembly to the data folder. The finally
			// block moves the file back even if an assertion fails.
			string works = Path.Combine(Path.GetDirectoryName(typeof(MasterDataTests).Assembly.Location), "../../../../data/database/Works.json");
			string hidden = works + ".hidden";
			File.Move(works, hidden);
			bool done = false;
			try
			{
				DataManager.LoadingMasterData(() => done = true);
				_game.RunUntil(() => Shows("エラーが発生しました"), 10f);
				Assert.True(Shows("エラーが発生しました"));
				Assert.False(done);
			}
			finally { File.Move(hidden, works); }

			_game.Tap("btnYes");
			_game.RunUntil(() => done, 10f);
			Assert.True(done);
			Assert.True(JALRERA.Utility.MasterDataBase.IsExist());

			// the stored version matches the server's: no progress dialog this time
			_game.RunUntil(() => !Shows("マスターデータダウンロード"), 5f);
			done = false;
			DataManager.LoadingMasterData(() => done = true);
			_game.RunUntil(() => done, 10f);
			Assert.True(done);
			Assert.False(Shows("マスターデータダウンロード"));
		}
	}
}
