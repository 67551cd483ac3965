using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;

namespace SelveDor {
    public partial class MainForm : Form {
        private object waitAndPulseObject = new object();

        private Dictionary<String, MessageFileViewQK> quickKeyTable =
            new Dictionary<String, MessageFileViewQK>();
        private List<String> quickKeyAlreadyDefinedList = new List<String>();
        private bool? newOrRename = null;
        private String origName = String.Empty;
        private int maxCharacterLimit = 30;

        /// <summary>
        /// Method that instantiates MainForm
        /// </summary>
        private MainForm() {
            this.splash = new Splash();
            this.splash.Show(this);
            this.splash.Update();
            this.InitializeComponent();
            this.InitializeMoreComponents();

            // args[0] is the executable path, so the first user argument is at index 1. Only that
            // argument is checked, and the match ignores case.
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length > 1) {
                if (args[1].Equals("-Devmode", StringComparison.InvariantCultureIgnoreCase)) {
                    // The local-connect toolbar button is shown only when started with this
                    // switch.
                    TSB_connectLocal.Visible = true;
                }
            }

            this.messageView.CellFormatting +=
                new DataGridViewCellFormattingEventHandler(this.messageView_CellFormatting);
        }

        /// <summary>
        /// An instantiation method with loading on MainForm
        /// </summary>
        private void Initialize() {
            // read from the registry to get the path
            // to the application.  this is used for help_
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\GalteMex Monitor 2");
            // If the registry key is missing, the current directory is used instead. That can
            // differ from the executable's folder when the program is started from elsewhere.
            if (key != null) {
                this.applicationDirectory = (string)key.GetValue("PathToExe");
                key.Close();
            }
            else {
                this.applicationDirectory = Environment.CurrentDirectory;
            }
            // The two parts are joined with no separator added. Either the stored path must end
            // with one or HELP_FILE must begin with one.
            helpFilePath = this.applicationDirectory + HELP_FILE;

            // Every slot starts as the text "0" rather than null.
            for (int i = 0; i < msgs_15765.Length; i++) {
                msgs_15765[i] = "0";
            }

            //does not automatically create child window instance like multiple-document
            //interface textual view applications.  These need to be declared and
            //instantiated.
            this.options = new Options();
            this.watchWindow = new WatchWindow();
            this.colorFilters = new ColorFilters();
            this.periodicMessages = new PeriodicMessages();
            this.emulation = new Emulation();
            this.filters = new Filters();
            this.sendMessage = new SendMessage();
            this.triggeredLogging = new TriggeredLogging();

            this.definitionFile = new DefinitionFile();
            this.scriptFile = new ScriptFile();
            this.automationServer = new AutomationServer();
            this.aboutBox = new AboutBox();
            this.groupFile = new GroupFile();
            this.logFileComment = new LogFileComment();
            this.messageRecurrenceWatch = new MessageRecurrenceWatch();
            this.findMessage = new FindMessage();

            // The child windows get their icons here, after all of them have been created.
            this.periodicMessages.Icon = IconFromBitmap(SelveDor.Properties.Resources.periodic);
            this.emulation.Icon = MainForm.IconFromBitmap(SelveDor.Properties.Resources.emulation);
            this.filters.Icon = MainForm.IconFromBitmap(SelveDor.Properties.Resources.filters);
            this.sendMessage.Icon = MainForm.IconFromBitmap(SelveDor.Properties.Resources.send_message);
            this.triggeredLogging.Icon = MainForm.IconFromBitmap(SelveDor.Properties.Resources.triggered_logging);

            this.definitionFile.Icon = MainForm.IconFromBitmap(SelveDor.Properties.Resources.definition_file);
            this.groupFile.Icon = MainForm.IconFromBitmap(SelveDor.Properties.Resources.group_file);
            this.findMessage.Icon = MainForm.IconFromBitmap(SelveDor.Properties.Resources.find_message);
            this.scriptFile.Icon = MainForm.IconFromBitmap(SelveDor.Properties.Resources.script_file);

            this.decoder = new Decoder();
            this.userDecode = new User_Decode();

            this.logger = new Logger();

            // The main list and Fixed_Message are both requested with the same buffer size and
            // line length settings.
            this.messageList = MessageList.GetInstance(Properties.Settings.Default.MsgViewBuffer,
                                                       Properties.Settings.Default.MsgViewDisplayLineLength,
                                                       MessageList.MessageListType.LineBuffer);
            this.Fixed_Message = MessageList.GetInstance(Properties.Settings.Default.MsgViewBuffer,
                                                         Properties.Settings.Default.MsgViewDisplayLineLength,
                                                         MessageList.MessageListType.LineBuffer);

            this.SBE2Connect = new SBE2ConnectionWrapper.SBE2Connection(true);
            // Handlers are attached before any Connect call, so the first data and device-list
            // events are not missed.
            this.SBE2Connect.DataCallbackEvent += new SBE2ConnectionWrapper.SBE2Connection.DataCallbackEventHandler(SBE2Connect_DataCallbackEvent);
            this.SBE2Connect.DeviceListChangeEvent += new SBE2ConnectionWrapper.SBE2Connection.DeviceListChangeEventHandler(SBE2Connect_DeviceListChangeEvent);
            // These arrays hold one slot per device index, so a device index must be below
            // MaxDevices.
            this.recievedFirstMessage = new bool[SBE2Connect.MaxDevices];
            this.LastRelTimeStamps = new UInt16[SBE2Connect.MaxDevices];
            this.LastAbsTimeStamps = new DateTime[SBE2Connect.MaxDevices];

            this.configs = new List<Config>();
            this.deviceNames = new Dictionary<int, string>();
            this.deviceIDs = new Dictionary<string, int>();
            this.firmware_lookup = new Dictionary<string, string>();
            this.HeaderBusType = new Dictionary<byte, HeaderType>();

            this.isConnectedTimer = new Timer();
            // The connection state is polled twice a second.
            this.isConnectedTimer.Interval = 500;
            this.isConnectedTimer.Tick +=
                new EventHandler(this.isConnectedTimer_Tick);

            this.setRowTimer = new Timer();
            // The grid refresh interval comes from settings. The timer is only started and stopped
            // by the test menu shown here.
            this.setRowTimer.Interval = Properties.Settings.Default.MsgViewRefreshRate;
            this.setRowTimer.Tick +=
            new EventHandler(this.setRowTimer_Tick);

            // The header file is read and settings are loaded after every child form and
            // collection above exists.
            this.ReadHeaderFile();
            this.LoadSettings();

            this.helpProvider.HelpNamespace = this.helpFilePath;

            this.messageView.AutoSizeRowsMode =
                DataGridViewAutoSizeRowsMode.AllCells;
            // Column 7 is the decode/scale column, which is relabelled when scaling is toggled.
            // Wrapping, together with row auto-size, lets long decoded text grow rows instead of
            // being cut off.
            this.messageView.Columns[(int)Columns.decodeMsg].DefaultCellStyle.WrapMode =
                DataGridViewTriState.True;
        }

