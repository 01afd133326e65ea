/*
 * Loads the non-deleted Diagnosis rows of the Config table, ordered by i_Long1, into a DataTable
 * and looks up a row's code or description by unique ID. LoadCollection must run before GetDescr,
 * since it creates dataTable and fills it through the shared GlobalVars.dbi reader.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace Dalvetec
{
  class DiagnosisList
  {
    public DataTable dataTable;

    public DiagnosisList()
    {
    }

    public Boolean LoadCollection()
    {
      Boolean f_OK = true;

      dataTable = new DataTable("Diagnosis");

      f_OK = BuildDataTable();

      return f_OK;
    }

    private Boolean BuildDataTable()
    {
      Boolean f_OK = true;

      SqlCeDataReader ceReader = null;

      string f_Table = "Config";
      string f_Condition = "i_ConfigID = " + (int)Definitions.eConfigID.Diagnosis + " and i_Deleted = 0";
      string f_Field = "i_UniqueID, s_Code, s_Descr";
      string f_Order = "i_Long1";
      int i_SqlError = 0;
      string s_SqlErrorMessage = "";

      dataTable.Columns.Add("i_UniqueID", System.Type.GetType("System.Int32"));
      dataTable.Columns.Add("s_Code", System.Type.GetType("System.String"));
      dataTable.Columns.Add("s_Descr", System.Type.GetType("System.String"));

      // Rows are added only when the select succeeds. Otherwise the table keeps its three columns
      // and no rows.
      if ( GlobalVars.dbi.SelectReturnReader(f_Table, f_Condition, f_Order, f_Field, ref ceReader, ref s_SqlErrorMessage, ref i_SqlError) )
      {
        while (ceReader.Read())
        {
          dataTable.Rows.Add
          (
                ceReader["i_UniqueID"],
                ceReader["s_Code"].ToString(),
                ceReader["s_Descr"].ToString()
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

      // The first row whose ID matches decides the result. "CD" picks s_Code and "DS" picks
      // s_Descr, and another selector still returns true with an empty value. An unknown ID
      // returns false with an empty value.
      foreach (DataRow dr in dataTable.Rows)
      {
        if (Convert.ToInt32(dr["i_UniqueID"].ToString()) == i_ID )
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
