/*
 * Walks a player who has finished the tutorial through Home's menus, header, dialogs, shops,
 * gacha, options and ad hooks. Each test taps UI objects by name and steps the engine until the
 * expected scene or value appears. It then reads back save data, item rows, player prefs and the
 * recorded URL, ad and analytics lists. xUnit gives every test in the "engine" collection the same
 * fixture instance and runs them one at a time. For that reason, tests that disable a panel, add a
 * listener or flip a sound switch put it back before they end.
 */
namespace JALRERA.Tests
{
	/// <summary>A player past the tutorial, at Home.</summary>
	[Collection("engine")]
	public class HomeJobsTests
	{
		/// <summary>
		/// Fixture shared across the "engine" collection; every tap, wait and scene query goes
		/// through it.
		/// </summary>
		readonly EngineFixture _game;

		public HomeJobsTests(EngineFixture game)
		{
			_game = game;
			// xUnit builds a new class instance for each test, so this set-up runs before every
			// test.
			_game.CompletedPlayerAtHome();
		}

		[Fact]
		public void MenuEntriesOpenTheirScreensAndReturnHome()
		{
			// These five screens are lists whose own _btnClose ends their scene.
			foreach (var menu in new[] { "Cast", "Shop", "Item", "Staff", "Work" })
			{
				_game.Tap("menu" + menu);
				// The parent's name is matched as well because several objects can hold a button
				// called _btnClose; for "Shop" the button must sit under "ShopList(Clone)". The
				// lambda searches again on each call because the list only exists some frames
				// after the tap.
				System.Func<Button> close = () => Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == "_btnClose" && b.transform.parent.name == menu + "List(Clone)");
				_game.RunUntil(() => close() != null, 10f);
				// The menu's scene must be stacked on Home, not replace it.
				Assert.Equal(new[] { "Home", menu }, EngineFixture.Scenes());
				Assert.True(close().Tap());
				// The scene unloads over several frames, so the loop waits for the stack to shrink
				// to one before the next menu.
				_game.RunUntil(() => EngineFixture.Scenes().Length == 1, 10f);
				Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
			}
			// These four screens are left through the shared BackCurrentScene button instead of a
			// list close.
			foreach (var menu in new[] { "Gacha", "Casino", "Option", "Line" })
			{
				_game.Tap("menu" + menu);
				// No wait here: the scene must already be on the stack when the tap returns.
				Assert.Equal(new[] { "Home", menu }, EngineFixture.Scenes());
				_game.Tap("BackCurrentScene");
				_game.RunUntil(() => EngineFixture.Scenes().Length == 1, 10f);
				Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
			}
		}

		[Fact]
		public void ATransitionAfterABlackFadeCoversTheScreenBeforeTheChange()
		{
			// The black fade panel is disabled during the run so that only the transition covers
			// the screen. The panel and the listener are restored before the assertion, so a
			// failing check still leaves both as found.
			var panel = UIManager.Instance.transform.Find("_blackFadePanel").gameObject;
			var transition = UIManager.Instance.GetComponentInChildren<EMTransition>();
			// Connects the transition's completion to UIManager, on which the callback timing
			// measured below depends.
			transition.onTransitionComplete.AddListener(UIManager.Instance.OnTransitionComplete);
			panel.SetActive(false);
			float start = Time.time, covered = 0f;
			UIManager.FadeInOutAnimation(() => covered = Time.time);
			_game.Run(2f);
			panel.SetActive(true);
			transition.onTransitionComplete.RemoveAllListeners();
			// The callback must run about one transition duration after the start. With a duration
			// of 1 s, covered minus start must fall between 0.9 and 1.2 s.
			Assert.InRange(covered - start, transition.duration - 0.1f, transition.duration + 0.2f);
		}

