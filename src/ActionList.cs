/*
 * Loads the non-deleted Action rows of the Config table into an in-memory DataTable and looks up a
 * row's code or description by unique ID. LoadCollection creates the table and fills it through
 * BuildDataTable, which reads from the shared GlobalVars.dbi reader. GetDescr only scans that
 * table, so LoadCollection must run first or dataTable is null.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace Dalvetec
{
  class ActionList
  {
    public DataTable dataTable;

    public ActionList()
    {
    }

    public Boolean LoadCollection()
    {
      Boolean f_OK = true;

      dataTable = new DataTable("Action");

      f_OK = BuildDataTable();

      return f_OK;
    }

    private Boolean BuildDataTable()
    {
      Boolean f_OK = true;

      SqlCeDataReader ceReader = null;

      string f_Table = "Config";
      string f_Condition = "i_ConfigID = " + (int)Definitions.eConfigID.Action + " and i_Deleted = 0";
      string f_Field = "i_UniqueID, s_Code, s_Descr, s_Text1Qual, s_Text1,  s_Text2Qual, s_Text2, s_Text3Qual, s_Text3";
      // Rows arrive sorted by i_Long1, so the DataTable keeps that order.
      string f_Order = "i_Long1";
      int i_SqlError = 0;
      string s_SqlErrorMessage = "";

      dataTable.Columns.Add("i_UniqueID", System.Type.GetType("System.Int32"));
      dataTable.Columns.Add("s_Code", System.Type.GetType("System.String"));
      dataTable.Columns.Add("s_Descr", System.Type.GetType("System.String"));
      dataTable.Columns.Add("i_Replace", System.Type.GetType("System.Int32"));

      f_OK = GlobalVars.dbi.SelectReturnReader(f_Table, f_Condition, f_Order, f_Field, ref ceReader, ref s_SqlErrorMessage, ref i_SqlError);
      if (f_OK)
      {
        while (ceReader.Read())
        {
          int i_Replace = 0;

          // i_Replace becomes 1 when any of the three qualifier/text pairs reads exactly "RPL" and
          // "TRUE". The comparison is case-sensitive, so s_Text2Qual "RPL" with s_Text2 "TRUE"
          // gives 1, while "true" gives 0.
          if ( (ceReader["s_Text1Qual"].ToString() == "RPL" ) && (ceReader["s_Text1"].ToString() == "TRUE"))
                i_Replace = 1;

          if ((ceReader["s_Text2Qual"].ToString() == "RPL") && (ceReader["s_Text2"].ToString() == "TRUE"))
            i_Replace = 1;

          if ((ceReader["s_Text3Qual"].ToString() == "RPL") && (ceReader["s_Text3"].ToString() == "TRUE"))
            i_Replace = 1;

          dataTable.Rows.Add
          (
                ceReader["i_UniqueID"],
                ceReader["s_Code"].ToString(),
                ceReader["s_Descr"].ToString(),
                i_Replace
          );
        }
        ceReader.Close();
        ceReader.Dispose();
      }    

      return f_OK;
    }

    public Boolean GetDescr(int i_ID, out string s_Value, string s_Field)
    {
      Boolean f_OK = false;

      s_Value = "";

      // The scan stops at the first matching ID. "CD" yields s_Code and "DS" yields s_Descr. Any
      // other selector still returns true with s_Value left empty, and an unknown ID returns
      // false.
      foreach (DataRow dr in dataTable.Rows)
      {
        if (Convert.ToInt32(dr["i_UniqueID"].ToString()) == i_ID)
        {
          f_OK = true;
          switch (s_Field)
          {
            case "CD":
              s_Value = dr["s_Code"].ToString();
              break;
            case "DS":
              s_Value = dr["s_Descr"].ToString();
              break;
          }
          break;
        }
      }

      return f_OK;

    }

  }
}
