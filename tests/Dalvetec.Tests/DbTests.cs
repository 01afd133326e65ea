/*
 * Exercises the database layer through GlobalVars.dbi and the list classes built on its tables.
 * Config rows are written with ConfigItemAddorUpdate and read back through settingList, ActionList
 * and DestinationList. Items are written with ItemAddorUpdate and checked with the inherited Count
 * and Column helpers, and unload marking, item counts and the last-used store are checked the same
 * way. The error text and the added and updated counters pass by ref between every call and the
 * assertions, and s_Error serves as the failure message.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Dalvetec.Tests
{
    public class DbTests : TestHome
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these counters start at zero in every
        /// test. Each dbi call raises i_Added or i_Updated through ref, which is how a test can
        /// expect exactly one add and one update after two calls.
        /// </summary>
        int i_Error = 0, i_Updated = 0, i_Added = 0;
        string s_Error = "";

        /// <summary>
        /// Builds a config row of the given kind with a fixed update stamp, so repeated calls
        /// differ only in the values passed.
        /// </summary>
        ConfigClass Config(Definitions.eConfigID id, string s_Code, string s_Descr, string s_Text1Qual, string s_Text1)
        {
            ConfigClass configClass = new ConfigClass();
            configClass.i_ConfigID = (int)id;
            configClass.s_Code = s_Code;
            configClass.s_Descr = s_Descr;
            configClass.s_Text1Qual = s_Text1Qual;
            configClass.s_Text1 = s_Text1;
            configClass.s_StampUpdated = "2026-12-14 10:00:00";
            return configClass;
        }

        /// <summary>
        /// Adds one item whose ID and original scan are the same string and fails the test with
        /// s_Error if the call does not succeed.
        /// </summary>
        void AddItem(string s_ID, Definitions.eStatus status)
        {
            ItemClass itemClass = new ItemClass();
            itemClass.s_ID = itemClass.s_ScanOrig = s_ID;
            itemClass.i_Status = (int)status;
            Assert.True(GlobalVars.dbi.ItemAddorUpdate(itemClass, ref s_Error, ref i_Error, ref i_Updated, ref i_Added), s_Error);
        }

        [Fact]
        public void FirstStartCreatesTheDatabaseAndContinueAsksForALoad()
        {
            Assert.True(File.Exists(Definitions.defDatabaseFolder + Definitions.defDatabaseName));
            Assert.Equal("Unloaded", Find<TextBox>(Home, "textStatus").Text);
            Assert.Equal("0", Find<TextBox>(Home, "textCount").Text);
            Assert.Equal("0", Find<TextBox>(Home, "textProcessed").Text);
            // Nothing has been loaded yet, so Continue stops before any entry and Click hands back
            // this refusal.
            Assert.Equal("Missing Action Items;", Click(Home, "buttonContinue"));
            // Each delete must succeed, which shows that the first start created all three tables;
            // the brackets quote the Item table name.
            foreach (string table in new[] { "Config", "[Item]", "Setting" })
                Assert.True(GlobalVars.dbi.ExecuteNonQuery("delete from " + table, ref s_Error, ref i_Error), s_Error);
        }

        [Fact]
        public void CreateDBThenConnectDBAndTheirErrors()
        {
            string folder = Folder + "other/";
            db missing = new db(folder, "x.sdf");
            // The subfolder holds no x.sdf, so connecting fails and the existence check agrees
            // before anything is created.
            Assert.False(missing.ConnectDB(ref s_Error, ref i_Error));
            Assert.False(missing.DoesDatabaseExist());

            Definitions.defDatabaseFolder = folder;
            db created = new db(folder, "x.sdf");
            // Once CreateDB succeeds the file exists, and a fresh db on the same path can connect
            // to it.
            Assert.True(created.CreateDB(ref s_Error, ref i_Error), s_Error);
            Assert.True(created.DoesDatabaseExist());
            Assert.True(new db(folder, "x.sdf").ConnectDB(ref s_Error, ref i_Error), s_Error);
            // a second CreateDB finds the file there
            Assert.False(new db(folder, "x.sdf").CreateDB(ref s_Error, ref i_Error));
        }

        [Fact]
        public void ConfigItemAddorUpdateAddsThenUpdatesOneRow()
        {
            // The first call inserts ALLOWADD, and settingList must be reloaded before GetSetting
            // can see it.
            Assert.True(GlobalVars.dbi.ConfigItemAddorUpdate(Config(Definitions.eConfigID.Setting, "ALLOWADD", "Allow", "", "TRUE"), ref s_Error, ref i_Error, ref i_Updated, ref i_Added), s_Error);
            GlobalVars.settingList.LoadCollection();
            string s_Value = "";
            Assert.True(GlobalVars.settingList.GetSetting("ALLOWADD", ref s_Value));
            Assert.Equal("TRUE", s_Value);

            // This call uses the same config ID and code as the first, so it updates that row
            // instead of adding one: a single row remains, and i_Added and i_Updated are both 1.
            Assert.True(GlobalVars.dbi.ConfigItemAddorUpdate(Config(Definitions.eConfigID.Setting, "ALLOWADD", "Allow", "", "FALSE"), ref s_Error, ref i_Error, ref i_Updated, ref i_Added), s_Error);
            GlobalVars.settingList.LoadCollection();
            GlobalVars.settingList.GetSetting("ALLOWADD", ref s_Value);
            Assert.Equal("FALSE", s_Value);
            Assert.Equal(1, GlobalVars.settingList.dataTable.Rows.Count);
            Assert.Equal(1, i_Added);
            Assert.Equal(1, i_Updated);
            // GetSetting returns false for a name that has no row.
            Assert.False(GlobalVars.settingList.GetSetting("NONE", ref s_Value));
        }

        [Fact]
        public void ItemAddorUpdateAddsThenUpdatesByID()
        {
            AddItem("ITEM001", Definitions.eStatus.NotProcessed);
            ItemClass itemClass = new ItemClass();
            itemClass.s_ID = "ITEM001";
            // The second call reuses the ID with a different scan and no status. The apostrophe
            // checks that such a value is stored and read back unchanged.
            itemClass.s_ScanOrig = "O'NEIL";
            Assert.True(GlobalVars.dbi.ItemAddorUpdate(itemClass, ref s_Error, ref i_Error, ref i_Updated, ref i_Added), s_Error);
            Assert.Equal(1, i_Added);
            Assert.Equal(1, i_Updated);
            Assert.Equal(1, Count("A"));
            Assert.Equal("O'NEIL", Column("ITEM001", "s_ScanOrig"));
        }

        [Fact]
        public void GetItemCountAllPendingAndUnknown()
        {
            AddItem("ITEM001", Definitions.eStatus.NotProcessed);
            AddItem("ITEM002", Definitions.eStatus.Processed);
            // Both items count under "A", but only ITEM001, the NotProcessed one, counts under
            // "P".
            Assert.Equal(2, Count("A"));
            Assert.Equal(1, Count("P"));
            int i_Result = 0;
            // GetItemCount does not accept "X" as a selector, so it returns false.
            Assert.False(GlobalVars.dbi.GetItemCount("X", ref i_Result, ref s_Error, ref i_Error));
        }

        [Fact]
        public void ItemMarkUnloadMovesProcessedOnly()
        {
            AddItem("ITEM000", Definitions.eStatus.NotProcessed);
            AddItem("ITEM001", Definitions.eStatus.Processed);
            AddItem("ITEM002", Definitions.eStatus.ProcessedAsAdd);
            // Marking with group 7 moves only processed items: Processed becomes 11 and
            // ProcessedAsAdd becomes 12, each stamped with the group. The NotProcessed item keeps
            // status 0.
            Assert.True(GlobalVars.dbi.ItemMarkUnload("7", ref s_Error, ref i_Error), s_Error);
            Assert.Equal("0", Column("ITEM000", "i_Status"));
            Assert.Equal("11", Column("ITEM001", "i_Status"));
            Assert.Equal("12", Column("ITEM002", "i_Status"));
            Assert.Equal("7", Column("ITEM002", "s_UnloadGroup"));
        }

        [Fact]
        public void ListsReadTheirConfigRows()
        {
            // REP carries "true" and RPLC carries "TRUE" as Text1, and the asserts below read
            // i_Replace as 0 for the first and 1 for the second.
            GlobalVars.dbi.ConfigItemAddorUpdate(Config(Definitions.eConfigID.Action, "REP", "Repair", "RPL", "true"), ref s_Error, ref i_Error, ref i_Updated, ref i_Added);
            GlobalVars.dbi.ConfigItemAddorUpdate(Config(Definitions.eConfigID.Action, "RPLC", "Replace", "RPL", "TRUE"), ref s_Error, ref i_Error, ref i_Updated, ref i_Added);
            GlobalVars.dbi.ConfigItemAddorUpdate(Config(Definitions.eConfigID.Destination, "B", "Scrap", "", ""), ref s_Error, ref i_Error, ref i_Updated, ref i_Added);
            ActionList actionList = new ActionList();
            Assert.True(actionList.LoadCollection());
            // Rows come back with REP first and RPLC second, so index 1 is the replace action.
            DataRow replace = actionList.dataTable.Rows[1];
            Assert.Equal(0, actionList.dataTable.Rows[0]["i_Replace"]);
            Assert.Equal(1, replace["i_Replace"]);
            string s_Value;
            // GetDescr looks a row up by its i_UniqueID. "CD" returns the code and "DS" returns
            // the description, and an ID with no row returns false.
            Assert.True(actionList.GetDescr((int)replace["i_UniqueID"], out s_Value, "CD"));
            Assert.Equal("RPLC", s_Value);
            actionList.GetDescr((int)replace["i_UniqueID"], out s_Value, "DS");
            Assert.Equal("Replace", s_Value);
            Assert.False(actionList.GetDescr(-1, out s_Value, "CD"));

            DestinationList destinationList = new DestinationList();
            destinationList.LoadCollection();
            string s_Descr = "";
            Assert.True(destinationList.GetDescr("B", ref s_Descr));
            Assert.Equal("Scrap", s_Descr);
        }

        [Fact]
        public void LastUsedListSavesAndLoadsValues()
        {
            int i_Value;
            GlobalVars.lastusedList.SetValue("ACTIONIDX", 2);
            Assert.True(GlobalVars.lastusedList.SaveCollection());
            GlobalVars.lastusedList.LoadCollection();
            // Saving the same key a second time must update its row, so a fresh LastUsedList loads
            // 3 and holds a single row.
            GlobalVars.lastusedList.SetValue("ACTIONIDX", 3);
            GlobalVars.lastusedList.SaveCollection();

            LastUsedList lastUsedList = new LastUsedList();
            lastUsedList.LoadCollection();
            lastUsedList.GetValue("ACTIONIDX", out i_Value);
            Assert.Equal(3, i_Value);
            Assert.Equal(1, lastUsedList.dataTable.Rows.Count);
        }
    }
}
