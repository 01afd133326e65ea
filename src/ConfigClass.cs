/*
 * Holds one configuration record as public fields. The constructor calls Init, which sets every
 * number to zero and every string to empty so no string field starts out null.
 */
using System.Windows.Forms;

namespace Dalvetec {
    internal class ConfigClass {
		public int	i_UniqueID;
		public int	i_ConfigID;
		public string	s_Code;
		public string	s_Descr;
		public string s_Text1Qual;
		public string s_Text1;
		public string s_Text2Qual;
		public string s_Text2;
		public string s_Text3Qual;
		public string s_Text3;
		public int	i_Long1;
		public int	i_Long2;
		public int	i_Long3;
		public string	s_StampUpdated;
		public short	i_Deleted;

        // initialization
        public ConfigClass() { 
			Init();
		}
        public void Init() {
			// i_ConfigID is not reset here, so a later Init call leaves its old value in place.
			i_UniqueID = i_Long1 = i_Long2 = i_Long3 = 0;
			i_Deleted = 0;
			s_Code = s_Descr = s_Text1Qual = s_Text1 = s_Text2Qual = s_Text2 = s_Text3Qual = s_Text3 = s_StampUpdated = "";
		}
    }
}
