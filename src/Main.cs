/*
 * Home screen of the program. On load it builds the shared database handle in GlobalVars, then
 * creates or opens the database and loads the settings, support and last-used lists into
 * GlobalVars, then shows the item counts. The menu opens the load/unload and settings dialogs.
 * Continue checks that the lookup lists hold rows, copies two setting flags into GlobalVars and
 * opens the scanning dialog. After the load/unload and scanning dialogs close, UpdateStats reads
 * the counts again so the screen matches the database.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalvetec
{
	/// <summary>
	/// Summary description for Main.
	/// </summary>
	public class Main : System.Windows.Forms.Form
	{
		/// <summary>
		/// InitializeComponent never assigns this container, so it can still be null when Dispose
		/// runs; that is why Dispose checks it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region windows
		/// <summary>
		/// Only the controls are built here; the database and list loading waits for the Load event
		/// handled by MainForm_Load.
		/// </summary>
		public Main()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region initialization

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true when Dispose is called directly rather than from the finalizer,
			// and only then are the managed components released.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuLoadUnload = new System.Windows.Forms.MenuItem();
			this.menuSettings = new System.Windows.Forms.MenuItem();
			this.labelStatus = new System.Windows.Forms.Label();
			this.textStatus = new System.Windows.Forms.TextBox();
			this.textCount = new System.Windows.Forms.TextBox();
			this.labelCount = new System.Windows.Forms.Label();
			this.textProcessed = new System.Windows.Forms.TextBox();
			this.labelProcessed = new System.Windows.Forms.Label();
			this.buttonContinue = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.buttonBatch = new System.Windows.Forms.Button();
			this.labelBatch = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuLoadUnload);
			this.mainMenu1.MenuItems.Add(this.menuSettings);
			// 
			// menuLoadUnload
			// 
			this.menuLoadUnload.Text = "Load/Unload";
			this.menuLoadUnload.Click += new System.EventHandler(this.menuLoadUnload_Click);
			// 
			// menuSettings
			// 
			this.menuSettings.Text = "Settings";
			this.menuSettings.Click += new System.EventHandler(this.menuSettings_Click);
			// 
			// labelStatus
			// 
			this.labelStatus.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.labelStatus.Location = new System.Drawing.Point(12, 158);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(90, 33);
			this.labelStatus.Text = "Status";
			// 
			// textStatus
			// 
			this.textStatus.AcceptsReturn = true;
			this.textStatus.AcceptsTab = true;
			this.textStatus.BackColor = System.Drawing.Color.White;
			this.textStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textStatus.Enabled = false;
			this.textStatus.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.textStatus.ForeColor = System.Drawing.Color.Black;
			this.textStatus.Location = new System.Drawing.Point(108, 156);
			this.textStatus.Name = "textStatus";
			this.textStatus.ReadOnly = true;
			this.textStatus.Size = new System.Drawing.Size(129, 35);
			this.textStatus.TabIndex = 1;
			// 
			// textCount
			// 
			this.textCount.AcceptsReturn = true;
			this.textCount.AcceptsTab = true;
			this.textCount.BackColor = System.Drawing.Color.White;
			this.textCount.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textCount.Enabled = false;
			this.textCount.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.textCount.Location = new System.Drawing.Point(175, 189);
			this.textCount.Name = "textCount";
			this.textCount.ReadOnly = true;
			this.textCount.Size = new System.Drawing.Size(62, 35);
			this.textCount.TabIndex = 3;
			this.textCount.TextChanged += new System.EventHandler(this.textCount_TextChanged);
			// 
			// labelCount
			// 
			this.labelCount.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.labelCount.Location = new System.Drawing.Point(12, 191);
			this.labelCount.Name = "labelCount";
			this.labelCount.Size = new System.Drawing.Size(90, 33);
			this.labelCount.Text = "Count";
			this.labelCount.ParentChanged += new System.EventHandler(this.labelCount_ParentChanged);
			// 
			// textProcessed
			// 
			this.textProcessed.AcceptsReturn = true;
			this.textProcessed.AcceptsTab = true;
			this.textProcessed.BackColor = System.Drawing.Color.White;
			this.textProcessed.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textProcessed.Enabled = false;
			this.textProcessed.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.textProcessed.Location = new System.Drawing.Point(175, 223);
			this.textProcessed.Name = "textProcessed";
			this.textProcessed.ReadOnly = true;
			this.textProcessed.Size = new System.Drawing.Size(62, 35);
			this.textProcessed.TabIndex = 6;
			// 
			// labelProcessed
			// 
			this.labelProcessed.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.labelProcessed.Location = new System.Drawing.Point(12, 225);
			this.labelProcessed.Name = "labelProcessed";
			this.labelProcessed.Size = new System.Drawing.Size(134, 33);
			this.labelProcessed.Text = "Processed";
			// 
			// buttonContinue
			// 
			this.buttonContinue.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonContinue.Location = new System.Drawing.Point(12, 61);
			this.buttonContinue.Name = "buttonContinue";
			this.buttonContinue.Size = new System.Drawing.Size(125, 46);
			this.buttonContinue.TabIndex = 14;
			this.buttonContinue.Text = "Continue";
			this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
			// 
			// buttonExit
			// 
			this.buttonExit.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonExit.Location = new System.Drawing.Point(12, 113);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(125, 42);
			this.buttonExit.TabIndex = 18;
			this.buttonExit.Text = "Exit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// buttonBatch
			// 
			this.buttonBatch.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.buttonBatch.Location = new System.Drawing.Point(12, 9);
			this.buttonBatch.Name = "buttonBatch";
			this.buttonBatch.Size = new System.Drawing.Size(125, 46);
			this.buttonBatch.TabIndex = 22;
			this.buttonBatch.Text = "Open Batch";
			this.buttonBatch.Visible = false;
			// 
			// labelBatch
			// 
			this.labelBatch.Location = new System.Drawing.Point(140, 20);
			this.labelBatch.Name = "labelBatch";
			this.labelBatch.Size = new System.Drawing.Size(99, 35);
			this.labelBatch.Text = "Open or Close a Batch";
			this.labelBatch.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(141, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(99, 35);
			this.label1.Text = "Scan Items";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(140, 123);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(99, 35);
			this.label2.Text = "Exit Program";
			// 
			// Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelBatch);
			this.Controls.Add(this.buttonBatch);
			this.Controls.Add(this.buttonExit);
			this.Controls.Add(this.buttonContinue);
			this.Controls.Add(this.textProcessed);
			this.Controls.Add(this.labelProcessed);
			this.Controls.Add(this.textCount);
			this.Controls.Add(this.labelCount);
			this.Controls.Add(this.textStatus);
			this.Controls.Add(this.labelStatus);
			this.Menu = this.mainMenu1;
			this.Name = "Main";
			this.Text = "Home";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region GlobalDeclarations

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuLoadUnload;
		private System.Windows.Forms.MenuItem menuSettings;
		private System.Windows.Forms.Label labelStatus;
		/// <summary>
		/// The three disabled, read-only text boxes below are display-only and are written only by
		/// UpdateStats.
		/// </summary>
		private System.Windows.Forms.TextBox textStatus;
		private System.Windows.Forms.TextBox textCount;
		private System.Windows.Forms.Label labelCount;
		private System.Windows.Forms.TextBox textProcessed;
		private System.Windows.Forms.Label labelProcessed;
		private System.Windows.Forms.Button buttonContinue;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.Button buttonBatch;
		private System.Windows.Forms.Label labelBatch;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		#endregion

		#region Events

		private void labelCount_ParentChanged(object sender, System.EventArgs e) {
		}

        private void textCount_TextChanged(object sender, System.EventArgs e) {

        }

        #region Menus
		private void menuLoadUnload_Click(object sender, System.EventArgs e)
		{
			// ShowDialog blocks until the dialog closes. A form shown modally is not disposed on
			// close, so it is disposed here. UpdateStats then runs so the counts reflect whatever
			// the dialog changed.
			LoadUnload LU = new LoadUnload();
			LU.ShowDialog();
			LU.Dispose();
			UpdateStats();
		}

		private void menuSettings_Click(object sender, System.EventArgs e)
		{
			// Same modal pattern as Load/Unload, but no UpdateStats follows because the counts are
			// not refreshed after this dialog.
			Settings Stg = new Settings();
			Stg.ShowDialog();
			Stg.Dispose();
		}
		#endregion

		private void buttonContinue_Click(object sender, System.EventArgs e)
		{
            string myString;
            MessageBoxButtons messageBoxButtons;
            string messageBoxCaption;
            string messageBoxText;

            // check for actions having previously been loaded
			if (GlobalVars.actionList.dataTable.Rows.Count == 0) {
                messageBoxCaption = "Missing Action Items";
                messageBoxText = "There are no Action items loaded.  Please complete a load file procedure.";
                messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
			}

            // also check for diagnosis list
			if (GlobalVars.diagnosisList.dataTable.Rows.Count == 0) {
                messageBoxCaption = "Missing Diagnosis Items";
                messageBoxText = "There are no Diagnosis items loaded.  Please complete a load file procedure.";
                messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
			}

            // also check for itemtype list
			if (GlobalVars.itemtypeList.dataTable.Rows.Count == 0) {
                messageBoxCaption = "Missing ItemType Items";
                messageBoxText = "There are no ItemType items loaded.  Please complete a load file procedure.";
                messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return ;
			}
            // get AddOn Flag from SETTING table for user options
            GlobalVars.b_AddOnItemPermitted = false;
            myString = "";
            GlobalVars.settingList.GetSetting(Definitions.defAddOnPermitted, ref myString);
            if (myString.ToUpper() == "TRUE") {
				GlobalVars.b_AddOnItemPermitted = true;
            }

			// get that NewRegOutRead flag setting
			GlobalVars.b_ProcessNewRegOutRead = false;
            myString = "";
            GlobalVars.settingList.GetSetting(Definitions.defNewRegOutRead, ref myString);
            if (myString.ToUpper() == "TRUE") {
				GlobalVars.b_ProcessNewRegOutRead = true;
            }

            // ready to begin the scanning process
			Entry ent = new Entry();
			ent.ShowDialog();
			ent.Dispose();
			UpdateStats();
		}

		private void buttonExit_Click(object sender, System.EventArgs e)
		{
			// Application.Exit asks every open form to close and ends the message loop. No
			// database close call is made here.
			Application.Exit();
		}
		#endregion

		#region Private Methods
		//---------------------------------------------------------------------------
		//	Function:   CreateDBReference
		//
		//	Purpose:    creates an instance of the SDF database
		//
		//---------------------------------------------------------------------------
		private void CreateDBReference() 
		{
			// Only sets the shared handle. Each later step checks DoesDatabaseExist or IsDBOpen
			// before using it, so this must run before any of them or GlobalVars.dbi is not yet
			// set.
			GlobalVars.dbi = new db(Definitions.defDatabaseFolder, Definitions.defDatabaseName);
		}

		//---------------------------------------------------------------------------
		//	Function:   MainForm_Load
		//
		//	Purpose:    does the work of initializing things for this form
		//
		//---------------------------------------------------------------------------
		private void MainForm_Load(object sender, System.EventArgs e)
		{
            // Order matters. The handle comes first because every step uses it. LoadSettings runs
            // before LoadSupportTables, which only connects and never creates the database.
            // UpdateStats runs last, after the tables are in place. Each step shows its own
            // failure message and returns, but the steps that follow still run.
            CreateDBReference();

			// setup the settings table for use in lookups for items
			LoadSettings();

            //read info in from various look-up tables
            LoadSupportTables();

            // setup the last used table
			LoadLastUsed();
                
			// refresh the fields of statistics on the display
			UpdateStats();
		}

		//---------------------------------------------------------------------------
		//	Function:   UpdateStats
		//
		//	Purpose:    refreshes the fields of statistics on the display
		//---------------------------------------------------------------------------
		private void UpdateStats()
		{
			// GetItemCount fills buffer with the error text on failure, and that text is what the
			// count message box shows.
			string buffer = "";
            bool successful = true;
            int cError=0;
            string excpMessage = "";

			// The counts are cleared before any database work. If creating, connecting or counting
			// fails and the method returns early, the globals read zero while the text boxes keep
			// their previous values.
			GlobalVars.i_ProcessedCount = 0;
			GlobalVars.i_PopulationCount = 0;

            // set status, population, and count values on screen
            if (!GlobalVars.dbi.DoesDatabaseExist()) {
                // Creates the database file when it is missing; on failure the exception text from
                // CreateDB is shown and the counts on screen are left unchanged.
                successful = GlobalVars.dbi.CreateDB(ref excpMessage, ref cError);
                if (!successful) {
                    string messageBoxCaption = "Main Form Load - Create Database";
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(excpMessage, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
			}
            if (!GlobalVars.dbi.IsDBOpen()) {
                successful = GlobalVars.dbi.ConnectDB(ref excpMessage, ref cError);
                if (!successful) {
                    string messageBoxCaption = "Main Form Load - Connect Database";
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(excpMessage, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            // get the count and processed fields first
            successful = GlobalVars.dbi.GetItemCount("A", ref GlobalVars.i_PopulationCount, ref buffer, ref cError);
            if (successful)
                successful = GlobalVars.dbi.GetItemCount("P", ref GlobalVars.i_ProcessedCount, ref buffer, ref cError);
            if (!successful) {
                string messageBoxCaption = "UpdateStats - Item Count";
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(buffer, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // update the display fields
            textCount.Text = GlobalVars.i_PopulationCount.ToString();
            textProcessed.Text = GlobalVars.i_ProcessedCount.ToString();
            // Status depends only on the population count. For example, population 120 and
            // processed 0 show "120", "0" and "Loaded", while population 0 shows "Unloaded"
            // whatever the processed count is.
            textStatus.Text = (GlobalVars.i_PopulationCount == 0) ? "Unloaded" : "Loaded";
        }

        //----------------------------------------------
        // LoadSupportTables
        //   load the various support tables into the global lists
        //----------------------------------------------
        private void LoadSupportTables() {
            // Unlike the other loaders this only connects and never creates the database. It
            // relies on LoadSettings having created it earlier in MainForm_Load.
            bool successful = true;
            int cError=0;
            string excpMessage = "";

            // start database connection, if needed
            if (!GlobalVars.dbi.IsDBOpen()) {
                successful = GlobalVars.dbi.ConnectDB(ref excpMessage, ref cError);
                if (!successful) {
                    string messageBoxCaption = "LoadSupportTables - Connect Database";
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(excpMessage, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

			// Each list is created and loaded only if the previous one succeeded, so the first
			// failure stops the chain. Lists after it keep whatever GlobalVars held before.
			// Continue's row checks then depend on which lists got loaded.
			GlobalVars.actionList = new ActionList();
			successful = GlobalVars.actionList.LoadCollection();

			if (successful) {
				GlobalVars.diagnosisList = new DiagnosisList();
				successful = GlobalVars.diagnosisList.LoadCollection();
			}

			if (successful) {
				GlobalVars.itemtypeList = new ItemTypeList();
				successful = GlobalVars.itemtypeList.LoadCollection();
			}

			if (successful) {
				GlobalVars.destinationList = new DestinationList();
				successful = GlobalVars.destinationList.LoadCollection();
			}

			// One generic message covers all four lists, so it does not say which one failed.
			if (!successful) {
				string messageBoxCaption = "Load Support Tables";
                string messageBoxText = "Failed to load support tables.";
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
		}

		//---------------------------------------------------------------------------
		// load the settings table in preparation for use throughout this client
		//---------------------------------------------------------------------------
		private void LoadSettings()
		{
			bool successful = true;
            int cError = 0;
            string excpMessage = "";

            // Same create-then-connect pattern as UpdateStats. It returns before the settings list
            // is replaced if either step fails.
            if (!GlobalVars.dbi.DoesDatabaseExist()) {
                successful = GlobalVars.dbi.CreateDB(ref excpMessage, ref cError);
                if (!successful) {
                    string messageBoxCaption = "Load File - Create Database";
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(excpMessage, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
			}
            if (!GlobalVars.dbi.IsDBOpen()) {
                successful = GlobalVars.dbi.ConnectDB(ref excpMessage, ref cError);
                if (!successful) {
                    string messageBoxCaption = "LoadSettings - Connect Database";
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(excpMessage, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
			// The new list replaces the old one before loading, so a failed load still leaves this
			// fresh list in GlobalVars.settingList.
			GlobalVars.settingList = new SettingList();
			successful = GlobalVars.settingList.LoadCollection();
            if (!successful) {
                string messageBoxCaption = "Load Settings Table";
                string messageBoxText = "Failed to load settings tables.";
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
		}

		//---------------------------------------------------------------------------
		// load the lastused table in preparation for use throughout this client
		//---------------------------------------------------------------------------
		private void LoadLastUsed() 
		{
			bool successful = true;
            int cError = 0;
            string excpMessage = "";

            // Same create-then-connect guard as LoadSettings, repeated so this method works even
            // when called on its own.
            if (!GlobalVars.dbi.DoesDatabaseExist()) {
                successful = GlobalVars.dbi.CreateDB(ref excpMessage, ref cError);
                if (!successful) {
                    string messageBoxCaption = "LoadLastUsed - Create Database";
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(excpMessage, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
			}
            if (!GlobalVars.dbi.IsDBOpen()) {
                successful = GlobalVars.dbi.ConnectDB(ref excpMessage, ref cError);
                if (!successful) {
                    string messageBoxCaption = "LoadLastUsed - Connect Database";
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    MessageBox.Show(excpMessage, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
			// As with the settings list, the replacement happens before loading. A failed load
			// therefore leaves this new list in place and only shows the message.
			GlobalVars.lastusedList = new LastUsedList();
			successful = GlobalVars.lastusedList.LoadCollection();
            if (!successful) {
                string messageBoxCaption = "Load LastUsed Table";
                string messageBoxText = "Failed to load last used table.";
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                MessageBox.Show(messageBoxText, messageBoxCaption, messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
		}
		#endregion

        private void textBox1_TextChanged(object sender, System.EventArgs e) {
        }
	}
}
