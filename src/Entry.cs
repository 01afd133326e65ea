/*
 * Records one scanned item at a time. On load, the three drop-downs are filled from the shared
 * action, item type and diagnosis lists and set to their last used rows. Enter in the scan box or
 * the Save button runs SaveScan. SaveScan checks the input, looks the item up through
 * GlobalVars.dbi, fills in status, codes and time, and writes the item as an update or an add.
 * After a good save, the three chosen indices are stored back as last used and the text boxes are
 * cleared for the next scan.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dalvetec
{
	/// <summary>
	/// The scanning session: each scan is saved with the chosen action, item type and diagnosis.
	/// </summary>
	public class Entry : System.Windows.Forms.Form
	{
		#region windows
		public Entry()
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
			this.labelScan = new System.Windows.Forms.Label();
			this.textScan = new System.Windows.Forms.TextBox();
			this.labelAction = new System.Windows.Forms.Label();
			this.comboAction = new System.Windows.Forms.ComboBox();
			this.labelItemType = new System.Windows.Forms.Label();
			this.comboItemType = new System.Windows.Forms.ComboBox();
			this.labelDiagnosis = new System.Windows.Forms.Label();
			this.comboDiagnosis = new System.Windows.Forms.ComboBox();
			this.labelReplace = new System.Windows.Forms.Label();
			this.textReplace = new System.Windows.Forms.TextBox();
			this.labelNewRegister = new System.Windows.Forms.Label();
			this.textNewRegister = new System.Windows.Forms.TextBox();
			this.labelOutReading = new System.Windows.Forms.Label();
			this.textOutReading = new System.Windows.Forms.TextBox();
			this.labelLast = new System.Windows.Forms.Label();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonDone = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelScan
			// 
			this.labelScan.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelScan.Location = new System.Drawing.Point(4, 7);
			this.labelScan.Name = "labelScan";
			this.labelScan.Size = new System.Drawing.Size(76, 20);
			this.labelScan.Text = "Scan";
			// 
			// textScan
			// 
			this.textScan.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.textScan.Location = new System.Drawing.Point(82, 4);
			this.textScan.Name = "textScan";
			this.textScan.Size = new System.Drawing.Size(154, 22);
			this.textScan.TabIndex = 1;
			this.textScan.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textScan_KeyDown);
			// 
			// labelAction
			// 
			this.labelAction.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelAction.Location = new System.Drawing.Point(4, 33);
			this.labelAction.Name = "labelAction";
			this.labelAction.Size = new System.Drawing.Size(76, 20);
			this.labelAction.Text = "Action";
			// 
			// comboAction
			// 
			this.comboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboAction.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.comboAction.Location = new System.Drawing.Point(82, 30);
			this.comboAction.Name = "comboAction";
			this.comboAction.Size = new System.Drawing.Size(154, 22);
			this.comboAction.TabIndex = 2;
			this.comboAction.SelectedIndexChanged += new System.EventHandler(this.comboAction_SelectedIndexChanged);
			// 
			// labelItemType
			// 
			this.labelItemType.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelItemType.Location = new System.Drawing.Point(4, 59);
			this.labelItemType.Name = "labelItemType";
			this.labelItemType.Size = new System.Drawing.Size(76, 20);
			this.labelItemType.Text = "Item Type";
			// 
			// comboItemType
			// 
			this.comboItemType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboItemType.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.comboItemType.Location = new System.Drawing.Point(82, 56);
			this.comboItemType.Name = "comboItemType";
			this.comboItemType.Size = new System.Drawing.Size(154, 22);
			this.comboItemType.TabIndex = 3;
			// 
			// labelDiagnosis
			// 
			this.labelDiagnosis.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelDiagnosis.Location = new System.Drawing.Point(4, 85);
			this.labelDiagnosis.Name = "labelDiagnosis";
			this.labelDiagnosis.Size = new System.Drawing.Size(76, 20);
			this.labelDiagnosis.Text = "Diagnosis";
			// 
			// comboDiagnosis
			// 
			this.comboDiagnosis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDiagnosis.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.comboDiagnosis.Location = new System.Drawing.Point(82, 82);
			this.comboDiagnosis.Name = "comboDiagnosis";
			this.comboDiagnosis.Size = new System.Drawing.Size(154, 22);
			this.comboDiagnosis.TabIndex = 4;
			// 
			// labelReplace
			// 
			this.labelReplace.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelReplace.Location = new System.Drawing.Point(4, 111);
			this.labelReplace.Name = "labelReplace";
			this.labelReplace.Size = new System.Drawing.Size(76, 20);
			this.labelReplace.Text = "Replace";
			// 
			// textReplace
			// 
			this.textReplace.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.textReplace.Location = new System.Drawing.Point(82, 108);
			this.textReplace.Name = "textReplace";
			this.textReplace.Size = new System.Drawing.Size(154, 22);
			this.textReplace.TabIndex = 5;
			// 
			// labelNewRegister
			// 
			this.labelNewRegister.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelNewRegister.Location = new System.Drawing.Point(4, 137);
			this.labelNewRegister.Name = "labelNewRegister";
			this.labelNewRegister.Size = new System.Drawing.Size(76, 20);
			this.labelNewRegister.Text = "New Reg.";
			// 
			// textNewRegister
			// 
			this.textNewRegister.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.textNewRegister.Location = new System.Drawing.Point(82, 134);
			this.textNewRegister.Name = "textNewRegister";
			this.textNewRegister.Size = new System.Drawing.Size(154, 22);
			this.textNewRegister.TabIndex = 6;
			// 
			// labelOutReading
			// 
			this.labelOutReading.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelOutReading.Location = new System.Drawing.Point(4, 163);
			this.labelOutReading.Name = "labelOutReading";
			this.labelOutReading.Size = new System.Drawing.Size(76, 20);
			this.labelOutReading.Text = "Out Read.";
			// 
			// textOutReading
			// 
			this.textOutReading.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.textOutReading.Location = new System.Drawing.Point(82, 160);
			this.textOutReading.Name = "textOutReading";
			this.textOutReading.Size = new System.Drawing.Size(154, 22);
			this.textOutReading.TabIndex = 7;
			// 
			// labelLast
			// 
			this.labelLast.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.labelLast.Location = new System.Drawing.Point(4, 186);
			this.labelLast.Name = "labelLast";
			this.labelLast.Size = new System.Drawing.Size(232, 34);
			// 
			// buttonSave
			// 
			this.buttonSave.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonSave.Location = new System.Drawing.Point(4, 224);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(112, 40);
			this.buttonSave.TabIndex = 8;
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonDone
			// 
			this.buttonDone.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonDone.Location = new System.Drawing.Point(124, 224);
			this.buttonDone.Name = "buttonDone";
			this.buttonDone.Size = new System.Drawing.Size(112, 40);
			this.buttonDone.TabIndex = 9;
			this.buttonDone.Text = "Done";
			this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
			// 
			// Entry
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.buttonDone);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.labelLast);
			this.Controls.Add(this.textOutReading);
			this.Controls.Add(this.labelOutReading);
			this.Controls.Add(this.textNewRegister);
			this.Controls.Add(this.labelNewRegister);
			this.Controls.Add(this.textReplace);
			this.Controls.Add(this.labelReplace);
			this.Controls.Add(this.comboDiagnosis);
			this.Controls.Add(this.labelDiagnosis);
			this.Controls.Add(this.comboItemType);
			this.Controls.Add(this.labelItemType);
			this.Controls.Add(this.comboAction);
			this.Controls.Add(this.labelAction);
			this.Controls.Add(this.textScan);
			this.Controls.Add(this.labelScan);
			this.Name = "Entry";
			this.Text = "Scan Items";
			this.Load += new System.EventHandler(this.Entry_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region GlobalDeclarations

		private System.Windows.Forms.Label labelScan;
		private System.Windows.Forms.TextBox textScan;
		private System.Windows.Forms.Label labelAction;
		private System.Windows.Forms.ComboBox comboAction;
		private System.Windows.Forms.Label labelItemType;
		private System.Windows.Forms.ComboBox comboItemType;
		private System.Windows.Forms.Label labelDiagnosis;
		private System.Windows.Forms.ComboBox comboDiagnosis;
		private System.Windows.Forms.Label labelReplace;
		private System.Windows.Forms.TextBox textReplace;
		private System.Windows.Forms.Label labelNewRegister;
		private System.Windows.Forms.TextBox textNewRegister;
		private System.Windows.Forms.Label labelOutReading;
		private System.Windows.Forms.TextBox textOutReading;
		private System.Windows.Forms.Label labelLast;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonDone;
		#endregion

		#region Events

		/// <summary>
		/// Setting comboAction.SelectedIndex inside FillList raises SelectedIndexChanged, so
		/// textReplace is enabled or disabled for the starting action before the user types
		/// anything.
		/// </summary>
		private void Entry_Load(object sender, System.EventArgs e)
		{
			// each list starts at its last used index, or at the first row when that is past the end
			FillList(comboAction, GlobalVars.actionList.dataTable, Definitions.defLastUsedActionIdx);
			FillList(comboItemType, GlobalVars.itemtypeList.dataTable, Definitions.defLastUsedItemTypeIdx);
			FillList(comboDiagnosis, GlobalVars.diagnosisList.dataTable, Definitions.defLastUsedDiagnosisIdx);

			// SaveScan reads the new register and out reading boxes only under the same flag, so
			// while they are hidden their text never reaches the saved item.
			labelNewRegister.Visible = textNewRegister.Visible = GlobalVars.b_ProcessNewRegOutRead;
			labelOutReading.Visible = textOutReading.Visible = GlobalVars.b_ProcessNewRegOutRead;
			textScan.Focus();
		}

		private void comboAction_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// the replacement scan is only wanted for an action flagged RPL
			textReplace.Enabled = IsReplaceAction();
		}

		private void textScan_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// the scanner ends each barcode with Enter
			if (e.KeyCode == Keys.Return) {
				// Handled is set before saving so the Enter is not passed on as an ordinary key.
				e.Handled = true;
				SaveScan();
			}
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			SaveScan();
		}

		private void buttonDone_Click(object sender, System.EventArgs e)
		{
			// Closing saves nothing, and text typed but not yet saved is dropped.
			this.Close();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Rows are added in table order, so a combo index is also a row index of the same table;
		/// IsReplaceAction and SelectedID rely on this to map the choice back to a row.
		/// </summary>
		private void FillList(ComboBox comboBox, DataTable dataTable, string s_LastUsedCode)
		{
			int i_Index;

			comboBox.Items.Clear();
			foreach (DataRow dr in dataTable.Rows)
				comboBox.Items.Add(dr["s_Descr"].ToString());
			GlobalVars.lastusedList.GetValue(s_LastUsedCode, out i_Index);
			if (i_Index >= comboBox.Items.Count)
				i_Index = 0;
			comboBox.SelectedIndex = i_Index;
		}

		/// <summary>
		/// Only an i_Replace value of exactly 1 counts; 0 or any other number means the action
		/// takes no replacement scan.
		/// </summary>
		private bool IsReplaceAction()
		{
			return Convert.ToInt32(GlobalVars.actionList.dataTable.Rows[comboAction.SelectedIndex]["i_Replace"]) == 1;
		}

		// the ID of the chosen row, which GetDescr turns into its code
		private static int SelectedID(ComboBox comboBox, DataTable dataTable)
		{
			return Convert.ToInt32(dataTable.Rows[comboBox.SelectedIndex]["i_UniqueID"]);
		}

		private void ShowMessage(string messageBoxText, string messageBoxCaption)
		{
			// Every SaveScan check that fails shows its message here and then returns, so nothing
			// is written.
			MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
			MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
		}

		//---------------------------------------------------------------------------
		//	Function:   SaveScan
		//
		//	Purpose:    records the scanned item with the chosen codes
		//---------------------------------------------------------------------------
		private void SaveScan()
		{
			string s_Scan = textScan.Text.Trim();
			string s_Error = "";
			int i_Error = 0;
			int i_OutReading = 0;
			bool successful;

			if (s_Scan.Length == 0) {
				ShowMessage("Please scan an item.", "Missing Scan");
				return;
			}
			if (IsReplaceAction() && textReplace.Text.Trim().Length == 0) {
				ShowMessage("This action needs a replacement scan.", "Missing Replacement");
				return;
			}
			// A blank out reading is allowed and is saved as 0, while text such as 12a stops the
			// save. The check is skipped while the flag is off.
			if (GlobalVars.b_ProcessNewRegOutRead && textOutReading.Text.Trim().Length > 0 &&
				!int.TryParse(textOutReading.Text.Trim(), out i_OutReading)) {
				ShowMessage("The out reading must be a whole number.", "Invalid Out Reading");
				return;
			}

			ItemClass itemClass = new ItemClass();
			bool found = GlobalVars.dbi.ItemFindByScan(s_Scan, ref itemClass, ref s_Error, ref i_Error);
			// A miss with no error text means the item is unknown, while a miss with error text is
			// a lookup failure and stops here.
			if (!found && s_Error.Length > 0) {
				ShowMessage(s_Error, "Scan Items - Find Item");
				return;
			}
			if (!found && !GlobalVars.b_AddOnItemPermitted) {
				ShowMessage("Item " + s_Scan + " is not found.", "Item Not Found");
				return;
			}
			// An unknown scan accepted as an add-on uses the scanned text as both its ID and its
			// original scan.
			if (!found)
				itemClass.s_ID = itemClass.s_ScanOrig = s_Scan;

			// These two statuses are the ones the unload selects, so every saved scan is picked up
			// by the next unload.
			itemClass.i_Status = (int)(found ? Definitions.eStatus.Processed : Definitions.eStatus.ProcessedAsAdd);
			if (IsReplaceAction())
				itemClass.s_ReplaceScan = textReplace.Text.Trim();
			if (GlobalVars.b_ProcessNewRegOutRead) {
				itemClass.s_NewRegister = textNewRegister.Text.Trim();
				itemClass.i_OutReading = i_OutReading;
			}
			// Each drop-down's row ID is turned into the code stored on the item, so a found
			// item's earlier codes are overwritten.
			GlobalVars.actionList.GetDescr(SelectedID(comboAction, GlobalVars.actionList.dataTable), out itemClass.s_ActionCode, "CD");
			GlobalVars.itemtypeList.GetDescr(SelectedID(comboItemType, GlobalVars.itemtypeList.dataTable), out itemClass.s_ItemCode, "CD");
			GlobalVars.diagnosisList.GetDescr(SelectedID(comboDiagnosis, GlobalVars.diagnosisList.dataTable), out itemClass.s_DiagnosisCode, "CD");
			itemClass.s_StampUpdated = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			// A found item goes through the edited-fields update; a new item goes through
			// add-or-update, whose counters are not used here.
			if (found) {
				successful = GlobalVars.dbi.ItemUpdateEditedFields(itemClass, ref s_Error, ref i_Error);
			}
			else {
				int i_Updated = 0;
				int i_Added = 0;
				successful = GlobalVars.dbi.ItemAddorUpdate(itemClass, ref s_Error, ref i_Error, ref i_Updated, ref i_Added);
			}
			if (!successful) {
				ShowMessage(s_Error, "Scan Items - Save Item");
				return;
			}

			string s_Destination = "";
			// The label shows the saved ID on one line and the destination text for the item's
			// disposal sorting code on the next.
			GlobalVars.destinationList.GetDescr(itemClass.s_DisposalSortingCode, ref s_Destination);
			labelLast.Text = "Saved " + itemClass.s_ID + "\r\n" + s_Destination;

			// the list is reloaded after the save since LastUsedAddorUpdate updates by i_UniqueID
			// and a new row only gets it in the table
			GlobalVars.lastusedList.SetValue(Definitions.defLastUsedActionIdx, comboAction.SelectedIndex);
			GlobalVars.lastusedList.SetValue(Definitions.defLastUsedItemTypeIdx, comboItemType.SelectedIndex);
			GlobalVars.lastusedList.SetValue(Definitions.defLastUsedDiagnosisIdx, comboDiagnosis.SelectedIndex);
			GlobalVars.lastusedList.SaveCollection();
			GlobalVars.lastusedList.LoadCollection();

			// The drop-downs keep their choice, so a run of scans can reuse the same action, item
			// type and diagnosis.
			textScan.Text = textReplace.Text = textNewRegister.Text = textOutReading.Text = "";
			textScan.Focus();
		}
		#endregion
	}
}
