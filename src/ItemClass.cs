using System;

namespace Dalvetec
{
    class ItemClass
    {
        /// <summary>
        /// CLASS : ItemClass
        /// ~~~~~~~~~~~~~~~~~
        /// DATE  : 20-08-14
        /// VER   : 1.00
        ///
        /// A Generic Item Class based upon database fields below
        /// 
        /// </summary>
        /// 
        public int i_UniqueID;            // Unique Id field
        public int i_BatchID;             // Batch ID.
        public int i_Status;              // 0 - Match; 1 - Replacement; 2 - Unmatched; 3 - Deleted

        /* Item Fields and Properties */
        public string s_ID;               // Dalvetec ID
        public string s_ScanOrig;         // Original Barcode
        public string s_ReplaceScan;      // Replacement ID
        public string s_NewRegister;      // New Register Status
        public int i_OutReading;          // Out Of Range Reading
        public string s_RefQual1;         // Reference Limit 1
        public string s_Ref1;             // Reference Value 1
        public string s_RefQual2;         // Reference Limit 2
        public string s_Ref2;             // Reference Value 2
        public string s_RefQual3;         // Reference Limit 3
        public string s_Ref3;             // Reference Value 3
        public string s_DisposalSortingCode;  // Item Disposal Code
        public string s_ActionCode;       // Item Action Code
        public string s_ItemCode;         // Item Code
        public string s_DiagnosisCode;    // Diagnosis Code
        public string s_StampUpdated;     // Date Updated    
        public int i_Deleted;             // Entry has been deleted.

        public ItemClass()
        {
            // Strings start as empty rather than null, except the four fields Init skips.
            Init();
        }

        /// <summary>
        /// Init leaves s_NewRegister, s_ActionCode, s_ItemCode and s_DiagnosisCode untouched, so
        /// they are null on a new object and keep their old values when an existing object is
        /// reset.
        /// </summary>
        public void Init()
        {
            // A reset status of 0 is the same value the status field lists for a match.
            i_UniqueID = i_Deleted = i_BatchID = i_OutReading = i_Status = 0;
            s_ID = s_ScanOrig = s_ReplaceScan = s_RefQual1 = s_Ref1 = s_RefQual2 =
            s_Ref2 = s_RefQual3 = s_Ref3 = s_DisposalSortingCode = s_StampUpdated = "";
        }

    }
}
