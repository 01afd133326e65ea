/*
 * Opens Settings from the second home menu item, checks two boxes and saves. It then checks that
 * the settings list holds TRUE for the checked add-on box and FALSE for the unchecked new-reg box.
 */
using System.Windows.Forms;
using Xunit;

namespace Dalvetec.Tests
{
    public class SettingsTests : TestHome
    {
        [Fact]
        public void SaveWritesTheBoxesAndReloadsTheSettings()
        {
            Modal<Settings>(Home.Menu.MenuItems[1].PerformClick, delegate(Settings dialog) {
                Find<CheckBox>(dialog, "checkAddOn").Checked = true;
                Find<CheckBox>(dialog, "checkSimpleCSV").Checked = true;
                Click(dialog, "buttonSave");
            });
            Assert.True(Opened.IsDisposed);
            string s_Value = "";
            GlobalVars.settingList.GetSetting(Definitions.defAddOnPermitted, ref s_Value);
            Assert.Equal("TRUE", s_Value);
            GlobalVars.settingList.GetSetting(Definitions.defNewRegOutRead, ref s_Value);
            Assert.Equal("FALSE", s_Value);

            // A fresh dialog reads the saved values back, so only the checked CSV format box is
            // ticked.
            using (Settings dialog = new Settings()) {
                dialog.Show();
                Assert.True(Find<CheckBox>(dialog, "checkSimpleCSV").Checked);
                Assert.False(Find<CheckBox>(dialog, "checkSummitXML").Checked);
            }
        }
    }
}
