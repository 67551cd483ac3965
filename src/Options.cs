using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace SelveDor {
	/// <summary>
	/// This instantiation of a Windows.Forms Form class contains all the functionality
	/// necessary to all the program to manipulate any of the settings of the application
	/// through the GUI.
	/// </summary>
	public partial class Options : Form {

		/// <summary>
		/// Reads the checkbox, not the stored setting, so it reflects an unsaved change.
		/// </summary>
		public bool PromptSavingConfigs {
			get {
				return this.promptConfigCheckBox.Checked;
			}
		}

		/// <summary>
		/// bufferTabValuesGood is cleared by any failed Leave check and makes tabControl_Selecting
		/// cancel tab switches. showError is cleared there so the Leave that follows a blocked
		/// switch only refocuses the box instead of showing a second message box, then re-arms
		/// itself.
		/// </summary>
		private bool bufferTabValuesGood = true, showError = true;
		private MainForm mainForm;

		/// <summary>
		/// A simple container class to quickly list the most agreeable
		/// maxes and minimums for each value which can be changed on 
		/// the buffer tab.
		/// </summary>
		public class MinsAndMaxs {
			#region Consts
			/// <summary>
			/// All bounds are inclusive. Each maximum must fit the box's MaxLength in the designer:
			/// 1000000 has seven digits, matching MaxLength 7. Raising a maximum past its digit
			/// count needs MaxLength raised too.
			/// </summary>
			public const int MaxMsgViewBuf = 1000000;
			public const int MinMsgViewBuf = 1000;

			/// <summary>
			/// Milliseconds, per the form's label.
			/// </summary>
			public const int MaxMsgViewRefreshRate = 1000;
			public const int MinMsgViewRefreshRate = 10;
			
			/// <summary>
			/// Bytes per line, per the form's label.
			/// </summary>
			public const int MaxMsgViewDisplayLineLength = 100;
			public const int MinMsgViewDisplayLineLength = 5;

			public const int MaxLogBuf = 1000000;
			public const int MinLogBuf = 100;
			
			/// <summary>
			/// Seconds, per the form's label. 3600 has four digits, matching MaxLength 4.
			/// </summary>
			public const int MaxLogFlushTime = 3600;
			public const int MinLogFlushTime = 1;

			/// <summary>
			/// Checked in loggingMessagesPerFileTextBox_Leave, which also sets bufferTabValuesGood
			/// even though the box is on the logging tab.
			/// </summary>
			public const int MaxMsgsPerFile = 100000;
			public const int MinMsgsPerFile = 100;
			#endregion
		}

		public Options() {
			InitializeComponent();
			InitializeMoreComponents();

			// The help path comes from the main form, so MainForm must be available before this
			// form is built.
			this.mainForm = MainForm.GetInstance();

			this.helpProvider.HelpNamespace = this.mainForm.HelpFilePath;
		}

		#region Component Interaction Functions

		public void EnableMultiFileLoggingCheckBox(Boolean state) {
			loggingMultiFileCheckBox.Enabled = state;
		}
		/// <summary>
		/// Toggles the dependent controls only; the checkbox and the stored setting are left as
		/// they are.
		/// </summary>
		public void EnableMultiFileLoggingSettingsGroupBox(Boolean state) {
			loggingFilenameTextBox.Enabled = state;
			fileBrowseBtn.Enabled = state;
			loggingMessagesPerFileTextBox.Enabled = state;
			loggingMultiFileCommentsTextBox.Enabled = state;
		}
		public void EnableDeciminationCheckBox(Boolean state) {
			loggingEnableDeciminationCheckBox.Enabled = state;
			CADID.Enabled = state;
		}
		public void EnableDeciminationStepUpDown(Boolean state) {
			loggingDeciminationLabel0.Enabled = state;
			loggingDeciminationLabel1.Enabled = state;
			loggingDeceminationUpDown.Enabled = state;
		}
		public void EnableCAID(Boolean state)
		{
			CADID.Enabled = state;
		}
		#endregion

		#region Form Event Handling

		/// <summary>
		/// Explicitly load the application settings.
		/// </summary>
		private void Options_Load(object sender, System.EventArgs e) {
			// Flags are cleared after LoadSettings, so the change events raised while loading leave
			// none set.
			LoadSettings();
			ResetChangedFlags();
			// Mono raises Load at each modal showing; only the first loads, so the controls keep
			// their contents between showings.
			this.Load -= this.Options_Load;
		}

		/// <summary>
		/// Cancels a user's close event and hides the form unless the form is modal. This
		/// maintains the state the window is currently in.
		/// </summary>
		private void OnClose(object sender, FormClosingEventArgs e) {
			// An owner shutdown, an application exit or a system shutdown really closes the form.
			// A modal close only hides it, and must go through, as Mono re-enables the owner only
			// then. Any other close by the user hides it. So this instance is reused, and controls
			// keep their contents between showings.
			if(e.CloseReason == CloseReason.UserClosing && !this.Modal) {
				e.Cancel = true;
				this.Hide();
				this.mainForm.Focus();
			}
		}

		/// <summary>
		/// Sets the multi-file logging state and the controls that depend on it.
		/// </summary>
		public void EnableMultiFileLogging(Boolean state) {
			// Writes the setting immediately, not on OK. Setting Checked also raises
			// CheckedChanged, which marks multi-file logging as changed.
			loggingMultiFileCheckBox.Checked = state;
			Properties.Settings.Default.MultiFileLoggingEnabled = state;
			loggingFilenameTextBox.Enabled = state;
			fileBrowseBtn.Enabled = state;
			loggingMessagesPerFileTextBox.Enabled = state;
			loggingMultiFileCommentsTextBox.Enabled = state;
		}

		/// <summary>
		/// Sets the log decimation state and the controls that depend on it.
		/// </summary>
		public void EnableLogDecimination(Boolean state) {
			// Writes the setting immediately. Setting Checked raises CheckedChanged, which also
			// toggles label14.
			loggingEnableDeciminationCheckBox.Checked = state;
			Properties.Settings.Default.LogDeciminationEnabled = state;
			loggingDeciminationLabel0.Enabled = state;
			loggingDeciminationLabel1.Enabled = state;
			loggingDeceminationUpDown.Enabled = state;
			CADID.Enabled = state;
		}


		/// <summary>
		/// Checks to see if there is any settings to change, changes the appropriate settings,
		/// then hides the form.
		/// </summary>
		private void okButton_Click(System.Object sender, System.EventArgs e) {
			// msg collects the names of settings that need the message list renewed. Only buffer
			// size and display line length add to it and set promptReset.
			String msg = "";
			// Reused by every TryParse below. Each call overwrites it, and a failed parse leaves
			// the stored setting untouched.
			Int32 newValue = 0;
			Boolean promptReset = false;

			// Assigning Text or Checked in LoadSettings raises the change events too, so a flag
			// can be set without a user edit. The numeric blocks write only when the parsed value
			// differs from the stored one.
			if (loggingMultiFileChanged) {
				// Turning multi-file logging on also stores the current filename and count, so
				// they take effect even if those boxes were not edited.
				if (loggingMultiFileCheckBox.Checked) {
					Properties.Settings.Default.MultiFileLoggingEnabled = true;
					Properties.Settings.Default.LoggingFilename = loggingFilenameTextBox.Text;
					this.mainForm.CheckEnableMultiFileLogging(true);
					if (Int32.TryParse(loggingMessagesPerFileTextBox.Text, out newValue) &&
						(Properties.Settings.Default.LoggingMessagesPerFile != newValue)) {
						Properties.Settings.Default.LoggingMessagesPerFile = newValue;
					}
				} else {
					Properties.Settings.Default.MultiFileLoggingEnabled = false;
					this.mainForm.CheckEnableMultiFileLogging(false);
				}
				loggingMultiFileChanged = false;
			}

			if (loggingFilenameChanged) {
				Properties.Settings.Default.LoggingFilename = loggingFilenameTextBox.Text;
				loggingFilenameChanged = false;
			}

			if (loggingMessagesPerFileChanged) {
				if (Int32.TryParse(this.loggingMessagesPerFileTextBox.Text, out newValue) &&
					(Properties.Settings.Default.LoggingMessagesPerFile != newValue)) {
					Properties.Settings.Default.LoggingMessagesPerFile = newValue;
				}
				loggingMessagesPerFileChanged = false;
			}

			if (loggingMultiFileCommentsChanged) {
				Properties.Settings.Default.LoggingMultiFileComments = loggingMultiFileCommentsTextBox.Text;
				loggingMultiFileCommentsChanged = false;
			}

			if (this.logDeciminationEnabledChanged) {
				if (loggingEnableDeciminationCheckBox.Checked) {
					Properties.Settings.Default.LogDeciminationEnabled = true;
					Properties.Settings.Default.CADID = CADID.Text;
					// Enabling decimation also stores the ID and step as they stand, so both apply
					// without being edited.
					Properties.Settings.Default.LogDeciminationStep = (Int32)this.loggingDeceminationUpDown.Value;
					this.mainForm.CheckEnableLogDecimination(true);
				} else {
					Properties.Settings.Default.LogDeciminationEnabled = false;
					this.mainForm.CheckEnableLogDecimination(false);
				}
				this.logDeciminationEnabledChanged = false;
			}
			if (this.CADIDChanged)
			{
				Properties.Settings.Default.CADID = this.CADID.Text;
				this.CADIDChanged = false;
			}

			if (this.logDeciminationStepChanged) {
				Properties.Settings.Default.LogDeciminationStep = (Int32)this.loggingDeceminationUpDown.Value;
				this.logDeciminationStepChanged = false;
			}

			if (promptSavingConfigChanged) {
				if (this.promptConfigCheckBox.Checked) {
					Properties.Settings.Default.PromptSavingConfigs = true;
				} else {
					Properties.Settings.Default.PromptSavingConfigs = false;
				}
				promptSavingConfigChanged = false;
			}

			// Buffer size and line length are stored but not applied live. The user is asked at
			// the end whether to renew the message list.
			if (this.msgViewBufChanged) {
				if (Int32.TryParse(this.messageViewBufferBox.Text, out newValue) &&
					(Properties.Settings.Default.MsgViewBuffer != newValue)) {
					Properties.Settings.Default.MsgViewBuffer = newValue;
					msg += "\n - Message View Buffer Size";
					promptReset = true;
				}
				this.msgViewBufChanged = false;
			}

			if (this.msgViewRefreshRateChanged) {
				if (Int32.TryParse(this.messageViewRefreshRateBox.Text, out newValue) &&
					(Properties.Settings.Default.MsgViewRefreshRate != newValue)) {
					Properties.Settings.Default.MsgViewRefreshRate = newValue;
					// The refresh rate is applied to the main form at once. Compare the buffer
					// size, which waits for the renew prompt.
					this.mainForm.ApplyRefreshRateChange();
				}
				this.msgViewRefreshRateChanged = false;
			}

			if (this.msgViewDisplayLineLengthChanged) {
				if (Int32.TryParse(this.messageViewDisplayLineLengthBox.Text, out newValue) &&
					(Properties.Settings.Default.MsgViewDisplayLineLength != newValue)) {
					Properties.Settings.Default.MsgViewDisplayLineLength = newValue;
					msg += "\n - Message View Display Line Length";
					promptReset = true;
				}
				this.msgViewDisplayLineLengthChanged = false;
			}

			if (this.logBufChanged) {
				if (Int32.TryParse(this.logBufferBox.Text, out newValue) &&
					(Properties.Settings.Default.LogBuffer != newValue)) {
					Properties.Settings.Default.LogBuffer = newValue;
				}
				this.logBufChanged = false;
			}

			if (this.logFlushTimeChanged) {
				if (Int32.TryParse(this.logFlushTimeBox.Text, out newValue) &&
					(Properties.Settings.Default.LogFlushTime != newValue)) {
					Properties.Settings.Default.LogFlushTime = newValue;

					// The new flush time is pushed to the running logger straight away.
					this.mainForm.LoggerInstance.ApplyFlushTimeChange();
				}
				this.logFlushTimeChanged = false;
			}

			if (this.fontChanged) {
				if (Properties.Settings.Default.Font != this.fontDialog.Font) {
					Properties.Settings.Default.Font = this.fontDialog.Font;

					this.mainForm.ApplyFontChange();
				}
				this.fontChanged = false;
			}

			if (this.fgColorChanged) {
				if (Properties.Settings.Default.ForegroundColor != this.foregroundColorDialog.Color) {
					Properties.Settings.Default.ForegroundColor = this.foregroundColorDialog.Color;
					this.mainForm.ApplyForegroundColorChange();
				}
				this.fgColorChanged = false;
			}

			if (this.bgColorChanged) {
				if (Properties.Settings.Default.BackgroundColor != this.backgroundColorDialog.Color) {
					Properties.Settings.Default.BackgroundColor = this.backgroundColorDialog.Color;
					this.mainForm.ApplyBackgroundColorChange();
				}
				this.bgColorChanged = false;
			}

			// The form is closed (hidden, as it is modal) before the prompt, so the question
			// appears without the options dialog behind it.
			this.Close();

			if (promptReset) {
				DialogResult queryResetResult = MessageBox.Show(this,
					SelveDor.Properties.Resources.ResetWorkspace + msg,
					SelveDor.Properties.Resources.WarningBoxTitle,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if (queryResetResult == DialogResult.Yes) {
					
					// Only a Yes renews the list. With No, the new values are stored but the list
					// is left as it is.
					this.mainForm.RenewMessageList();
				}
			}

		}

		private void cancelButton_Click(System.Object sender, System.EventArgs e) {
			// The boxes go back to the stored settings, so a later OK does not save the edits
			// cancelled here.
			LoadSettings();
			ResetChangedFlags();
			this.Close();
		}

		private void Options_KeyDown(object sender, KeyEventArgs e) {
			// KeyPreview is set in the designer, so this sees Return before the focused control.
			// In the host or port box Return connects; anywhere else it acts as OK.
			if(e.KeyCode == Keys.Return) {
				if(this.ActiveControl == this.hostBox || this.ActiveControl == this.portBox)
					connectButton.PerformClick();
				else
					okButton.PerformClick();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Used to change the callback keyword for the help file depending on what
		/// tab the user is on when they push the help button or press F1.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e){
			// Keys off tab Name, so renaming a tab in the designer needs the matching case
			// changed. A tab with no case leaves the keyword as it was.
			switch(this.tabControl.SelectedTab.Name) {
			   case "GeneralTab":
					helpProvider.SetHelpKeyword(this, "GeneralTab.html");
					break;
				case "VirtualDevicesTab":
					helpProvider.SetHelpKeyword(this, "VirtualDevicesTab.html");
					break;
				case "BufferTab":
					helpProvider.SetHelpKeyword(this, "BufferTab.html");
					break;
				case "TextTab":
					helpProvider.SetHelpKeyword(this, "TextTab.html");
					break;
			}
		}

		/// <summary>
		/// Connects the MainForm to the sepecified host/port.
		/// </summary>
		private void connectButton_Click(Object sender, EventArgs e) {
			ushort uResult;
			// UInt16 parsing rejects empty text, negatives and anything over 65535, for example
			// "70000". Zero parses, so it is rejected separately.
			if (UInt16.TryParse(this.portBox.Text, out uResult) == false ||
				uResult == 0) {
				MessageBox.Show(this,
					"Port number must be in the range [1,65535].",
					SelveDor.Properties.Resources.ErrorBoxTitle,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}
			// Host and port are stored here on Connect, and only after the port passes the check,
			// not on OK.
			Properties.Settings.Default.Host = this.hostBox.Text;
			Properties.Settings.Default.Port = this.portBox.Text;
			
			this.mainForm.Connect(this.hostBox.Text, this.portBox.Text);
		}

		/// <summary>
		/// Disconnects the MainForm from any host.
		/// </summary>
		private void disconnectButton_Click(Object sender, EventArgs e) {
			this.mainForm.Disconnect();
		}

		/// <summary>
		/// Restores all settings to their defualt state.
		/// </summary>
		private void restoreDefaultSettings_Click(Object sender, EventArgs e) {
			DialogResult warningResult = MessageBox.Show(this,
				SelveDor.Properties.Resources.RestoreDefaultSettings +
				SelveDor.Properties.Resources.InformationLoss,
				SelveDor.Properties.Resources.WarningBoxTitle,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question);
			if (warningResult == DialogResult.Yes) {
				// Reset restores every setting to its default. The main form is then reinitialised
				// from those defaults.
				Properties.Settings.Default.Reset();
				// Load runs only at the first showing, so the boxes are loaded again here; else a
				// later OK would write the old values back.
				ResetChangedFlags();
				LoadSettings();
				this.mainForm.Reinitialize(true, true);
				// Close of the modal form hides it; it is not disposed.
				this.Close();
			}
		}

		#endregion

		#region Component Event Handlers

		/// <summary>
		/// If any of these change, then flag the setting as changed.
		/// </summary>
		private void messageViewBufferBox_TextChanged(object sender, EventArgs e) {
			this.msgViewBufChanged = true;
		}
		private void messageViewRefreshRateBox_TextChanged(object sender, EventArgs e) {
			this.msgViewRefreshRateChanged = true;
		}
		private void messageViewDisplayLineLengthBox_TextChanged(object sender, EventArgs e) {
			this.msgViewDisplayLineLengthChanged = true;
		}
		private void logBufferBox_TextChanged(object sender, EventArgs e) {
			this.logBufChanged = true;
		}
		private void logFlushTimeBox_TextChanged(object sender, EventArgs e) {
			this.logFlushTimeChanged = true;
		}
		private void promptConfigCheckBox_CheckedChanged(object sender, EventArgs e) {
			this.promptSavingConfigChanged = true;
		}
		private void loggingFilenameTextBox_TextChanged(object sender, EventArgs e) {
			this.loggingFilenameChanged = true;
		}
		private void loggingMessagesPerFileTextBox_TextChanged(object sender, EventArgs e) {
			this.loggingMessagesPerFileChanged = true;
		}
		private void loggingMultiFileCommentsTextBox_TextChanged(object sender, EventArgs e) {
			this.loggingMultiFileCommentsChanged = true;
		}

		private void CADID_TextChanged(object sender, EventArgs e)
		{
			CADIDChanged = true;
		}
		private void loggingDeceminationUpDown_ValueChanged(object sender, EventArgs e) {
			this.logDeciminationStepChanged = true;
		}

		/// <summary>
		/// If the multi-file logging checkbox changes, then enable/disable the group
		/// box containing the multifile settings.
		/// </summary>
		private void loggingMultiFileCheckBox_CheckedChanged(object sender, EventArgs e) {
			loggingMultiFileChanged = true;
			if (this.loggingMultiFileCheckBox.Checked) {
				this.loggingFilenameTextBox.Enabled = true;
				this.fileBrowseBtn.Enabled = true;
				this.loggingMessagesPerFileTextBox.Enabled = true;
				this.loggingMultiFileCommentsTextBox.Enabled = true;
			} else {
				loggingFilenameTextBox.Enabled = false;
				this.fileBrowseBtn.Enabled = false;
				this.loggingMessagesPerFileTextBox.Enabled = false;
				this.loggingMultiFileCommentsTextBox.Enabled = false;
			}
		}

		private void enableDeciminationCheckBox_CheckedChanged(object sender, EventArgs e) {
			this.logDeciminationEnabledChanged = true;
			if (loggingEnableDeciminationCheckBox.Checked) {
				this.loggingDeciminationLabel0.Enabled = true;
				this.loggingDeciminationLabel1.Enabled = true;
				this.loggingDeceminationUpDown.Enabled = true;
				label14.Enabled = true;
				CADID.Enabled = true;
			} else {
				this.loggingDeciminationLabel0.Enabled = false;
				this.loggingDeciminationLabel1.Enabled = false;
				this.loggingDeceminationUpDown.Enabled = false;
				label14.Enabled = false;
				CADID.Enabled = false;
			}
		}
		#endregion

		#region Leave events for textboxes

		/// <summary>
		/// When the message view buffer is left, check it.
		/// </summary>
		private void messageViewBufferBox_Leave(Object sender, EventArgs e) {

			// Focus going to Cancel skips the check, so the dialog can be dismissed with an
			// out-of-range value still in the box. The same guard opens every Leave handler below.
			if (this.ActiveControl != this.cancelButton) {
				// Check if an error message has already been widowed or not
				if (this.showError == true) {
					int tmpint;
					// TryParse fails on an empty box, so an empty box is rejected like an
					// out-of-range one. Both bounds are inclusive: 1000 and 1000000 pass, 999 does
					// not.
					if (!Int32.TryParse(this.messageViewBufferBox.Text, out tmpint) ||
					tmpint < SelveDor.Options.MinsAndMaxs.MinMsgViewBuf ||
					tmpint > SelveDor.Options.MinsAndMaxs.MaxMsgViewBuf) {

						// Set the flag
						this.bufferTabValuesGood = false;

						MessageBox.Show(this,
							"Message View Buffer Size must be between " + SelveDor.Options.MinsAndMaxs.MinMsgViewBuf +
							" and " + SelveDor.Options.MinsAndMaxs.MaxMsgViewBuf + ".",
							SelveDor.Properties.Resources.ErrorBoxTitle,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						this.messageViewBufferBox.Focus();
					} else {
						// Set the flag
						this.bufferTabValuesGood = true;
					}
				} else {
					// If the error has been windowed once for this focus, set to true for next time
					this.showError = true;
					// keep setting the focus until the error has been fixed
					this.messageViewBufferBox.Focus();
				}
			}
		}

		/// <summary>
		/// When the message view refresh rate is left, check it.
		/// </summary>
		private void messageViewRefreshRateBox_Leave(Object sender, EventArgs e) {

			if (this.ActiveControl != this.cancelButton) {
				// Check if an error message has already been widowed or not
				if (this.showError == true) {
					int tmpint;
					if (!Int32.TryParse(this.messageViewRefreshRateBox.Text, out tmpint) ||
					tmpint < SelveDor.Options.MinsAndMaxs.MinMsgViewRefreshRate ||
					tmpint > SelveDor.Options.MinsAndMaxs.MaxMsgViewRefreshRate) {

						// Set the flag
						this.bufferTabValuesGood = false;

						MessageBox.Show(this,
							"Message View Refresh Rate must be between " + SelveDor.Options.MinsAndMaxs.MinMsgViewRefreshRate +
							" and " + SelveDor.Options.MinsAndMaxs.MaxMsgViewRefreshRate + ".",
							SelveDor.Properties.Resources.ErrorBoxTitle,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						this.messageViewRefreshRateBox.Focus();
					} else {
						// Set the flag
						this.bufferTabValuesGood = true;
					}
				} else {
					// If the error has been windowed once for this focus, set to true for next time
					this.showError = true;
					// keep setting the focus until the error has been fixed
					this.messageViewRefreshRateBox.Focus();
				}
			}
		}

		/// <summary>
		/// When the message view display length is left, check it.
		/// </summary>
		private void messageViewDisplayLineLengthBox_Leave(Object sender, EventArgs e) {

			if (this.ActiveControl != this.cancelButton) {
				// Check if an error message has already been widowed or not
				if (this.showError == true) {
					int tmpint;
					if (!Int32.TryParse(this.messageViewDisplayLineLengthBox.Text, out tmpint) ||
					tmpint < SelveDor.Options.MinsAndMaxs.MinMsgViewDisplayLineLength ||
					tmpint > SelveDor.Options.MinsAndMaxs.MaxMsgViewDisplayLineLength) {

						// Set the flag
						this.bufferTabValuesGood = false;

						MessageBox.Show(this,
							"Message View Display Line Length must be between " + SelveDor.Options.MinsAndMaxs.MinMsgViewDisplayLineLength +
							" and " + SelveDor.Options.MinsAndMaxs.MaxMsgViewDisplayLineLength + ".",
							SelveDor.Properties.Resources.ErrorBoxTitle,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						this.messageViewDisplayLineLengthBox.Focus();
					} else {
						// Set the flag
						this.bufferTabValuesGood = true;
					}
				} else {
					// If the error has been windowed once for this focus, set to true for next time
					this.showError = true;
					// keep setting the focus until the error has been fixed
					this.messageViewDisplayLineLengthBox.Focus();
				}
			}
		}

		/// <summary>
		/// When the log buffer is left, check it.
		/// </summary>
		private void logBufferBox_Leave(Object sender, EventArgs e) {

			if (this.ActiveControl != this.cancelButton) {
				// Check if an error message has already been widowed or not
				if (this.showError == true) {
					int tmpint;
					if (!Int32.TryParse(this.logBufferBox.Text, out tmpint) ||
					tmpint < SelveDor.Options.MinsAndMaxs.MinLogBuf ||
					tmpint > SelveDor.Options.MinsAndMaxs.MaxLogBuf) {

						// Set the flag
						this.bufferTabValuesGood = false;

						MessageBox.Show(this,
							"Log Buffer Size must be between " + SelveDor.Options.MinsAndMaxs.MinLogBuf +
							" and " + SelveDor.Options.MinsAndMaxs.MaxLogBuf + ".",
							SelveDor.Properties.Resources.ErrorBoxTitle,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						this.logBufferBox.Focus();
					} else {
						// Set the flag
						this.bufferTabValuesGood = true;
					}
				} else {
					// If the error has been windowed once for this focus, set to true for next time
					this.showError = true;
					// keep setting the focus until the error has been fixed
					this.logBufferBox.Focus();
				}
			}
		}

		/// <summary>
		/// When the log flush time is left, check it.
		/// </summary>
		private void logFlushTimeBox_Leave(Object sender, EventArgs e) {

			if (this.ActiveControl != this.cancelButton) {
				// Check if an error message has already been widowed or not
				if (this.showError == true) {
					int tmpint;
					if (!Int32.TryParse(this.logFlushTimeBox.Text, out tmpint) ||
					tmpint < SelveDor.Options.MinsAndMaxs.MinLogFlushTime ||
					tmpint > SelveDor.Options.MinsAndMaxs.MaxLogFlushTime) {

						// Set the flag
						this.bufferTabValuesGood = false;

						MessageBox.Show(this,
							"Log Flush Time must be between " + SelveDor.Options.MinsAndMaxs.MinLogFlushTime +
							" and " + SelveDor.Options.MinsAndMaxs.MaxLogFlushTime + ".",
							SelveDor.Properties.Resources.ErrorBoxTitle,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						this.logFlushTimeBox.Focus();
					} else {
						// Set the flag
						this.bufferTabValuesGood = true;
					}
				} else {
					// If the error has been windowed once for this focus, set to true for next time
					this.showError = true;
					// keep setting the focus until the error has been fixed
					this.logFlushTimeBox.Focus();
				}
			}
		}
		#endregion

		#region Text Tab Events

		/// <summary>
		/// Shows the font dialog to be used to edit the fonts.
		/// </summary>
		private void editFontSettings_Click(Object sender, EventArgs e) {
			// The dialog result is not checked. The preview label takes the dialog's current font,
			// and its FontChanged handler sets the flag read on OK.
			fontDialog.ShowDialog(this);
			this.textDisplayLabel.Font = fontDialog.Font;
		}

		/// <summary>
		/// Shows the color dialog for foreground (text) colors.
		/// </summary>
		private void editForegroundColorButton_Click(Object sender, EventArgs e) {
			// The preview label's ForeColorChanged handler sets fgColorChanged, so the label
			// carries the pending change.
			this.foregroundColorDialog.ShowDialog(this);
			this.textDisplayLabel.ForeColor = this.foregroundColorDialog.Color;
		}

		/// <summary>
		/// Shows the color dialog for background colors.
		/// </summary>
		private void editBackgroundColorButton_Click(Object sender, EventArgs e) {
			// The preview label's BackColorChanged handler sets bgColorChanged.
			this.backgroundColorDialog.ShowDialog(this);
			this.textDisplayLabel.BackColor = this.backgroundColorDialog.Color;
		}

		private void textDisplayLabel_FontChanged(Object sender, EventArgs e) {
			this.fontChanged = true;
		}

		private void textDisplayLabel_ForeColorChanged(Object sender, EventArgs e) {
			this.fgColorChanged = true;
		}

		private void textDisplayLabel_BackColorChanged(Object sender, EventArgs e) {
			this.bgColorChanged = true;
		}

		#endregion

		/// <summary>
		/// Adds supplemental event delegates to the boxes that take numeric values.
		/// </summary>
		private void InitializeMoreComponents() 
		{
			// Make sure that when people input values into boxes, they can only put
			// in integers.
			this.portBox.KeyPress +=
				new KeyPressEventHandler(SelveDor.MainForm.NumberOnlyTextBox_KeyPress);
			this.messageViewBufferBox.KeyPress +=
				new KeyPressEventHandler(SelveDor.MainForm.NumberOnlyTextBox_KeyPress);
			this.messageViewDisplayLineLengthBox.KeyPress +=
				new KeyPressEventHandler(SelveDor.MainForm.NumberOnlyTextBox_KeyPress);
			this.messageViewRefreshRateBox.KeyPress +=
				new KeyPressEventHandler(SelveDor.MainForm.NumberOnlyTextBox_KeyPress);
			this.logBufferBox.KeyPress +=
				new KeyPressEventHandler(SelveDor.MainForm.NumberOnlyTextBox_KeyPress);
			this.logFlushTimeBox.KeyPress +=
				new KeyPressEventHandler(SelveDor.MainForm.NumberOnlyTextBox_KeyPress);
			this.loggingMessagesPerFileTextBox.KeyPress +=
				new KeyPressEventHandler(SelveDor.MainForm.NumberOnlyTextBox_KeyPress);
		}

		/// <summary>
		/// Loads the settings from the current configuration of the application.
		/// </summary>
		private void LoadSettings() 
		{
			this.hostBox.Text = Properties.Settings.Default.Host;
			this.portBox.Text = Properties.Settings.Default.Port;
			this.promptConfigCheckBox.Checked = Properties.Settings.Default.PromptSavingConfigs;

			this.messageViewBufferBox.Text = Properties.Settings.Default.MsgViewBuffer.ToString();
			this.messageViewRefreshRateBox.Text = Properties.Settings.Default.MsgViewRefreshRate.ToString();
			this.messageViewDisplayLineLengthBox.Text =
				Properties.Settings.Default.MsgViewDisplayLineLength.ToString();

			this.loggingMultiFileCheckBox.Checked = Properties.Settings.Default.MultiFileLoggingEnabled;
			this.loggingFilenameTextBox.Text = Properties.Settings.Default.LoggingFilename;
			this.loggingMessagesPerFileTextBox.Text =
				Properties.Settings.Default.LoggingMessagesPerFile.ToString();
			this.loggingMultiFileCommentsTextBox.Text =
				Properties.Settings.Default.LoggingMultiFileComments;

			this.logBufferBox.Text = Properties.Settings.Default.LogBuffer.ToString();
			this.logFlushTimeBox.Text = Properties.Settings.Default.LogFlushTime.ToString();
			
			this.loggingFilenameTextBox.Text = Properties.Settings.Default.LoggingFilename.ToString();
			this.loggingMessagesPerFileTextBox.Text = Properties.Settings.Default.LoggingMessagesPerFile.ToString();
			
			this.loggingEnableDeciminationCheckBox.Checked = Properties.Settings.Default.LogDeciminationEnabled;
			// NumericUpDown.Value throws if the stored step is outside the designer's range of 1
			// to 99999.
			this.loggingDeceminationUpDown.Value = Properties.Settings.Default.LogDeciminationStep;
			this.CADID.Text = Properties.Settings.Default.CADID;

			// The chained assignment seeds the dialog as well as the preview, so the dialog opens
			// on the saved font.
			this.textDisplayLabel.Font = this.fontDialog.Font = Properties.Settings.Default.Font;
			this.textDisplayLabel.ForeColor = this.foregroundColorDialog.Color =
				Properties.Settings.Default.ForegroundColor;
			this.textDisplayLabel.BackColor = this.backgroundColorDialog.Color =
				Properties.Settings.Default.BackgroundColor;

			// Only the disabled case is set here. When the box is ticked, the CheckedChanged
			// raised by the assignment above has already enabled the controls.
			if(this.loggingMultiFileCheckBox.Checked == false) {
				this.loggingFilenameTextBox.Enabled = false;
				this.fileBrowseBtn.Enabled = false;
				this.loggingMessagesPerFileTextBox.Enabled = false;
				this.loggingMultiFileCommentsTextBox.Enabled = false;
			}

			if(this.loggingEnableDeciminationCheckBox.Checked == false) {
				this.loggingDeciminationLabel0.Enabled = false;
				this.loggingDeciminationLabel1.Enabled = false;
				this.loggingDeceminationUpDown.Enabled = false;
				CADID.Enabled = false;
			}
		}

		/// <summary>
		/// Resets to false all the flags.
		/// </summary>
		private void ResetChangedFlags() 
		{
			this.promptSavingConfigChanged = false;
			this.msgViewBufChanged = false;
			this.msgViewRefreshRateChanged = false;
			this.msgViewDisplayLineLengthChanged = false;
			this.logBufChanged = false;
			this.logFlushTimeChanged = false;
			this.loggingFilenameChanged = false;
			this.loggingMessagesPerFileChanged = false;
			this.loggingMultiFileChanged = false;
			this.loggingMultiFileCommentsChanged = false;
			this.fontChanged = false;
			this.fgColorChanged = false;
			this.bgColorChanged = false;
		}

		/// <summary>
		/// Returns whether log decimation is enabled in the settings.
		/// </summary>
		public bool isDecimation() 
		{
			// Reads the stored setting, not the checkbox, so an unsaved tick is not seen here.
			return (Properties.Settings.Default.LogDeciminationEnabled);
		}


		#region Private Globals

		private bool msgViewBufChanged;

		private bool msgViewRefreshRateChanged;

		private bool msgViewDisplayLineLengthChanged;

		private bool logBufChanged;

		private bool logFlushTimeChanged;

		private bool fontChanged;

		private bool fgColorChanged;

		private bool bgColorChanged;

		private bool promptSavingConfigChanged;

		private bool loggingFilenameChanged;

		private bool loggingMessagesPerFileChanged;

		private bool loggingMultiFileChanged;

		private bool loggingMultiFileCommentsChanged;

		private bool CADIDChanged;

		private bool logDeciminationEnabledChanged;

		private bool logDeciminationStepChanged;

		#endregion

		private void tabControl_Selecting(object sender, TabControlCancelEventArgs e) 
		{
			if (this.bufferTabValuesGood == false) {
				// Stop the tab from switching
				e.Cancel = true;
				/*
				 *  Set the global flag for single error message window
				 *  ------------------------------------------------------------
				 *  This is used because the selecting event is fired everytime a different tab is
				 *  selected and the superfluous message boxes are being spewed by each tab.
				 *  The flag cleared by the leave events on the text boxes, and before any
				 *  message is windowed.
				*/
				this.showError = false;
			}

		}

		private void fileBrowseBtn_Click(Object sender, EventArgs e) 
		{
			// Seeds the dialog with the current filename. If the dialog is cancelled, FileName
			// still holds that value, so the box is rewritten with its own text.
			this.saveFileDialog.FileName = this.loggingFilenameTextBox.Text;
			this.saveFileDialog.ShowDialog(this);
			if (!String.IsNullOrEmpty(this.saveFileDialog.FileName)) {
				this.loggingFilenameTextBox.Text = this.saveFileDialog.FileName;
			}
			// Cleared so the next browse starts from the text box again rather than from a stale
			// choice.
			this.saveFileDialog.FileName = "";
		}

		private void loggingMessagesPerFileTextBox_Leave(Object sender, EventArgs e) 
		{
			if (this.ActiveControl != this.cancelButton) {
				// Check if an error message has already been widowed or not
				if (this.showError == true) {
					int tmpint;
					if (!Int32.TryParse(this.loggingMessagesPerFileTextBox.Text, out tmpint) ||
					tmpint < SelveDor.Options.MinsAndMaxs.MinMsgsPerFile ||
					tmpint > SelveDor.Options.MinsAndMaxs.MaxMsgsPerFile) {

						// Set the flag
						this.bufferTabValuesGood = false;

						MessageBox.Show(this,
							"Messages Per File must be between " +
							SelveDor.Options.MinsAndMaxs.MinMsgsPerFile +
							" and " + SelveDor.Options.MinsAndMaxs.MaxMsgsPerFile + ".",
							SelveDor.Properties.Resources.ErrorBoxTitle,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						this.loggingMessagesPerFileTextBox.Focus();
					} else {
						// Set the flag
						this.bufferTabValuesGood = true;
					}
				} else {
					// If the error has been windowed once for this focus, set to true for next time
					this.showError = true;
					// keep setting the focus until the error has been fixed
					this.loggingMessagesPerFileTextBox.Focus();
				}
			}
		}
	}
}
