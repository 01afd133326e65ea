/*
 * Moves data between the handheld database and the transfer folder. Load reads a config file and
 * an item file, each with one comma-separated row per line, adds or updates rows through
 * GlobalVars.dbi, reports added, updated and rejected counts, and reloads the shared lists. Unload
 * needs at least one output format switched on and reads the processed items not yet unloaded into
 * a DataTable. It then takes the next group number, writes each chosen file and only then marks
 * the items with that group. A failure at any step shows a message and stops, leaving later steps
 * undone.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dalvetec
{
	/// <summary>
	/// Loads the configuration and the item list from the transfer folder, and unloads the
	/// processed items to files there for the office.
	/// </summary>
	public class LoadUnload : System.Windows.Forms.Form
	{
		#region windows
		public LoadUnload()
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
			this.buttonLoad = new System.Windows.Forms.Button();
			this.buttonUnload = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.textResult = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonLoad
			// 
			this.buttonLoad.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonLoad.Location = new System.Drawing.Point(12, 9);
			this.buttonLoad.Name = "buttonLoad";
			this.buttonLoad.Size = new System.Drawing.Size(104, 46);
			this.buttonLoad.TabIndex = 1;
			this.buttonLoad.Text = "Load";
			this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
			// 
			// buttonUnload
			// 
			this.buttonUnload.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonUnload.Location = new System.Drawing.Point(124, 9);
			this.buttonUnload.Name = "buttonUnload";
			this.buttonUnload.Size = new System.Drawing.Size(104, 46);
			this.buttonUnload.TabIndex = 2;
			this.buttonUnload.Text = "Unload";
			this.buttonUnload.Click += new System.EventHandler(this.buttonUnload_Click);
			// 
			// textResult
			// 
			this.textResult.BackColor = System.Drawing.Color.White;
			this.textResult.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.textResult.Location = new System.Drawing.Point(12, 61);
			this.textResult.Multiline = true;
			this.textResult.Name = "textResult";
			this.textResult.ReadOnly = true;
			this.textResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textResult.Size = new System.Drawing.Size(216, 143);
			this.textResult.TabIndex = 3;
			// 
			// buttonClose
			// 
			this.buttonClose.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonClose.Location = new System.Drawing.Point(12, 210);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(216, 46);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// LoadUnload
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.textResult);
			this.Controls.Add(this.buttonUnload);
			this.Controls.Add(this.buttonLoad);
			this.Name = "LoadUnload";
			this.Text = "Load/Unload";
			this.ResumeLayout(false);

		}
		#endregion

		#region GlobalDeclarations

		private System.Windows.Forms.Button buttonLoad;
		private System.Windows.Forms.Button buttonUnload;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.TextBox textResult;

		// the columns written to the unload files, in file order
		private static string[] unloadColumns = { "s_ID", "s_ScanOrig", "s_ReplaceScan", "s_NewRegister", "i_OutReading",
			"s_ActionCode", "s_ItemCode", "s_DiagnosisCode", "s_DisposalSortingCode", "i_Status", "stamp_updated" };
		#endregion

		#region Events

		private void buttonLoad_Click(object sender, System.EventArgs e)
		{
			string configFile = Definitions.defXFERFolder + Definitions.defConfigLoadFileName;
			string itemFile = Definitions.defXFERFolder + Definitions.defItemLoadFileName;

			// Either file alone is enough; the load stops only when both are missing.
			if (!File.Exists(configFile) && !File.Exists(itemFile)) {
				string messageBoxCaption = "Missing Load Files";
				string messageBoxText = "There is no " + Definitions.defConfigLoadFileName + " or " + Definitions.defItemLoadFileName +
					" in " + Definitions.defXFERFolder + ".  Please copy the load files there.";
				MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
				MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			string result = "";
			// The config file is loaded before the item file, and each adds its own summary line
			// to the result.
			if (File.Exists(configFile))
				result += LoadConfigFile(configFile);
			if (File.Exists(itemFile))
				result += LoadItemFile(itemFile);

			// reload the lists so that Continue and Settings see the new rows without a restart
			GlobalVars.settingList.LoadCollection();
			GlobalVars.actionList.LoadCollection();
			GlobalVars.diagnosisList.LoadCollection();
			GlobalVars.itemtypeList.LoadCollection();
			GlobalVars.destinationList.LoadCollection();

			textResult.Text = result;
		}

		private void buttonUnload_Click(object sender, System.EventArgs e)
		{
			string messageBoxCaption;
			string messageBoxText;
			MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
			// The three format flags are read from the settings at the time of the click, so a
			// change saved in Settings applies to the next unload.
			bool b_SimpleCSV = Settings.IsSettingOn(Definitions.defUnloadFmtSimpleCSV);
			bool b_ManifestTXT = Settings.IsSettingOn(Definitions.defUnloadFmtManifestTXT);
			bool b_SummitXML = Settings.IsSettingOn(Definitions.defUnloadFmtSummitXML);
			string s_Error = "";
			int i_Error = 0;

			if (!b_SimpleCSV && !b_ManifestTXT && !b_SummitXML) {
				messageBoxCaption = "Missing Unload Format";
				messageBoxText = "No unload format is chosen.  Please choose one in Settings.";
				MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			DataTable dataTable = new DataTable("Item");
			if (!ReadProcessedItems(dataTable, ref s_Error, ref i_Error)) {
				messageBoxCaption = "Unload - Read Items";
				MessageBox.Show(s_Error, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// An empty result stops before the group number is taken, so no number is spent on an
			// empty unload.
			if (dataTable.Rows.Count == 0) {
				messageBoxCaption = "Nothing To Unload";
				messageBoxText = "There are no processed items to unload.";
				MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// the group number is the last one used plus one; the list is reloaded after the save
			// since LastUsedAddorUpdate updates by i_UniqueID and a new row only gets it in the table
			int i_GroupNo;
			GlobalVars.lastusedList.GetValue(Definitions.defLastUsedUnloadGroupNo, out i_GroupNo);
			// For example, a stored value of 4 makes this unload group 5. The number is stored
			// before the files are written, so the next unload moves on to 6 even when this one
			// stops early.
			i_GroupNo += 1;
			GlobalVars.lastusedList.SetValue(Definitions.defLastUsedUnloadGroupNo, i_GroupNo);
			GlobalVars.lastusedList.SaveCollection();
			GlobalVars.lastusedList.LoadCollection();

			string result = "Unloaded " + dataTable.Rows.Count + " items, group " + i_GroupNo + "\r\n";
			try {
				// CreateDirectory does nothing when the folder already exists. Each file has a
				// fixed name and WriteAllLines replaces it, so an earlier unload's file is
				// overwritten.
				Directory.CreateDirectory(Definitions.defXFERFolder);
				if (b_SimpleCSV) {
					// The CSV form joins with commas and has no header line; values are written as
					// they are, without quoting.
					File.WriteAllLines(Definitions.defXFERFolder + Definitions.defSimpleCSVItemUnloadFileName, ItemLines(dataTable, ",", false));
					result += Definitions.defSimpleCSVItemUnloadFileName + "\r\n";
				}
				if (b_ManifestTXT) {
					File.WriteAllLines(Definitions.defXFERFolder + Definitions.defManifestTXTItemUnloadFileName, ItemLines(dataTable, "\t", true));
					result += Definitions.defManifestTXTItemUnloadFileName + "\r\n";
				}
				if (b_SummitXML) {
					// WriteXml writes the table named Item with the same columns as the text
					// files.
					dataTable.WriteXml(Definitions.defXFERFolder + Definitions.defSummitXMLItemUnloadFileName);
					result += Definitions.defSummitXMLItemUnloadFileName + "\r\n";
				}
			}
			catch (Exception exc) {
				// A write failure returns before ItemMarkUnload, so the items keep their processed
				// status and are read again by the next unload.
				messageBoxCaption = "Unload - Write Files";
				MessageBox.Show(exc.Message, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			// Marking comes after all files are written, and the group number is passed as text.
			if (!GlobalVars.dbi.ItemMarkUnload(i_GroupNo.ToString(), ref s_Error, ref i_Error)) {
				messageBoxCaption = "Unload - Mark Items";
				MessageBox.Show(s_Error, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			textResult.Text = result;
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Private Methods
		//---------------------------------------------------------------------------
		//	Function:   LoadConfigFile
		//
		//	Purpose:    adds or updates a Config row for each line of config.txt
		//---------------------------------------------------------------------------
		private string LoadConfigFile(string fileName)
		{
			// Field layout by index is 0 config ID, 1 code, 2 description, 3 to 8 three qualifier
			// and text pairs, and 9 to 11 three numbers. Lines are split on every comma and blank
			// lines are skipped without being counted. A short line keeps the ConfigClass defaults
			// for its missing fields, so 3,ABC,Desc loads ID 3, code ABC and description Desc.
			int i_Added = 0, i_Updated = 0, i_Rejected = 0;
			int i_Error = 0;
			string s_Error = "";

			foreach (string line in File.ReadAllLines(fileName)) {
				if (line.Trim().Length == 0)
					continue;
				string[] fields = line.Split(',');
				ConfigClass configClass = new ConfigClass();
				configClass.s_Code = Field(fields, 1, configClass.s_Code);
				configClass.s_Descr = Field(fields, 2, configClass.s_Descr);
				configClass.s_Text1Qual = Field(fields, 3, configClass.s_Text1Qual);
				configClass.s_Text1 = Field(fields, 4, configClass.s_Text1);
				configClass.s_Text2Qual = Field(fields, 5, configClass.s_Text2Qual);
				configClass.s_Text2 = Field(fields, 6, configClass.s_Text2);
				configClass.s_Text3Qual = Field(fields, 7, configClass.s_Text3Qual);
				configClass.s_Text3 = Field(fields, 8, configClass.s_Text3);
				configClass.s_StampUpdated = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				// Because || stops at the first true test, the database is written only when every
				// number that is present parses; a bad number or a failed add or update counts as
				// one rejection.
				if (!Number(fields, 0, ref configClass.i_ConfigID) || !Number(fields, 9, ref configClass.i_Long1) ||
					!Number(fields, 10, ref configClass.i_Long2) || !Number(fields, 11, ref configClass.i_Long3) ||
					!GlobalVars.dbi.ConfigItemAddorUpdate(configClass, ref s_Error, ref i_Error, ref i_Updated, ref i_Added))
					i_Rejected += 1;
			}
			// i_Added and i_Updated are passed by ref to every call, and whatever they hold at the
			// end is reported.
			return Definitions.defConfigLoadFileName + ": " + i_Added + " added, " + i_Updated + " updated, " + i_Rejected + " rejected\r\n";
		}

		//---------------------------------------------------------------------------
		//	Function:   LoadItemFile
		//
		//	Purpose:    adds or updates an unprocessed item for each line of itemload.csv
		//---------------------------------------------------------------------------
		private string LoadItemFile(string fileName)
		{
			// Field layout by index is 0 ID, 1 original scan, 2 new register, 3 out reading, 4 to
			// 9 three reference qualifier and value pairs, and 10 disposal sorting code. A missing
			// new register becomes empty rather than keeping the default.
			int i_Added = 0, i_Updated = 0, i_Rejected = 0;
			int i_Error = 0;
			string s_Error = "";

			foreach (string line in File.ReadAllLines(fileName)) {
				if (line.Trim().Length == 0)
					continue;
				string[] fields = line.Split(',');
				ItemClass itemClass = new ItemClass();
				// Loaded items start as NotProcessed, which the unload does not select, so they
				// leave the handheld only after being scanned.
				itemClass.i_Status = (int)Definitions.eStatus.NotProcessed;
				itemClass.s_ID = Field(fields, 0, itemClass.s_ID);
				itemClass.s_ScanOrig = Field(fields, 1, itemClass.s_ScanOrig);
				itemClass.s_NewRegister = Field(fields, 2, "");
				itemClass.s_RefQual1 = Field(fields, 4, itemClass.s_RefQual1);
				itemClass.s_Ref1 = Field(fields, 5, itemClass.s_Ref1);
				itemClass.s_RefQual2 = Field(fields, 6, itemClass.s_RefQual2);
				itemClass.s_Ref2 = Field(fields, 7, itemClass.s_Ref2);
				itemClass.s_RefQual3 = Field(fields, 8, itemClass.s_RefQual3);
				itemClass.s_Ref3 = Field(fields, 9, itemClass.s_Ref3);
				itemClass.s_DisposalSortingCode = Field(fields, 10, itemClass.s_DisposalSortingCode);
				itemClass.s_StampUpdated = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				if (!Number(fields, 3, ref itemClass.i_OutReading) ||
					!GlobalVars.dbi.ItemAddorUpdate(itemClass, ref s_Error, ref i_Error, ref i_Updated, ref i_Added))
					i_Rejected += 1;
			}
			return Definitions.defItemLoadFileName + ": " + i_Added + " added, " + i_Updated + " updated, " + i_Rejected + " rejected\r\n";
		}

		// a field left off the end of a line keeps the value it had
		private static string Field(string[] fields, int i, string s_Value)
		{
			// Present fields are trimmed; with three fields, asking for index 5 returns s_Value.
			return (i < fields.Length) ? fields[i].Trim() : s_Value;
		}

		// false when the field is there but is not a whole number
		private static bool Number(string[] fields, int i, ref int i_Value)
		{
			// A missing field returns true and leaves i_Value as it was. A present field is parsed
			// after trimming, and a failed parse also sets i_Value to 0.
			return (i >= fields.Length) || int.TryParse(fields[i].Trim(), out i_Value);
		}

		//---------------------------------------------------------------------------
		//	Function:   ReadProcessedItems
		//
		//	Purpose:    fills the table with the items processed and not yet unloaded
		//---------------------------------------------------------------------------
		private bool ReadProcessedItems(DataTable dataTable, ref string s_Error, ref int i_Error)
		{
			SqlCeDataReader ceReader = null;
			// Both statuses that SaveScan writes are selected, built from the enum's integer
			// values.
			string f_Condition = "i_Status = " + (int)Definitions.eStatus.Processed + " or i_Status = " + (int)Definitions.eStatus.ProcessedAsAdd;

			// The order of unloadColumns sets the SELECT column list, the DataTable columns, the
			// header of the tab file and the field order of every line. Names starting with i_
			// become Int32 columns and the rest become strings, so stamp_updated is text.
			foreach (string column in unloadColumns)
				dataTable.Columns.Add(column, System.Type.GetType(column.StartsWith("i_") ? "System.Int32" : "System.String"));

			// On a false return the caller shows s_Error, and the table then has its columns but
			// no rows.
			if (!GlobalVars.dbi.SelectReturnReader("[Item]", f_Condition, "i_UniqueID", String.Join(", ", unloadColumns), ref ceReader, ref s_Error, ref i_Error))
				return false;
			while (ceReader.Read()) {
				DataRow dr = dataTable.NewRow();
				foreach (string column in unloadColumns)
					dr[column] = ceReader[column].ToString();
				dataTable.Rows.Add(dr);
			}
			ceReader.Close();
			ceReader.Dispose();
			return true;
		}

		// one line per item, the fields joined by the separator, after a line of column names if asked
		private static string[] ItemLines(DataTable dataTable, string separator, bool b_Header)
		{
			System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
			if (b_Header)
				lines.Add(String.Join(separator, unloadColumns));
			foreach (DataRow dr in dataTable.Rows)
				lines.Add(String.Join(separator, Array.ConvertAll(dr.ItemArray, Convert.ToString)));
			return lines.ToArray();
		}
		#endregion
	}
}
