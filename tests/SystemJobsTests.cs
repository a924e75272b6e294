/*
 * Covers the slot, the casino stakes, staff work, the staff sort panel, the work list and pause
 * notifications for a player past the tutorial at Home. OpenSlot taps from Home through the casino
 * to the lowest stake, and Stake reads a stake button by index. A spin is driven by tapping
 * _btnStart and then the stop buttons in order. The engine is stepped until a button, a scene or a
 * value appears, and results are read back from save data, item rows and player prefs.
 */
namespace JALRERA.Tests
{
	[Collection("engine")]
	public class SystemJobsTests
	{
		readonly EngineFixture _game;

		public SystemJobsTests(EngineFixture game)
		{
			_game = game;
			_game.CompletedPlayerAtHome();
		}

		[Fact]
		public void SlotSpinAtTheLowestStakePaysTheStakeAndCountsTheRotation()
		{
			// At 1000 money and the lowest stake, a spin that pays nothing leaves 900, the base
			// used further down.
			DataManager.SaveData.Money = 1000;
			OpenSlot();
			// reels at rest keep their tiles from the top down, none pulled above the first
			Assert.All(Object.FindObjectsOfType<JALRERA.Slot.SlotReelPattern>(), tile => Assert.True(tile.RectTransform.anchoredPosition.y <= 0, tile.name));
			string today = System.DateTime.Today.ToShortDateString();
			// Today's remaining rotations are read before the spin so that exactly one can be
			// counted off.
			int remaining = DataManager.SaveData.SlotTodayRemainingRotateCount(today);
			int tickets = Items.GetRow(ItemID.GachaTicket).Count();

			_game.Tap("_btnStart");
			foreach (var stop in new[] { "_btnStops0", "_btnStops1" }) _game.Tap(stop);
			// Start tapped while the last reel still slides is ignored and locks nothing
			Assert.True(EngineFixture.Active<Button>("_btnStops2").Tap());
			// Advances a single frame, so the last reel is still sliding when Start is tapped.
			Frame.Step();
			_game.Tap("_btnStart");
			Assert.True(EngineFixture.Active<Button>("_btnStart").interactable && EngineFixture.Active<Button>("_btnFinish").interactable);
			// the tiles have followed each reel to its stop
			Assert.All(Object.FindObjectsOfType<JALRERA.Slot.SlotReelScroll>(), reel => Assert.Equal(-reel.RollPosition.y, reel.patternList.First.Value.RectTransform.anchoredPosition.y));

			Assert.Equal(remaining - 1, DataManager.SaveData.SlotTodayRemainingRotateCount(today));
			// the debug text, hidden in a release build, still tells of the full stop
			Assert.Contains("完全停止", EngineFixture.Active<Button>("_btnStart").transform.parent.GetComponentsInChildren<Text>(true).First(t => t.name == "_txtDebug").text);
			// the stake is paid, and a winning pattern pays Payout times the stake
			int won = DataManager.SaveData.Money - 900;
			// won is Money minus 900. If it is 0, there was no money prize and the ticket count
			// must not drop. Otherwise it must be a whole multiple of the 100 stake: a payout of 3
			// gives 1200 money and won 300.
			Assert.True(won == 0 && Items.GetRow(ItemID.GachaTicket).Count() >= tickets || won > 0 && won % 100 == 0, "money " + DataManager.SaveData.Money);

			// the auto-play item spins and stops the reels by itself
			Items.GetRow(ItemID.SlotAutoPlay).Add(1);
			// Plenty of money, so auto play never runs short of stakes.
			DataManager.SaveData.Money = 100000;
			_game.Tap("_btnAuto");
			_game.Tap("_btnYes");
			Assert.Equal(0, Items.GetRow(ItemID.SlotAutoPlay).Count());
			_game.Run(30f);
			// After the first spin the remainder is remaining minus 1. Being below remaining minus
			// 2 means auto play spun at least twice more in 30 seconds.
			Assert.True(DataManager.SaveData.SlotTodayRemainingRotateCount(today) < remaining - 2);
		}

		[Fact]
		public void PauseSchedulesTheCastNotificationsAndResumeClearsThem()
		{
			Frame.Pause(true);
			// Pausing must schedule exactly these two entries in this order, and unpausing must
			// clear them.
			Assert.Equal(new[] { "Rui|Rui misses you.|86400", "Rui|Rui misses you.|259200" }, AndroidNotificationManager.Instance.Scheduled);
			Frame.Pause(false);
			Assert.Empty(AndroidNotificationManager.Instance.Scheduled);
		}

