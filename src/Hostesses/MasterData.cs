/*
 * Holds the game's master-data tables, each a JSON-deserialized wrapper around a list of row
 * objects, along with CharacterData, the per-character save record. MasterData fills every table
 * in one of two ways: Load reads a single cached JSON document, and DeploymentJsonData takes a
 * dictionary of per-table JSON strings and then saves. Each table's static Rows() helper reads
 * from the global DataManager.MasterData, so these helpers only work after one of those loads has
 * run. Row methods read and write DataManager.SaveData directly. That covers owned characters,
 * item and present counts, the diamond and money balances, and, through CastAvatars, avatar state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;

using JALRERA.Manager;
using JALRERA.Utility;

namespace JALRERA.Hostesses
{
    /// <summary>
    /// Row of the Characters table. Its methods join the static master row to the player's
    /// CharacterData in save data by ID, so every call looks the save record up again.
    /// </summary>
    [Serializable]
    public class CharactersRow
    {
        public string ID { get; set; }
        public int Rare { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string Skill { get; set; }

        /// <summary>
        /// Returns the player's save record for this character, or null while it has not been
        /// obtained. IsRelease and the level and work methods below rely on that null.
        /// </summary>
        public CharacterData Data()
        {
            return Characters.GetData(ID);
        }

        /// <summary>
        /// バランス型のみ
        /// </summary>
        /// <returns>バランスタイプの場合 true</returns>
        public bool IsBalanceType() { return Type == "バランス"; }

        /// <summary>
        /// 背景用の文字列取得
        /// </summary>
        /// <returns>未開放の場合は Empty</returns>
        public string BGType()
        {
            // An unobtained character and any Type other than the three known ones both fall
            // through to Empty.
            if (IsRelease())
            {
                switch (Type)
                {
                    case "バランス": return "Balance";
                    case "頭脳": return "Brain";
                    case "体力": return "Physical";
                }
            }
            return "Empty";
        }

        public Color TypeColor()
        {
            // The color depends only on the Type string, whether or not the character is obtained;
            // unknown types get white.
            switch (Type)
            {
                case "バランス":
                    return Color.green;
                case "頭脳":
                    return Color.cyan;
                case "体力":
                    return new Color(1f, 0.6f, 0f);
            }
            return Color.white;
        }

        public bool IsRelease() { return Data() != null; }

        public DateTime ReleaseDate()
        {
            // An unobtained character reports DateTime.MaxValue, which compares later than any
            // real release date.
            if (IsRelease())
            {
                return Characters.GetData(ID).ReleaseDate;
            }
            return DateTime.MaxValue;
        }

        public int CurrentLevel()
        {
            // Returns the saved level, which is 1 to 10 once obtained because CharacterData starts
            // at 1 and LevelUP stops at 10. Returns -1 when the character is not obtained.
            if (IsRelease())
            {
                return Characters.GetData(ID).Level;
            }
            return -1;
        }

        public bool IsLevelMax()
        {
            // 10 is the same cap that CharacterData.LevelUP enforces.
            return CurrentLevel() == 10;
        }

        public bool Get()
        {
            // An owned character gains a level, and this returns false if it is already at 10. An
            // unowned one gets a new level-1 CharacterData appended to save data, and this returns
            // true.
            if (IsRelease())
            {
                return Characters.GetData(ID).LevelUP();
            }
            else
            {
                CharacterData characterData = new CharacterData(ID);
                DataManager.SaveData.CharactersData.Add(characterData);
                return true;
            }
        }

        public void DispatchWork(string workID)
        {
            // Starts work on the saved record, replacing any work already in progress.
            Data().DispatchWork(workID);
        }

        public Workings Workings()
        {
            // Null both when the character is unowned and when its record has no valid work.
            if (Data() != null)
            {
                return Data().Workings();
            }
            return null;
        }

        public bool IsWorking()
        {
            return Workings() != null;
        }

        public float WorkingBonus()
        {
            // Reads the bonus for the current level from the CharacterLevels row by reflection.
            // Level 3 builds the property name Level_3, and its value is converted through double
            // to float, so the row must expose a Level_N property for each level that can be
            // reached.
            CharacterLevelsRow characterLevelsRow = CharacterLevels.Get(ID);

            string propertyName = string.Format("Level_{0}", CurrentLevel());

            object levelBonus = characterLevelsRow.GetType().GetProperty(propertyName).GetValue(characterLevelsRow, null);
            return (float)Convert.ToDouble(levelBonus);
        }

        public string GachaRareAnime()
        {
            // Maps rarity to a gacha animation name: 3 gives rare2, 4 gives rare3, and 1, 2 or any
            // other value gives rare1.
            switch (Rare)
            {
                case 3:
                    return "rare2";
                case 4:
                    return "rare3";
            }
            return "rare1";
        }
    }
    [Serializable]
    public class Characters
    {
        public Characters() { }
        /// <summary>
        /// Deserializes a whole table object from JSON and keeps only its row list; every table
        /// wrapper below repeats this shape.
        /// </summary>
        public Characters(string json)
        {
            Characters characters = JsonMapper.ToObject<Characters>(json);
            this.CharactersRow = characters.CharactersRow;
        }
        public List<CharactersRow> CharactersRow { get; set; }

        public static List<CharactersRow> Rows()
        {
            // Reads the globally loaded master data, so DataManager.MasterData and its Characters
            // table must already be set.
            return DataManager.MasterData.Characters.CharactersRow;
        }
        public static List<CharactersRow> WorkingFinishersRows()
        {
            // Keeps owned characters whose current work exists and reports IsFinished; unowned and
            // idle characters are skipped.
            return Rows().FindAll(row =>
            {
                if (row.IsRelease())
                {
                    if (row.Data().Workings() != null)
                    {
                        return row.Data().Workings().IsFinished();
                    }
                }
                return false;
            });
        }

        public static CharactersRow GetRow(string characterID)
        {
            return Rows().Find(row => row.ID == characterID);
        }

        public static CharacterData GetData(string characterID)
        {
            // Looks up save data, not master data, and returns null when the player has no record
            // with that ID.
            return DataManager.SaveData.CharactersData.Find(row => row.CharacterID == characterID);
        }

        public static CharactersRow GetKajita()
        {
            return GetRow("ID_28");
        }

        public static List<CharactersRow> LotteryRows()
        {
            // Keeps rows that can still gain a level. Unowned characters report -1 and owned ones
            // below 10 also qualify, so only characters at level 10 are excluded.
            return Rows().FindAll(row =>
            {
                if (row.CurrentLevel() < 10)
                {
                    return true;
                }
                return false;
            });
        }

        public static CharactersRow LotteryGet()
        {
            // Weighted draw over the candidates. Each row adds its rarity's weight to a total (1:
            // 0.5, 2: 0.35, 3: 0.1, 4: 0.05), so a rarity's chance grows with how many candidates
            // it has. Rows with any other Rare value add nothing and are never hit. Returns null
            // when no candidate remains.
            List<CharactersRow> charactersRows = LotteryRows();
            if (charactersRows.Count > 0)
            {
                float totalWeight = 0;

                foreach (CharactersRow charactersRow in charactersRows)
                {
                    if (charactersRow.Rare == 1)
                    {
                        totalWeight += 0.5f;
                    }
                    else if (charactersRow.Rare == 2)
                    {
                        totalWeight += 0.35f;
                    }
                    else if (charactersRow.Rare == 3)
                    {
                        totalWeight += 0.1f;
                    }
                    else if (charactersRow.Rare == 4)
                    {
                        totalWeight += 0.05f;
                    }
                }

                // The walk below subtracts the same weights in the same order, and the row whose
                // weight pushes the value below zero decides the rarity. Example: two rarity-1
                // rows then one rarity-4 row give a total of 1.05; a roll of 0.9 becomes 0.4, then
                // -0.1, so rarity 1 is chosen.
                float random = UnityEngine.Random.Range(0f, totalWeight);
                foreach (CharactersRow charactersRow in charactersRows)
                {
                    if (charactersRow.Rare == 1)
                    {
                        random -= 0.5f;
                    }
                    else if (charactersRow.Rare == 2)
                    {
                        random -= 0.35f;
                    }
                    else if (charactersRow.Rare == 3)
                    {
                        random -= 0.1f;
                    }
                    else if (charactersRow.Rare == 4)
                    {
                        random -= 0.05f;
                    }

                    if (random < 0)
                    {
                        // Only the rarity is taken from the crossing row; the character itself
                        // comes from RandomGet over all candidates that share that rarity.
                        return charactersRows.FindAll(a => a.Rare == charactersRow.Rare).RandomGet();
                    }
                }
            }
            return null;
        }
    }
    [Serializable]
    public class DiasRow
    {
        public string ID { get; set; }
        public int Count { get; set; }
        public int FreeCount { get; set; }
        public int Price { get; set; }
        public string Identifier { get; set; }
        public bool Special { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Credits only Count to the diamond balance.
        /// </summary>
        public void Add()
        {
            DataManager.SaveData.AddDia(Count);
        }
    }
    [Serializable]
    public class Dias
    {
        public Dias() { }
        public Dias(string json)
        {
            Dias dias = JsonMapper.ToObject<Dias>(json);
            this.DiasRow = dias.DiasRow;
        }
        public List<DiasRow> DiasRow { get; set; }

        public static List<DiasRow> Rows()
        {
            return DataManager.MasterData.Dias.DiasRow;
        }
    }
    [Serializable]
    public class ItemsRow
    {
        /// <summary>
        /// Owned quantities of this item live in SaveData.HoldItems, keyed by ID.
        /// </summary>
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string UseDescription { get; set; }
        public int Value { get; set; }
        public int Dia { get; set; }
        public bool ShopEnable { get; set; }
        public int Limit { get; set; }
        private bool Contains()
        {
            return DataManager.SaveData.HoldItems.ContainsKey(ID);
        }

        public int Count()
        {
            // Returns zero when the item has never been added, since no entry exists yet.
            if (Contains())
            {
                return DataManager.SaveData.HoldItems[ID];
            }
            else
            {
                return 0;
            }
        }

        public bool Use(int value = 1)
        {
            // Deducts value from the held count only when enough are held; otherwise returns false
            // and changes nothing.
            if (value <= Count())
            {
                DataManager.SaveData.HoldItems[ID] -= value;
                return true;
            }
            return false;
        }

        public void Add(int value = 0)
        {
            // Passing 0, the default, adds the master-data Value; the first add creates the
            // HoldItems entry.
            if (value == 0)
            {
                value = Value;
            }
            if (Contains())
            {
                DataManager.SaveData.HoldItems[ID] += value;
            }
            else
            {
                DataManager.SaveData.HoldItems[ID] = value;
            }
        }
        public bool Purchase()
        {
            // Compares the diamond balance with the Dia price, then grants the default Value
            // quantity before charging.
            if (DataManager.SaveData.Dia < Dia)
            {
                return false;
            }
            Add();
            DataManager.SaveData.UseDia(Dia);
            return true;
        }

        public ItemID GetItemID()
        {
            // ID_1 to ID_8 map to named ItemID members. Any other ID has its ID_ prefix stripped
            // and the number cast, so ID_12 becomes (ItemID)12. A non-numeric remainder makes
            // int.Parse throw FormatException.
            switch (ID)
            {
                case "ID_1": return ItemID.TicketRecovery;
                case "ID_2": return ItemID.TimeSmooth;
                case "ID_3": return ItemID.BoysMediator;
                case "ID_4": return ItemID.SlotAutoPlay;
                case "ID_5": return ItemID.GachaTicket;
                case "ID_6": return ItemID.Credit;
                case "ID_7": return ItemID.Money;
                case "ID_8": return ItemID.MovieReward;
            }
            return (ItemID)int.Parse(ID.Replace("ID_", string.Empty));
        }
    }
    [Serializable]
    public class Items
    {
        public Items() { }
        public Items(string json)
        {
            Items items = JsonMapper.ToObject<Items>(json);
            this.ItemsRow = items.ItemsRow;
        }
        public List<ItemsRow> ItemsRow { get; set; }

        public static List<ItemsRow> Rows()
        {
            return DataManager.MasterData.Items.ItemsRow;
        }
        public static List<ItemsRow> ShopRows()
        {
            // Keeps the items flagged for sale in the shop.
            return Rows().FindAll(row =>
            {
                return row.ShopEnable;
            });
        }

        public static ItemsRow GetRow(string itemID)
        {
            return Rows().Find(row => row.ID == itemID);
        }
        public static ItemsRow GetRow(ItemID itemID)
        {
            // Builds the lookup key from the enum's numeric value, so a value of 5 searches for
            // ID_5.
            return Rows().Find(row => row.ID == string.Format("ID_{0}", (int)itemID));
        }
    }
    [Serializable]
    public class LoginBonusRow
    {
        public string ID { get; set; }
        public int Days { get; set; }
        public string ItemID { get; set; }
        public int Value { get; set; }
        public ItemID GetItemID()
        {
            // Only ID_1 to ID_6 are recognized; any other ItemID string falls back to TimeSmooth.
            switch (ItemID)
            {
                case "ID_1": return Hostesses.ItemID.TicketRecovery;
                case "ID_2": return Hostesses.ItemID.TimeSmooth;
                case "ID_3": return Hostesses.ItemID.BoysMediator;
                case "ID_4": return Hostesses.ItemID.SlotAutoPlay;
                case "ID_5": return Hostesses.ItemID.GachaTicket;
                case "ID_6": return Hostesses.ItemID.Credit;
            }
            return Hostesses.ItemID.TimeSmooth;
        }
    }
    [Serializable]
    public class LoginBonus
    {
        public LoginBonus() { }
        public LoginBonus(string json)
        {
            LoginBonus loginBonus = JsonMapper.ToObject<LoginBonus>(json);
            this.LoginBonusRow = loginBonus.LoginBonusRow;
        }
        public List<LoginBonusRow> LoginBonusRow { get; set; }

        public static List<LoginBonusRow> Rows()
        {
            return DataManager.MasterData.LoginBonus.LoginBonusRow;
        }
        public static LoginBonusRow GetRow(int days)
        {
            // Returns the first row whose Days equals the given day count, or null when none is
            // defined for it.
            return Rows().Find(row => row.Days == days);
        }
    }
    [Serializable]
    public class MasterData : JALRERA.Utility.MasterDataBase
    {
        /// <summary>
        /// Each public table field's name is also the dictionary key DeploymentJsonData reads for
        /// that table.
        /// </summary>
        public CastStills CastStills;
        public CastProfiles CastProfiles;
        public CastQuestions CastQuestions;
        public CastAvatars CastAvatars;

        public Casts Casts;
        public Characters Characters;
        public Items Items;
        public LoginBonus LoginBonus;
        public Orders Orders;
        public Works Works;

        public Dias Dias;
        public MoneyItems MoneyItems;
        public Presents Presents;

        public CharacterLevels CharacterLevels;

        public CharacterMessage CharacterMessage;

        public Notifications Notifications;

        public ScenarioLevels ScenarioLevels;

        public SlotPatterns SlotPatterns;
        public SlotRates SlotRates;
        public SlotStagings SlotStagings;
        public SlotEffects SlotEffects;

        public TextADs TextADs;

        public MasterData() { }

        public override void Load()
        {
            // Reads the cached JSON through the base class's Loading. On null or empty text every
            // table keeps its current value.
            string json = Loading();
            if (!string.IsNullOrEmpty(json))
            {
                // Deserializes into a temporary instance and copies each table across, so this
                // existing instance is updated in place rather than replaced.
                MasterData masterData = JsonMapper.ToObject<MasterData>(json);
                this.Version = masterData.Version;

                this.CastAvatars = masterData.CastAvatars;
                this.Casts = masterData.Casts;
                this.CastStills = masterData.CastStills;
                this.CastProfiles = masterData.CastProfiles;
                this.CastQuestions = masterData.CastQuestions;
                this.CharacterLevels = masterData.CharacterLevels;
                this.CharacterMessage = masterData.CharacterMessage;
                this.Characters = masterData.Characters;
                this.Dias = masterData.Dias;
                this.Items = masterData.Items;
                this.LoginBonus = masterData.LoginBonus;
                this.MoneyItems = masterData.MoneyItems;
                this.Notifications = masterData.Notifications;
                this.Orders = masterData.Orders;
                this.Presents = masterData.Presents;
                this.ScenarioLevels = masterData.ScenarioLevels;
                this.SlotEffects = masterData.SlotEffects;
                this.SlotPatterns = masterData.SlotPatterns;
                this.SlotRates = masterData.SlotRates;
                this.SlotStagings = masterData.SlotStagings;
                this.TextADs = masterData.TextADs;
                this.Works = masterData.Works;
            }
        }

        public void DeploymentJsonData(string version, Dictionary<string, string> jsonData)
        {
            // Builds every table from its own JSON string, looked up by the table's field name. A
            // missing key makes the dictionary indexer throw KeyNotFoundException. In that case
            // the tables already assigned stay changed in memory, but Save is not reached.
            this.Version = version;

            this.Casts = new Casts(jsonData["Casts"]);
            this.CastStills = new CastStills(jsonData["CastStills"]);
            this.CastAvatars = new CastAvatars(jsonData["CastAvatars"]);
            this.CastProfiles = new CastProfiles(jsonData["CastProfiles"]);
            this.CastQuestions = new CastQuestions(jsonData["CastQuestions"]);
            this.Characters = new Characters(jsonData["Characters"]);
            this.CharacterLevels = new CharacterLevels(jsonData["CharacterLevels"]);
            this.CharacterMessage = new CharacterMessage(jsonData["CharacterMessage"]);
            this.Dias = new Dias(jsonData["Dias"]);
            this.Items = new Items(jsonData["Items"]);
            this.LoginBonus = new LoginBonus(jsonData["LoginBonus"]);
            this.MoneyItems = new MoneyItems(jsonData["MoneyItems"]);
            this.Notifications = new Notifications(jsonData["Notifications"]);
            this.Orders = new Orders(jsonData["Orders"]);
            this.Presents = new Presents(jsonData["Presents"]);
            this.ScenarioLevels = new ScenarioLevels(jsonData["ScenarioLevels"]);
            this.SlotEffects = new SlotEffects(jsonData["SlotEffects"]);
            this.SlotPatterns = new SlotPatterns(jsonData["SlotPatterns"]);
            this.SlotRates = new SlotRates(jsonData["SlotRates"]);
            this.SlotStagings = new SlotStagings(jsonData["SlotStagings"]);
            this.TextADs = new TextADs(jsonData["TextADs"]);
            this.Works = new Works(jsonData["Works"]);

            // Persists the freshly built tables through the base class.
            Save();
        }

        public static List<string> DeployMembers()
        {
            // Lists, by reflection, every public instance field except one named Version. These
            // include the 22 table fields declared here, whose names match the keys
            // DeploymentJsonData reads.
            Type type = typeof(JALRERA.Hostesses.MasterData);
            FieldInfo[] fieldInfos = type.GetFields(BindingFlags.Instance | BindingFlags.Public);

            List<string> members = new List<string>();

            fieldInfos.ToList().ForEach(fi =>
            {
                if (fi.Name != "Version")
                {
                    members.Add(fi.Name);
                }
            });

            return members;
        }
    }
    [Serializable]
    public class MoneyItemsRow
    {
        /// <summary>
        /// A money pack bought with diamonds; rows are keyed by a purchase level.
        /// </summary>
        public string ID { get; set; }
        public int Level { get; set; }
        public int Value { get; set; }
        public int Money { get; set; }
        public int Rate { get; set; }

        public void Add()
        {
            DataManager.SaveData.Money += Money;
        }

        public bool Purchase()
        {
            // Value is the diamond price and Money is the amount credited. After paying,
            // MoneyLevelUp is called, and GetCurrentRow picks its row by SaveData.MoneyLevel.
            if (DataManager.SaveData.Dia < Value)
            {
                return false;
            }
            Add();
            DataManager.SaveData.UseDia(Value);

            DataManager.SaveData.MoneyLevelUp();

            return true;
        }
    }
    [Serializable]
    public class MoneyItems
    {
        public MoneyItems() { }
        public MoneyItems(string json)
        {
            MoneyItems moneyItems = JsonMapper.ToObject<MoneyItems>(json);
            this.MoneyItemsRow = moneyItems.MoneyItemsRow;
        }
        public List<MoneyItemsRow> MoneyItemsRow { get; set; }

        public static List<MoneyItemsRow> Rows()
        {
            return DataManager.MasterData.MoneyItems.MoneyItemsRow;
        }

        public static MoneyItemsRow GetCurrentRow()
        {
            // Null when no row exists for the saved level.
            return GetRow(DataManager.SaveData.MoneyLevel);
        }
        public static MoneyItemsRow GetRow(int level)
        {
            return Rows().Find(row => row.Level == level);
        }
    }
    [Serializable]
    public class NotificationsRow
    {
        /// <summary>
        /// A local notification message for a cast, to be sent Days after scheduling.
        /// </summary>
        public string ID { get; set; }
        public string CastID { get; set; }
        public int Days { get; set; }
        public string Message { get; set; }
    }
    [Serializable]
    public class Notifications
    {
        public Notifications() { }
        public Notifications(string json)
        {
            Notifications notifications = JsonMapper.ToObject<Notifications>(json);
            this.NotificationsRow = notifications.NotificationsRow;
        }
        public List<NotificationsRow> NotificationsRow { get; set; }

        public static List<NotificationsRow> Rows()
        {
            return DataManager.MasterData.Notifications.NotificationsRow;
        }
        public static List<NotificationsRow> CurrentCastRows()
        {
            // Keeps rows for the cast that Casts.CurrentRow returns; that row is fetched again for
            // each row tested.
            return Rows().FindAll(row => row.CastID == Casts.CurrentRow().ID);
        }

        public static void Scheduling()
        {
            // Rebuilds the current cast's local notifications, but only once the Notifications
            // table has been loaded.
            if (DataManager.MasterData != null && DataManager.MasterData.Notifications != null && null != DataManager.MasterData.Notifications.NotificationsRow)
            {
                // Runs before any AddLocalNotification call below, so the reset cannot remove the
                // entries added here.
                SystemManager.AllResetLocalNotification();

                // Collects the distinct Days values in first-seen order. Several rows may share a
                // day, but only one of them is sent.
                List<int> days = new List<int>();
                CurrentCastRows().ForEach(row =>
                {
                    if (!days.Contains(row.Days))
                    {
                        days.Add(row.Days);
                    }
                });

                days.ForEach(day =>
                {
                    // Sends one message per day, chosen by RandomGet among that day's rows. The
                    // delay is Days times 86400 seconds, or times 3600 in debug builds, so a day
                    // shrinks to an hour. For example, Days 3 gives 259200 seconds, or 10800 in a
                    // debug build.
                    NotificationsRow notificationsRow = CurrentCastRows().FindAll(r => r.Days == day).RandomGet();
                    SystemManager.AddLocalNotification(Casts.CurrentRow().Name, notificationsRow.Message, notificationsRow.Days * (Debug.isDebugBuild ? 3600 : 86400));
                });
            }
        }
    }
    [Serializable]
    public class OrdersRow
    {
        /// <summary>
        /// A drink or food order paid with in-game money.
        /// </summary>
        public string ID { get; set; }
        public string Type { get; set; }
        public int Point { get; set; }
        public string Name { get; set; }
        public int Money { get; set; }
        public List<bool> Releases { get; set; }

        public bool IsDrink() { return Type == "ドリンク"; }

        public bool Purchase()
        {
            // Charges Money through MoneyPayment only when the balance covers it; otherwise
            // returns false without charging.
            if (DataManager.SaveData.Money < Money)
            {
                return false;
            }
            DataManager.SaveData.MoneyPayment(Money);
            return true;
        }
    }
    [Serializable]
    public class Orders
    {
        public Orders() {}
        public Orders(string json)
        {
            Orders orders = JsonMapper.ToObject<Orders>(json);
            this.OrdersRow = orders.OrdersRow;
        }
        public List<OrdersRow> OrdersRow { get; set; }

        public static List<OrdersRow> Rows()
        {
            return DataManager.MasterData.Orders.OrdersRow;
        }

        public static List<OrdersRow> CurrentCastRows()
        {
            // Keeps orders unlocked at the current cast's scenario chapter. Releases holds one
            // flag per chapter, counting chapters from 1, so chapter 2 reads Releases[1]. Every
            // row's Releases list must therefore reach the current chapter.
            return Rows().FindAll(row => {
                return row.Releases[Casts.CurrentData().ScenarioLevelsRow().Chapter-1];
            });
        }
    }
    [Serializable]
    public class PresentsRow
    {
        /// <summary>
        /// Gift quantities live in SaveData.HoldPresents. Avatar ownership is kept per cast by the
        /// CastAvatars row linked through this present's ID.
        /// </summary>
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Dia { get; set; }
        public int Money { get; set; }
        public int Count { get; set; }
        public bool IsAvatar { get; set; }

        public bool IsMoney()
        {
            if (Money > 0)
            {
                return true;
            }
            return false;
        }

        public bool IsAvatarPurchared(string castID)
        {
            // A non-avatar present reports false here; an avatar defers to its linked CastAvatars
            // row for the given cast.
            if (IsAvatar)
            {
                return CastAvatars.GetRowFromPresentID(ID).IsPurchared(castID);
            }
            return false;
        }

        public bool IsAvatarReleased(string castID)
        {
            if (IsAvatar)
            {
                return CastAvatars.GetRowFromPresentID(ID).IsReleased(castID);
            }
            return false;
        }

        public int HoldCount()
        {
            // Returns zero when the present has never been added.
            if (DataManager.SaveData.HoldPresents.ContainsKey(ID))
            {
                return DataManager.SaveData.HoldPresents[ID];
            }
            return 0;
        }

        public void Add()
        {
            // Adds Count units, the quantity granted per purchase, creating the entry on the first
            // add.
            if (DataManager.SaveData.HoldPresents.ContainsKey(ID))
            {
                DataManager.SaveData.HoldPresents[ID] += Count;
            }
            else
            {
                DataManager.SaveData.HoldPresents[ID] = Count;
            }
        }

        public bool Use()
        {
            // Consumes exactly one held unit; returns false when none are held.
            if (HoldCount() > 0)
            {
                DataManager.SaveData.HoldPresents[ID]--;
                return true;
            }
            return false;
        }

        public bool Purchase(CastsRow castRow = null, bool isCredit = true)
        {
            // An avatar is charged diamonds when isCredit is true and money otherwise, then
            // registered for castRow's cast through CastAvatars, so castRow must be given for
            // avatars. Other presents cost diamonds when Dia is above zero and money otherwise,
            // and they add Count units before charging.
            if (IsAvatar)
            {
                if (isCredit)
                {
                    if (DataManager.SaveData.Dia < Dia)
                    {
                        return false;
                    }
                    DataManager.SaveData.UseDia(Dia);
                }
                else
                {
                    if (DataManager.SaveData.Money < Money)
                    {
                        return false;
                    }
                    DataManager.SaveData.MoneyPayment(Money);
                }

                if (!CastAvatars.GetRowFromPresentID(ID).Purcharse(castRow.ID))
                {
                    return false;
                }
            }
            else
            {
                if (Dia > 0)
                {
                    if (DataManager.SaveData.Dia < Dia)
                    {
                        return false;
                    }
                    Add();
                    DataManager.SaveData.UseDia(Dia);
                }
                else
                {
                    if (DataManager.SaveData.Money < Money)
                    {
                        return false;
                    }
                    Add();
                    DataManager.SaveData.MoneyPayment(Money);
                }
            }
            return true;
        }
    }
    [Serializable]
    public class Presents
    {
        public Presents() {}
        public Presents(string json)
        {
            Presents presents = JsonMapper.ToObject<Presents>(json);
            this.PresentsRow = presents.PresentsRow;
        }
        public List<PresentsRow> PresentsRow { get; set; }

        public static List<PresentsRow> Rows()
        {
            return DataManager.MasterData.Presents.PresentsRow;
        }
        public static List<PresentsRow> HoldRows()
        {
            return Rows().FindAll(row => row.HoldCount() > 0);
        }

        /// <summary>
        /// 全キャラ分のアバター(三角のやつ)リストを取得
        /// </summary>
        /// <param name="castID">CastsRowのID</param>
        /// <returns>キャラ分のアバター(三角のやつ)リスト</returns>
        public static List<PresentsRow> AvatarRows(string castID, bool onSort = false)
        {
            // Without onSort the avatars keep their table order.
            List<PresentsRow> avatarRows = Rows().FindAll(row => row.IsAvatar);
            if (onSort)
            {
                // Places avatars already purchased for the cast after those not yet purchased.
                // Within each group the order is by ID as strings, so ID_10 comes before ID_2.
                avatarRows.Sort((x, y) =>
                {
                    if (x.IsAvatarPurchared(castID) && y.IsAvatarPurchared(castID))
                    {
                        return x.ID.CompareTo(y.ID);
                    }
                    else if (x.IsAvatarPurchared(castID))
                    {
                        return 1;
                    }
                    else if (y.IsAvatarPurchared(castID))
                    {
                        return -1;
                    }
                    else
                    {
                        return x.ID.CompareTo(y.ID);
                    }
                });
            }
            return avatarRows;
        }
        /// <summary>
        /// 指定キャラの開放済みアバター(三角のやつ)リストを取得
        /// </summary>
        /// <param name="castID">CastsRowのID</param>
        /// <returns>指定キャラの開放済みアバター(三角のやつ)かPresentsRow</returns>
        public static List<PresentsRow> PurcharedAvatarRows(string castID)
        {
            // Non-avatar rows drop out because IsAvatarPurchared returns false for them.
            return Rows().FindAll(row => row.IsAvatarPurchared(castID));
        }
        /// <summary>
        /// 指定キャラの購入済みのうち未開放のアバターリストを取得
        /// </summary>
        /// <param name="castID">CastsRowのID</param>
        public static List<PresentsRow> PurcharedNonReleasedAvatarRows(string castID)
        {
            // Narrows the purchased list to avatars that the linked CastAvatars row does not
            // report as released for the cast.
            return PurcharedAvatarRows(castID).FindAll(row => !row.IsAvatarReleased(castID));
        }
        /// <summary>
        /// アバター(三角)以外の贈り物(丸)リスト
        /// </summary>
        public static List<PresentsRow> PresentRows()
        {
            return Rows().FindAll(row => !row.IsAvatar);
        }
        public static List<PresentsRow> HoldPresentRows()
        {
            // Returns held gifts only: rows with a positive HoldCount that are not avatars.
            return HoldRows().FindAll(row => !row.IsAvatar);
        }
    }
    [Serializable]
    public class CharacterData
    {
        /// <summary>
        /// A parameterless constructor for JSON deserializers that create the object before filling
        /// it. Its defaults match the ID constructor apart from the empty ID.
        /// </summary>
        public CharacterData()
        {
            CharacterID = string.Empty;
            Level = 1;
            ReleaseDate = DateTime.Now;

            CurrentWork = null;
        }

        public CharacterData(string characterID)
        {
            // A record starts at level 1, stamped with the current local time as its obtain date
            // and with no work.
            CharacterID = characterID;
            Level = 1;
            ReleaseDate = DateTime.Now;

            CurrentWork = null;
        }

        public string CharacterID { get; set; }
        public int Level { get; set; }
        public DateTime ReleaseDate { get; set; }

        public Workings CurrentWork { get; set; }

        public bool LevelUP()
        {
            // Levels run from 1 to 10. At 10 nothing changes and false is returned, which
            // CharactersRow.Get passes on.
            if (Level < 10)
            {
                Level++;
                return true;
            }
            return false;
        }

        public Workings Workings()
        {
            // A stored work with an empty WorkID or CharacterID is treated the same as no work, so
            // an empty work object reads as idle.
            if (CurrentWork != null)
            {
                if (string.IsNullOrEmpty(CurrentWork.WorkID)
                    || string.IsNullOrEmpty(CurrentWork.CharacterID))
                {
                    return null;
                }
                else
                {
                    return CurrentWork;
                }
            }
            return null;
        }

        public void DispatchWork(string workID)
        {
            // Overwrites any current work with a new one timed from now; the work ID is not
            // checked against the Works table here.
            CurrentWork = new Workings()
            {
                CharacterID = CharacterID,
                WorkID = workID,
                StartTime = DateTime.Now,
            };
        }

        public void FinishWork()
        {
            // Clears the work, so Workings returns null and the character counts as idle.
            CurrentWork = null;
        }

        public override string ToString()
        {
            return string.Format("[CharacterData: CharacterID={0}, Level={1}, ReleaseDate={2}, CurrentWork={3}]", CharacterID, Level, ReleaseDate, CurrentWork);
        }
    }
}
