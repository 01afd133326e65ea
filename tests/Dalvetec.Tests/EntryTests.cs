/*
 * Drives the Entry scan dialog against a database loaded with the shared config and item lines.
 * Open sets the add-on and new-reg globals and then builds and shows a fresh dialog. Save fills in
 * the action, scan and replacement, clicks Save and returns what Click reports; an empty string
 * means the save went through. The database is then checked through Column and Count.
 */
using System.Windows.Forms;
using Xunit;

namespace Dalvetec.Tests
{
    public class EntryTests : TestHome
    {
        Entry dialog;

        /// <summary>
        /// This runs before every test, because xUnit makes a new instance each time, so every test
        /// starts with ITEM001 and ITEM002 in the database.
        /// </summary>
        public EntryTests()
        {
            Load(ConfigLines, ItemLines);
        }

        void Open(bool b_AddOnItemPermitted)
        {
            // The globals are set before the dialog is constructed. Closing the previous dialog
            // keeps a single Entry open per test.
            GlobalVars.b_AddOnItemPermitted = b_AddOnItemPermitted;
            GlobalVars.b_ProcessNewRegOutRead = false;
            if (dialog != null)
                dialog.Close();
            dialog = new Entry();
            dialog.Show();
        }

        string Save(string s_Scan, int i_Action, string s_Replace)
        {
            Find<ComboBox>(dialog, "comboAction").SelectedIndex = i_Action;
            Find<TextBox>(dialog, "textScan").Text = s_Scan;
            Find<TextBox>(dialog, "textReplace").Text = s_Replace;
            return Click(dialog, "buttonSave");
        }

        [Fact]
        public void ScanSavesTheItemWithTheChosenCodes()
        {
            Modal<Entry>(Find<Button>(Home, "buttonContinue").PerformClick, delegate(Entry ent) {
                dialog = ent;
                Find<ComboBox>(dialog, "comboDiagnosis").SelectedIndex = 1;
                Assert.Equal("", Save("ITEM002", 0, ""));
                // ITEM002 was loaded with disposal code B, whose destination description is Scrap,
                // so the confirmation names it. The scan box is then cleared for the next item.
                Assert.Equal("Saved ITEM002\r\nScrap", Find<Label>(dialog, "labelLast").Text);
                Assert.Equal("", Find<TextBox>(dialog, "textScan").Text);
                Click(dialog, "buttonDone");
            });
            // After Done the item holds status 1, action 0 is stored as REP and diagnosis index 1
            // as LEAK, and the home screen counts one processed item.
            Assert.Equal("1", Column("ITEM002", "i_Status"));
            Assert.Equal("REP", Column("ITEM002", "s_ActionCode"));
            Assert.Equal("PUMP", Column("ITEM002", "s_ItemCode"));
            Assert.Equal("LEAK", Column("ITEM002", "s_DiagnosisCode"));
            Assert.Equal("1", Find<TextBox>(Home, "textProcessed").Text);
            Assert.True(Opened.IsDisposed);
        }

        [Fact]
        public void ScanFindsAnItemByItsOriginalOrReplacementScan()
        {
            Open(false);
            // SCAN001 is ITEM001's original scan, so it finds that item. After that, the
            // replacement NEW001 alone finds the item again, the later save overwrites the action,
            // and no new item is added.
            Assert.Equal("", Save("SCAN001", 1, "NEW001"));
            Assert.Equal("NEW001", Column("ITEM001", "s_ReplaceScan"));
            Assert.Equal("RPLC", Column("ITEM001", "s_ActionCode"));
            Assert.Equal("", Save("NEW001", 0, ""));
            Assert.Equal("REP", Column("ITEM001", "s_ActionCode"));
            Assert.Equal(2, Count("A"));
            dialog.Close();
        }

        [Fact]
        public void ReplaceActionNeedsAReplacementScan()
        {
            Open(false);
            // Action 1 is the replace action. It refuses to save without a replacement and leaves
            // the item unprocessed, and the replacement box is enabled only while that action is
            // chosen.
            Assert.Equal("Missing Replacement;", Save("ITEM001", 1, ""));
            Assert.Equal("0", Column("ITEM001", "i_Status"));
            Assert.True(Find<TextBox>(dialog, "textReplace").Enabled);
            Find<ComboBox>(dialog, "comboAction").SelectedIndex = 0;
            Assert.False(Find<TextBox>(dialog, "textReplace").Enabled);
            dialog.Close();
        }

        [Fact]
        public void UnknownScanIsRefusedOrAddedAsAddOn()
        {
            Open(false);
            // Without add-on permission an unknown scan is refused. With permission the scan
            // becomes a new item whose ID and original scan are the scan itself, with status 2.
            Assert.Equal("Item Not Found;", Save("NEW9", 0, ""));
            Assert.Equal(2, Count("A"));
            Open(true);
            Assert.Equal("", Save("NEW9", 0, ""));
            Assert.Equal("2", Column("NEW9", "i_Status"));
            Assert.Equal("NEW9", Column("NEW9", "s_ScanOrig"));
            Assert.Equal("REP", Column("NEW9", "s_ActionCode"));
            dialog.Close();
        }

        [Fact]
        public void ANewDialogStartsWithTheLastChoices()
        {
            Open(false);
            // Reopening shows the action and item type used in the last save, while the diagnosis,
            // untouched here, sits at index 0.
            Find<ComboBox>(dialog, "comboItemType").SelectedIndex = 1;
            Assert.Equal("", Save("ITEM001", 1, "NEW001"));
            Open(false);
            Assert.Equal(1, Find<ComboBox>(dialog, "comboAction").SelectedIndex);
            Assert.Equal(1, Find<ComboBox>(dialog, "comboItemType").SelectedIndex);
            Assert.Equal(0, Find<ComboBox>(dialog, "comboDiagnosis").SelectedIndex);
            dialog.Close();
        }
    }
}