		[Fact]
		public void StaffDispatchedToWorkIsFinishedByTheTimeItemAndCollectedForMoney()
		{
			// The member from GetKajita is dispatched. TimeSmooth gives one item to finish the
			// work early.
			var kajita = Characters.GetKajita();
			Items.GetRow(ItemID.TimeSmooth).Add(1);
			_game.Tap("menuStaff");
			// The row is looked up by the member's name on each call rather than held.
			System.Func<Button> row = () => EngineFixture.InRow<Button>("_btnStaff", kajita.Name);
			_game.RunUntil(() => row() != null, 10f);
			// a long press opens the member's detail instead of the work list
			Assert.True(_game.Host.Press(row()));
			_game.Run(1f);
			Assert.NotNull(EngineFixture.Active<StaffDetail>("StaffDetail(Clone)"));
			Assert.Null(EngineFixture.Active<Button>("_btnWorkings"));
			EngineFixture.Active<StaffDetail>("StaffDetail(Clone)").Dismiss();
			_game.Run(1f);
			Assert.True(_game.Host.Press(row(), 1f / 30f));
			_game.Run(2f);
			_game.Tap("_btnWorkings");
			_game.Tap("_btnYes");
			Assert.Equal("ID_1", kajita.Workings().WorkID);
			Assert.False(kajita.Workings().IsFinished());

			// tapping a working member offers the time item, which finishes the work at once
			Assert.True(row().Tap());
			_game.Run(2f);
			_game.Tap("_btnYes");
			Assert.Equal(0, Items.GetRow(ItemID.TimeSmooth).Count());
			Assert.True(kajita.Workings().IsFinished());
			_game.Run(4f);

			// The bonus is read before collecting. The tap must add exactly that amount to money
			// and end the work.
			int money = DataManager.SaveData.Money, bonus = kajita.Workings().MoneyBonus();
			Assert.True(row().Tap());
			_game.Run(1f);
			Assert.Equal(money + bonus, DataManager.SaveData.Money);
			Assert.False(kajita.IsWorking());
		}

		/// <summary>
		/// Rate buttons by index, 0 being the stake OpenSlot picks.
		/// </summary>
		static Button Stake(int index) { return EngineFixture.Active<Button>("_rateButtons" + index); }

		/// <summary>From Home through the casino to the slot at the lowest stake.</summary>
		void OpenSlot()
		{
			_game.Tap("menuCasino");
			_game.RunUntil(() => Stake(0) != null, 10f);
			// The first stake is chosen, then the wait lasts until the slot's start button exists.
			_game.Tap("_rateButtons0");
			_game.RunUntil(() => EngineFixture.Active<Button>("_btnStart") != null, 10f);
		}

		[Fact]
		public void CasinoUnlocksOneHigherStakePerVisitOnceTheCastsReachTheirLevels()
		{
			// With all four casts at level 13, each casino visit must unlock one more stake. The
			// first visit unlocks stake 1 but not stake 2, and the second visit unlocks stake 2 as
			// well.
			foreach (var id in new[] { "ID_1", "ID_2", "ID_3", "ID_4" }) Casts.GetData(id).ScenarioLevel = 13;
			_game.Tap("menuCasino");
			// one tap on the arrow of the unlock message, which follows the greeting, plays one sound
			_game.RunUntil(() => Object.FindObjectsOfType<MessageWindow>().Any(w => w.MessageValue.StartsWith("Taro, Casino R")), 15f);
			SoundManager.PlayedSE.Clear();
			_game.Tap("_btnArrow");
			Assert.Single(SoundManager.PlayedSE, "OK");
			_game.RunUntil(() => Stake(1) != null && Stake(1).interactable, 15f);
			Assert.True(Stake(1).interactable);
			Assert.False(Stake(2).interactable);

			// Unloading and reopening counts as a second visit.
			UIManager.UnloadCurrentScene();
			_game.Run(2f);
			_game.Tap("menuCasino");
			_game.RunUntil(() => Stake(2) != null && Stake(2).interactable, 15f);
			Assert.True(Stake(1).interactable);
			Assert.True(Stake(2).interactable);
		}

		[Fact]
		public void TheLastSpinOfTheDayShowsTheFinishPanelWhoseFinishButtonGoesHome()
		{
			var save = DataManager.SaveData;
			save.Money = 1000;
			save.SlotDate = System.DateTime.Today.ToShortDateString();
			// SlotRotateLimit * 2 - 1 with the limit-over flag set makes this spin the day's last.
			// With a limit of 30, the count is 59 and this spin is the 60th.
			save.SlotRotateCount = SaveData.SlotRotateLimit * 2 - 1;
			save.SlotLimitOver = true;
			OpenSlot();
			_game.Tap("_btnStart");
			foreach (var stop in new[] { "_btnStops0", "_btnStops1", "_btnStops2" }) _game.Tap(stop);
			// The null-conditional with == true keeps the check false while the panel is absent.
			System.Func<bool> finish = () => EngineFixture.Active<SlotFinishPanel>("_finishPanel")?.GetComponentsInChildren<Text>().Any(t => t.text.Contains("Slot Finish")) == true;
			_game.RunUntil(finish, 10f);
			Assert.True(finish());

			Assert.True(EngineFixture.Active<Button>("_btnFinish").interactable);
			_game.Tap("_btnFinish");
			_game.RunUntil(() => EngineFixture.Scenes().SequenceEqual(new[] { "Home" }), 10f);
			Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
		}

