/*
 * Manages one SQL Server Compact database file. It checks for the file, creates it with the
 * Config, Item and Setting tables, opens and closes one stored connection, and runs reads and
 * writes over that connection. Each query method calls CreateCommand on the stored connection, so
 * CreateDB or ConnectDB must run first, and DisconnectDB ends the session. The generic helpers
 * build SQL text from caller-supplied table, column and where fragments. The table methods compose
 * those fragments, escape text values through SqlText, and send their writes through
 * GlobalVars.dbi. Most failures come back as a false result, with the exception text and often its
 * HResult in the ref parameters.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;

namespace Dalvetec
{
    /// <summary>
    /// One instance holds one connection at a time. The folder and file name are fixed at
    /// construction and reused by each method that probes, creates or opens the file.
    /// </summary>
    internal class db
    {
      
        #region Class variables

        /// <summary>
        /// Joined to sDBName by plain concatenation with no separator added, so it must end in a
        /// path separator. For example, a folder of \Data\ and a name of app.sdf give
        /// \Data\app.sdf.
        /// </summary>
        private string sDBFolder;
        private string sDBName;
        /// <summary>
        /// Null until CreateDB or ConnectDB assigns it, and null again after DisconnectDB. IsDBOpen
        /// reads only this null test.
        /// </summary>
        private SqlCeConnection cesqlConn;
        /// <summary>
        /// Set by the constructor and by DoesDatabaseExist; nothing else in this class reads it.
        /// </summary>
        private bool bDatabaseExists;

        #endregion




       
        #region Database Functions


        /// <summary>
        /// Only stores the path pieces. No file is touched and no connection is made until
        /// DoesDatabaseExist, CreateDB or ConnectDB is called.
        /// </summary>
        public db(string sDatabaseFolder, string sDatabaseName)
        {
            sDBFolder = sDatabaseFolder;
            sDBName = sDatabaseName;

            cesqlConn = null;

            bDatabaseExists = false;

        }

        
        /// <summary>
        /// Check for the existence of the database file
        /// </summary>
        /// <returns></returns>
        public bool DoesDatabaseExist()
        {
            bool bresult = true;

            bDatabaseExists = false;


            // Tests the concatenated path, so a folder without a trailing separator makes this
            // check a different file name. The cached flag is refreshed on every call, whichever
            // way it goes.
            if (File.Exists(sDBFolder + sDBName))   //Look for the database
            {
                bDatabaseExists = true;
                bresult = true;   //yes it exists SO
            }
            else
            {
                bDatabaseExists = false;
                bresult = false;  
            }

            
            return (bresult);
        }
        

        /// <summary>
        /// Function to set up the database
        /// If the data subfolder does not exist it is created and the database is created
        /// </summary>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool CreateDB(ref string sErrMessage, ref int iErrCode)
        {
            // The three stages (folder, database file, tables) each have their own try block. A
            // failure in one sets the result false, but the later stages still run, and the
            // message from the last failing stage is the one left in sErrMessage.
            bool bresult = true;
            
            try
            {
                // Create the data folder if it does not exists
                if (!Directory.Exists(Definitions.defDatabaseFolder))
                {
                    // The folder created here is Definitions.defDatabaseFolder, while the file
                    // below goes to sDBFolder plus sDBName. The two line up only when the caller
                    // passed that same folder.
                    Directory.CreateDirectory(Definitions.defDatabaseFolder);
                }
               
            }
            catch(Exception e) //Directory creation IO error
            {
                // Directory and connection failures fill only sErrMessage; iErrCode is set only in
                // the SqlCeException handlers.
                sErrMessage = e.ToString();

                bresult = false;

            }


            //Now create the database content
            try
            {
                // Create the database

                using (SqlCeEngine engine = new SqlCeEngine("Data Source = " + sDBFolder + sDBName))    //Create the database
                {
                    // CreateDatabase raises SqlCeException when the file is already there. That
                    // only sets the result false, and the connection and table stages still run
                    // against the existing file.
                    engine.CreateDatabase();
                }
                             
            }

            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;

                
                bresult = false;
              }
            


            try 
            {
                //Open a connection to the database
                cesqlConn = null;
                // On success the connection stays open after CreateDB returns, so the table
                // methods can be used straight away without a separate ConnectDB.
                cesqlConn = new SqlCeConnection("Data Source = " + sDBFolder + sDBName);
                cesqlConn.Open();
             }
            catch (Exception e)
            {
                sErrMessage = e.ToString();
                
                bresult = false;
            }

                        
            //
            //Create a command for the connection
            SqlCeCommand cmd = cesqlConn.CreateCommand();
            
            //Now create the tables
            try
            {
                //---------------------------------------------------------
                //Base defnition table definition 
                //The holding place for the application configuration

               
                cmd.CommandText = "CREATE TABLE Config (i_UniqueID INT IDENTITY NOT NULL PRIMARY KEY," +
                     "i_ConfigID int not null, " +
                     " s_Code nvarchar(20) not null, " +
                     "s_Descr nvarchar(50), " +
                     " s_Text1Qual nchar(3), " +
                     " s_Text1 nvarchar(50), " +
                     " s_Text2Qual nchar(3), " +
                     " s_Text2 nvarchar(50), " +
                     " s_Text3Qual nchar(3), " +
                     " s_Text3 nvarchar(50), " +
                     " i_Long1 int, " +
                     " i_Long2 int, " +
                     " i_Long3 int, " +
                     " i_Deleted tinyint not null, " +
                     "stamp_created datetime, " +
                     "stamp_updated datetime" +
                     " )";

                // In Config, i_Deleted is NOT NULL with no default, so every insert has to supply
                // it, as ConfigItemAddorUpdate and LastUsedAddorUpdate do.
                cmd.ExecuteNonQuery();
                //---------------------------------------------------------

                //Base defnition table definition 
                //The holding place for the batch definition

               

                cmd.CommandText = "CREATE TABLE [Item] ( i_UniqueID INT IDENTITY NOT NULL PRIMARY KEY," +
                     "i_BatchID int not null, " +
                     "i_Status int not null, " +
                     "s_ID nvarchar(20) not null, " +
                     "s_ScanOrig nvarchar(25) not null, " +
                     "s_ReplaceScan nvarchar(25) not null, " +
                     "s_NewRegister nvarchar(25) not null, " +
                     "i_OutReading int not null, " +
                     "s_RefQual1 nchar(3), " +
                     "s_Ref1 nvarchar(50), " +
                     "s_RefQual2 nchar(3), " +
                     "s_Ref2 nvarchar(50), " +
                     "s_RefQual3 nchar(3), " +
                     "s_Ref3 nvarchar(50), " +
                     "s_UnloadGroup nvarchar(3) default '', " +
                     "s_DisposalSortingCode nchar(1), " +
                
                     "s_ActionCode nvarchar(20) not null default ''," +
                     "s_ItemCode nvarchar(20) not null default ''," +
                     "s_DiagnosisCode nvarchar(20) not null default ''," +
                     "i_Deleted tinyint not null, " +
                    "stamp_created datetime, " +
                     "stamp_updated datetime" +
                      ")";

                // In Item, i_BatchID, i_Status, s_ID, s_ScanOrig, s_ReplaceScan, s_NewRegister,
                // i_OutReading and i_Deleted are NOT NULL without defaults. s_UnloadGroup and the
                // action, item and diagnosis codes default to an empty string.
                cmd.ExecuteNonQuery();
                 //---------------------------------------------------------

                
                //Now build the indexes for the item table

                cmd.CommandText = "create index item_sID on Item (s_ID)";
                // The three indexes cover the columns that ItemFindByScan compares the scan
                // against; s_ID is also the lookup key of ItemAddorUpdate.
                cmd.ExecuteNonQuery();

                cmd.CommandText = "create index item_sScanOrig on Item (s_ScanOrig)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "create index item_sReplaceScan on Item (s_ReplaceScan)";
                cmd.ExecuteNonQuery();

                // Setting has no constraints besides its identity key, and no other method in this
                // class reads or writes it.
                cmd.CommandText = "CREATE TABLE Setting(UniqueID INT IDENTITY NOT NULL PRIMARY KEY, SettingID int, Code nvarchar(150))";
                cmd.ExecuteNonQuery();
                

            }
            catch (SqlCeException SqlExp)
            {
                // All the CREATE statements share one try, so the first one that fails skips the
                // rest. For example, a failure on Item leaves its indexes and Setting uncreated
                // while Config remains.
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;
                
                bresult = false;
            }

                        
            return (bresult);
        }


        /// <summary>
        /// Connect to the existing SQLCE database
        /// </summary>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool ConnectDB(ref string sErrMessage, ref int iErrCode)
        {
            bool bresult = true;
            //
                       
            //Now open a connection to the existing database
            try
            {
                //Open a connection to the database
                cesqlConn = null;
                // The new connection object is stored before Open, so if Open throws, cesqlConn
                // still holds an unopened connection and IsDBOpen reports true. Only
                // SqlCeException is caught here; other exceptions reach the caller.
                cesqlConn = new SqlCeConnection("Data Source = " + sDBFolder + sDBName);
                cesqlConn.Open();


            }
            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;

                bresult = false;
            }


            return (bresult);
        }

        /// <summary>
        /// Disconnect the database
        /// </summary>
        /// <param name="sErrMessage"></param>
        /// <param name="iResult"></param>
        /// <returns></returns>
        public bool DisconnectDB(ref string sErrMessage, ref int iResult)
        {
            bool bresult = true;

            try
            {
                // Close is called on whatever cesqlConn holds, so this expects CreateDB or
                // ConnectDB to have run. A SqlCeException from Close is reported through the ref
                // parameters.
                cesqlConn.Close();
                
                
            }
            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iResult = SqlExp.HResult;

                bresult = false;
            }

            // Cleared whatever Close did, so IsDBOpen returns false afterwards and a new ConnectDB
            // is needed before any query.
            cesqlConn = null;

            return (bresult);
        }


        /// <summary>
        /// Check whether the Database is open
        /// The SQLCE connection object is created and nulled on open and close calls
        /// </summary>
        /// <returns></returns>
        public bool IsDBOpen()
        {
            // Tests only whether a connection object exists, not its State. The field is set by
            // CreateDB and ConnectDB and cleared only by DisconnectDB.
            if (cesqlConn == null)
                return (false);
            else
                return (true);
        }

        
        /// <summary>
        /// Input is assumed to be an INT typecolumn
        /// </summary>
        /// <param name="sTable"></param>
        /// <param name="sWhereClause"></param>
        /// <param name="sColName"></param>
        /// <param name="iResult"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool SelectReturnIntCol(string sTable, string sWhereClause, string sColName, ref int iResult, ref string sErrMessage, ref int iErrCode)
        {
            // Reads only the first row of the query. A false result means either no row matched,
            // with sErrMessage left empty, or a SqlCeException, with sErrMessage filled.
            sErrMessage = "";
            //
            bool bresult = true;

            SqlCeCommand sqlComm = cesqlConn.CreateCommand();
            try
            {
               
                
                SqlCeDataReader sqlRead=null;

                // The where fragment is appended as given, so sWhereClause must be a non-empty SQL
                // condition. Any text values inside it must already be quoted and escaped, as the
                // table methods do with SqlText.
                sqlComm.CommandText = "select " + sColName + " from " + sTable +" where " + sWhereClause;

                sqlRead = sqlComm.ExecuteReader();

                if (sqlRead.Read()) //read the row
                {
                    // Only the first row is read. A DBNull value reads as 0, as SelectReturnStringCol
                    // reads it as an empty string.
                    iResult = (sqlRead[sColName] is DBNull) ? 0 : Convert.ToInt32(sqlRead[sColName]);
                    bresult = true;
                }
                else
                {
                    // iResult becomes 0 on no match, so callers must use the return value, not the
                    // 0, to tell a missing row from a stored zero.
                    iResult = 0;
                    bresult = false;
                }

               
                sqlRead.Close();
                sqlRead.Dispose();

                sqlComm.Dispose();
                
            }
            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;
                
                bresult = false;
            }


            return (bresult);

        }

        /// <summary>
        /// Count the items in the Item table, all of them (A) or the pending ones (P)
        /// </summary>
        /// <param name="s_CountType"></param>
        /// <param name="i_Result"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool GetItemCount(string s_CountType, ref int i_Result, ref string sErrMessage, ref int iErrCode)
        {
            // Counts with one aggregate query. s_CountType is matched exactly and
            // case-sensitively, so only "P" and "A" are accepted.
            sErrMessage = "";

            bool bresult = true;

            SqlCeCommand sqlComm = cesqlConn.CreateCommand();

            string s_where = "";
            switch(s_CountType)
            {
                case "P":  //Pending
                    // "P" counts rows whose i_Status is anything other than NotProcessed; every
                    // other status value is included.
                    s_where = " where i_Status <> " + (int)Definitions.eStatus.NotProcessed;
                    break;
                case "A":  //do not filter
                    s_where = "";
                    break;

                default:  //illegal
                    // Any other code returns false at once, with sErrMessage empty and i_Result
                    // and iErrCode untouched, so it looks like the not-found case of the other
                    // readers.
                    bresult = false;
                    break;
            }

            if (bresult == false)
                return (bresult);

            try
            {


                SqlCeDataReader sqlRead = null;

                sqlComm.CommandText = "select count(*) as Cnt from [Item] " + s_where;

                sqlRead = sqlComm.ExecuteReader();

                if (sqlRead.Read()) //read the row
                {
                    // count(*) yields one row even on an empty table, so a successful query sets
                    // i_Result to 0 here rather than taking the else branch.
                    i_Result = Convert.ToInt32(sqlRead["Cnt"]);
                    bresult = true;
                }
                else
                {
                    i_Result = 0;
                    bresult = false;
                }


                sqlRead.Close();
                sqlRead.Dispose();

                sqlComm.Dispose();

            }
            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;

                bresult = false;
            }


            return (bresult);

        }


        /// <summary>
        /// Input is assumed to be an nvarchar column
        /// </summary>
        /// <param name="sTable"></param>
        /// <param name="sWhereClause"></param>
        /// <param name="sColName"></param>
        /// <param name="sResult"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool SelectReturnStringCol(string sTable, string sWhereClause, string sColName, ref string sResult,  ref string sErrMessage, ref int iErrCode)
        {
            // Same shape and result rules as SelectReturnIntCol, but returns the column as text.
            sErrMessage = "";

            bool bresult = true;

            SqlCeCommand sqlComm = cesqlConn.CreateCommand();
            try
            {
                
                SqlCeDataReader sqlRead = null;

                sqlComm.CommandText = "select " + sColName + " from " + sTable +" where " + sWhereClause;

                sqlRead = sqlComm.ExecuteReader();

                if (sqlRead.Read()) //read the row
                {
                    // A DBNull value becomes an empty string through ToString. A true result with
                    // an empty sResult therefore means the row exists with a null or empty column;
                    // the table methods rely only on the true or false.
                    sResult = sqlRead[sColName].ToString();
                    bresult = true;
                }
                else
                {
                    sResult = "";
                    bresult = false;
                }

               
                sqlRead.Close();
                sqlRead.Dispose();

                sqlComm.Dispose();
                
            }
            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;
                
                bresult = false;
            }


            return (bresult);

        }

        /// <summary>
        /// This SelectReturnReader function returns a Reader object
        /// Allows you to read through a result set, yielding a  data RowVariantType class
        /// from which you populate a data variable structure
        /// You need to pass over a variable definition to the matching columns and the right types
        /// 
        /// Imagine you need to read a few hundred records and calculate an average for a few columns
        /// You would create a working variable and this is used to populate the elements within
        /// the SELECT columns
        /// The sort order has to match the column when appropriate - for an average it doesn't matter
        
        /// </summary>
        /// <param name="sTable"></param>
        /// <param name="sWhereClause"></param>
        /// <param name="sOrderBy"></param>
        /// <param name="sColumnList"></param>
        /// <param name="sqlRead"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool SelectReturnReader(string sTable, string sWhereClause, string sOrderBy, string sColumnList, ref SqlCeDataReader sqlRead, ref string sErrMessage, ref int iErrCode)
        {
            // The command is disposed before returning while the reader stays open. The caller
            // owns sqlRead, must close it, and needs cesqlConn to stay open while reading.
            SqlCeCommand sqlComm = cesqlConn.CreateCommand();
            sErrMessage = "";

            bool bresult = true;

            try
            {
                // Same where-clause precondition as SelectReturnIntCol; pass a condition such as
                // 1=1 to take every row.
                sqlComm.CommandText = "select " + sColumnList + " from " + sTable + " where " + sWhereClause;
                
                // An order by clause is added only for a non-empty sOrderBy. A null sOrderBy
                // throws NullReferenceException, which the SqlCeException handler does not catch.
                if (sOrderBy.Length > 0)
                    sqlComm.CommandText += " order by " + sOrderBy;


                // A Scrollable ExecuteResultSet returns a SqlCeResultSet, a reader that can also
                // move back and re-read rows, so a caller can make several passes over the same
                // rows.
                sqlRead = sqlComm.ExecuteResultSet(ResultSetOptions.Scrollable);

                
            }
            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;

                bresult = false;
            }

            sqlComm.Dispose();

            return (bresult);

        }



        /// <summary>
        /// Excute the non query statement passed in
        /// 
        /// </summary>
        /// <param name="sCmd"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool ExecuteNonQuery(string sCmd, ref string sErrMessage, ref int iErrCode)
        {
            // Runs any statement text on the stored connection. The table write methods reach this
            // through GlobalVars.dbi.
            SqlCeCommand sqlComm = cesqlConn.CreateCommand();
            sErrMessage = "";

            bool bresult = true;

            try
            {
                
                //Create the command string

                sqlComm.CommandText = sCmd;
                // The affected-row count is discarded, so an update whose where clause matches no
                // row still returns true.
                sqlComm.ExecuteNonQuery();

                

            }
            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;

                bresult = false;
            }

            

            sqlComm.Dispose();

            return (bresult);
        }

        #endregion

        #region dbTable access functions

        /// <summary>
        /// Make a value safe to place inside a quoted SQL string literal
        /// </summary>
        /// <param name="oValue"></param>
        /// <returns></returns>
        private static string SqlText(object oValue)
        {
            // Escapes only single quotes, by doubling them. The result is not wrapped in quotes,
            // so callers add the surrounding quotes themselves.
            if (oValue == null)
                return ("");

            // For example, it's becomes it''s, which SQL reads back as the original text. A null
            // becomes an empty string, so the column gets '' and never NULL.
            return (oValue.ToString().Replace("'", "''"));
        }

        /// <summary>
        /// Update the Config table using the AddorUpdate function
        /// This function buys into the batch object created by calling programme and this drives the process
        /// </summary>
        /// <param name="ci"></param>
        /// <param name="iCountUpdated"></param>
        /// <param name="iCountAdded"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool ConfigItemAddorUpdate(ConfigClass ci, ref string sErrMessage, ref int iErrCode, ref int iCountUpdated, ref int iCountAdded)
        {
            
            // Looks the row up by s_Code and i_ConfigID, then updates all its data columns if
            // found and inserts a new row otherwise. iCountUpdated and iCountAdded are added to,
            // never reset, so a caller can total them over a run of calls.
            bool bresult = true;

            string sTable = Definitions.Table.CONFIG;
            string sCmd;
            string sColname = Definitions.ConfigColumn.CODE;
            string sResult = "";

            iErrCode = 0;
            sErrMessage = "";

            // A false from the lookup, whether it found no row or hit a query error, leads to the
            // insert branch. ExecuteNonQuery then resets sErrMessage, so a lookup error text does
            // not survive.
            if (SelectReturnStringCol(sTable, "s_Code = '" + SqlText(ci.s_Code) + "' and i_ConfigID = " + ci.i_ConfigID, sColname, ref sResult, ref sErrMessage, ref iErrCode))
            {//It's in there so update
                // The update also writes s_Code and i_ConfigID back with the values it matches on.
                // stamp_updated goes in as quoted text from s_StampUpdated, so that text must
                // convert to a datetime; stamp_created is never set.
                sCmd = "update " + sTable + " set " +
                    "i_ConfigID = " + ci.i_ConfigID.ToString() +
                    ", s_Code = '" + SqlText(ci.s_Code) + 
                    "', s_Descr = '" + SqlText(ci.s_Descr) +
                    "', s_Text1Qual = '" + SqlText(ci.s_Text1Qual) +
                    "', s_Text1 = '" + SqlText(ci.s_Text1) +
                    "', s_Text2Qual = '" + SqlText(ci.s_Text2Qual) +
                    "', s_Text2 = '" + SqlText(ci.s_Text2) +
                    "', s_Text3Qual = '" + SqlText(ci.s_Text3Qual) +
                    "', s_Text3 = '" + SqlText(ci.s_Text3) +
                    "', i_Long1 = " + ci.i_Long1.ToString() +
                    ", i_Long2 = " + ci.i_Long2.ToString() +
                    ", i_Long3 = " + ci.i_Long3.ToString() +
                    ", stamp_updated = '" + SqlText(ci.s_StampUpdated) +
                    "', i_Deleted = " + ci.i_Deleted.ToString() +

                    " where s_Code = '" + SqlText(ci.s_Code) + "' and i_ConfigID = " + ci.i_ConfigID; 

                try
                {
                    // Goes through GlobalVars.dbi rather than this instance, so the write runs on
                    // that object's connection. Exceptions its handler lets through are caught
                    // here and returned as false.
                    bresult = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
                }
                catch (Exception e)
                {
                    sErrMessage = e.ToString();
                    iErrCode = e.HResult;
                    bresult = false;
                    return (bresult);

                }


                // Counted only on success, as in ItemAddorUpdate.
                if (bresult)
                    iCountUpdated += 1;
            }

            else //add a new row
            {
                // The insert leaves i_UniqueID to the identity and stamp_created unset. The column
                // list and the value order must be kept in step when a column is added.
                sCmd = "insert into " + sTable +
                    " (i_ConfigID, s_Code, s_Descr, s_Text1Qual, s_Text1, s_Text2Qual, s_Text2, s_Text3Qual, s_Text3, " +
                    "i_Long1, i_Long2, i_Long3, " +
                    "stamp_updated, i_Deleted) values (" +
                     ci.i_ConfigID.ToString() +
                    ", '" + SqlText(ci.s_Code) +
                    "', '" + SqlText(ci.s_Descr) +
                    "', '" + SqlText(ci.s_Text1Qual) +
                    "', '" + SqlText(ci.s_Text1) +
                    "', '" + SqlText(ci.s_Text2Qual) +
                    "', '" + SqlText(ci.s_Text2) +
                    "', '" + SqlText(ci.s_Text3Qual) +
                    "', '" + SqlText(ci.s_Text3) +
                    "', " + ci.i_Long1.ToString() +
                    ", " + ci.i_Long2.ToString() +
                    ", " + ci.i_Long3.ToString() +
                    ", '" + SqlText(ci.s_StampUpdated) +
                    "', " + ci.i_Deleted.ToString() + " ) ";

                try
                {
                    bresult = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
                }
                catch (Exception e)
                {
                    sErrMessage = e.ToString();
                    iErrCode = e.HResult;
                    bresult = false;
                    return (bresult);

                }

                // The counters move only when ExecuteNonQuery reports success. For example, two
                // updates and one insert starting from zero leave iCountUpdated at 2 and
                // iCountAdded at 1.
                if (bresult)
                    iCountAdded += 1;
            }

            return (bresult);

        }



        /// <summary>
        /// Write an item class obj to the database table
        /// </summary>
        /// <param name="ic"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool ItemAddorUpdate(ItemClass ic, ref string sErrMessage, ref int iErrCode, ref int iCountUpdated, ref int iCountAdded)
        {

            // Matches on s_ID alone. An update rewrites the scan, register, reading, references,
            // deleted flag, sorting code and stamp, but keeps i_BatchID, i_Status, s_ReplaceScan,
            // s_UnloadGroup and the action, item and diagnosis codes as stored.
            bool bresult = true;

            string sTable = "[Item]";
            string sCmd;
            string sColname = "s_ID";
            string sResult = "";

            iErrCode = 0;
            sErrMessage = "";


            // sCmd first holds only the where fragment for the lookup, and is then reused for the
            // full statement.
            sCmd = "s_ID = '" + SqlText(ic.s_ID) + "'";
            if (SelectReturnStringCol(sTable, sCmd, sColname, ref sResult, ref sErrMessage, ref iErrCode))
            {//It's in there so update
                sCmd = "update " + sTable + " set " +
                "s_ScanOrig = '" + SqlText(ic.s_ScanOrig) +
                "', s_NewRegister = '" + SqlText(ic.s_NewRegister) +
                "', i_OutReading = '" + ic.i_OutReading  +
                "', s_RefQual1 = '" + SqlText(ic.s_RefQual1) +
                "', s_Ref1 = '" + SqlText(ic.s_Ref1) +
                "', s_RefQual2 = '" + SqlText(ic.s_RefQual2) +
                "', s_Ref2 = '" + SqlText(ic.s_Ref2) +
                "', s_RefQual3 = '" + SqlText(ic.s_RefQual3) +
                "', s_Ref3 = '" + SqlText(ic.s_Ref3) +

                
                "', i_Deleted = " + ic.i_Deleted +
                ", s_DisposalSortingCode = '" + SqlText(ic.s_DisposalSortingCode) +

                "', stamp_updated = '" + SqlText(ic.s_StampUpdated) +
                "' where s_ID = '" + SqlText(ic.s_ID) + "'";

                try
                {
                    bresult = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
                }
                catch (Exception e)
                {
                    sErrMessage = e.ToString();
                    iErrCode = e.HResult;
                    bresult = false;
                    return (bresult);

                }

                if(bresult)
                    iCountUpdated += 1;
            }

            else //add a new row
            {
                // A new row gets s_UnloadGroup from its column default, an empty string, and no
                // stamp_created. i_Status and i_BatchID come from the object as given.
                sCmd = "insert into " + sTable +
                " (i_BatchID, i_Status, s_ID, s_ScanOrig, s_ReplaceScan, s_NewRegister, i_OutReading, s_RefQual1, s_Ref1, s_RefQual2, s_Ref2, s_RefQual3, s_Ref3, s_DisposalSortingCode, s_ActionCode, s_ItemCode, s_DiagnosisCode, i_Deleted, stamp_updated) values (" +
                ic.i_BatchID.ToString() +
                ", " + ic.i_Status.ToString() +
                ", '" + SqlText(ic.s_ID) +
                "', '" + SqlText(ic.s_ScanOrig) +
                "', '" + SqlText(ic.s_ReplaceScan) +
                "', '" + SqlText(ic.s_NewRegister) +
                "', " + ic.i_OutReading +
                ", '" + SqlText(ic.s_RefQual1) +
                "', '" + SqlText(ic.s_Ref1) +
                "', '" + SqlText(ic.s_RefQual2) +
                "', '" + SqlText(ic.s_Ref2) +
                "', '" + SqlText(ic.s_RefQual3) +
                "', '" + SqlText(ic.s_Ref3) +
                "', '" + SqlText(ic.s_DisposalSortingCode) +
                
                "', '" + SqlText(ic.s_ActionCode) +
                "', '" + SqlText(ic.s_ItemCode) +
                "', '" + SqlText(ic.s_DiagnosisCode) +
                "', " + ic.i_Deleted.ToString() +
                ", '" + SqlText(ic.s_StampUpdated) +
                "' ) ";

                try
                {
                    bresult = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
                }
                catch (Exception e)
                {
                    sErrMessage = e.ToString();
                    iErrCode = e.HResult;
                    bresult = false;
                    return (bresult);

                }

                if (bresult)
                    iCountAdded += 1;
            }

            return (bresult);

        }



        /// <summary>
        /// 
        /// Update the recorded value of an Item via SQLCE
        /// 
        /// </summary>
        /// <param name="ic"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool ItemUpdateEditedFields(ItemClass ic, ref string sErrMessage, ref int iErrCode)
        {
            // Keyed on i_UniqueID, so ic must come from a read such as ItemFindByScan that filled
            // it. An id that matches no row changes nothing and still returns true.
            bool bresult = true;

            string sTable = "[Item]";



            iErrCode = 0;
            sErrMessage = "";

            string sCmd;

            // Writes the fields an edit can change: batch, status, replacement scan, register,
            // reading, the three codes and the stamp. The original scan, references, sorting code
            // and deleted flag stay as stored.
            sCmd = "update " + sTable +
                        " set i_BatchID = " + ic.i_BatchID.ToString() +
                        ", i_Status = " + ic.i_Status.ToString() +
                        ", s_ReplaceScan = '" + SqlText(ic.s_ReplaceScan) + 
                        "', s_NewRegister = '" + SqlText(ic.s_NewRegister) +
                        "', i_OutReading = " + ic.i_OutReading +
                        ", s_ActionCode = '" + SqlText(ic.s_ActionCode) +
                        "',s_ItemCode = '" + SqlText(ic.s_ItemCode) +
                        "',s_DiagnosisCode= '" + SqlText(ic.s_DiagnosisCode) +
                        "',stamp_updated = '" + SqlText(ic.s_StampUpdated) + "' " +
                        "where i_UniqueID = " + ic.i_UniqueID;
            try
            {
                bresult = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
            }
            catch (Exception e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bresult = false;
                return (bresult);

            }


            return(bresult);
        }


        /// <summary>
        /// 
        /// Update the status of an Item via SQLCE
        /// 
        /// </summary>
        /// <param name="iUniqueID"></param>
        /// <param name="i_Status"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool ItemUpdateStatus(int iUniqueID, int i_Status, ref string sErrMessage, ref int iErrCode)
        {
            // Sets one row's status by its identity key. Only the two integers go into the SQL
            // text, so no SqlText call is involved.
            bool bresult = true;

            //
            sErrMessage = "";
            iErrCode = 0;


            string sTable = "[Item]";
            string sCmd = "update " + sTable +
                        " set i_Status = " + i_Status.ToString() +
                        " where i_UniqueID = " + iUniqueID.ToString();
            try
            {
                bresult = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
            }
            catch (Exception e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bresult = false;
                return (bresult);

            }


            return (bresult);
        }


        /// <summary>
        /// Read the first item whose ID, original scan or replacement scan equals the scan
        /// Not found returns false with sErrMessage empty, as SelectReturnStringCol does
        /// </summary>
        /// <param name="sScan"></param>
        /// <param name="ic"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool ItemFindByScan(string sScan, ref ItemClass ic, ref string sErrMessage, ref int iErrCode)
        {
            // Compares the scan with s_ID, s_ScanOrig and s_ReplaceScan in one statement. It
            // passes the value as a parameter rather than building it into the text.
            sErrMessage = "";

            bool bresult = true;

            SqlCeCommand sqlComm = cesqlConn.CreateCommand();
            try
            {
                SqlCeDataReader sqlRead = null;

                // Ordering by the identity key makes the lowest i_UniqueID win when several rows
                // carry the scan, for example a value that is one row's s_ID and another row's
                // s_ReplaceScan.
                sqlComm.CommandText = "select * from [Item] where s_ID = @scan or s_ScanOrig = @scan or s_ReplaceScan = @scan order by i_UniqueID";
                sqlComm.Parameters.AddWithValue("@scan", sScan);

                sqlRead = sqlComm.ExecuteReader();

                if (sqlRead.Read()) //read the first row
                {
                    // ic is replaced with a fresh object only on a hit; on a miss or an error, the
                    // caller's object is left as passed.
                    ic = new ItemClass();
                    ic.i_UniqueID = Convert.ToInt32(sqlRead["i_UniqueID"]);
                    ic.i_BatchID = Convert.ToInt32(sqlRead["i_BatchID"]);
                    ic.i_Status = Convert.ToInt32(sqlRead["i_Status"]);
                    ic.s_ID = sqlRead["s_ID"].ToString();
                    ic.s_ScanOrig = sqlRead["s_ScanOrig"].ToString();
                    ic.s_ReplaceScan = sqlRead["s_ReplaceScan"].ToString();
                    ic.s_NewRegister = sqlRead["s_NewRegister"].ToString();
                    ic.i_OutReading = Convert.ToInt32(sqlRead["i_OutReading"]);
                    ic.s_RefQual1 = sqlRead["s_RefQual1"].ToString();
                    ic.s_Ref1 = sqlRead["s_Ref1"].ToString();
                    ic.s_RefQual2 = sqlRead["s_RefQual2"].ToString();
                    ic.s_Ref2 = sqlRead["s_Ref2"].ToString();
                    ic.s_RefQual3 = sqlRead["s_RefQual3"].ToString();
                    ic.s_Ref3 = sqlRead["s_Ref3"].ToString();
                    ic.s_DisposalSortingCode = sqlRead["s_DisposalSortingCode"].ToString();
                    ic.s_ActionCode = sqlRead["s_ActionCode"].ToString();
                    ic.s_ItemCode = sqlRead["s_ItemCode"].ToString();
                    ic.s_DiagnosisCode = sqlRead["s_DiagnosisCode"].ToString();
                    // Nullable text columns such as the references and stamp_updated come back as
                    // empty strings through DBNull.ToString. The integer columns read here are NOT
                    // NULL in Item, so Convert.ToInt32 always receives a value.
                    ic.s_StampUpdated = sqlRead["stamp_updated"].ToString();
                    ic.i_Deleted = Convert.ToInt32(sqlRead["i_Deleted"]);
                    bresult = true;
                }
                else
                {
                    // A miss leaves sErrMessage empty, which is how a caller tells it from a query
                    // error.
                    bresult = false;
                }

                sqlRead.Close();
                sqlRead.Dispose();

                sqlComm.Dispose();
            }
            catch (SqlCeException SqlExp)
            {
                sErrMessage = SqlExp.ToString();
                iErrCode = SqlExp.HResult;

                bresult = false;
            }


            return (bresult);
        }


        /// <summary>
        /// Flip all loaded items (status 1 or 2) to unloaded and tag them with the unload group
        /// 
        /// 
        /// </summary>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool ItemMarkUnload(string s_UnloadGroup, ref string sErrMessage, ref int iErrCode)
        {

            // One UPDATE raises by 10 the status of each row at Processed or ProcessedAsAdd and
            // stamps it with the unload group. Rows at any other status are left untouched.
            bool bresult = true;

            //
            sErrMessage = "";
            iErrCode = 0;


            string sTable = "[Item]";
            // The database adds 10 to each row's current value, so a row at status n becomes n +
            // 10. A repeat call moves those rows again only if n + 10 is itself Processed or
            // ProcessedAsAdd.
            string sCmd = "update " + sTable +
                        " set i_Status = i_Status + " + 10 + ","+
            "s_UnloadGroup ='" + SqlText(s_UnloadGroup) + "'" +
                        " where i_Status = " + (int)Definitions.eStatus.Processed + " or i_Status = " + (int)Definitions.eStatus.ProcessedAsAdd;

            try
            {
                bresult    = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
            }
            catch (Exception e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bresult = false;
                return (bresult);

            }


            return (bresult);
        }


        /// <summary>
        /// Update the config to set the last used batch number
        /// This is spBatchRef in the work objects
        /// </summary>
        /// <param name="ci"></param>
        /// <param name="sErrMessage"></param>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        public bool LastUsedAddorUpdate(ConfigClass ci, ref string sErrMessage, ref int iErrCode)
        {

            // Uses the same lookup as ConfigItemAddorUpdate, by s_Code and i_ConfigID, but when a
            // row is found only i_Long1 is written. No counters are kept.
            bool bresult = true;

            string sTable = Definitions.Table.CONFIG;
            string sCmd;
            string sColname = Definitions.ConfigColumn.CODE;
            string sResult = "";

            iErrCode = 0;
            sErrMessage = "";

            if (SelectReturnStringCol(sTable, "s_Code = '" + SqlText(ci.s_Code) + "' and i_ConfigID = " + ci.i_ConfigID, sColname, ref sResult, ref sErrMessage, ref iErrCode))
            {//It's in there so update
                // This update is keyed on ci.i_UniqueID, not on the code and ID just matched, so
                // ci must carry the identity of that Config row.
                sCmd = "update " + sTable +
                    " set i_Long1 = " + ci.i_Long1.ToString() +
                    " where i_UniqueID = " + ci.i_UniqueID;


                try
                {
                    bresult = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
                }
                catch (Exception e)
                {
                    sErrMessage = e.ToString();
                    iErrCode = e.HResult;
                    bresult = false;
                    return (bresult);

                }
            }

            else //add a new row
            {
                // When no row matches, the full insert is used, so the new row gets every Config
                // column, i_Long1 included.
                sCmd = "insert into " + sTable +
                    " (i_ConfigID, s_Code, s_Descr, s_Text1Qual, s_Text1, s_Text2Qual, s_Text2, s_Text3Qual, s_Text3, " +
                    "i_Long1, i_Long2, i_Long3, " +
                    "stamp_updated, i_Deleted) values (" +
                     ci.i_ConfigID.ToString() +
                    ", '" + SqlText(ci.s_Code) +
                    "', '" + SqlText(ci.s_Descr) +
                    "', '" + SqlText(ci.s_Text1Qual) +
                    "', '" + SqlText(ci.s_Text1) +
                    "', '" + SqlText(ci.s_Text2Qual) +
                    "', '" + SqlText(ci.s_Text2) +
                    "', '" + SqlText(ci.s_Text3Qual) +
                    "', '" + SqlText(ci.s_Text3) +
                    "', " + ci.i_Long1.ToString() +
                    ", " + ci.i_Long2.ToString() +
                    ", " + ci.i_Long3.ToString() +
                    ", '" + SqlText(ci.s_StampUpdated) +
                    "', " + ci.i_Deleted.ToString() + " ) ";

                try
                {
                    bresult = GlobalVars.dbi.ExecuteNonQuery(sCmd, ref sErrMessage, ref iErrCode);
                }
                catch (Exception e)
                {
                    sErrMessage = e.ToString();
                    iErrCode = e.HResult;
                    bresult = false;
                    return (bresult);

                }
            }

            return (bresult);

        }
        
        #endregion
    }
}
