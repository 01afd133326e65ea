/*
 * Shows one check box per option and keeps each in step with its stored setting. On load, each box
 * is set from IsSettingOn. Save writes every box back through SaveSetting, reloads
 * GlobalVars.settingList and closes, while Cancel closes without writing. IsSettingOn is also what
 * the unload uses to choose its formats.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalvetec
{
	/// <summary>
	/// The user options, kept as Setting rows of the Config table; a box is on when its s_Text1
	/// reads "TRUE" in any case.
	/// </summary>
	public class Settings : System.Windows.Forms.Form
	{
		#region windows
		public Settings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkAddOn = new System.Windows.Forms.CheckBox();
			this.checkNewRegOutRead = new System.Windows.Forms.CheckBox();
			this.checkSimpleCSV = new System.Windows.Forms.CheckBox();
			this.checkManifestTXT = new System.Windows.Forms.CheckBox();
			this.checkSummitXML = new System.Windows.Forms.CheckBox();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkAddOn
			// 
			this.checkAddOn.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.checkAddOn.Location = new System.Drawing.Point(12, 12);
			this.checkAddOn.Name = "checkAddOn";
			this.checkAddOn.Size = new System.Drawing.Size(216, 28);
			this.checkAddOn.TabIndex = 1;
			this.checkAddOn.Text = "Allow add-on items";
			// 
			// checkNewRegOutRead
			// 
			this.checkNewRegOutRead.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.checkNewRegOutRead.Location = new System.Drawing.Point(12, 44);
			this.checkNewRegOutRead.Name = "checkNewRegOutRead";
			this.checkNewRegOutRead.Size = new System.Drawing.Size(216, 28);
			this.checkNewRegOutRead.TabIndex = 2;
			this.checkNewRegOutRead.Text = "New register / out reading";
			// 
			// checkSimpleCSV
			// 
			this.checkSimpleCSV.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.checkSimpleCSV.Location = new System.Drawing.Point(12, 76);
			this.checkSimpleCSV.Name = "checkSimpleCSV";
			this.checkSimpleCSV.Size = new System.Drawing.Size(216, 28);
			this.checkSimpleCSV.TabIndex = 3;
			this.checkSimpleCSV.Text = "Unload simple CSV";
			// 
			// checkManifestTXT
			// 
			this.checkManifestTXT.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.checkManifestTXT.Location = new System.Drawing.Point(12, 108);
			this.checkManifestTXT.Name = "checkManifestTXT";
			this.checkManifestTXT.Size = new System.Drawing.Size(216, 28);
			this.checkManifestTXT.TabIndex = 4;
			this.checkManifestTXT.Text = "Unload manifest TXT";
			// 
			// checkSummitXML
			// 
			this.checkSummitXML.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.checkSummitXML.Location = new System.Drawing.Point(12, 140);
			this.checkSummitXML.Name = "checkSummitXML";
			this.checkSummitXML.Size = new System.Drawing.Size(216, 28);
			this.checkSummitXML.TabIndex = 5;
			this.checkSummitXML.Text = "Unload Summit XML";
			// 
			// buttonSave
			// 
			this.buttonSave.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonSave.Location = new System.Drawing.Point(12, 210);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(100, 46);
			this.buttonSave.TabIndex = 6;
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonCancel.Location = new System.Drawing.Point(128, 210);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 46);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// Settings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.checkSummitXML);
			this.Controls.Add(this.checkManifestTXT);
			this.Controls.Add(this.checkSimpleCSV);
			this.Controls.Add(this.checkNewRegOutRead);
			this.Controls.Add(this.checkAddOn);
			this.Name = "Settings";
			this.Text = "Settings";
			this.Load += new System.EventHandler(this.Settings_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region GlobalDeclarations

		private System.Windows.Forms.CheckBox checkAddOn;
		private System.Windows.Forms.CheckBox checkNewRegOutRead;
		private System.Windows.Forms.CheckBox checkSimpleCSV;
		private System.Windows.Forms.CheckBox checkManifestTXT;
		private System.Windows.Forms.CheckBox checkSummitXML;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;
		#endregion

		#region Events

		private void Settings_Load(object sender, System.EventArgs e)
		{
			checkAddOn.Checked = IsSettingOn(Definitions.defAddOnPermitted);
			checkNewRegOutRead.Checked = IsSettingOn(Definitions.defNewRegOutRead);
			checkSimpleCSV.Checked = IsSettingOn(Definitions.defUnloadFmtSimpleCSV);
			checkManifestTXT.Checked = IsSettingOn(Definitions.defUnloadFmtManifestTXT);
			checkSummitXML.Checked = IsSettingOn(Definitions.defUnloadFmtSummitXML);
		}

		/// <summary>
		/// Boxes written before a failing one stay saved, since each call writes its row at once.
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			// Each box is written in turn; the first failure is shown and the dialog stays open.
			if (!SaveSetting(Definitions.defAddOnPermitted, checkAddOn) ||
				!SaveSetting(Definitions.defNewRegOutRead, checkNewRegOutRead) ||
				!SaveSetting(Definitions.defUnloadFmtSimpleCSV, checkSimpleCSV) ||
				!SaveSetting(Definitions.defUnloadFmtManifestTXT, checkManifestTXT) ||
				!SaveSetting(Definitions.defUnloadFmtSummitXML, checkSummitXML))
				return;

			// reload the settings so that Continue and Load/Unload see the new values
			GlobalVars.settingList.LoadCollection();
			this.Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Nothing is written and settingList is not reloaded, so the stored values stay as
			// they were.
			this.Close();
		}
		#endregion

		#region Private Methods
		//---------------------------------------------------------------------------
		//	Function:   IsSettingOn
		//
		//	Purpose:    true when the setting reads "TRUE" in any case; Load/Unload asks it too
		//---------------------------------------------------------------------------
		internal static bool IsSettingOn(string s_Code)
		{
			// myString starts empty, so unless GetSetting fills it the setting reads as off.
			string myString = "";
			GlobalVars.settingList.GetSetting(s_Code, ref myString);
			// Only the word TRUE counts, whether as TRUE, true or True; FALSE, 1 and an empty
			// value are all off.
			return (myString.ToUpper() == "TRUE");
		}

		//---------------------------------------------------------------------------
		//	Function:   SaveSetting
		//
		//	Purpose:    writes one box as a Setting row of the Config table
		//---------------------------------------------------------------------------
		private bool SaveSetting(string s_Code, CheckBox checkBox)
		{
			int i_Error = 0;
			int i_Updated = 0;
			int i_Added = 0;
			string s_Error = "";
			ConfigClass configClass = new ConfigClass();

			// The row is keyed by the Setting config ID and the code. Its description is the box
			// caption, and s_Text1 holds TRUE or FALSE in upper case, the form IsSettingOn
			// matches.
			configClass.i_ConfigID = (int)Definitions.eConfigID.Setting;
			configClass.s_Code = s_Code;
			configClass.s_Descr = checkBox.Text;
			configClass.s_Text1 = checkBox.Checked ? "TRUE" : "FALSE";
			configClass.s_StampUpdated = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			// The added and updated counts are not used; only success or failure matters here.
			if (!GlobalVars.dbi.ConfigItemAddorUpdate(configClass, ref s_Error, ref i_Error, ref i_Updated, ref i_Added)) {
				string messageBoxCaption = "Save Settings";
				MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
				MessageBox.Show(s_Error, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return true;
		}
		#endregion
	}
}
