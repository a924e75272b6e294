/*
 * The player's save record: balances, held items and presents, tutorial progress, the per-cast
 * and per-character records, and the once-a-day bonus and slot counters keyed by date.
 */
using System;
using System.Collections.Generic;
using JALRERA.Manager;
using JALRERA.Utility;

namespace JALRERA.Hostesses
{
	public enum ItemID
	{
		TicketRecovery = 1,
		TimeSmooth = 2,
		BoysMediator = 3,
		SlotAutoPlay = 4,
		GachaTicket = 5,
		Credit = 6,
		Money = 7,
		MovieReward = 8,
	}

	public enum ShopType
	{
		Present,
		Avatar,
	}

	[Serializable]
	public class SaveData : SaveDataBase
	{
		public static int MaxCabaretClubTicket { get { return 3; } }
		public static int GachaTicketCost { get { return 1; } }
		public static int GachaDiaCost { get { return 5; } }
		public static int SlotRotateLimit { get { return 100; } }
		public static int MovieRewardPerDay { get { return 3; } }

		public int Money { get; set; } = 1000;
		public int Dia { get; set; }
		public int MoneyLevel { get; set; } = 1;
		public string Name { get; set; } = string.Empty;
		public TutorialIndex TutorialIndex { get; set; }
		public TutorialSubIndex TutorialSubIndex { get; set; }
		public int CabaretClubTicket { get; set; } = MaxCabaretClubTicket;
		public string CurrentCastID { get; set; } = "ID_1";
		public Dictionary<string, int> HoldItems { get; set; } = new Dictionary<string, int>();
		public Dictionary<string, int> HoldPresents { get; set; } = new Dictionary<string, int>();
		public List<CharacterData> CharactersData { get; set; } = new List<CharacterData>();
		public List<CastData> CastsData { get; set; } = new List<CastData>();
		public int CurrentLoginDay { get; set; }
		public string LastLoginDate { get; set; } = string.Empty;
		public string LastDailyBonusDate { get; set; } = string.Empty;
		public string SpecialRewardDate { get; set; } = string.Empty;
		public int SpecialRewardCount { get; set; }
		public string MovieRewardDate { get; set; } = string.Empty;
		public int MovieRewardCount { get; set; }
		public DateTime LastMovieReward { get; set; } = DateTime.MinValue;
		public string SlotDate { get; set; } = string.Empty;
		public int SlotRotateCount { get; set; }
		public bool SlotLimitOver { get; set; }

		static string Today { get { return DateTime.Today.ToShortDateString(); } }

		public bool IsRegister() { return !string.IsNullOrEmpty(Name); }

		/// <summary>An empty name is refused and changes nothing.</summary>
		public bool ChangeName(string name)
		{
			if (string.IsNullOrEmpty(name)) return false;
			Name = name;
			return true;
		}

		public void AddDia(int count) { Dia += count; }

		/// <summary>A payment the balance can't cover fails and changes nothing.</summary>
		public bool UseDia(int count)
		{
			if (Dia < count) return false;
			Dia -= count;
			return true;
		}

		public bool MoneyPayment(int money)
		{
			if (Money < money) return false;
			Money -= money;
			return true;
		}

		public void MoneyLevelUp()
		{
			if (MoneyItems.GetRow(MoneyLevel + 1) != null) MoneyLevel++;
		}

		public void RecoveryTicket() { CabaretClubTicket = MaxCabaretClubTicket; }

		/// <summary>Pays a draw with gacha tickets, or with credits when isCredit is set.</summary>
		public bool PlayGacha(bool isCredit)
		{
			if (isCredit) return UseDia(GachaDiaCost);
			return Items.GetRow(ItemID.GachaTicket).Use(GachaTicketCost);
		}

		/// <summary>
		/// The first login of a day moves to the next login-bonus day (after the last one it starts
		/// again at 1) and reports it; later logins that day report 0.
		/// </summary>
		public void ProvideLoginBonus(Action<int> onComplete)
		{
			if (LastLoginDate == Today)
			{
				onComplete(0);
				return;
			}
			LastLoginDate = Today;
			CurrentLoginDay = LoginBonus.GetRow(CurrentLoginDay + 1) != null ? CurrentLoginDay + 1 : 1;
			onComplete(CurrentLoginDay);
		}

		/// <summary>The daily bonus is given once a day.</summary>
		public void ProvideDailyBonus(Action<bool> onComplete)
		{
			bool onReward = LastDailyBonusDate != Today;
			LastDailyBonusDate = Today;
			onComplete(onReward);
		}

		public bool CanSpecialReward() { return SpecialRewardDate != Today || SpecialRewardCount < MovieRewardPerDay; }

		public void ProvideSpecialReward(Action onReward)
		{
			if (!CanSpecialReward()) return;
			if (SpecialRewardDate != Today) SpecialRewardCount = 0;
			SpecialRewardDate = Today;
			SpecialRewardCount++;
			onReward();
		}

		public bool CanMovieReward() { return MovieRewardDate != Today || MovieRewardCount < MovieRewardPerDay; }

		public void ProvideMovieReward(Action onReward)
		{
			if (!CanMovieReward()) return;
			if (MovieRewardDate != Today) MovieRewardCount = 0;
			MovieRewardDate = Today;
			MovieRewardCount++;
			LastMovieReward = DateTime.Now;
			onReward();
		}

		/// <summary>A declined offer uses up today's offers.</summary>
		public void EscapeMovieReward()
		{
			MovieRewardDate = Today;
			MovieRewardCount = MovieRewardPerDay;
		}

		/// <summary>True when the scenario levels of all casts together reach level.</summary>
		public bool IsOverCastScenarioLevel(int level)
		{
			int sum = 0;
			CastsData.ForEach(data => sum += data.ScenarioLevel);
			return sum >= level;
		}

		void SlotDay(string dateTimeStamp)
		{
			if (SlotDate == dateTimeStamp) return;
			SlotDate = dateTimeStamp;
			SlotRotateCount = 0;
			SlotLimitOver = false;
		}

		public int SlotTodayRemainingRotateCount(string dateTimeStamp)
		{
			SlotDay(dateTimeStamp);
			return Math.Max(0, SlotRotateLimit * (SlotLimitOver ? 2 : 1) - SlotRotateCount);
		}

		public void SlotRotateCountUp(string dateTimeStamp)
		{
			SlotDay(dateTimeStamp);
			SlotRotateCount++;
		}

		public bool IsSlotTodayRotateLimitOver(string dateTimeStamp) { return SlotTodayRemainingRotateCount(dateTimeStamp) == 0; }

		/// <summary>Whether today's one extension of the rotate limit has been used.</summary>
		public bool IsSlotLimitOverToday(string dateTimeStamp)
		{
			SlotDay(dateTimeStamp);
			return SlotLimitOver;
		}

		public void SlotLimitOverToday(string dateTimeStamp)
		{
			SlotDay(dateTimeStamp);
			SlotLimitOver = true;
		}
	}
}
