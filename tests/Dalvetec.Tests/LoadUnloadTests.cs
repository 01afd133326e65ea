/*
 * Checks loading config and item files and unloading processed items to the transfer folder.
 * Unload opens a LoadUnload dialog, clicks Unload and returns the messages followed by the result
 * box, which is why the tests match on a prefix. ChooseFormats turns on the CSV, manifest and XML
 * outputs through the Settings dialog, and Unload needs them before it writes anything.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Dalvetec.Tests
{
    public class LoadUnloadTests : TestHome
    {
        string Unload()
        {
            using (LoadUnload dialog = new LoadUnload()) {
                dialog.Show();
                string captions = Click(dialog, "buttonUnload");
                return captions + Find<TextBox>(dialog, "textResult").Text;
            }
        }

        void ChooseFormats()
        {
            using (Settings dialog = new Settings()) {
                dialog.Show();
                Find<CheckBox>(dialog, "checkSimpleCSV").Checked = true;
                Find<CheckBox>(dialog, "checkManifestTXT").Checked = true;
                Find<CheckBox>(dialog, "checkSummitXML").Checked = true;
                Click(dialog, "buttonSave");
            }
        }

        [Fact]
        public void LoadAddsConfigRowsAndItems()
        {
            // The nine config lines are all added, giving two actions, the second being the
            // replace action, and two destinations. The two item lines add ITEM001 and ITEM002.
            string result = Load(ConfigLines, ItemLines);
            Assert.Contains("config.txt: 9 added, 0 updated, 0 rejected", result);
            Assert.Contains("itemload.csv: 2 added, 0 updated, 0 rejected", result);
            Assert.Equal(2, GlobalVars.actionList.dataTable.Rows.Count);
            Assert.Equal(1, GlobalVars.actionList.dataTable.Rows[1]["i_Replace"]);
            Assert.Equal(2, GlobalVars.destinationList.dataTable.Rows.Count);
            Assert.Equal(2, Count("A"));
            Assert.Equal("B", Column("ITEM002", "s_DisposalSortingCode"));
            Assert.Equal("Loaded", Find<TextBox>(Home, "textStatus").Text);
            Assert.Equal("2", Find<TextBox>(Home, "textCount").Text);
            Assert.True(Opened.IsDisposed);
        }

        [Fact]
        public void LoadAgainUpdatesAndCountsRejectedLines()
        {
            Load(ConfigLines, ItemLines);
            // Loading the same lines again updates each one. The extra config line is rejected,
            // and so is the item line with "zz" in its fourth field, so the count stays 2; the
            // unload test below shows that "0" in that field is accepted.
            string result = Load(ConfigLines + "\nx,BAD,not a number\n", ItemLines + "ITEM003,SCAN003,,zz\n");
            Assert.Contains("config.txt: 0 added, 9 updated, 1 rejected", result);
            Assert.Contains("itemload.csv: 0 added, 2 updated, 1 rejected", result);
            Assert.Equal(2, Count("A"));
        }

        [Fact]
        public void LoadWithNoFilesSaysWhereToPutThem()
        {
            using (LoadUnload dialog = new LoadUnload()) {
                dialog.Show();
                // Load stops with this message when no load files are in place.
                Assert.Equal("Missing Load Files;", Click(dialog, "buttonLoad"));
            }
        }

        [Fact]
        public void UnloadWritesTheProcessedItemsOnce()
        {
            Load(ConfigLines, ItemLines + "ITEM003,SCAN003,,0\n");
            // The refusals come in order: first no format has been chosen, then formats are chosen
            // but no item is processed yet.
            Assert.StartsWith("Missing Unload Format;", Unload());
            ChooseFormats();
            Assert.StartsWith("Nothing To Unload;", Unload());
            ItemClass itemClass = new ItemClass();
            string s_Error = "";
            int i_Error = 0;
            // ItemFindByScan fills itemClass from the scan, and marking it Processed with an
            // action is what makes it eligible for unload. ITEM002 is left as loaded.
            foreach (string s_Scan in new[] { "SCAN001", "SCAN003" }) {
                GlobalVars.dbi.ItemFindByScan(s_Scan, ref itemClass, ref s_Error, ref i_Error);
                itemClass.i_Status = (int)Definitions.eStatus.Processed;
                itemClass.s_ActionCode = "REP";
                Assert.True(GlobalVars.dbi.ItemUpdateEditedFields(itemClass, ref s_Error, ref i_Error), s_Error);
            }

            Assert.StartsWith("Unloaded 2 items, group 1", Unload());
            string[] csv = File.ReadAllLines(Definitions.defXFERFolder + Definitions.defSimpleCSVItemUnloadFileName);
            Assert.Equal(2, csv.Length);
            // The CSV has one line per item and no header, while the tab-separated manifest adds a
            // header line, giving 3 lines for 2 items.
            Assert.StartsWith("ITEM001,SCAN001,,,0,REP,,,A,1,", csv[0]);
            Assert.StartsWith("ITEM003,", csv[1]);
            string[] manifest = File.ReadAllLines(Definitions.defXFERFolder + Definitions.defManifestTXTItemUnloadFileName);
            Assert.Equal(3, manifest.Length);
            Assert.StartsWith("s_ID\ts_ScanOrig\t", manifest[0]);
            Assert.Contains("<s_ID>ITEM003</s_ID>", File.ReadAllText(Definitions.defXFERFolder + Definitions.defSummitXMLItemUnloadFileName));
            // Unloaded items move to status 11 and are stamped with group 1, so the next unload
            // finds nothing.
            Assert.Equal("11", Column("ITEM001", "i_Status"));
            Assert.Equal("1", Column("ITEM001", "s_UnloadGroup"));
            Assert.Equal("0", Column("ITEM002", "i_Status"));

            Assert.StartsWith("Nothing To Unload;", Unload());
            // itemClass still holds ITEM003 from the last loop pass. Marking it Processed again
            // yields a second unload, group 2, with one item.
            itemClass.i_Status = (int)Definitions.eStatus.Processed;
            GlobalVars.dbi.ItemUpdateEditedFields(itemClass, ref s_Error, ref i_Error);
            Assert.StartsWith("Unloaded 1 items, group 2", Unload());
        }
    }
}