        /// <summary>
        /// Instantiation call after the MainForm has shown
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e) {
            // This runs after the form is visible, so any message box shown while loading has a
            // visible owner. Configs are loaded before the connection is opened.
            this.LoadMoreSettings();
            this.LoadConfigs();
            this.Update();
            this.Connect(Properties.Settings.Default.Host,
                              Properties.Settings.Default.Port);
            
            // TimeStamped follows the restored state of the timestamp menu item.
            if (MainForm.GetInstance().MENU_CONFIGURATION_timeStamp.Checked) {
                TimeStamped = true;
            }
            else {
                TimeStamped = false;
            }

            // Duplicate quick keys are only reported here. The first key defined for a character
            // wins.
            if (quickKeyAlreadyDefinedList.Count > 0) {
                String quickKeysString = String.Empty;
                foreach (String key in quickKeyAlreadyDefinedList) {
                    quickKeysString += key + ", ";
                }
                // This only runs when the list has at least one key, so the text ends with ", ".
                // Removing the last two characters drops that trailing separator, so "A, B, "
                // becomes "A, B".
                quickKeysString = quickKeysString.Remove(quickKeysString.Length - 2);
                MessageBox.Show(this, "There are multiple quick keys assigned to the same character." +
                                System.Environment.NewLine + "They are: " + quickKeysString +
                                System.Environment.NewLine + "Only the keys that were first defined will be used.",
                                "GalteMex Monitor 2 Warning",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Gets the path to the application directory.
        /// </summary>
        public string ApplicationDirectory { get { return applicationDirectory; } }

        /// <summary>
        /// Gets the path to the help file.
        /// </summary>
        public string HelpFilePath { get { return helpFilePath; } }

        /// <summary>
        /// Code that handles the event of the main form closing.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            // handle config saving to file
            if (this.currentConfigDirty && !this.configDirtyWarningBox) {
                // "None" means the current setup was never saved under a name, so "Yes" saves it
                // as a new config instead.
                if (this.currentConfig.Name == "None") {
                    // Implementation of bug workaround
                    this.SendToBack();
                    this.STATUSBAR_ConfigTxRx.DropDown.SendToBack();
                    // End of workaround
                    DialogResult dr = MessageBox.Show(this, "Do you want to save the current config?", WINDOW_TITLE,
                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    if (dr == DialogResult.Yes) {
                        // The close is cancelled, so the new config can be named in the config
                        // drop-down; the next close saves it with the other configs and settings.
                        e.Cancel = true;
                        this.STATUSBAR_ConfigTxRx.ShowDropDown();
                        this.SaveAsNewConfig();
                        return;
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        // Setting Cancel keeps the application open with nothing saved.
                        e.Cancel = true;
                        return;
                    }
                }
                else {
                    // Implementation of bug workaround
                    this.SendToBack();
                    this.STATUSBAR_ConfigTxRx.DropDown.SendToBack();
                    // End of workaround
                    DialogResult dialogResult = MessageBox.Show(this,"Do you want to save the changes to " + this.currentConfig.Name.Substring(1, this.currentConfig.Name.Length - 2) + "?", WINDOW_TITLE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    if (dialogResult == DialogResult.Yes) {
                        this.SaveChangesToCurrentConfig();
                    }
                    else if (dialogResult == DialogResult.Cancel) {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Configs are saved before settings, and the device is disconnected last, once nothing
            // more depends on the connection.
            this.SaveConfigs();
            this.SaveSettings();

            // A failure to write the settings file is only traced. It does not stop the form from
            // closing.
            try {
                Properties.Settings.Default.Save();
            }
            catch {
                Trace.WriteLine("Settings file was not saved.");
            }

            this.Disconnect();
        }

        /// <summary>
        /// A method that saves the buffer to file.
        /// </summary>
        private void MENU_FILE_saveBufferToFile_Click(object sender, EventArgs e) {
            this.saveLogFileDlg.Title = "Buffer File";
            DialogResult dr =
                 this.saveLogFileDlg.ShowDialog(this);
            if (dr == DialogResult.OK) {
                this.SaveBufferToFile(this.saveLogFileDlg.FileName);
            }
            // Setting the file name to the empty string so the dialog box knows we're onto a new file
            this.saveLogFileDlg.FileName = String.Empty;
        }

        /// <summary>
        /// A method that loads a workspace file.
        /// </summary>
        private void MENU_FILE_loadWorkspaceFile_Click(object sender, EventArgs e) {
            DialogResult dr =
                 this.loadWorkspaceFileDlg.ShowDialog(this);
            if (dr == DialogResult.OK) {
                this.loadWorkspaceFile(this.loadWorkspaceFileDlg.FileName);
            }
        }

        /// <summary>
        /// A method that saves a workspace file.
        /// </summary>
        private void MENU_FILE_saveWorkspaceFile_Click(object sender, EventArgs e) {
            DialogResult dr =
                 this.saveWorkspaceFileDlg.ShowDialog(this);
            if (dr == DialogResult.OK) {
                this.saveWorkspaceFile(this.saveWorkspaceFileDlg.FileName);
            }
        }

        /// <summary>
        /// A method that returns the MessageNumber.
        /// </summary>
        public UInt64 MessageNumber { get { return this.messageNum; } }

        /// <summary>
        /// A method that returns the DeviceIDs, that are set.
        /// </summary>
        public Dictionary<String, int> DeviceIDs { get { return this.deviceIDs; } }

        /// <summary>
        /// A method that returns the WatchWindowInstance.
        /// </summary>
        public WatchWindow WatchWindowInstance { get { return this.watchWindow; } }

        /// <summary>
        /// A method that returns the EmulationInstance.
        /// </summary>
        public Emulation EmulationInstance { get { return this.emulation; } }

        /// <summary>
        /// A method that returns the PeriodicMessagesInstance.
        /// </summary>
        public PeriodicMessages PeriodicMessagesInstance { get { return this.periodicMessages; } }

        /// <summary>
        /// A method that returns the FiltersInstance.
        /// </summary>
        public Filters FiltersInstance { get { return this.filters; } }

        /// <summary>
        /// A method that returns the UserDecodeInstance.
        /// </summary>
        public User_Decode UserDecodeInstance { get { return this.userDecode; } }

        /// <summary>
        /// A method that returns TriggeredLoggingInstance.
        /// </summary>
        public TriggeredLogging TriggeredLoggingInstance { get { return this.triggeredLogging; } }

        /// <summary>
        /// A method that returns the AutomationServerInstance.
        /// </summary>
        public AutomationServer AutomationServerInstance { get { return this.automationServer; } }

        /// <summary>
        /// A method that returns the GroupFileInstance.
        /// </summary>
        public GroupFile GroupFileInstance { get { return this.groupFile; } }

        /// <summary>
        /// A method that returns the OptionsInstance.
        /// </summary>
        public Options OptionsInstance { get { return this.options; } }

        /// <summary>
        /// A method that returns the MessageRecurrenceWatchInstance.
        /// </summary>
        public MessageRecurrenceWatch MessageRecurrenceWatchInstance { get { return this.messageRecurrenceWatch; } }

        /// <summary>
        /// A method that returns the FindMessageInstance.
        /// </summary>
        public FindMessage FindMessageInstance { get { return this.findMessage; } }

        /// <summary>
        /// A method that returns the DecoderInstance.
        /// </summary>
        public Decoder DecoderInstance { get { return this.decoder; } }

        /// <summary>
        /// A method that returns the LoggerInstance.
        /// </summary>
        public Logger LoggerInstance { get { return this.logger; } }

        /// <summary>
        /// A method that returns the MessageListInstance.
        /// </summary>
        public MessageList MessageListInstance { get { return this.messageList; } }

        /// <summary>
        /// A method that returns the SBE2ConnectionInstance.
        /// </summary>
        public SBE2ConnectionWrapper.SBE2Connection SBE2ConnectionInstance { get { return this.SBE2Connect; } }

        /// <summary>
        /// A method that returns if it's Paused or not.
        /// </summary>
        public bool Paused { get { return this.paused; } }

        /// <summary>
        /// A method that returns the current display.
        /// </summary>
        public Display CurrentDisplay { get { return this.currentDisplay; } }

        /// <summary>
        /// A method that returns the diplay for messageView_FormatCell.
        /// </summary>
        public DataGridView MessageView { get { return this.messageView; } set { this.messageView = value; } }

        /// <summary>
        /// Method that sets the boolean for dirty.
        /// </summary>
        public bool Dirty { set { this.dirty = value; } }

        /// <summary>
        /// A method that returns the deviceNames;
        /// </summary>
        public Dictionary<int, string> DeviceNames { get { return this.deviceNames; } }

        /// <summary>
        /// A method that returns if it's Connected.
        /// </summary>
        public bool Connected { get { return this.connected; } }

        /// <summary>
        /// A GetterSetter method that returns the galteMexEngine2Version.
        /// </summary>
        public string GalteMexEngine2Version { get { return this.galteMexEngine2Version; } }

        /// <summary>
        /// Method that creates a public, static unclosable(instance) singleton of MainForm when opened.
        /// </summary>
        /// <returns> returns the MainForm. </returns>
        public static MainForm GetInstance() {
            // The lock makes the form get built only once, even if several threads call this at
            // the same time. The singleton is assigned before Initialize runs. The lock can be
            // re-entered on the same thread, so code reached from Initialize that calls
            // GetInstance gets this instance back instead of building a second one.
            lock (instanceLock) {
                if (singleton == null) {
                    singleton = new MainForm();
                    singleton.Initialize();
                }

                return singleton;
            }
        }

        /// <summary>
        /// A method that loads the Message File.
        /// </summary>
        private void MENU_FILE_recentFile_Click(object sender, EventArgs e) {
            // when the user opens a recent file
            // it should automatically pop open
            // the child window.
            Properties.Settings.Default.MessageFileView = false;
            // MessageFileView being true means the message-file panel is collapsed. Setting it to
            // false always opens the panel before the file loads.
            this.splitContainer.Panel2Collapsed =
                Properties.Settings.Default.MessageFileView;
            this.MENU_VIEW_messageFile.Checked =
                !Properties.Settings.Default.MessageFileView;
            // The menu item's text is used as the file path.
            LoadMessageFile(sender.ToString());
        }

        /// <summary>
        /// Method that exits the application
        /// </summary>
        private void MENU_FILE_exit_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// A method that shows the toolbar..
        /// </summary>
        private void MENU_VIEW_toolbar_Click(object sender, EventArgs e) {
            this.TSB.Visible = !this.TSB.Visible;
        }

        /// <summary>
        /// A method that shows the statusbar.
        /// </summary>
        private void MENU_VIEW_statusbar_Click(object sender, EventArgs e) {
            this.STATUSBAR.Visible = !this.STATUSBAR.Visible;
        }

        /// <summary>
        /// Method that shows a sub window
        /// </summary>
        private void MENU_VIEW_messageFile_Click(object sender, EventArgs e) {
            // The setting stores the collapsed state, not the visible state.
            splitContainer.Panel2Collapsed = !splitContainer.Panel2Collapsed;
            Properties.Settings.Default.MessageFileView =
                splitContainer.Panel2Collapsed;
        }
        
        /// <summary>
        /// A method that shows the dialog box for options.
        /// </summary>
        private void MENU_VIEW_options_Click(object sender, EventArgs e) {
            this.options.ShowDialog(this);
        }

        /// <summary>
        /// A method that shows the Find Message dialog box.
        /// </summary>
        private void MENU_VIEW_findMessage_Click(object sender, EventArgs e) {
            // Each tool window is a single instance, shown modelessly once and focused on later
            // clicks.
            if (!this.findMessage.Visible) {
                this.findMessage.Show(this);
            }
            else {
                this.findMessage.Focus();
            }
            // The find window is rebuilt after it is shown and after every display-mode change,
            // because its layout follows the current mode.
            this.findMessage.Restructure();
        }

        /// <summary>
        /// A method that sets the display to CAN Standard.
        /// </summary>
        private void MENU_DECODE_can_standard_Click(object sender, EventArgs e) {
            this.SwitchToCANMode(Decoder.CANMode.Standard);
        }

        /// <summary>
        /// A method that sets the display to 11bitGMLAN.
        /// </summary>
        private void MENU_DECODE_can_11bitGMLAN_Click(object sender, EventArgs e) {
            this.SwitchToCANMode(Decoder.CANMode._11bitGMLAN);
        }

        /// <summary>
        /// A method that sets the display to 29bitGMLAN.
        /// </summary>
        private void MENU_DECODE_can_29bitGMLAN_Click(object sender, EventArgs e) {
            this.SwitchToCANMode(Decoder.CANMode._29bitGMLAN);
        }

        /// <summary>
        /// A method that sets the display to Keyword 2000 Standard.
        /// </summary>
        private void MENU_DECODE_keyword2000_standard_Click(object sender, EventArgs e) {
            this.SwitchToKW2000Mode(Decoder.Keyword2000Mode.Standard);
        }

        /// <summary>
        /// A method that sets the display to Keyword 2000 Ford9141.
        /// </summary>
        private void MENU_DECODE_keyword2000_ford9141_Click(object sender, EventArgs e) {
            this.SwitchToKW2000Mode(Decoder.Keyword2000Mode.Ford9141);
        }

        /// <summary>
        /// A method that shows the dialog box for scaling/decodeing.
        /// </summary>
        private void scalingOptionToolStripMenuItem_Click(object sender, EventArgs e) {
            // The decode window is created again if the field is null, so this menu item always
            // has a window to show.
            if (this.userDecode == null) {
                this.userDecode = new User_Decode();
            }           
            this.userDecode.Show();
            this.userDecode.Focus();
            this.userDecode.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// A method that checks to see scaling is enabled or disabled.
        /// </summary>
        private void scalingEnableToolStripMenuItem_Click(object sender, EventArgs e) {
            this.scalingDisplayed = !this.scalingDisplayed;
            this.scalingEnableToolStripMenuItem.Checked = this.scalingDisplayed;

            // The column header always follows the scaling flag. The grid is only redrawn when the
            // current mode is Decode, because other modes do not show this column.
            if (this.scalingDisplayed) {
                this.messageView.Columns[(int)Columns.decodeMsg].HeaderCell.Value = "Scale";
                if (this.currentDisplay == Display.Decode) {
                    this.ChangeDisplayMode(SelveDor.Properties.Resources.display_scale, "Decode");
                }
            }
            else {
                this.messageView.Columns[(int)Columns.decodeMsg].HeaderCell.Value = "Decode";
                if (this.currentDisplay == Display.Decode) {
                    this.ChangeDisplayMode(SelveDor.Properties.Resources.display_decoded, "Decode");
                }
            }
        }

        /// <summary>
        /// A method that pauses or resumes the Main Form.
        /// </summary>
        private void MENU_DISPLAY_pauseResume_Click(object sender, EventArgs e) {
            SetPause(!paused);
        }

        /// <summary>
        /// A method that clears the Main Form. 
        /// </summary>
        private void MENU_DISPLAY_clear_Click(object sender, EventArgs e) {
            ClearDisplay();
        }

        /// <summary>
        /// A method that sets the display Mode to Raw.
        /// </summary>
        private void MENU_DISPLAY_mode_raw_Click(object sender, EventArgs e) {
            this.SetDisplayMode(Display.Raw);
            this.findMessage.Restructure();
        }

        /// <summary>
        /// A method that sets the display Mode to Decode.
        /// </summary>
        private void MENU_DISPLAY_mode_decode_Click(object sender, EventArgs e) {
            this.SetDisplayMode(Display.Decode);
            this.findMessage.Restructure();
        }

        /// <summary>
        /// A method that sets the display Mode to Short.
        /// </summary>
        private void MENU_DISPLAY_mode_short_Click(object sender, EventArgs e) {
            this.SetDisplayMode(Display.Short);
            this.findMessage.Restructure();
        }

        /// <summary>
        /// A method that sets the display Mode to Ascii.
        /// </summary>
        private void MENU_DISPLAY_mode_ascii_Click(object sender, EventArgs e) {
            this.SetDisplayMode(Display.Ascii);
            this.findMessage.Restructure();
        }

        /// <summary>
        /// Method that shows the color filters.
        /// </summary>
        private void MENU_DISPLAY_colorFilters_Click(object sender, EventArgs e) {
            if (!this.colorFilters.Visible) {
                this.colorFilters.Show(this);
            }
            else {
                this.colorFilters.Focus();
                // The settings are only refreshed when the window is already open.
                this.colorFilters.UpdateSettings();
            }
        }

        /// <summary>
        /// Method that starts or stops the logging of Raw Data.
        /// </summary>
        private void MENU_LOG_rawData_Click(object sender, EventArgs e) {
            StartOrStopLogging(Logger.Logging.Raw);
        }

        /// <summary>
        /// Method that starts or stops the logging of Decode Data.
        /// </summary>
        private void MENU_LOG_decodeData_Click(object sender, EventArgs e) {
            StartOrStopLogging(Logger.Logging.Decode);
        }

        /// <summary>
        /// Method that starts or stops the logging of Short Data.
        /// </summary>
        private void MENU_LOG_shortData_Click(object sender, EventArgs e) {
            StartOrStopLogging(Logger.Logging.Short);
        }

        /// <summary>
        /// Method that starts or stops the logging of ASCII Data.
        /// </summary>
        private void MENU_LOG_asciiData_Click(object sender, EventArgs e) {
            StartOrStopLogging(Logger.Logging.ASCII);
        }

        /// <summary>
        /// Method that starts or stops the logging of WYSIWYG.
        /// </summary>
        private void MENU_LOG_WYSIWYG_Click(object sender, EventArgs e) {
            StartOrStopLogging(Logger.Logging.WYSIWYG);
        }

        /// <summary>
        /// A method that check to Enable multi file logging or not. 
        /// </summary>
        public void CheckEnableMultiFileLogging(bool state) {
            this.MENU_LOG_EnableMultiFileLogging.Checked = state;
        }

        /// <summary>
        /// A method that enables multi file logging or not.
        /// </summary>
        private void enableMultiFileLoggingToolStripMenuItem_Click(object sender, EventArgs e) {
            // The menu item's checked state is passed on as is, so the Options window holds the
            // real setting.
            this.OptionsInstance.EnableMultiFileLogging(this.MENU_LOG_EnableMultiFileLogging.Checked);
        }

        /// <summary>
        /// A method that check to Enable Decimination or not. 
        /// </summary>
        public void CheckEnableLogDecimination(bool state) {
            this.MENU_LOG_EnableLogDecimination.Checked = state;
        }

        /// <summary>
        /// A method that enables Decimination or not.
        /// </summary>
        private void MENU_LOG_EnableLogDecimination_Click(object sender, EventArgs e) {
            this.OptionsInstance.EnableLogDecimination(this.MENU_LOG_EnableLogDecimination.Checked);
        }

        /// <summary>
        /// A method that sends configurations to the TX devices - (Device Reset).
        /// </summary>
        private void MENU_CONFIGURATION_reset_Click(object sender, EventArgs e) {
            // The command text is sent to every transmit device.
            this.SendDataToTxDevices("08 80");
        }

        /// <summary>
        /// A method that sends configurations to the TX devices - (Get Version).
        /// </summary>
        private void MENU_CONFIGURATION_getVersion_Click(object sender, EventArgs e) {
            this.SendDataToTxDevices("08 92 01");
        }

        /// <summary>
        /// A method that sends configurations to the TX devices - (Enable/Disable TimeStamps).
        /// </summary>
        private void MENU_CONFIGURATION_timeStamp_Click(object sender, EventArgs e) {
            // The command sent depends on the menu item's checked state when this handler runs.
            if (this.MENU_CONFIGURATION_timeStamp.Checked) {
                this.SendDataToTxDevices("08 87");
            }
            else {
                this.SendDataToTxDevices("08 86");
            }
        }

        /// <summary>
        /// A method that sends configurations to the TX devices - (TX Echo Enable/Disable).
        /// </summary>
        private void MENU_CONFIGURATION_echoTransmit_Click(object sender, EventArgs e) {
            if (this.MENU_CONFIGURATION_echoTransmit.Checked) {
                this.SendDataToTxDevices("08 88");
            }
            else {
                this.SendDataToTxDevices("08 89");
            }
        }
        
        private void configMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            // The context menu opens only on a right click and only while no new-name or rename
            // edit is in progress (newOrRename is null).
            if (this.newOrRename == null && e.Button == MouseButtons.Right)
            {
                this.keepDropDownOpen = true;
                this.configsContextMenu.Tag = sender;
                this.configsContextMenu.Show(MousePosition);
            }
        }

        private void configsContextMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            this.keepDropDownOpen = false;
            Rectangle bounds = this.STATUSBAR_ConfigTxRx.DropDown.Bounds;
            // The drop-down is hidden only when the mouse is outside its bounds when the context
            // menu closes. A click inside it leaves it open.
            if (Control.MousePosition.X > bounds.X + bounds.Width || Control.MousePosition.X < bounds.X || Control.MousePosition.Y < bounds.Y || Control.MousePosition.Y > bounds.Y + bounds.Height)
            {
                this.STATUSBAR_ConfigTxRx.DropDown.Focus();
                this.STATUSBAR_ConfigTxRx.DropDown.Hide();
            }
            // A click on a line separator sets keepDropDownOpen again after it was cleared above,
            // so the drop-down stays up.
            if (this.lineSeparatorClicked)
            {
                this.keepDropDownOpen = true;
            }
        }

        private void deleteConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The entry is found by the position of the right-clicked item. Only the first config
            // whose name equals that item's text is removed.
            int i = this.STATUSBAR_ConfigTxRx.DropDownItems.IndexOf(this.configsContextMenu.Tag as ToolStripItem);
            foreach (MainForm.Config current in this.configs)
            {
                if (current.Name == this.STATUSBAR_ConfigTxRx.DropDownItems[i].Text)
                {
                    this.configs.Remove(current);
                    break;
                }
            }
            ToolStripMenuItem toolStripMenuItem = this.STATUSBAR_ConfigTxRx.DropDownItems[i] as ToolStripMenuItem;
            if (toolStripMenuItem != null && toolStripMenuItem.Checked)
            {
                this.currentConfig.Name = "None";
                this.STATUSBAR_ConfigTxRx.Text = "Config: None";
                this.currentConfigDirty = true;
                // Once the checked config is deleted, there is no named config left to save
                // changes into. The item second from the end of the drop-down is disabled for that
                // reason.
                this.STATUSBAR_ConfigTxRx.DropDownItems[this.STATUSBAR_ConfigTxRx.DropDownItems.Count - 2].Enabled = false;
            }
            // The drop-down item is removed after the config list and the status text are updated,
            // because the lookups above still need it at its index.
            this.STATUSBAR_ConfigTxRx.DropDownItems.Remove(this.configsContextMenu.Tag as ToolStripItem);
            this.keepDropDownOpen = false;

            // The drop-down is reopened and refocused because the context menu click would
            // otherwise leave it closed.
            this.STATUSBAR_ConfigTxRx.DropDown.Show();
            this.STATUSBAR_ConfigTxRx.DropDown.Focus();
        }

        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each pass removes the entry at position 3 from both the config list and the
            // drop-down, so the two shrink together. The loop stops once a separator has moved up
            // to position 3, which means the entries before position 3 and the separator and items
            // after it are kept.
            while (!(this.STATUSBAR_ConfigTxRx.DropDownItems[3] is ToolStripSeparator))
            {
                this.configs.RemoveAt(3);
                ToolStripMenuItem toolStripMenuItem = this.STATUSBAR_ConfigTxRx.DropDownItems[3] as ToolStripMenuItem;
                if (toolStripMenuItem != null && toolStripMenuItem.Checked)
                {
                    this.currentConfig.Name = "None";
                    this.STATUSBAR_ConfigTxRx.Text = "Config: None";
                    this.currentConfigDirty = true;
                }
                this.STATUSBAR_ConfigTxRx.DropDownItems.RemoveAt(3);
            }

            this.keepDropDownOpen = false;
            this.STATUSBAR_ConfigTxRx.DropDown.Show();
            this.STATUSBAR_ConfigTxRx.DropDown.Focus();
        }

        private void renameConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = this.configsContextMenu.Tag as ToolStripMenuItem;
            int index = this.STATUSBAR_ConfigTxRx.DropDownItems.IndexOf(toolStripMenuItem);
            ToolStripTextBox toolStripTextBox = new ToolStripTextBox();
            // The text box is filled with the item text minus its first and last characters, the
            // same form the close prompt shows. The item text must therefore be at least two
            // characters long.
            toolStripTextBox.Text = toolStripMenuItem.Text.Substring(1, toolStripMenuItem.Text.Length - 2);
            toolStripTextBox.KeyDown += new KeyEventHandler(this.configTextBox_KeyDown);
            // Handled once Mono's drop-down has finished walking its items, which the edit changes.
            toolStripTextBox.Leave += (s, ev) => this.BeginInvoke(new EventHandler(this.configTextBox_Leave), s, ev);
            toolStripTextBox.LostFocus += (s, ev) => this.BeginInvoke(new EventHandler(this.configTextBox_LostFocus), s, ev);
            // Names typed in the box are limited to maxCharacterLimit characters, which is 30.
            toolStripTextBox.MaxLength = this.maxCharacterLimit;
            // Focus moves to the first item before the menu item is swapped for the text box, and
            // the box is then focused explicitly.
            this.STATUSBAR_ConfigTxRx.DropDownItems[0].Select();
            // The value false marks a rename in progress. A non-null value blocks the config
            // context menu until the edit ends.
            this.newOrRename = false;
            // The name before editing is kept so it can be compared with or restored after the
            // edit.
            this.origName = toolStripTextBox.Text;
            // The text box takes the removed item's place at the same index, so the config's
            // position in the list is kept.
            this.STATUSBAR_ConfigTxRx.DropDownItems.Remove(toolStripMenuItem);
            this.STATUSBAR_ConfigTxRx.DropDownItems.Insert(index, toolStripTextBox);
            this.keepDropDownOpen = true;
            // Under Mono the right click has closed the drop-down; it is shown again for the box.
            // Show() would also hand it the keys before the box, and Enter would click the
            // selected or pointed item instead of ending the edit.
            this.STATUSBAR_ConfigTxRx.DropDown.Visible = true;
            toolStripTextBox.Focus();
            // While renaming, the last drop-down item is relabelled so that it cancels the edit.
            this.STATUSBAR_ConfigTxRx.DropDownItems[this.STATUSBAR_ConfigTxRx.DropDownItems.Count - 1].Text = "Cancel Renaming";
        }

        #region Toolbar Button Display Settings.

        private void TSB_saveBuffer_Click(object sender, EventArgs e) {
            this.MENU_FILE_saveBufferToFile_Click(sender, e);
        }

        private void TSB_clearDisplay_Click(object sender, EventArgs e) {
            this.MENU_DISPLAY_clear_Click(sender, e);
        }

        private void TSB_pauseResume_Click(object sender, EventArgs e) {
            this.MENU_DISPLAY_pauseResume_Click(sender, e);
        }
        #endregion

        #region Toolbar Button Message Settings.

        private void TSB_sendMessage_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_sendMessage_Click(sender, e);
        }

        private void TSB_messageFile_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_messageFile_Click(sender, e);
        }

        private void TSB_groupFile_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_groupFile_Click(sender, e);
        }

        private void TSB_periodicMessages_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_periodicMessages_Click(sender, e);
        }

        private void TSB_filters_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_filter_Click(sender, e);
        }

        private void TSB_emulation_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_emulation_Click(sender, e);
        }

        private void TSB_definitionFile_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_definitionFile_Click(sender, e);
        }

        private void TSB_scriptFile_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_scriptFile_Click(sender, e);
        }

        private void TSB_triggeredLogging_Click(object sender, EventArgs e) {
            this.MENU_MESSAGE_triggeredLogging_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// The button cycles Raw, Decode, Short, Ascii, then back to Raw. Scale is not part of the
        /// cycle, and clicking does nothing while in Scale.
        /// </summary>
        private void TSB_displayMode_Click(object sender, EventArgs e) {
            // add the enums here to use with the TSB.Displaymode_Click
            // be sure to consider "ascii"; don't allow "scale" here
            switch (this.currentDisplay) {
                case Display.Raw:
                    this.MENU_DISPLAY_mode_decode_Click(sender, e);
                    break;
                case Display.Decode:
                    this.MENU_DISPLAY_mode_short_Click(sender, e);
                    break;
                case Display.Short:
                    this.MENU_DISPLAY_mode_ascii_Click(sender, e);
                    break;
                case Display.Ascii:
                    this.MENU_DISPLAY_mode_raw_Click(sender, e);
                    break;
                case Display.Scale:
                    break;
                default:
                    break;
            }
        }

        private void TSB_options_Click(object sender, EventArgs e) {
            this.MENU_VIEW_options_Click(sender, e);
        }

        private void TSB_findMessage_Click(object sender, EventArgs e) {
            this.MENU_VIEW_findMessage_Click(sender, e);
        }

        private void TSB_connectLocal_Click(object sender, EventArgs e) {
            Connect(Properties.Settings.Default.Host, Properties.Settings.Default.Port);
        }

        #region Tools

        private void MENU_HELP_help_Click(object sender, EventArgs e) {
            // The help file is opened through the shell's file association, and only if it exists.
            if (File.Exists(this.helpProvider.HelpNamespace)) {
                Process p = new Process();
                p.StartInfo.FileName = this.helpProvider.HelpNamespace;
                p.Start();
            }
        }

        private void MENU_HELP_aboutSaintMonitor2_Click(object sender, EventArgs e) {
            this.aboutBox.ShowDialog(this);
        }
        #endregion

        #region Tools On/Off

        /// <summary>
        /// A method that shows the Message Send Window
        /// </summary>
        private void MENU_MESSAGE_sendMessage_Click(object sender, EventArgs e) {
            if (!this.sendMessage.Visible) {
                this.sendMessage.Show(this);
            }
            else {
                this.sendMessage.Focus();
            }
        }

        /// <summary>
        /// A method that shows the Load Message File dialog box.
        /// </summary>
        private void MENU_MESSAGE_messageFile_Click(object sender, EventArgs e) {
            this.openMessageFile.ShowDialog(this);
            // The file is only loaded if the chosen path exists, so cancelling the dialog does
            // nothing unless a previous name is still set.
            if (File.Exists(this.openMessageFile.FileName)) {
                LoadMessageFile(openMessageFile.FileName);
            }
        }

        /// <summary>
        /// A method that shows the Group Files dialog box.
        /// </summary>
        private void MENU_MESSAGE_groupFile_Click(object sender, EventArgs e) {
            if (!this.groupFile.Visible) {
                this.groupFile.Show(this);
            }
            else {
                this.groupFile.Focus();
            }
        }

        /// <summary>
        /// A method that shows the dialog box for Periodic Messages.
        /// </summary>
        private void MENU_MESSAGE_periodicMessages_Click(object sender, EventArgs e) {
            if (!this.periodicMessages.Visible) {
                this.periodicMessages.Show(this);
            }
            else {
                this.periodicMessages.Focus();
            }
        }

        /// <summary>
        /// A method that shows the dialog box for Filters.
        /// </summary>
        private void MENU_MESSAGE_filter_Click(object sender, EventArgs e) {
            if (!this.filters.Visible) {
                this.filters.Show(this);
            }
            else {
                this.filters.Focus();
            }
        }

        /// <summary>
        /// A method that shows the dialog box for Emulation.
        /// </summary>
        private void MENU_MESSAGE_emulation_Click(object sender, EventArgs e) {
            if (!this.emulation.Visible) {
                this.emulation.Show(this);
            }
            else {
                this.emulation.Focus();
            }
        }

        /// <summary>
        /// A method that shows the dialog box for Definition File.
        /// </summary>
        private void MENU_MESSAGE_definitionFile_Click(object sender, EventArgs e) {
            if (!this.definitionFile.Visible) {
                this.definitionFile.Show(this);
            }
            else {
                this.definitionFile.Focus();
            }
        }

        /// <summary>
        /// A method that shows the dialog box for Script File.
        /// </summary>
        private void MENU_MESSAGE_scriptFile_Click(object sender, EventArgs e) {
            if (!this.scriptFile.Visible) {
                this.scriptFile.Show(this);
            }
            else {
                this.scriptFile.Focus();
            }
        }

        /// <summary>
        /// A method that shows the dialog box for Triggered Logging.
        /// </summary>
        private void MENU_MESSAGE_triggeredLogging_Click(object sender, EventArgs e) {
            if (!this.triggeredLogging.Visible) {
                this.triggeredLogging.Show(this);
            }
            else {
                this.triggeredLogging.Focus();
            }
        }

        /// <summary>
        /// A method that shows the dialog box for the Watch Window.
        /// </summary>
        private void MENU_MESSAGE_watchWindow_Click(object sender, EventArgs e) {
            if (!this.watchWindow.Visible) {
                this.watchWindow.Show(this);
            }
            else {
                this.watchWindow.Focus();
            }
        }

        /// <summary>
        /// A method that shows the dialog box for the Message Recurrence Watch.
        /// </summary>
        private void MENU_MESSAGE_messageRecurrenceWatch_Click(object sender, EventArgs e) {
            if (!this.messageRecurrenceWatch.Visible) {
                this.messageRecurrenceWatch.Show(this);
            }
            else {
                this.messageRecurrenceWatch.Focus();
            }
        }

        /// <summary>
        /// A Method that shows the dialog box for Automation Server.
        /// </summary>
        private void MENU_AUTOMATIONSERVER_Click(object sender, EventArgs e) {
            if (!this.automationServer.Visible) {
                this.automationServer.Show(this);
            }
            else {
                this.automationServer.Focus();
            }
        }
        #endregion

        #region Test Unit

        private void TEST_setRowTimer_Click(object sender, EventArgs e) {
            if (TEST_setRowTimer.Checked) {
                // The refresh timer runs only while this test item is checked.
                this.setRowTimer.Start();
            }
            else {
                this.setRowTimer.Stop();
            }
        }

        private void TEST_virtualMode_Click(object sender, EventArgs e) {
            // Virtual mode is toggled without changing how rows are supplied.
            this.messageView.VirtualMode = !this.messageView.VirtualMode;

        }

        private void TEST_testButton1_Click(object sender, EventArgs e) {
            Connect(Properties.Settings.Default.Host, Properties.Settings.Default.Port);
        }

        private void TEST_testButton2_Click(object sender, EventArgs e) {
        }

        private void TEST_testButton3_Click(object sender, EventArgs e) {
        }
        #endregion
    }
}
