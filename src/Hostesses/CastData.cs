/*
 * CastData, the per-cast save record (scenario level, point and love, avatars), and Workings, the
 * per-character work record with its time rules.
 */
using System;
using System.Collections.Generic;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	[Serializable]
	public class CastData
	{
		public CastData() { }
		public CastData(string castID) { CastID = castID; }

		public string CastID { get; set; }
		public int ScenarioLevel { get; set; } = 1;
		public int Point { get; set; }
		public int Love { get; set; }
		public List<string> PurchasedAvatars { get; set; } = new List<string>();
		public List<string> ReleasedAvatars { get; set; } = new List<string>();
		public List<int> PremiumChapters { get; set; } = new List<int>();
		public Dictionary<string, string> AvatarData { get; set; } = new Dictionary<string, string>();

		public ScenarioLevelsRow ScenarioLevelsRow() { return ScenarioLevels.GetRow(ScenarioLevel); }

		public bool IsScenarioFirstChapter() { return ScenarioLevelsRow().PrevRow() == null; }

		/// <summary>The last scenario level has been reached and filled.</summary>
		public bool IsLevelMax() { return ScenarioLevelsRow().NextRow() == null && CanLevelUP(); }

		public bool CanLevelUP() { return Point >= ScenarioLevelsRow().Point && Love >= ScenarioLevelsRow().Love; }

		/// <summary>Moves to the next scenario level when the current one is filled.</summary>
		public bool LevelUP()
		{
			if (!CanLevelUP() || ScenarioLevelsRow().NextRow() == null) return false;
			ScenarioLevel++;
			return true;
		}

		public bool IsPremiumReleased(int chapter) { return PremiumChapters.Contains(chapter); }

		public string SceneNameCabaretClubTalk() { return "CabaretClubTalk_" + CastID; }
	}

	[Serializable]
	public class Workings
	{
		public string CharacterID { get; set; }
		public string WorkID { get; set; }
		public DateTime StartTime { get; set; }
		public bool IsForced { get; set; }

		public WorksRow Work() { return Works.GetRow(WorkID); }

		/// <summary>Whole minutes left, rounded up; 0 once finished.</summary>
		public int TimeLimit()
		{
			if (IsForced) return 0;
			double left = Work().Minute - (DateTime.Now - StartTime).TotalMinutes;
			return left > 0 ? (int)Math.Ceiling(left) : 0;
		}

		public bool IsFinished() { return TimeLimit() == 0; }
		public bool IsForceFinished() { return IsForced; }
		public void ForceFinish() { IsForced = true; }

		/// <summary>One time item for each started hour left.</summary>
		public int NeedItemCount() { return Math.Max(1, (TimeLimit() + 59) / 60); }

		/// <summary>The work's money, raised by the character's level bonus when the types match.</summary>
		public int MoneyBonus()
		{
			var character = Characters.GetRow(CharacterID);
			float bonus = character.Type == Work().Type || character.IsBalanceType() ? character.WorkingBonus() : 0f;
			return (int)(Work().Money * (1f + bonus));
		}

		/// <summary>Pays the money and leaves the character idle.</summary>
		public void Finished()
		{
			DataManager.SaveData.Money += MoneyBonus();
			Characters.GetData(CharacterID).FinishWork();
		}
	}
}
