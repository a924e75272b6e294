/*
 * The master tables beside MasterData.cs, in the same shape: a JSON-built wrapper around a row
 * list with a static Rows() over DataManager.MasterData and the lookups the scripts use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using JALRERA.Manager;
using JALRERA.Utility;

namespace JALRERA.Hostesses
{
    /// <summary>
    /// The member picks which weight column of SlotRatesRow the lottery reads. SlotRatesRow.Weight
    /// switches on the member itself, not on its number.
    /// </summary>
    public enum SlotRate
    {
        Rate_100 = 100,
        Rate_1000 = 1000,
        Rate_10000 = 10000,
    }
    [Serializable]
    public class CastsRow
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public bool Enable { get; set; }
        public string ColorCode { get; set; }

        /// <summary>
        /// Reads the hex digits after any leading '#' as one integer and splits it into 8-bit
        /// channels. For example, "#FF8000" gives 0xFF8000, which becomes red 255/255 = 1, green
        /// 128/255 ≈ 0.50 and blue 0. Alpha comes out as 1 from Unity's three-argument Color. A
        /// null ColorCode throws at TrimStart, and non-hex text makes Convert.ToInt32 throw.
        /// </summary>
        public Color Color()
        {
            // ColorCode is "#RRGGBB".
            int rgb = Convert.ToInt32(ColorCode.TrimStart('#'), 16);
            // Shifting by 16 and 8 and masking with 255 keeps one byte per channel. Digits above
            // the six lowest hex places are dropped by the masks.
            return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
        }
        /// <summary>
        /// Both read and write the save's CurrentCastID, so Casts.CurrentRow and Casts.CurrentData
        /// follow whichever row was last selected.
        /// </summary>
        public bool IsSelected() { return DataManager.SaveData.CurrentCastID == ID; }
        public void Select() { DataManager.SaveData.CurrentCastID = ID; }
    }
    [Serializable]
    public class Casts
    {
        public Casts() { }
        /// <summary>
        /// Deserializes the whole table from json into a temporary object and keeps only its row
        /// list. The same pattern repeats for every table below.
        /// </summary>
        public Casts(string json)
        {
            Casts table = JsonMapper.ToObject<Casts>(json);
            this.CastsRow = table.CastsRow;
        }
        public List<CastsRow> CastsRow { get; set; }

        /// <summary>
        /// Reads the table loaded into DataManager.MasterData on every call and returns that
        /// table's own list, so changing the list changes the table.
        /// </summary>
        public static List<CastsRow> Rows()
        {
            return DataManager.MasterData.Casts.CastsRow;
        }
        /// <summary>
        /// List.Find returns the first row with the ID, or null when none has it. A caller that
        /// uses the result straight away throws on an unknown ID.
        /// </summary>
        public static CastsRow GetRow(string castID)
        {
            return Rows().Find(row => row.ID == castID);
        }
        public static CastsRow CurrentRow()
        {
            // Goes through GetRow, so it is null when CurrentCastID matches no master row.
            return GetRow(DataManager.SaveData.CurrentCastID);
        }
        public static CastData CurrentData()
        {
            // Goes through GetData, so asking for the current cast's record adds one to the save
            // if it has none.
            return GetData(DataManager.SaveData.CurrentCastID);
        }
        /// <summary>The cast's save record, made on first use.</summary>
        public static CastData GetData(string castID)
        {
            // The castID is not checked against the master rows, so any string gets a record.
            // Read-only callers such as IsReleased or IsPurchared also add records to
            // SaveData.CastsData. A new record starts at scenario level 1 with no point, love or
            // avatars.
            CastData data = DataManager.SaveData.CastsData.Find(row => row.CastID == castID);
            if (data == null)
            {
                data = new CastData(castID);
                DataManager.SaveData.CastsData.Add(data);
            }
            return data;
        }
    }
    [Serializable]
    public class CastStillsRow
    {
        public string ID { get; set; }
        public string CastID { get; set; }
        public int Chapter { get; set; }
        public string FileName { get; set; }
        public bool IsSpecial { get; set; }

        /// <summary>A chapter's still comes with the chapter's story, a special one with its premium story.</summary>
        public bool IsReleased()
        {
            // Special stills depend only on the premium chapters the cast has opened. The scenario
            // level plays no part for them.
            CastData data = Casts.GetData(CastID);
            if (IsSpecial) return data.IsPremiumReleased(Chapter);
            // A normal still opens once the cast's current level belongs to a later chapter. For
            // example, with the current level in chapter 3, the stills of chapters 1 and 2 are
            // open. A chapter-3 still opens only when IsLevelMax holds, that is, when the current
            // level is the last and its point and love are filled.
            return Chapter < data.ScenarioLevelsRow().Chapter || data.IsLevelMax();
        }
    }
    [Serializable]
    public class CastStills
    {
        public CastStills() { }
        public CastStills(string json)
        {
            CastStills table = JsonMapper.ToObject<CastStills>(json);
            this.CastStillsRow = table.CastStillsRow;
        }
        public List<CastStillsRow> CastStillsRow { get; set; }

        public static List<CastStillsRow> Rows()
        {
            return DataManager.MasterData.CastStills.CastStillsRow;
        }
        public static List<CastStillsRow> Rows(string castID)
        {
            // FindAll keeps the table's order and gives an empty list for a cast with no stills.
            return Rows().FindAll(row => row.CastID == castID);
        }
        public static List<CastStillsRow> ReleasedRows(string castID)
        {
            // Each row's IsReleased calls Casts.GetData, so this can add the cast's save record.
            return Rows(castID).FindAll(row => row.IsReleased());
        }
    }
    [Serializable]
    public class CastProfilesRow
    {
        public string ID { get; set; }
        public string CastID { get; set; }
        public string QuestionID { get; set; }
        public string Answer { get; set; }
    }
    [Serializable]
    public class CastProfiles
    {
        public CastProfiles() { }
        public CastProfiles(string json)
        {
            CastProfiles table = JsonMapper.ToObject<CastProfiles>(json);
            this.CastProfilesRow = table.CastProfilesRow;
        }
        public List<CastProfilesRow> CastProfilesRow { get; set; }

        public static List<CastProfilesRow> Rows()
        {
            return DataManager.MasterData.CastProfiles.CastProfilesRow;
        }
    }
    [Serializable]
    public class CastQuestionsRow
    {
        public string ID { get; set; }
        public string Value { get; set; }

        public string CastAnswer(CastData castData)
        {
            // A row must match both the cast and this question. A cast with no answer for it gets
            // null, not an empty string.
            CastProfilesRow row = CastProfiles.Rows().Find(a => a.CastID == castData.CastID && a.QuestionID == ID);
            return row == null ? null : row.Answer;
        }
    }
    [Serializable]
    public class CastQuestions
    {
        public CastQuestions() { }
        public CastQuestions(string json)
        {
            CastQuestions table = JsonMapper.ToObject<CastQuestions>(json);
            this.CastQuestionsRow = table.CastQuestionsRow;
        }
        public List<CastQuestionsRow> CastQuestionsRow { get; set; }

        public static List<CastQuestionsRow> Rows()
        {
            return DataManager.MasterData.CastQuestions.CastQuestionsRow;
        }
    }
    [Serializable]
    public class CastAvatarsRow
    {
        public string ID { get; set; }
        public string PresentID { get; set; }
        public string Type { get; set; }
        public bool Default { get; set; }

        public bool IsDefault() { return Default; }
        public string TypeToLower() { return Type.ToLower(); }
        /// <summary>
        /// The check is per cast: the same avatar ID bought for one cast doesn't count for another.
        /// </summary>
        public bool IsPurchared(string castID) { return Casts.GetData(castID).PurchasedAvatars.Contains(ID); }
        /// <summary>A default avatar is always worn-ready; others once presented to the cast.</summary>
        public bool IsReleased(string castID) { return Default || Casts.GetData(castID).ReleasedAvatars.Contains(ID); }

        /// <summary>False when the cast already has it.</summary>
        public bool Purcharse(string castID)
        {
            if (IsPurchared(castID)) return false;
            // Only the cast's purchased list changes here; no balance is taken in this method.
            Casts.GetData(castID).PurchasedAvatars.Add(ID);
            return true;
        }
        public void Release(string castID)
        {
            // The IsReleased guard keeps default avatars out of ReleasedAvatars and stops a
            // repeated release from adding the ID twice.
            if (!IsReleased(castID)) Casts.GetData(castID).ReleasedAvatars.Add(ID);
        }
        public bool IsSelectedAvatar(string castID)
        {
            string selected;
            // AvatarData maps an avatar type to the ID chosen for that type. When a choice exists,
            // only that ID is selected.
            if (Casts.GetData(castID).AvatarData.TryGetValue(Type, out selected)) return selected == ID;
            // With no choice saved for the type, a default row reads as selected, so a fresh cast
            // shows its default avatar of each type.
            return Default;
        }
    }
    [Serializable]
    public class CastAvatars
    {
        public CastAvatars() { }
        public CastAvatars(string json)
        {
            CastAvatars table = JsonMapper.ToObject<CastAvatars>(json);
            this.CastAvatarsRow = table.CastAvatarsRow;
        }
        public List<CastAvatarsRow> CastAvatarsRow { get; set; }

        public static List<CastAvatarsRow> Rows()
        {
            return DataManager.MasterData.CastAvatars.CastAvatarsRow;
        }
        public static CastAvatarsRow GetRowFromPresentID(string presentID)
        {
            // Links a present-shop row to its avatar. It returns null for a present that is not an
            // avatar, so callers must know the present is one.
            return Rows().Find(row => row.PresentID == presentID);
        }
        public static List<CastAvatarsRow> ReleasedRows(string castID, string type)
        {
            // Type is compared exactly, with case, and default avatars of the type are always
            // included.
            return Rows().FindAll(row => row.Type == type && row.IsReleased(castID));
        }
    }
    [Serializable]
    public class CharacterLevelsRow
    {
        public string ID { get; set; }
        public double Level_1 { get; set; }
        public double Level_2 { get; set; }
        public double Level_3 { get; set; }
        public double Level_4 { get; set; }
        public double Level_5 { get; set; }
        public double Level_6 { get; set; }
        public double Level_7 { get; set; }
        public double Level_8 { get; set; }
        public double Level_9 { get; set; }
        public double Level_10 { get; set; }
    }
    [Serializable]
    public class CharacterLevels
    {
        public CharacterLevels() { }
        public CharacterLevels(string json)
        {
            CharacterLevels table = JsonMapper.ToObject<CharacterLevels>(json);
            this.CharacterLevelsRow = table.CharacterLevelsRow;
        }
        public List<CharacterLevelsRow> CharacterLevelsRow { get; set; }

        public static List<CharacterLevelsRow> Rows()
        {
            return DataManager.MasterData.CharacterLevels.CharacterLevelsRow;
        }
        public static CharacterLevelsRow Get(string characterID)
        {
            // Null when the character has no level row.
            return Rows().Find(row => row.ID == characterID);
        }
    }
    [Serializable]
    public class CharacterMessageRow
    {
        public string ID { get; set; }
        public string Scene { get; set; }
        public string Key { get; set; }
        public string CharacterName { get; set; }
        public string CharacterPost { get; set; }
        public string Message { get; set; }
    }
    [Serializable]
    public class CharacterMessage
    {
        public CharacterMessage() { }
        public CharacterMessage(string json)
        {
            CharacterMessage table = JsonMapper.ToObject<CharacterMessage>(json);
            this.CharacterMessageRow = table.CharacterMessageRow;
        }
        public List<CharacterMessageRow> CharacterMessageRow { get; set; }

        public static List<CharacterMessageRow> Rows()
        {
            return DataManager.MasterData.CharacterMessage.CharacterMessageRow;
        }
        /// <summary>One of the scene's messages for the key, at random.</summary>
        public static CharacterMessageRow GetRow(string scene, string key)
        {
            // Both scene and key must match before RandomGet picks one of the matches.
            return Rows().FindAll(row => row.Scene == scene && row.Key == key).RandomGet();
        }
    }
    [Serializable]
    public class ScenarioLevelsRow
    {
        public int Level { get; set; }
        public int Chapter { get; set; }
        public int EP { get; set; }
        public int Point { get; set; }
        public int Love { get; set; }

        /// <summary>
        /// Neighbours are found by Level ± 1, so levels must run without gaps. A missing level
        /// makes the row before it read as the last one, and IsLevelMax and LevelUP stop there.
        /// Null here is what marks the first and last levels.
        /// </summary>
        public ScenarioLevelsRow PrevRow() { return ScenarioLevels.GetRow(Level - 1); }
        public ScenarioLevelsRow NextRow() { return ScenarioLevels.GetRow(Level + 1); }
    }
    [Serializable]
    public class ScenarioLevels
    {
        public ScenarioLevels() { }
        public ScenarioLevels(string json)
        {
            ScenarioLevels table = JsonMapper.ToObject<ScenarioLevels>(json);
            this.ScenarioLevelsRow = table.ScenarioLevelsRow;
        }
        public List<ScenarioLevelsRow> ScenarioLevelsRow { get; set; }

        public static List<ScenarioLevelsRow> Rows()
        {
            return DataManager.MasterData.ScenarioLevels.ScenarioLevelsRow;
        }
        public static ScenarioLevelsRow GetRow(int level)
        {
            // Null for a level with no row. CastData.ScenarioLevelsRow and its callers would then
            // throw on a saved level outside the table.
            return Rows().Find(row => row.Level == level);
        }
    }
    [Serializable]
    public class SlotPatternsRow
    {
        public string ID { get; set; }
        public string Type { get; set; }
        public int Payout { get; set; }
        public List<string> Stagings { get; set; }

        /// <summary>
        /// Enum.Parse needs Type to be an exact member name and throws ArgumentException otherwise.
        /// </summary>
        public Slot.SlotReelPatternType EnumType() { return (Slot.SlotReelPatternType)Enum.Parse(typeof(Slot.SlotReelPatternType), Type); }
        /// <summary>One of the pattern's stagings, at random.</summary>
        public SlotStagingsRow GetStagings() { return SlotStagings.GetRow(Stagings.RandomGet()); }
    }
    [Serializable]
    public class SlotPatterns
    {
        public SlotPatterns() { }
        public SlotPatterns(string json)
        {
            SlotPatterns table = JsonMapper.ToObject<SlotPatterns>(json);
            this.SlotPatternsRow = table.SlotPatternsRow;
        }
        public List<SlotPatternsRow> SlotPatternsRow { get; set; }

        public static List<SlotPatternsRow> Rows()
        {
            return DataManager.MasterData.SlotPatterns.SlotPatternsRow;
        }
        /// <summary>Draws a pattern by the weights SlotRates gives it at the rate.</summary>
        public static SlotPatternsRow LotteryGet(SlotRate rate)
        {
            List<SlotRatesRow> rates = SlotRates.Rows();
            // This is a roulette draw over the weights for the chosen stake. For example, with
            // weights 70, 20 and 10 the total is 100. A draw of 85 gives 85 − 70 = 15, which is
            // still not below zero, then 15 − 20 = −5, so the second rate row's type wins.
            float random = UnityEngine.Random.Range(0f, rates.Sum(row => row.Weight(rate)));
            foreach (SlotRatesRow row in rates)
            {
                random -= row.Weight(rate);
                // The winning rate row's Type picks the first pattern row of that type. It is null
                // if no pattern carries it.
                if (random < 0) return Rows().Find(a => a.Type == row.Type);
            }
            // Reached when the draw equals the total, which Unity's float Random.Range can return
            // since its maximum is inclusive, so the running value never goes below zero. The last
            // rate row then wins.
            return Rows().Find(a => a.Type == rates.Last().Type);
        }
    }
    [Serializable]
    public class SlotRatesRow
    {
        public string ID { get; set; }
        public string Type { get; set; }
        public float Rate_100 { get; set; }
        public float Rate_1000 { get; set; }
        public float Rate_10000 { get; set; }

        public float Weight(SlotRate rate)
        {
            // Rate_1000 and Rate_10000 have their own columns. Rate_100, or any other value cast
            // to SlotRate, falls through to Rate_100.
            switch (rate)
            {
                case SlotRate.Rate_1000: return Rate_1000;
                case SlotRate.Rate_10000: return Rate_10000;
            }
            return Rate_100;
        }
    }
    [Serializable]
    public class SlotRates
    {
        public SlotRates() { }
        public SlotRates(string json)
        {
            SlotRates table = JsonMapper.ToObject<SlotRates>(json);
            this.SlotRatesRow = table.SlotRatesRow;
        }
        public List<SlotRatesRow> SlotRatesRow { get; set; }

        public static List<SlotRatesRow> Rows()
        {
            return DataManager.MasterData.SlotRates.SlotRatesRow;
        }
    }
    [Serializable]
    public class SlotStagingsRow
    {
        public string ID { get; set; }
        public List<string> Start { get; set; }
        public List<string> Stop1 { get; set; }
        public List<string> Stop2 { get; set; }
        public List<string> Stop3 { get; set; }
        public List<string> AllStop { get; set; }
    }
    [Serializable]
    public class SlotStagings
    {
        public SlotStagings() { }
        public SlotStagings(string json)
        {
            SlotStagings table = JsonMapper.ToObject<SlotStagings>(json);
            this.SlotStagingsRow = table.SlotStagingsRow;
        }
        public List<SlotStagingsRow> SlotStagingsRow { get; set; }

        public static List<SlotStagingsRow> Rows()
        {
            return DataManager.MasterData.SlotStagings.SlotStagingsRow;
        }
        public static SlotStagingsRow GetRow(string id)
        {
            // Null for an unknown ID, which SlotPatternsRow.GetStagings passes on to its caller.
            return Rows().Find(row => row.ID == id);
        }
    }
    [Serializable]
    public class SlotEffectsRow
    {
        public string ID { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
    }
    [Serializable]
    public class SlotEffects
    {
        public SlotEffects() { }
        public SlotEffects(string json)
        {
            SlotEffects table = JsonMapper.ToObject<SlotEffects>(json);
            this.SlotEffectsRow = table.SlotEffectsRow;
        }
        public List<SlotEffectsRow> SlotEffectsRow { get; set; }

        public static List<SlotEffectsRow> Rows()
        {
            return DataManager.MasterData.SlotEffects.SlotEffectsRow;
        }
        public static SlotEffectsRow GetRow(string id)
        {
            // Null for an unknown ID; the first match is returned on duplicates.
            return Rows().Find(row => row.ID == id);
        }
    }
    [Serializable]
    public class TextADsRow
    {
        public string ID { get; set; }
        public string Message { get; set; }
        public string URL { get; set; }
    }
    [Serializable]
    public class TextADs
    {
        public TextADs() { }
        public TextADs(string json)
        {
            TextADs table = JsonMapper.ToObject<TextADs>(json);
            this.TextADsRow = table.TextADsRow;
        }
        public List<TextADsRow> TextADsRow { get; set; }

        public static List<TextADsRow> Rows()
        {
            return DataManager.MasterData.TextADs.TextADsRow;
        }
    }
    [Serializable]
    public class WorksRow
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int Money { get; set; }
        public int Minute { get; set; }
        /// <summary>The current cast's scenario chapter that opens this work.</summary>
        public int Chapter { get; set; }
        public int Level { get; set; }

        /// <summary>
        /// Compared with the current cast's chapter, so selecting another cast can open or hide
        /// works. For example, at a level in chapter 2, works of chapters 1 and 2 are released.
        /// Going through CurrentData can add the cast's save record.
        /// </summary>
        public bool IsReleased() { return Chapter <= Casts.CurrentData().ScenarioLevelsRow().Chapter; }

        /// <summary>A work takes one character at a time.</summary>
        public bool CanDispatchWorker()
        {
            // Scans every character's save record. The work can't be given out while any
            // character's current Workings names its ID, finished or not, until that record is
            // cleared.
            return !DataManager.SaveData.CharactersData.Exists(data => data.Workings() != null && data.Workings().WorkID == ID);
        }

        /// <summary>
        /// A throwaway CharactersRow carrying only this Type borrows the characters' type colours,
        /// so works and characters of one type share a colour.
        /// </summary>
        public Color TypeColor() { return new CharactersRow() { Type = Type }.TypeColor(); }

        /// <summary>Frame icon at a position: lit up to the work's Level.</summary>
        public string WorkIconName(int index, bool isEmpty)
        {
            // For example, with Level 3 the positions 0, 1 and 2 show the type icon and position 3
            // onward shows "Empty". isEmpty makes every position "Empty".
            return !isEmpty && index < Level ? Type : "Empty";
        }
    }
    [Serializable]
    public class Works
    {
        public Works() { }
        public Works(string json)
        {
            Works table = JsonMapper.ToObject<Works>(json);
            this.WorksRow = table.WorksRow;
        }
        public List<WorksRow> WorksRow { get; set; }

        public static List<WorksRow> Rows()
        {
            return DataManager.MasterData.Works.WorksRow;
        }
        public static WorksRow GetRow(string workID)
        {
            // Null for an unknown ID. Workings.Work and everything built on it, such as TimeLimit
            // and MoneyBonus, would then throw.
            return Rows().Find(row => row.ID == workID);
        }
    }
}