		[Fact]
		public void AFlungListIsPinnedToTheTopAgainOnceItHasStopped()
		{
			_game.Tap("menuCredit");
			var scroll = Object.FindObjectOfType<CreditList>().GetComponentInChildren<ScrollRect>();
			// A non-zero velocity plus a raised EndDrag makes the list count as flung rather than
			// merely dragged.
			scroll.velocity = Vector2.one;
			scroll.GetComponent<UniRx.Triggers.ObservableEventTrigger>().Raise("EndDrag");
			_game.Run(0.1f);
			scroll.verticalNormalizedPosition = 0.5f;
			// While the list still moves, a set position is kept as is.
			Assert.Equal(0.5f, scroll.verticalNormalizedPosition);

			scroll.StopMovement();
			_game.Run(0.1f);
			scroll.verticalNormalizedPosition = 0.4f;
			// Once stopped, the list is pinned again: the 0.4 just set reads back as 1, the top in
			// ScrollRect's vertical normalized position.
			Assert.Equal(1f, scroll.verticalNormalizedPosition);
		}

		[Fact]
		public void ABarButtonRunsItsLastActionOnceAClick()
		{
			var item = JALRERA.UI.BarButtonItem.Create();
			int clicks = 0;
			// Two actions are assigned in turn. The property must replace the first rather than
			// add to it, so one tap gives 1, not 11.
			item.OnClick = () => clicks += 10;
			item.OnClick = () => clicks++;
			_game.Tap("_barButton");
			// The created bar button is destroyed before the assertion so it does not stay in the
			// shared scene.
			Object.Destroy(item.gameObject);
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void HeaderShowsTheTotals()
		{
			// Money is set directly and Dia goes through AddDia. After half a second the header
			// must show 12345 as "12,345" and Dia as "7", which relies on the player starting with
			// no Dia.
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
			// The purchase must grant no Dia and show no text holding the grant message.
			Assert.Equal(0, DataManager.SaveData.Dia);
			Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.text.Contains("追加しました"));

			// the list's close ends the scene, back to Home with its menu
			_game.Tap("_btnClose");
			_game.RunUntil(() => EngineFixture.Scenes().Length == 1, 10f);
			Assert.Equal(new[] { "Home" }, EngineFixture.Scenes());
			// Home's own credit menu button must be active again after the return.
			Assert.NotNull(EngineFixture.Active<Button>("menuCredit"));
		}

