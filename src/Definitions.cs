/*
 * Holds shared constants: status and config-category enums with fixed numeric values, storage
 * folder and file names, and text codes. It also holds nested classes that name the Config table
 * and its code column.
 */
using System;

namespace Dalvetec {
  class Definitions {

    public enum eStatus {
      NotProcessed = 0,
      Processed = 1,
      ProcessedAsAdd = 2,
      ProcessedAndUnloaded = 11,
      ProcessedAsAddAndUnloaded = 12,
    };

    /// <summary>
    /// The list classes select their category's rows by comparing i_ConfigID in the Config table
    /// with these values.
    /// </summary>
    public enum eConfigID {
     Setting = 7,
     ItemAddControl = 101,
     LastUsed = 501,
     Action = 1971,
     ItemType = 1972,
     Diagnosis = 1973,
     Destination = 1974,
    };

    /// <summary>
    /// Folder paths start and end with a backslash, so a file name such as defDatabaseName can be
    /// appended directly.
    /// </summary>
    public static string defDatabaseFolder = "\\Application Data\\dalvetec db\\";
    public static string defXFERFolder = "\\Application Data\\dalvetec xfer\\";
    public static string defDatabaseName = "dalvetec.sdf";
    public static string defXMLDownloadFileName = "dalvetec-dl.xml";
    public static string defXMLUploadFileName = "dalvetec-ul.xml";
    public static string defConfigLoadFileName = "config.txt";
    public static string defItemLoadFileName = "itemload.csv";
    public static string defSimpleCSVItemUnloadFileName = "itemunload.csv";
    public static string defManifestTXTItemUnloadFileName = "manifest.txt";
    public static string defSummitXMLItemUnloadFileName = "summit.xml";
    public static string defAddOnPermitted = "ALLOWADD";
    public static string defNewRegOutRead = "NEWREGOUTREAD";
    public static string defLastUsedActionIdx = "ACTIONIDX";
    public static string defLastUsedItemTypeIdx = "ITEMTYPEIDX";
    public static string defLastUsedDiagnosisIdx = "DIAGNOSISIDX";
    public static string defLastUsedUnloadGroupNo = "UNLOADGRPNO";
    public static string defUnloadFmtSimpleCSV = "UNLOADSIMPLECSV";
    public static string defUnloadFmtManifestTXT = "UNLOADMANIFESTTXT";
    public static string defUnloadFmtSummitXML = "UNLOADSUMMITXML";

    public class Table {
      /// <summary>
      /// This is the same table name that the list classes spell out as a literal.
      /// </summary>
      public static string CONFIG = "Config";
    }

    public class ConfigColumn {
      /// <summary>
      /// This matches the s_Code column that every list class reads and that LastUsedList uses as
      /// its lookup key.
      /// </summary>
      public static string CODE = "s_Code";
    }

  }
}
