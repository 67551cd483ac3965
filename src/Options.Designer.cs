namespace SelveDor {
	partial class Options {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.foregroundColorDialog = new System.Windows.Forms.ColorDialog();
			this.backgroundColorDialog = new System.Windows.Forms.ColorDialog();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.GeneralTab = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.promptConfigCheckBox = new System.Windows.Forms.CheckBox();
			this.restoreDefaultSettings = new System.Windows.Forms.Button();
			this.disconnectButton = new System.Windows.Forms.Button();
			this.connectButton = new System.Windows.Forms.Button();
			this.portBox = new System.Windows.Forms.TextBox();
			this.hostBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.LoggingTab = new System.Windows.Forms.TabPage();
			this.loggingDeceminationUpDown = new System.Windows.Forms.NumericUpDown();
			this.loggingDeciminationLabel1 = new System.Windows.Forms.Label();
			this.loggingDeciminationLabel0 = new System.Windows.Forms.Label();
			this.loggingEnableDeciminationCheckBox = new System.Windows.Forms.CheckBox();
			this.loggingMultiFileSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.CADID = new System.Windows.Forms.TextBox();
			this.loggingMultiFileCheckBox = new System.Windows.Forms.CheckBox();
			this.loggingMultiFileCommentsTextBox = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.loggingMessagesPerFileTextBox = new System.Windows.Forms.TextBox();
			this.fileBrowseBtn = new System.Windows.Forms.Button();
			this.loggingFilenameTextBox = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.TextTab = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.textDisplayLabel = new System.Windows.Forms.Label();
			this.editBackgroundColorButton = new System.Windows.Forms.Button();
			this.editFontSettingsButton = new System.Windows.Forms.Button();
			this.editForegroundColorButton = new System.Windows.Forms.Button();
			this.BufferTab = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.logFlushTimeBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.logBufferBox = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.messageViewDisplayLineLengthBox = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.messageViewRefreshRateBox = new System.Windows.Forms.TextBox();
			this.messageViewBufferBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.label14 = new System.Windows.Forms.Label();
			this.GeneralTab.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.LoggingTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.loggingDeceminationUpDown)).BeginInit();
			this.loggingMultiFileSettingsGroupBox.SuspendLayout();
			this.TextTab.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.BufferTab.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(96, 298);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 5;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(194, 298);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// fontDialog
			// 
			this.fontDialog.AllowVectorFonts = false;
			this.fontDialog.AllowVerticalFonts = false;
			this.fontDialog.FontMustExist = true;
			this.fontDialog.MaxSize = 20;
			this.fontDialog.ScriptsOnly = true;
			this.fontDialog.ShowEffects = false;
			// 
			// GeneralTab
			// 
			this.GeneralTab.Controls.Add(this.groupBox2);
			this.helpProvider.SetHelpKeyword(this.GeneralTab, "");
			this.GeneralTab.Location = new System.Drawing.Point(4, 22);
			this.GeneralTab.Name = "GeneralTab";
			this.GeneralTab.Padding = new System.Windows.Forms.Padding(3);
			this.helpProvider.SetShowHelp(this.GeneralTab, false);
			this.GeneralTab.Size = new System.Drawing.Size(367, 265);
			this.GeneralTab.TabIndex = 0;
			this.GeneralTab.Text = "General";
			this.GeneralTab.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.promptConfigCheckBox);
			this.groupBox2.Controls.Add(this.restoreDefaultSettings);
			this.groupBox2.Controls.Add(this.disconnectButton);
			this.groupBox2.Controls.Add(this.connectButton);
			this.groupBox2.Controls.Add(this.portBox);
			this.groupBox2.Controls.Add(this.hostBox);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Location = new System.Drawing.Point(7, 31);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(349, 194);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "General Settings";
			// 
			// promptConfigCheckBox
			// 
			this.promptConfigCheckBox.AutoSize = true;
			this.promptConfigCheckBox.Checked = true;
			this.promptConfigCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.promptConfigCheckBox.Location = new System.Drawing.Point(18, 98);
			this.promptConfigCheckBox.Name = "promptConfigCheckBox";
			this.promptConfigCheckBox.Size = new System.Drawing.Size(169, 17);
			this.promptConfigCheckBox.TabIndex = 5;
			this.promptConfigCheckBox.Text = "Always prompt to save configs";
			this.promptConfigCheckBox.UseVisualStyleBackColor = true;
			this.promptConfigCheckBox.CheckedChanged += new System.EventHandler(this.promptConfigCheckBox_CheckedChanged);
			// 
			// restoreDefaultSettings
			// 
			this.restoreDefaultSettings.Location = new System.Drawing.Point(208, 165);
			this.restoreDefaultSettings.Name = "restoreDefaultSettings";
			this.restoreDefaultSettings.Size = new System.Drawing.Size(130, 23);
			this.restoreDefaultSettings.TabIndex = 4;
			this.restoreDefaultSettings.Text = "Restore Default Settings";
			this.restoreDefaultSettings.UseVisualStyleBackColor = true;
			this.restoreDefaultSettings.Click += new System.EventHandler(this.restoreDefaultSettings_Click);
			// 
			// disconnectButton
			// 
			this.disconnectButton.Location = new System.Drawing.Point(237, 57);
			this.disconnectButton.Name = "disconnectButton";
			this.disconnectButton.Size = new System.Drawing.Size(75, 23);
			this.disconnectButton.TabIndex = 3;
			this.disconnectButton.Text = "Disconnect";
			this.disconnectButton.UseVisualStyleBackColor = true;
			this.disconnectButton.Click += new System.EventHandler(this.disconnectButton_Click);
			// 
			// connectButton
			// 
			this.connectButton.Location = new System.Drawing.Point(237, 31);
			this.connectButton.Name = "connectButton";
			this.connectButton.Size = new System.Drawing.Size(75, 23);
			this.connectButton.TabIndex = 2;
			this.connectButton.Text = "Connect";
			this.connectButton.UseVisualStyleBackColor = true;
			this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
			// 
			// portBox
			// 
			this.portBox.Location = new System.Drawing.Point(94, 59);
			this.portBox.MaxLength = 5;
			this.portBox.Name = "portBox";
			this.portBox.Size = new System.Drawing.Size(123, 20);
			this.portBox.TabIndex = 1;
			this.portBox.Text = "8000";
			// 
			// hostBox
			// 
			this.hostBox.Location = new System.Drawing.Point(94, 33);
			this.hostBox.Name = "hostBox";
			this.hostBox.Size = new System.Drawing.Size(123, 20);
			this.hostBox.TabIndex = 0;
			this.hostBox.Text = "localhost";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(16, 62);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(29, 13);
			this.label6.TabIndex = 1;
			this.label6.Text = "Port:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(16, 36);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Host:";
			// 
			// LoggingTab
			// 
			this.LoggingTab.Controls.Add(this.label14);
			this.LoggingTab.Controls.Add(this.CADID);
			this.LoggingTab.Controls.Add(this.loggingDeceminationUpDown);
			this.LoggingTab.Controls.Add(this.loggingDeciminationLabel1);
			this.LoggingTab.Controls.Add(this.loggingDeciminationLabel0);
			this.LoggingTab.Controls.Add(this.loggingEnableDeciminationCheckBox);
			this.LoggingTab.Controls.Add(this.loggingMultiFileSettingsGroupBox);
			this.LoggingTab.Location = new System.Drawing.Point(4, 22);
			this.LoggingTab.Name = "LoggingTab";
			this.LoggingTab.Padding = new System.Windows.Forms.Padding(3);
			this.LoggingTab.Size = new System.Drawing.Size(367, 265);
			this.LoggingTab.TabIndex = 3;
			this.LoggingTab.Text = "Logging";
			this.LoggingTab.UseVisualStyleBackColor = true;
			// 
			// loggingDeceminationUpDown
			// 
			this.loggingDeceminationUpDown.Location = new System.Drawing.Point(252, 10);
			this.loggingDeceminationUpDown.Maximum = new decimal(new int[] {
			99999,
			0,
			0,
			0});
			this.loggingDeceminationUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.loggingDeceminationUpDown.Name = "loggingDeceminationUpDown";
			this.loggingDeceminationUpDown.Size = new System.Drawing.Size(52, 20);
			this.loggingDeceminationUpDown.TabIndex = 5;
			this.loggingDeceminationUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.loggingDeceminationUpDown.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.loggingDeceminationUpDown.ValueChanged += new System.EventHandler(this.loggingDeceminationUpDown_ValueChanged);
			// 
			// loggingDeciminationLabel1
			// 
			this.loggingDeciminationLabel1.AutoSize = true;
			this.loggingDeciminationLabel1.Enabled = false;
			this.loggingDeciminationLabel1.Location = new System.Drawing.Point(304, 13);
			this.loggingDeciminationLabel1.Name = "loggingDeciminationLabel1";
			this.loggingDeciminationLabel1.Size = new System.Drawing.Size(57, 13);
			this.loggingDeciminationLabel1.TabIndex = 10;
			this.loggingDeciminationLabel1.Text = "messages ";
			// 
			// loggingDeciminationLabel0
			// 
			this.loggingDeciminationLabel0.AutoSize = true;
			this.loggingDeciminationLabel0.Enabled = false;
			this.loggingDeciminationLabel0.Location = new System.Drawing.Point(145, 13);
			this.loggingDeciminationLabel0.Name = "loggingDeciminationLabel0";
			this.loggingDeciminationLabel0.Size = new System.Drawing.Size(109, 13);
			this.loggingDeciminationLabel0.TabIndex = 9;
			this.loggingDeciminationLabel0.Text = "Only log one in every ";
			// 
			// loggingEnableDeciminationCheckBox
			// 
			this.loggingEnableDeciminationCheckBox.AutoSize = true;
			this.loggingEnableDeciminationCheckBox.Location = new System.Drawing.Point(16, 12);
			this.loggingEnableDeciminationCheckBox.Name = "loggingEnableDeciminationCheckBox";
			this.loggingEnableDeciminationCheckBox.Size = new System.Drawing.Size(115, 17);
			this.loggingEnableDeciminationCheckBox.TabIndex = 5;
			this.loggingEnableDeciminationCheckBox.Text = "Enable Decimation";
			this.loggingEnableDeciminationCheckBox.UseVisualStyleBackColor = true;
			this.loggingEnableDeciminationCheckBox.CheckedChanged += new System.EventHandler(this.enableDeciminationCheckBox_CheckedChanged);
			// 
			// loggingMultiFileSettingsGroupBox
			// 
			this.loggingMultiFileSettingsGroupBox.Controls.Add(this.loggingMultiFileCheckBox);
			this.loggingMultiFileSettingsGroupBox.Controls.Add(this.loggingMultiFileCommentsTextBox);
			this.loggingMultiFileSettingsGroupBox.Controls.Add(this.label10);
			this.loggingMultiFileSettingsGroupBox.Controls.Add(this.loggingMessagesPerFileTextBox);
			this.loggingMultiFileSettingsGroupBox.Controls.Add(this.fileBrowseBtn);
			this.loggingMultiFileSettingsGroupBox.Controls.Add(this.loggingFilenameTextBox);
			this.loggingMultiFileSettingsGroupBox.Controls.Add(this.label12);
			this.loggingMultiFileSettingsGroupBox.Controls.Add(this.label13);
			this.loggingMultiFileSettingsGroupBox.Location = new System.Drawing.Point(7, 90);
			this.loggingMultiFileSettingsGroupBox.Name = "loggingMultiFileSettingsGroupBox";
			this.loggingMultiFileSettingsGroupBox.Size = new System.Drawing.Size(354, 169);
			this.loggingMultiFileSettingsGroupBox.TabIndex = 8;
			this.loggingMultiFileSettingsGroupBox.TabStop = false;
			this.loggingMultiFileSettingsGroupBox.Text = "Multi-File Logging";
			// 
			// CADID
			// 
			this.CADID.Location = new System.Drawing.Point(230, 36);
			this.CADID.Name = "CADID";
			this.CADID.Size = new System.Drawing.Size(100, 20);
			this.CADID.TabIndex = 7;
			this.CADID.TextChanged += new System.EventHandler(this.CADID_TextChanged);
			// 
			// loggingMultiFileCheckBox
			// 
			this.loggingMultiFileCheckBox.AutoSize = true;
			this.loggingMultiFileCheckBox.Location = new System.Drawing.Point(24, 22);
			this.loggingMultiFileCheckBox.Name = "loggingMultiFileCheckBox";
			this.loggingMultiFileCheckBox.Size = new System.Drawing.Size(144, 17);
			this.loggingMultiFileCheckBox.TabIndex = 0;
			this.loggingMultiFileCheckBox.Text = "Enable Multi-File Logging";
			this.loggingMultiFileCheckBox.UseVisualStyleBackColor = true;
			this.loggingMultiFileCheckBox.CheckedChanged += new System.EventHandler(this.loggingMultiFileCheckBox_CheckedChanged);
			// 
			// loggingMultiFileCommentsTextBox
			// 
			this.loggingMultiFileCommentsTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.loggingMultiFileCommentsTextBox.Location = new System.Drawing.Point(119, 100);
			this.loggingMultiFileCommentsTextBox.Multiline = true;
			this.loggingMultiFileCommentsTextBox.Name = "loggingMultiFileCommentsTextBox";
			this.loggingMultiFileCommentsTextBox.Size = new System.Drawing.Size(219, 59);
			this.loggingMultiFileCommentsTextBox.TabIndex = 4;
			this.loggingMultiFileCommentsTextBox.TextChanged += new System.EventHandler(this.loggingMultiFileCommentsTextBox_TextChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(22, 103);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(56, 13);
			this.label10.TabIndex = 4;
			this.label10.Text = "Comments";
			// 
			// loggingMessagesPerFileTextBox
			// 
			this.loggingMessagesPerFileTextBox.Location = new System.Drawing.Point(119, 74);
			this.loggingMessagesPerFileTextBox.MaxLength = 7;
			this.loggingMessagesPerFileTextBox.Name = "loggingMessagesPerFileTextBox";
			this.loggingMessagesPerFileTextBox.Size = new System.Drawing.Size(100, 20);
			this.loggingMessagesPerFileTextBox.TabIndex = 3;
			this.loggingMessagesPerFileTextBox.TextChanged += new System.EventHandler(this.loggingMessagesPerFileTextBox_TextChanged);
			this.loggingMessagesPerFileTextBox.Leave += new System.EventHandler(this.loggingMessagesPerFileTextBox_Leave);
			// 
			// fileBrowseBtn
			// 
			this.fileBrowseBtn.Location = new System.Drawing.Point(299, 46);
			this.fileBrowseBtn.Name = "fileBrowseBtn";
			this.fileBrowseBtn.Size = new System.Drawing.Size(24, 23);
			this.fileBrowseBtn.TabIndex = 2;
			this.fileBrowseBtn.Text = "...";
			this.fileBrowseBtn.UseVisualStyleBackColor = true;
			this.fileBrowseBtn.Click += new System.EventHandler(this.fileBrowseBtn_Click);
			// 
			// loggingFilenameTextBox
			// 
			this.loggingFilenameTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.loggingFilenameTextBox.Location = new System.Drawing.Point(119, 48);
			this.loggingFilenameTextBox.Name = "loggingFilenameTextBox";
			this.loggingFilenameTextBox.Size = new System.Drawing.Size(174, 20);
			this.loggingFilenameTextBox.TabIndex = 1;
			this.loggingFilenameTextBox.TextChanged += new System.EventHandler(this.loggingFilenameTextBox_TextChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(22, 77);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(82, 13);
			this.label12.TabIndex = 1;
			this.label12.Text = "Messages / File";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(22, 51);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(49, 13);
			this.label13.TabIndex = 0;
			this.label13.Text = "Filename";
			// 
			// TextTab
			// 
			this.TextTab.Controls.Add(this.groupBox3);
			this.TextTab.Location = new System.Drawing.Point(4, 22);
			this.TextTab.Name = "TextTab";
			this.TextTab.Padding = new System.Windows.Forms.Padding(3);
			this.TextTab.Size = new System.Drawing.Size(367, 265);
			this.TextTab.TabIndex = 2;
			this.TextTab.Text = "Text";
			this.TextTab.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.textDisplayLabel);
			this.groupBox3.Controls.Add(this.editBackgroundColorButton);
			this.groupBox3.Controls.Add(this.editFontSettingsButton);
			this.groupBox3.Controls.Add(this.editForegroundColorButton);
			this.groupBox3.Location = new System.Drawing.Point(6, 38);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(349, 194);
			this.groupBox3.TabIndex = 6;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Text Settings";
			// 
			// textDisplayLabel
			// 
			this.textDisplayLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textDisplayLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textDisplayLabel.Location = new System.Drawing.Point(14, 55);
			this.textDisplayLabel.Name = "textDisplayLabel";
			this.textDisplayLabel.Size = new System.Drawing.Size(178, 40);
			this.textDisplayLabel.TabIndex = 89;
			this.textDisplayLabel.Text = "AaBbYyZz";
			this.textDisplayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.textDisplayLabel.BackColorChanged += new System.EventHandler(this.textDisplayLabel_BackColorChanged);
			this.textDisplayLabel.FontChanged += new System.EventHandler(this.textDisplayLabel_FontChanged);
			this.textDisplayLabel.ForeColorChanged += new System.EventHandler(this.textDisplayLabel_ForeColorChanged);
			// 
			// editBackgroundColorButton
			// 
			this.editBackgroundColorButton.Location = new System.Drawing.Point(198, 113);
			this.editBackgroundColorButton.Name = "editBackgroundColorButton";
			this.editBackgroundColorButton.Size = new System.Drawing.Size(130, 23);
			this.editBackgroundColorButton.TabIndex = 2;
			this.editBackgroundColorButton.Text = "Edit Background Color";
			this.editBackgroundColorButton.UseVisualStyleBackColor = true;
			this.editBackgroundColorButton.Click += new System.EventHandler(this.editBackgroundColorButton_Click);
			// 
			// editFontSettingsButton
			// 
			this.editFontSettingsButton.Location = new System.Drawing.Point(198, 55);
			this.editFontSettingsButton.Name = "editFontSettingsButton";
			this.editFontSettingsButton.Size = new System.Drawing.Size(130, 23);
			this.editFontSettingsButton.TabIndex = 0;
			this.editFontSettingsButton.Text = "Edit Font Settings";
			this.editFontSettingsButton.UseVisualStyleBackColor = true;
			this.editFontSettingsButton.Click += new System.EventHandler(this.editFontSettings_Click);
			// 
			// editForegroundColorButton
			// 
			this.editForegroundColorButton.Location = new System.Drawing.Point(198, 84);
			this.editForegroundColorButton.Name = "editForegroundColorButton";
			this.editForegroundColorButton.Size = new System.Drawing.Size(130, 23);
			this.editForegroundColorButton.TabIndex = 1;
			this.editForegroundColorButton.Text = "Edit Foreground Color";
			this.editForegroundColorButton.UseVisualStyleBackColor = true;
			this.editForegroundColorButton.Click += new System.EventHandler(this.editForegroundColorButton_Click);
			// 
			// BufferTab
			// 
			this.BufferTab.Controls.Add(this.groupBox4);
			this.BufferTab.Controls.Add(this.groupBox1);
			this.BufferTab.Location = new System.Drawing.Point(4, 22);
			this.BufferTab.Name = "BufferTab";
			this.BufferTab.Padding = new System.Windows.Forms.Padding(3);
			this.BufferTab.Size = new System.Drawing.Size(367, 265);
			this.BufferTab.TabIndex = 1;
			this.BufferTab.Text = "Buffer";
			this.BufferTab.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.logFlushTimeBox);
			this.groupBox4.Controls.Add(this.label3);
			this.groupBox4.Controls.Add(this.logBufferBox);
			this.groupBox4.Controls.Add(this.label11);
			this.groupBox4.Location = new System.Drawing.Point(6, 142);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(350, 75);
			this.groupBox4.TabIndex = 8;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Logging Settings";
			// 
			// logFlushTimeBox
			// 
			this.logFlushTimeBox.Location = new System.Drawing.Point(197, 44);
			this.logFlushTimeBox.MaxLength = 4;
			this.logFlushTimeBox.Name = "logFlushTimeBox";
			this.logFlushTimeBox.Size = new System.Drawing.Size(100, 20);
			this.logFlushTimeBox.TabIndex = 4;
			this.logFlushTimeBox.TextChanged += new System.EventHandler(this.logFlushTimeBox_TextChanged);
			this.logFlushTimeBox.Leave += new System.EventHandler(this.logFlushTimeBox_Leave);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(49, 44);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(84, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Flush Time (sec)";
			// 
			// logBufferBox
			// 
			this.logBufferBox.Location = new System.Drawing.Point(197, 18);
			this.logBufferBox.MaxLength = 7;
			this.logBufferBox.Name = "logBufferBox";
			this.logBufferBox.Size = new System.Drawing.Size(100, 20);
			this.logBufferBox.TabIndex = 3;
			this.logBufferBox.TextChanged += new System.EventHandler(this.logBufferBox_TextChanged);
			this.logBufferBox.Leave += new System.EventHandler(this.logBufferBox_Leave);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(49, 18);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(114, 13);
			this.label11.TabIndex = 0;
			this.label11.Text = "Buffer Size (messages)";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.messageViewDisplayLineLengthBox);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.messageViewRefreshRateBox);
			this.groupBox1.Controls.Add(this.messageViewBufferBox);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(7, 31);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(349, 105);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Message View Settings";
			// 
			// messageViewDisplayLineLengthBox
			// 
			this.messageViewDisplayLineLengthBox.Location = new System.Drawing.Point(196, 73);
			this.messageViewDisplayLineLengthBox.MaxLength = 3;
			this.messageViewDisplayLineLengthBox.Name = "messageViewDisplayLineLengthBox";
			this.messageViewDisplayLineLengthBox.Size = new System.Drawing.Size(100, 20);
			this.messageViewDisplayLineLengthBox.TabIndex = 2;
			this.messageViewDisplayLineLengthBox.TextChanged += new System.EventHandler(this.messageViewDisplayLineLengthBox_TextChanged);
			this.messageViewDisplayLineLengthBox.Leave += new System.EventHandler(this.messageViewDisplayLineLengthBox_Leave);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(48, 77);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(134, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Display Line Length (bytes)";
			// 
			// messageViewRefreshRateBox
			// 
			this.messageViewRefreshRateBox.Location = new System.Drawing.Point(196, 47);
			this.messageViewRefreshRateBox.MaxLength = 4;
			this.messageViewRefreshRateBox.Name = "messageViewRefreshRateBox";
			this.messageViewRefreshRateBox.Size = new System.Drawing.Size(100, 20);
			this.messageViewRefreshRateBox.TabIndex = 1;
			this.messageViewRefreshRateBox.TextChanged += new System.EventHandler(this.messageViewRefreshRateBox_TextChanged);
			this.messageViewRefreshRateBox.Leave += new System.EventHandler(this.messageViewRefreshRateBox_Leave);
			// 
			// messageViewBufferBox
			// 
			this.messageViewBufferBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.messageViewBufferBox.Location = new System.Drawing.Point(196, 21);
			this.messageViewBufferBox.MaxLength = 7;
			this.messageViewBufferBox.Name = "messageViewBufferBox";
			this.messageViewBufferBox.Size = new System.Drawing.Size(100, 20);
			this.messageViewBufferBox.TabIndex = 0;
			this.messageViewBufferBox.TextChanged += new System.EventHandler(this.messageViewBufferBox_TextChanged);
			this.messageViewBufferBox.Leave += new System.EventHandler(this.messageViewBufferBox_Leave);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(48, 51);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Refresh Rate (msec)";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(48, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Buffer Size (lines)";
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.GeneralTab);
			this.tabControl.Controls.Add(this.BufferTab);
			this.tabControl.Controls.Add(this.LoggingTab);
			this.tabControl.Controls.Add(this.TextTab);
			this.tabControl.Location = new System.Drawing.Point(1, 1);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(375, 291);
			this.tabControl.TabIndex = 0;
			this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(196, 73);
			this.textBox1.MaxLength = 3;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(100, 20);
			this.textBox1.TabIndex = 2;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(48, 77);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(134, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Display Line Length (bytes)";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(196, 47);
			this.textBox2.MaxLength = 4;
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(100, 20);
			this.textBox2.TabIndex = 1;
			// 
			// textBox3
			// 
			this.textBox3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.textBox3.Location = new System.Drawing.Point(196, 21);
			this.textBox3.MaxLength = 7;
			this.textBox3.Name = "textBox3";
			this.textBox3.Size = new System.Drawing.Size(100, 20);
			this.textBox3.TabIndex = 0;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(48, 51);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(104, 13);
			this.label8.TabIndex = 1;
			this.label8.Text = "Refresh Rate (msec)";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(48, 25);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(88, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Buffer Size (lines)";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "txt";
			this.saveFileDialog.Filter = "Text Documents (*.txt)|*.txt";
			this.saveFileDialog.Title = "Save log file to...";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Enabled = false;
			this.label14.Location = new System.Drawing.Point(98, 39);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(126, 13);
			this.label14.TabIndex = 11;
			this.label14.Text = " CAN ID to not be logged";
			// 
			// Options
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(386, 326);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, "Options.html");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Options";
			this.helpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.Options_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Options_KeyDown);
			this.GeneralTab.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.LoggingTab.ResumeLayout(false);
			this.LoggingTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.loggingDeceminationUpDown)).EndInit();
			this.loggingMultiFileSettingsGroupBox.ResumeLayout(false);
			this.loggingMultiFileSettingsGroupBox.PerformLayout();
			this.TextTab.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.BufferTab.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.ColorDialog foregroundColorDialog;
		private System.Windows.Forms.ColorDialog backgroundColorDialog;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.TabPage LoggingTab;
		private System.Windows.Forms.TabPage TextTab;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label textDisplayLabel;
		private System.Windows.Forms.Button editBackgroundColorButton;
		private System.Windows.Forms.Button editFontSettingsButton;
		private System.Windows.Forms.Button editForegroundColorButton;
		private System.Windows.Forms.TabPage BufferTab;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox logFlushTimeBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox logBufferBox;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox messageViewDisplayLineLengthBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox messageViewRefreshRateBox;
		private System.Windows.Forms.TextBox messageViewBufferBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage GeneralTab;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox promptConfigCheckBox;
		private System.Windows.Forms.Button restoreDefaultSettings;
		private System.Windows.Forms.Button disconnectButton;
		private System.Windows.Forms.Button connectButton;
		private System.Windows.Forms.TextBox portBox;
		private System.Windows.Forms.TextBox hostBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.CheckBox loggingMultiFileCheckBox;
		private System.Windows.Forms.GroupBox loggingMultiFileSettingsGroupBox;
		private System.Windows.Forms.TextBox loggingFilenameTextBox;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button fileBrowseBtn;
		private System.Windows.Forms.TextBox loggingMessagesPerFileTextBox;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox loggingMultiFileCommentsTextBox;
		private System.Windows.Forms.CheckBox loggingEnableDeciminationCheckBox;
		private System.Windows.Forms.Label loggingDeciminationLabel0;
		private System.Windows.Forms.Label loggingDeciminationLabel1;
		private System.Windows.Forms.NumericUpDown loggingDeceminationUpDown;
		private System.Windows.Forms.TextBox CADID;
		private System.Windows.Forms.Label label14;
	}
}