		[Fact]
		public void AFailedMovieForMoreSpinsLeavesTheFinishButtonOpen()
		{
			var save = DataManager.SaveData;
			save.Money = 1000;
			OpenSlot();
			// The rotation count is set at the limit after the slot opens. With random seed 1, the
			// next spin must offer the movie.
			save.SlotRotateCount = SaveData.SlotRotateLimit;
			Random.InitState(1); // a draw that offers the movie
			_game.Tap("_btnStart");
			_game.RunUntil(() => EngineFixture.Active<Button>("btnYes") != null, 10f);
			// The first btnYes runs with no reward source. The source is put back on the
			// SystemManager object before the next btnYes, so the shared fixture keeps it.
			SystemManager.ADFMovie.setMovieRewardSrcObject(null); // no movie is prepared
			_game.Tap("btnYes");
			SystemManager.ADFMovie.setMovieRewardSrcObject(SystemManager.Instance.gameObject);
			_game.Tap("btnYes");
			// After the failed movie, Start must stay disabled while Finish still returns to Home
			// at once.
			Assert.False(EngineFixture.Active<Button>("_btnStart").interactable);
			_game.Tap("_btnFinish");
			Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
		}

		[Fact]
		public void StaffSortPanelReordersTheStaffList()
		{
			// Owning ID_3 and ID_1 gives the two rows whose order the sort must change.
			Characters.GetRow("ID_3").Get();
			Characters.GetRow("ID_1").Get();
			// Reads the names shown by the first two rows found.
			System.Func<string[]> names = () => Object.FindObjectsOfType<StaffListRow>().Take(2)
				.Select(r => r.GetComponentsInChildren<Text>().Single(t => t.name == "_txtName").text).ToArray();
			_game.Tap("menuStaff");
			_game.RunUntil(() => Object.FindObjectsOfType<StaffListRow>().Length > 0, 10f);
			var before = names();

			SortStaff("_toggleOrders1");
			// The descending toggle must store DESC under SortOrder and put ID_3 first.
			Assert.Equal((int)StaffSort.SortOrder.DESC, PlayerPrefs.GetInt("SortOrder"));
			Assert.Equal(Characters.GetRow("ID_3").Name, names()[0]);
			Assert.NotEqual(before, names());

			// a long-pressed row reused for an unreleased member ignores a tap
			var row = Object.FindObjectsOfType<StaffListRow>()[0];
			Assert.True(_game.Host.Press(row.GetComponentInChildren<Button>()));
			EngineFixture.Active<StaffDetail>("StaffDetail(Clone)").Dismiss();
			SortStaff("_toggleHidden");
			Assert.False(row.CharactersRow.IsRelease());
			_game.Tap("_btnStaff");
			Assert.Null(EngineFixture.Active<Button>("_btnWorkings"));

			// reused for a released member again, it shows the work status
			SortStaff("_toggleHidden");
			Assert.NotNull(row.GetComponentInChildren<WorkingsCondition>());
		}

		void SortStaff(string toggle)
		{
			// Opens the sort panel, taps the toggle, dismisses the panel and waits for the list to
			// settle.
			_game.Tap("_btnSort");
			Assert.True(EngineFixture.Active<Toggle>(toggle).Tap());
			EngineFixture.Active<StaffSort>("StaffSort(Clone)").Dismiss();
			_game.Run(2f);
		}

		[Fact]
		public void WorkListShowsTheWorksOfTheCastsChapterAndLocksTheRest_ClosingItReturnsHome()
		{
			_game.Tap("menuWork");
			// Five work rows: only ID_1 shows its name, and the other four carry the _imgRock lock
			// image.
			_game.RunUntil(() => Object.FindObjectsOfType<WorkingsListRow>().Length == 5, 15f);
			var rows = Object.FindObjectsOfType<WorkingsListRow>();
			Assert.Equal(new[] { "ID_1" }, rows.Where(r => r.GetComponentsInChildren<Text>().Any(t => t.text == r.WorksRow.Name)).Select(r => r.WorksRow.ID));
			Assert.Equal(4, rows.Count(r => r.GetComponentsInChildren<Transform>().Any(t => t.name == "_imgRock")));

			_game.Tap("_btnClose");
			// Closing the list must leave only Home, checked without waiting.
			Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
		}
	}
}
