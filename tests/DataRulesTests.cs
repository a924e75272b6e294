/*
 * Checks save-data and master-data rules through the data classes without using the UI. It covers
 * uncovered payments, once-a-day bonuses, the daily slot limit and its extension, the level cap,
 * avatar order, reloading and staff sorting. The constructor gives every test a new player on a
 * fresh data folder.
 */
using System;
using System.IO;

namespace JALRERA.Tests
{
	/// <summary>The save-data and master-data rules the jobs rest on, on a fresh save per test.</summary>
	[Collection("engine")]
	public class DataRulesTests
	{
		public DataRulesTests(EngineFixture game)
		{
			EngineFixture.NewPlayer();
		}

		[Fact]
		public void PaymentsTheBalanceCannotCoverFailAndChangeNothing()
		{
			var save = DataManager.SaveData;
			// 101 against a balance of 100 fails and leaves it whole, while exactly 100 succeeds
			// and leaves 0, so the balance can reach zero but not go below.
			save.Money = 100;
			Assert.False(save.MoneyPayment(101));
			Assert.Equal(100, save.Money);
			Assert.True(save.MoneyPayment(100));
			Assert.Equal(0, save.Money);

			save.Dia = 1;
			var ticket = Items.GetRow(ItemID.GachaTicket);
			Assert.False(ticket.Purchase());
			Assert.Equal(0, ticket.Count());
			Assert.Equal(1, save.Dia);
			Assert.False(save.PlayGacha(false));
		}

		[Fact]
		public void BonusesAreGivenOnceADay()
		{
			var save = DataManager.SaveData;
			bool reward = false;
			// Each provider reports through its callback. The daily bonus gives true and then
			// false, and the login bonus gives day 1 and then 0 on the same day.
			save.ProvideDailyBonus(r => reward = r);
			Assert.True(reward);
			save.ProvideDailyBonus(r => reward = r);
			Assert.False(reward);

			int day = -1;
			save.ProvideLoginBonus(d => day = d);
			Assert.Equal(1, day);
			save.ProvideLoginBonus(d => day = d);
			Assert.Equal(0, day);

			// the day after the last login-bonus day starts again at day 1
			save.LastLoginDate = "yesterday";
			save.CurrentLoginDay = 7;
			save.ProvideLoginBonus(d => day = d);
			Assert.Equal(1, day);
		}

		[Fact]
		public void SlotRotationsStopAtTheDailyLimitUntilTheOneExtension()
		{
			var save = DataManager.SaveData;
			const string today = "2026/12/25";
			for (int i = 0; i < SaveData.SlotRotateLimit; i++) save.SlotRotateCountUp(today);
			Assert.True(save.IsSlotTodayRotateLimitOver(today));
			Assert.False(save.IsSlotLimitOverToday(today));

			// After the limit is reached, the one extension restores a full SlotRotateLimit for
			// that date and is recorded, so IsSlotLimitOverToday turns true.
			save.SlotLimitOverToday(today);
			Assert.Equal(SaveData.SlotRotateLimit, save.SlotTodayRemainingRotateCount(today));
			Assert.True(save.IsSlotLimitOverToday(today));

			// a new day starts from a full count
			Assert.Equal(SaveData.SlotRotateLimit, save.SlotTodayRemainingRotateCount("2026/12/26"));
		}

		[Fact]
		public void CharacterLevelStopsAtTen()
		{
			var data = new CharacterData("ID_1");
			// Of twelve level-up attempts only nine succeed, so a new character starts at level 1
			// and stops at 10.
			Assert.Equal(9, Enumerable.Range(0, 12).Count(_ => data.LevelUP()));
			Assert.Equal(10, data.Level);
		}

		[Fact]
		public void AvatarListPutsPurchasedAvatarsLast()
		{
			// Once the avatar of present ID_11 is bought for cast ID_1, it sorts after ID_12 to
			// ID_14 and is the only purchased row not yet released.
			CastAvatars.GetRowFromPresentID("ID_11").Purcharse("ID_1");

			Assert.Equal(new[] { "ID_12", "ID_13", "ID_14", "ID_11" }, Presents.AvatarRows("ID_1", true).Select(row => row.ID));
			Assert.Equal(new[] { "ID_11" }, Presents.PurcharedNonReleasedAvatarRows("ID_1").Select(row => row.ID));
		}

		[Fact]
		public void SaveDataSurvivesARestart()
		{
			DataManager.SaveData.ChangeName("Player");
			DataManager.SaveData.Money = 4321;
			DataManager.SaveData.HoldItems["ID_5"] = 3;
			DataManager.SaveData.Save();

			// Reads back what Save wrote into the same data folder, as a restart would.
			DataManager.LoadSaveData();
			Assert.Equal("Player", DataManager.SaveData.Name);
			Assert.Equal(4321, DataManager.SaveData.Money);
			Assert.Equal(3, DataManager.SaveData.HoldItems["ID_5"]);
		}

		[Fact]
		public void StaffSortOrdersByTheSavedOptionAndHidesUnreleasedWhenAsked()
		{
			Characters.GetRow("ID_3").Get();
			Characters.GetRow("ID_1").Get();
			Characters.GetData("ID_3").ReleaseDate = DateTime.Now.AddDays(-1);
			PlayerPrefs.SetInt("ReleaseHidden", 0);
			PlayerPrefs.SetInt("SortOption", (int)StaffSort.SortOption.Rare);
			PlayerPrefs.SetInt("SortOrder", (int)StaffSort.SortOrder.DESC);
			// ID_3 has rarity 3, ID_1 rarity 1; unreleased rows are hidden
			Assert.Equal(new[] { "ID_3", "ID_1" }, StaffSort.DataSort().Select(row => row.ID));

			PlayerPrefs.SetInt("SortOption", (int)StaffSort.SortOption.Release);
			PlayerPrefs.SetInt("SortOrder", (int)StaffSort.SortOrder.ASC);
			Assert.Equal(new[] { "ID_3", "ID_1" }, StaffSort.DataSort().Select(row => row.ID));

			PlayerPrefs.SetInt("ReleaseHidden", 1);
			Assert.Equal(Characters.Rows().Count, StaffSort.DataSort().Count);
			// unreleased rows report the latest release date, so they come after the released ones
			Assert.Equal(new[] { "ID_3", "ID_1" }, StaffSort.DataSort().Take(2).Select(row => row.ID));
			// Puts back the hidden flag and sort option this test changed, for whatever reads
			// PlayerPrefs next.
			PlayerPrefs.SetInt("ReleaseHidden", 0);
			PlayerPrefs.SetInt("SortOption", 0);
		}
	}
}
