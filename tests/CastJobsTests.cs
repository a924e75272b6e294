/*
 * Drives the cast menu on the shared engine, each test from a fresh player past the tutorials at
 * Home. One test opens a cast and changes its dress through the avatar list. The other reads the
 * cast's profile answers and spends the mediator item to switch the current cast.
 */
namespace JALRERA.Tests
{
	[Collection("engine")]
	public class CastJobsTests
	{
		readonly EngineFixture _game;

		public CastJobsTests(EngineFixture game)
		{
			_game = game;
			_game.CompletedPlayerAtHome();
		}

		void OpenCast(string name)
		{
			_game.Tap("menuCast");
			_game.RunUntil(() => EngineFixture.InRow<Button>("_btnContents", name) != null, 10f);
			Assert.True(EngineFixture.InRow<Button>("_btnContents", name).Tap());
			_game.Run(2f);
		}

		[Fact]
		public void AvatarChangeWearsTheTickedDressAndKeepsTheDefaultAccessory()
		{
			Casts.GetData("ID_1").ReleasedAvatars.Add("A1");
			OpenCast("Rui");
			_game.Tap("_btnAvater");
			var toggles = Object.FindObjectsOfType<CastAvatarRow>().Select(r => r.GetComponentInChildren<Toggle>()).ToList();
			var dress = toggles.Single(t => t.GetComponentInParent<CastAvatarRow>().CastAvatarsRow.ID == "A1");
			var defaultDress = toggles.Single(t => t.GetComponentInParent<CastAvatarRow>().CastAvatarsRow.ID == "Default_Dress");
			// Before the tap the default dress cannot be toggled, and after ticking A1 it can, so
			// the list follows the ticked dress.
			Assert.False(defaultDress.interactable);
			Assert.True(dress.Tap());
			_game.Run(0.5f);
			Assert.True(defaultDress.interactable);

			_game.Tap("_btnChange");
			Assert.Equal("A1", Casts.GetData("ID_1").AvatarData["Dress"]);
			Assert.Equal("Default_Accessory", Casts.GetData("ID_1").AvatarData["Accessory"]);
		}

		[Fact]
		public void CastDetailShowsTheCastsProfile_TheMediatorItemChangesTheSelectedCast()
		{
			Items.GetRow(ItemID.BoysMediator).Add(1);
			OpenCast("Suzuka");
			Assert.Equal(new[] { "Suzuka answer 1", "Suzuka answer 2", "Suzuka answer 3" },
				Object.FindObjectsOfType<CastProfileListRow>().Select(r => r.GetComponentsInChildren<Text>().Single(t => t.name == "_txtValue").text));
			_game.Tap("_btnChange");
			_game.Tap("_btnYes");
			// Each tap needs an active button of that name, else Tap fails its assertion, so both
			// later btnYes taps require a new confirmation to be showing.
			_game.Tap("btnYes");
			_game.Tap("btnYes");
			Assert.Equal("ID_2", DataManager.SaveData.CurrentCastID);
			Assert.Equal(0, Items.GetRow(ItemID.BoysMediator).Count());
			Assert.Null(EngineFixture.Active<Button>("_btnChange"));
		}
	}
}