		[Fact]
		public void BackKeyAsksToQuit()
		{
			// Escape acts as the back key. A second later, a txtTitle holding the quit question
			// must be shown, and btnNo must leave no quit request.
			Input.Press(KeyCode.Escape);
			_game.Run(1f);
			Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "txtTitle" && t.text.Contains("終了しますか"));
			_game.Tap("btnNo");
			Assert.False(Application.QuitRequested);
		}

		[Fact]
		public void ANewDayGivesTheLoginBonusThenTheDailyTicketRecovery()
		{
			// Both dates get a value that is not today's, so reloading Home must take the new-day
			// path. Tickets are zeroed so that the refill to MaxCabaretClubTicket can be seen.
			DataManager.SaveData.LastLoginDate = DataManager.SaveData.LastDailyBonusDate = "yesterday";
			DataManager.SaveData.CabaretClubTicket = 0;
			UIManager.LoadScene("Home", false, 0f);
			// The login bonus comes first: by the time its btnYes appears, day 1 must be recorded
			// and one gacha ticket given. Only after that tap do the tickets fill.
			_game.RunUntil(() => EngineFixture.Active<Button>("btnYes") != null, 15f);
			Assert.Equal(1, DataManager.SaveData.CurrentLoginDay);
			Assert.Equal(1, Items.GetRow(ItemID.GachaTicket).Count());
			_game.Tap("btnYes");
			_game.RunUntil(() => DataManager.SaveData.CabaretClubTicket == SaveData.MaxCabaretClubTicket, 15f);
			Assert.Equal(SaveData.MaxCabaretClubTicket, DataManager.SaveData.CabaretClubTicket);
		}

		[Fact]
		public void HomeShowsTheReleaseBonusWhileTheStaffMemberIsMissing_ThenTheReviewRewardGivesACredit()
		{
			// Removing the member returned by GetKajita and putting cast ID_1 at scenario level 11
			// are the conditions under which the reload must show ReleaseBonusPanel.
			DataManager.SaveData.CharactersData.RemoveAll(c => c.CharacterID == Characters.GetKajita().ID);
			Casts.GetData("ID_1").ScenarioLevel = 11;
			int dia = DataManager.SaveData.Dia;
			UIManager.LoadScene("Home", false, 0f);
			_game.RunUntil(() => EngineFixture.Active<ReleaseBonusPanel>("ReleaseBonusPanel(Clone)") != null, 15f);
			_game.Tap("_btnClose");
			Assert.Null(EngineFixture.Active<ReleaseBonusPanel>("ReleaseBonusPanel(Clone)"));

			// Two confirmations follow the panel. Together they must add exactly one Dia, store
			// ReviewRewarded as 1 and open the download URL.
			_game.Tap("btnYes");
			_game.Tap("btnYes");
			Assert.Equal(dia + 1, DataManager.SaveData.Dia);
			Assert.Equal(1, PlayerPrefs.GetInt("PrefKey.ReviewRewarded", 0));
			Assert.Contains(JALRERA.Utility.AppData.URL_APP_DOWNLOAD, Application.OpenedURLs);
		}

		[Fact]
		public void GachaDrawWithATicketGivesAStaffMember()
		{
			// A single ticket is added. The draw must use it up and either add a member or raise
			// the level of one already owned.
			Items.GetRow(ItemID.GachaTicket).Add(1);
			int owned = DataManager.SaveData.CharactersData.Count;
			_game.Tap("menuGacha");
			_game.Tap("_btnGachaTicket");
			Assert.Equal(0, Items.GetRow(ItemID.GachaTicket).Count());
			Assert.True(DataManager.SaveData.CharactersData.Count > owned || DataManager.SaveData.CharactersData.Any(c => c.Level > 1));

			// with no ticket left the draw changes nothing
			var levels = DataManager.SaveData.CharactersData.Sum(c => c.Level);
			_game.Tap("_btnGachaTicket");
			Assert.Equal(levels, DataManager.SaveData.CharactersData.Sum(c => c.Level));
		}

		[Fact]
		public void OptionSoundSwitchesAreKept()
		{
			// The starting values are read, not assumed, and both switches are tapped again at the
			// end so the shared fixture gets them back.
			bool se = SoundManager.IsSoundOn, bgm = SoundManager.IsBGMOn;
			_game.Tap("menuOption");
			_game.Tap("_btnToggleSE");
			_game.Tap("_btnToggleBGM");
			Assert.Equal(!se, SoundManager.IsSoundOn);
			// BGM is read through its stored pref, where a missing key counts as 1, meaning on.
			Assert.Equal(!bgm, PlayerPrefs.GetInt("SoundManager.IsBGMOn", 1) == 1);
			Assert.Equal(bgm ? "ON" : "OFF", EngineFixture.Active<Text>("_txtButtonBGM").text);
			_game.Tap("_btnToggleSE");
			_game.Tap("_btnToggleBGM");
		}

		[Fact]
		public void ItemShopSellsForCredits_AShortBalanceBuysNothing()
		{
			// Starting from no Dia, buying the gacha ticket must leave 1 of these 3. The Credit
			// row must offer no purchase button.
			DataManager.SaveData.AddDia(3);
			_game.Tap("menuItem");
			_game.RunUntil(() => EngineFixture.InRow<Button>("_btnPurchase", "Gacha ticket") != null, 10f);
			Assert.Null(EngineFixture.InRow<Button>("_btnPurchase", "Credit"));
			Assert.True(EngineFixture.InRow<Button>("_btnPurchase", "Gacha ticket").Tap());
			_game.Run(1f);
			_game.Tap("_btnYes");
			Assert.Equal(1, Items.GetRow(ItemID.GachaTicket).Count());
			Assert.Equal(1, DataManager.SaveData.Dia);

			// The player's money is too short for Money Lv.1, so confirming must leave money and
			// MoneyLevel unchanged.
			int money = DataManager.SaveData.Money;
			Assert.True(EngineFixture.InRow<Button>("_btnPurchase", "Money Lv.1").Tap());
			_game.Run(1f);
			_game.Tap("_btnYes");
			Assert.Equal(money, DataManager.SaveData.Money);
			Assert.Equal(1, DataManager.SaveData.MoneyLevel);
		}

		[Fact]
		public void ItemShopMovieRewardGivesAnItemAfterTheAd_TheDaysLastLeavesItSoldOut()
		{
			var save = DataManager.SaveData;
			// Today's date and one below MovieRewardPerDay leave a single movie reward for the
			// day. With 3 per day, the count starts at 2 and this reward is the third.
			save.SpecialRewardDate = System.DateTime.Today.ToShortDateString();
			save.SpecialRewardCount = SaveData.MovieRewardPerDay - 1;
			var rewards = new[] { ItemID.TicketRecovery, ItemID.TimeSmooth, ItemID.SlotAutoPlay, ItemID.GachaTicket };
			// The reward can be any of four items or Dia, so all of them are summed to detect a
			// gain without knowing which one came.
			System.Func<int> held = () => rewards.Sum(id => Items.GetRow(id).Count()) + save.Dia;
			int before = held();
			_game.Tap("menuItem");
			_game.RunUntil(() => EngineFixture.InRow<Button>("_btnPurchase", "Movie reward") != null, 10f);
			Assert.True(EngineFixture.InRow<Button>("_btnPurchase", "Movie reward").Tap());
			_game.Run(1f);
			_game.Tap("_btnYes");
			Assert.True(held() > before);
			Assert.False(save.CanSpecialReward());
			// The sold-out frame is looked up among the children of the button's parent row.
			Assert.NotNull(EngineFixture.InRow<Button>("_btnPurchase", "Movie reward").transform.parent.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == "_frameSoldOut"));
		}

		[Fact]
		public void ShopSellsPresentsForMoneyAndAvatarsForTheCurrentCast()
		{
			// From 25000, Gift 1 must cost 1000 (24000 left). Avatar 1 under the _toggleBanners1
			// tab must then cost 20000 (4000 left).
			DataManager.SaveData.Money = 25000;
			_game.Tap("menuShop");
			_game.RunUntil(() => EngineFixture.InRow<Button>("_btnPurchaseMoney", "Gift 1") != null, 15f);
			Assert.True(EngineFixture.InRow<Button>("_btnPurchaseMoney", "Gift 1").Tap());
			_game.Run(1f);
			_game.Tap("_btnYes");
			Assert.Equal(1, Presents.Rows().Find(p => p.ID == "ID_1").HoldCount());
			Assert.Equal(24000, DataManager.SaveData.Money);

			Assert.True(EngineFixture.Active<Toggle>("_toggleBanners1").Tap());
			_game.Run(1f);
			Assert.True(EngineFixture.InRow<Button>("_btnPurchaseAvatar", "Avatar 1").Tap());
			_game.Run(1f);
			_game.Tap("_btnAvatarMoney");
			Assert.Equal(4000, DataManager.SaveData.Money);
			// The avatar purchase is stored on present ID_11 against cast ID_1.
			Assert.True(Presents.Rows().Find(p => p.ID == "ID_11").IsAvatarPurchared("ID_1"));

			// a panel filled more than once shows a present's description after an avatar, and buys once a tap
			DataManager.SaveData.Money = 50000;
			// One detail panel is filled three times: avatar ID_12, then gift ID_1, whose text
			// must show, then ID_12 again. A single tap must then take 20000 only once, from 50000
			// to 30000.
			var detail = ShopDetail.ShowContents();
			System.Action<string> fill = id => detail.ContentsUpdate(Presents.Rows().Find(p => p.ID == id), Casts.GetRow("ID_1"));
			fill("ID_12");
			fill("ID_1");
			Assert.Contains(detail.GetComponentsInChildren<Text>(), t => t.text == "A gift");
			fill("ID_12");
			_game.Tap("_btnAvatarMoney");
			Assert.Equal(30000, DataManager.SaveData.Money);
		}

		[Fact]
		public void GachaMovieOfferRunsTheAdHandshakeAndGivesFiveTickets()
		{
			// At scenario level 3, opening the gacha must bring up the movie ad offer, found by
			// its txtTitle. Accepting must give five tickets and leave no pending
			// ADFMovieCompletion.
			Casts.GetData("ID_1").ScenarioLevel = 3;
			_game.Tap("menuGacha");
			_game.RunUntil(() => Object.FindObjectsOfType<Text>().Any(t => t.name == "txtTitle" && t.text.Contains("動画広告")), 15f);
			_game.Tap("btnYes");
			_game.RunUntil(() => Items.GetRow(ItemID.GachaTicket).Count() == 5, 10f);
			Assert.Equal(5, Items.GetRow(ItemID.GachaTicket).Count());
			Assert.Null(SystemManager.ADFMovieCompletion);
		}

		[Fact]
		public void PastLevelTenWithTheReviewRewardedTheLineScreenShowsAnInterstitial()
		{
			Casts.GetData("ID_1").ScenarioLevel = 10;
			PlayerPrefs.SetInt("PrefKey.ReviewRewarded", 1);
			// The call log is cleared so that opening Line must record exactly one call, the
			// interstitial with argument 0.
			AdfurikunUtility.Calls.Clear();
			_game.Tap("menuLine");
			Assert.Equal(new[] { "showIntersAd 0" }, AdfurikunUtility.Calls);
		}

		[Fact]
		public void OptionChangesTheNameSharesAndOpensTheBannersPagesNoticeAndMail()
		{
			_game.Tap("menuOption");
			_game.RunUntil(() => EngineFixture.Active<Button>("_btnBanner") != null, 10f);
			// The version label must be the fixed prefix followed by BUNDLE_VERSION.
			Assert.Equal("バージョン " + JALRERA.Utility.AppData.BUNDLE_VERSION, EngineFixture.Active<Text>("_txtVersion").text);
			_game.Type("_inputNameValue", "Hanako");
			_game.Tap("_btnNameChange");
			Assert.Equal("Hanako", DataManager.SaveData.Name);
			// Dismisses the dialog that follows the name change.
			_game.Tap("btnYes");

			// The URL log is cleared so these taps fill it in order: banner, how-to-use and
			// Twitter first, then a support mail link with a subject, then the two thanks pages as
			// entries 4 and 5.
			Application.OpenedURLs.Clear();
			foreach (var button in new[] { "_btnBanner", "_btnHowToUse", "_btnTweet", "_btnContuctUs" }) _game.Tap(button);
			Assert.Equal(new[] { "http://localhost/", JALRERA.Utility.AppData.URL_APP_HOWTOUSE, JALRERA.Utility.AppData.URL_TWITTER }, Application.OpenedURLs.Take(3));
			Assert.StartsWith("mailto:" + JALRERA.Utility.AppData.MAIL_SUPPORT + "?subject=", Application.OpenedURLs[3]);
			// both thanks buttons open their pages
			foreach (var button in new[] { "_btnWebSQ", "_btnWebAzana" }) _game.Tap(button);
			Assert.Equal(new[] { JALRERA.Utility.AppData.URL_SQ_INC, JALRERA.Utility.AppData.URL_AZANA }, Application.OpenedURLs.Skip(4));

			_game.Tap("_btnLine");
			// Line sharing is checked through the last analytics event. The notice is checked
			// through the last page loaded into UniWebView, not the opened URL list.
			Assert.Equal("Share:Line", JALRERA.Utility.Analytics.Events.Last());
			_game.Tap("_btnNotice");
			Assert.Equal(JALRERA.Utility.AppData.URL_APP_INFO, UniWebView.LoadedUrls.Last());
		}
	}
}
