/*
 * Loads lookup lists from the shared Config table into in-memory DataTables and answers lookups by
 * code against them. GlobalVars holds process-wide static state, including the db instance through
 * which every query here runs, so it must be assigned before either list loads. Each list's
 * LoadCollection creates a fresh table, and BuildDataTable then defines its columns and fills it
 * from a reader. LoadCollection must run before any lookup, since dataTable stays null until then.
 */
namespace Dalvetec
{
    using System;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Windows.Forms;

    internal class Globals
    {
        public Globals()
        {
        }
    }

    internal class GlobalVars
    {
        /// <summary>
        /// Both BuildDataTable methods query through this instance; if it is null when
        /// LoadCollection runs, no list can load.
        /// </summary>
        public static db dbi;
        public static ActionList actionList;
        public static DiagnosisList diagnosisList;
        public static ItemTypeList itemtypeList;
        public static DestinationList destinationList;
        public static SettingList settingList;
        public static LastUsedList lastusedList;
        public static bool b_AddOnItemPermitted;
        public static bool b_ProcessNewRegOutRead;
        public static int i_PopulationCount;
        public static int i_ProcessedCount;
    }

    internal class DestinationList
    {
        public DataTable dataTable;

        public DestinationList()
        {
        }

        /// <summary>
        /// Each call replaces dataTable with a new empty table, so a reload discards earlier rows
        /// rather than appending to them; the result is BuildDataTable's success flag.
        /// </summary>
        public bool LoadCollection()
        {
            bool flag = true;
            this.dataTable = new DataTable("Destination");
            flag = this.BuildDataTable();
            return flag;
        }

        private bool BuildDataTable()
        {
            bool flag = true;
            SqlCeDataReader sqlReader = null;
            string tableName = "Config";
            // The Destination ConfigID selects which group of Config rows forms this list; only rows
            // not flagged deleted are loaded, ordered by i_Long1 so the table keeps display order.
            string whereExpr = "i_ConfigID = " + (int)Definitions.eConfigID.Destination + " and i_Deleted = 0";
            string fieldExpr = "i_UniqueID, s_Code, s_Descr";
            string orderExpr = "i_Long1";
            int errCode = 0;
            string errMsg = "";
            // Columns are added in the same order as the values passed to Rows.Add below, because
            // that call fills them by position.
            this.dataTable.Columns.Add("i_UniqueID", Type.GetType("System.Int32"));
            this.dataTable.Columns.Add("s_Code", Type.GetType("System.String"));
            this.dataTable.Columns.Add("s_Descr", Type.GetType("System.String"));
            // A failed select leaves the table empty with its columns defined and returns false.
            flag = GlobalVars.dbi.SelectReturnReader(tableName, whereExpr, orderExpr, fieldExpr, ref sqlReader, ref errMsg, ref errCode);
            if (flag)
            {
                while (sqlReader.Read())
                {
                    // The text fields go through ToString, so a database null is stored as an
                    // empty string.
                    this.dataTable.Rows.Add(sqlReader["i_UniqueID"], sqlReader["s_Code"].ToString(), sqlReader["s_Descr"].ToString());
                }
                sqlReader.Close();
                sqlReader.Dispose();
            }
            return flag;
        }

        /// <summary>
        /// Every row is scanned with no early exit, so when several rows share a code the last one
        /// in i_Long1 order wins. For example, rows A→Air then A→Road give "Road". An unknown code
        /// returns false with s_Value empty.
        /// </summary>
        public bool GetDescr(string s_Code, ref string s_Value)
        {
            bool flag = false;
            s_Value = "";
            foreach (DataRow row in this.dataTable.Rows)
            {
                if (row["s_Code"].ToString() == s_Code)
                {
                    flag = true;
                    s_Value = row["s_Descr"].ToString();
                }
            }
            return flag;
        }
    }

    internal class SettingList
    {
        public DataTable dataTable;

        public SettingList()
        {
        }

        public bool LoadCollection()
        {
            bool flag = true;
            this.dataTable = new DataTable("Setting");
            flag = this.BuildDataTable();
            return flag;
        }

        private bool BuildDataTable()
        {
            bool flag = true;
            SqlCeDataReader sqlReader = null;
            string tableName = "Config";
            // This uses the same filter and ordering as the destination list but the Setting
            // ConfigID, and adds s_Text1, which holds the value that GetSetting returns.
            string whereExpr = "i_ConfigID = " + (int)Definitions.eConfigID.Setting + " and i_Deleted = 0";
            string fieldExpr = "i_UniqueID, s_Code, s_Descr, s_Text1";
            string orderExpr = "i_Long1";
            int errCode = 0;
            string errMsg = "";
            this.dataTable.Columns.Add("i_UniqueID", Type.GetType("System.Int32"));
            this.dataTable.Columns.Add("s_Code", Type.GetType("System.String"));
            this.dataTable.Columns.Add("s_Descr", Type.GetType("System.String"));
            this.dataTable.Columns.Add("s_Text1", Type.GetType("System.String"));
            flag = GlobalVars.dbi.SelectReturnReader(tableName, whereExpr, orderExpr, fieldExpr, ref sqlReader, ref errMsg, ref errCode);
            // An empty result reads no rows, and the reader is closed all the same.
            if (flag)
            {
                while (sqlReader.Read())
                {
                    this.dataTable.Rows.Add(sqlReader["i_UniqueID"], sqlReader["s_Code"].ToString(), sqlReader["s_Descr"].ToString(), sqlReader["s_Text1"].ToString());
                }
                sqlReader.Close();
                sqlReader.Dispose();
            }
            return flag;
        }

        /// <summary>
        /// This stops at the first match, so with duplicate codes the earliest row in i_Long1 order
        /// wins, unlike GetDescr. It returns s_Text1 rather than s_Descr. A missing code gives
        /// false and an empty s_Value.
        /// </summary>
        public bool GetSetting(string s_Code, ref string s_Value)
        {
            bool flag = false;
            s_Value = "";
            foreach (DataRow row in this.dataTable.Rows)
            {
                if (row["s_Code"].ToString() == s_Code)
                {
                    flag = true;
                    s_Value = row["s_Text1"].ToString();
                    break;
                }
            }
            return flag;
        }
    }
}
