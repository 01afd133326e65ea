/*
 * Keeps the LastUsed rows of the Config table as code/integer pairs in a DataTable that is read,
 * changed and written back. LoadCollection creates and fills the table and must run before
 * GetValue, SetValue or SaveCollection. SetValue changes only memory; nothing reaches the database
 * until SaveCollection passes each row to GlobalVars.dbi.LastUsedAddorUpdate.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace Dalvetec
{
  class LastUsedList
  {
    public DataTable dataTable;

    public LastUsedList()
    {
    }

    public Boolean LoadCollection()
    {
      Boolean f_OK = true;

      dataTable = new DataTable("LastUsed");

      f_OK = LoadDataTable();

      return f_OK;
    }

    public Boolean SaveCollection()
    {
      Boolean f_OK = true;

      f_OK = SaveDataTable();

      return f_OK;
    }

    /// <summary>
    /// Returns the select result, so a database error reports false, as in the action, setting and
    /// destination lists.
    /// </summary>
    private Boolean LoadDataTable()
    {
      Boolean f_OK = true;

      SqlCeDataReader ceReader = null;

      string f_Table = "Config";
      string f_Condition = "i_ConfigID = " + (int)Definitions.eConfigID.LastUsed + " and i_Deleted = 0";
      string f_Field = "i_UniqueID, s_Code, i_Long1";
      // Order does not matter here, because GetValue and SetValue find rows by code.
      string f_Order = "";
      int i_SqlError = 0;
      string s_SqlErrorMessage = "";

      dataTable.Columns.Add("i_UniqueID", System.Type.GetType("System.Int32"));
      dataTable.Columns.Add("s_Code", System.Type.GetType("System.String"));
      dataTable.Columns.Add("i_Long1", System.Type.GetType("System.Int32"));

      f_OK = GlobalVars.dbi.SelectReturnReader(f_Table, f_Condition, f_Order, f_Field, ref ceReader, ref s_SqlErrorMessage, ref i_SqlError);
      if (f_OK)
      {
        while (ceReader.Read())
        {
          // i_Long1 is passed as text, and the Int32 column converts it back when the row is
          // added.
          dataTable.Rows.Add
          (
                ceReader["i_UniqueID"],
                ceReader["s_Code"].ToString(),
                ceReader["i_Long1"].ToString()
          );
        }
        ceReader.Close();
        ceReader.Dispose();
      }   

      return f_OK;
    }

    /// <summary>
    /// Each row is written separately; f_OK is false when any of the writes failed.
    /// </summary>
    private Boolean SaveDataTable()
    {
      Boolean f_OK = true;
      int i_Error = 0;
      string s_Error = "";
      ConfigClass configClass;

      // A failed write does not stop the loop, so later rows are still sent.
      foreach (DataRow dr in dataTable.Rows)
      {
        configClass = new ConfigClass();
        // Rows added by SetValue carry i_UniqueID 0, and that is what the store call receives for
        // codes not loaded from the database.
        configClass.i_UniqueID        = Convert.ToInt32(dr["i_UniqueID"].ToString());
        configClass.i_ConfigID = (int) Definitions.eConfigID.LastUsed;
        configClass.s_Code    = dr["s_Code"].ToString();
        configClass.i_Long1   = Convert.ToInt32(dr["i_Long1"].ToString());
        if (!GlobalVars.dbi.LastUsedAddorUpdate(configClass, ref s_Error, ref i_Error))
          f_OK = false;
      }

      return f_OK;
    }

    /// <summary>
    /// A missing code returns false with i_Value 0.
    /// </summary>
    public Boolean GetValue(string s_Code, out int i_Value)
    {
      Boolean f_OK = false;

      i_Value = 0;

      foreach (DataRow dr in dataTable.Rows)
      {
        // The match is exact and case-sensitive, and the first row with the code wins.
        if (dr["s_Code"].ToString() == s_Code)
        {
          f_OK = true;
          i_Value = Convert.ToInt32(dr["i_Long1"].ToString());
          break;
        }
      }

      return f_OK;
    }

    /// <summary>
    /// Updates i_Long1 on the first row with the code, or appends a row with i_UniqueID 0 when none
    /// exists, so the result is always true. For example, SetValue("ACTIONIDX", 3) on a table
    /// without that code adds the row (0, "ACTIONIDX", 3).
    /// </summary>
    public Boolean SetValue(string s_Code, int i_Value)
    {
      Boolean f_OK = false;
      Boolean f_Updated = false;

      foreach (DataRow dr in dataTable.Rows)
      {
        if (dr["s_Code"].ToString() == s_Code)
        {
          f_OK = true;
          f_Updated = true;
          dr["i_Long1"] = i_Value;
          break;
        }
      }

      if (!f_Updated)
      {
        f_OK = true;
        dataTable.Rows.Add(new object[] { 0, s_Code, i_Value } );
      }

      return f_OK;
    }

  }
}
