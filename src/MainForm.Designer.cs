using System;
using System.Windows.Forms;

namespace SelveDor
{
  public partial class MainForm : System.Windows.Forms.Form
  {

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelveDor.MainForm));
      this.visibleColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.viewAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
      this.msgNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.portToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.transmitRecieveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.busTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.relativeTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.absoluteTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.rawDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.decodeDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.shortDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.asciiDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.scaleDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
      this.hideAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.messageView = new System.Windows.Forms.DataGridView();
      this.MsgNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Port = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.TxRx = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Bus = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.RelTS = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.AbsTS = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Raw = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Decode = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Short = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Ascii = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.messageViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.messageView_copySelection = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
      this.clearDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.watchMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pauseResumeDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.displayModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.rawToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.decodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.shortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.asciiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
      this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.messageFileView = new System.Windows.Forms.ListBox();
      this.messageFileViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.messageFileView_copySelection = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
      this.loadMessageFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.editMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.editMessageFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.notepadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openMessageFile = new System.Windows.Forms.OpenFileDialog();
      this.loadGroupFileDlg = new System.Windows.Forms.OpenFileDialog();
      this.loadWorkspaceFileDlg = new System.Windows.Forms.OpenFileDialog();
      this.saveWorkspaceFileDlg = new System.Windows.Forms.SaveFileDialog();
      this.saveLogFileDlg = new System.Windows.Forms.SaveFileDialog();
      this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.configsContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.deleteConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.renameConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.tipInvalidCharacters = new System.Windows.Forms.ToolTip(this.components);
      this.loadLogFileDlg = new System.Windows.Forms.OpenFileDialog();
      this.STATUSBAR = new SelveDor.StatusStripEx();
      this.STATUSBAR_TxDevices = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.STATUSBAR_RxDevices = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripSeparator29 = new System.Windows.Forms.ToolStripSeparator();
      this.STATUSBAR_ConfigTxRx = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripSeparator30 = new System.Windows.Forms.ToolStripSeparator();
      this.saveChangesToCurrentConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveAsNewConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.STATUSBAR_scrollPause = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.STATUSBAR_logging = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.STATUSBAR_messageFile = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
      this.STATUSBAR_displayMode = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
      this.STATUSBAR_filters = new System.Windows.Forms.ToolStripStatusLabel();
      this.MENU = new SelveDor.MenuStripEx();
      this.MENU_FILE = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_FILE_saveBufferToFile = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator31 = new System.Windows.Forms.ToolStripSeparator();
      this.loadRawLogFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
      this.MENU_FILE_loadWorkspaceFile = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_FILE_saveWorkspaceFile = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
      this.recentMessageFiles = new System.Windows.Forms.ToolStripMenuItem();
      this.recentFile1 = new System.Windows.Forms.ToolStripMenuItem();
      this.recentFile2 = new System.Windows.Forms.ToolStripMenuItem();
      this.recentFile3 = new System.Windows.Forms.ToolStripMenuItem();
      this.recentFile4 = new System.Windows.Forms.ToolStripMenuItem();
      this.recentFile5 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
      this.MENU_FILE_exit = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_VIEW = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_VIEW_toolbar = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_VIEW_statusbar = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_VIEW_messageFile = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
      this.MENU_VIEW_options = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_VIEW_search = new System.Windows.Forms.ToolStripMenuItem();
      this.watchMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DECODE = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DECODE_can = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DECODE_can_standard = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DECODE_can_11bitGMLAN = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DECODE_can_29bitGMLAN = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DECODE_keyword2000 = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DECODE_keyword2000_standard = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DECODE_keyword2000_ford9141 = new System.Windows.Forms.ToolStripMenuItem();
      this.scalingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.scalingOptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.scalingEnableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY_pauseResume = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY_clear = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY_mode = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY_mode_raw = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY_mode_decode = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY_mode_short = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY_mode_ascii = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_DISPLAY_colorFilters = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_LOG = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_LOG_rawData = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_LOG_decodeData = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_LOG_shortData = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_LOG_asciiData = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_LOG_WYSIWYG = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator32 = new System.Windows.Forms.ToolStripSeparator();
      this.MENU_LOG_EnableMultiFileLogging = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_LOG_EnableLogDecimination = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_CONFIGURATION = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_CONFIGURATION_reset = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_CONFIGURATION_getVersion = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
      this.MENU_CONFIGURATION_timeStamp = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
      this.MENU_CONFIGURATION_echoTransmit = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_sendMessage = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_messageFile = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_groupFile = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
      this.MENU_MESSAGE_periodicMessage = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_filter = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_emulation = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
      this.MENU_MESSAGE_definitionFile = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_scriptFile = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_triggeredLogging = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_watchWindow = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_MESSAGE_messageRecurrenceWatch = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_SERVER = new System.Windows.Forms.ToolStripMenuItem();
      this.loadDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_HELP = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_HELP_help = new System.Windows.Forms.ToolStripMenuItem();
      this.MENU_HELP_aboutSaintMonitor3 = new System.Windows.Forms.ToolStripMenuItem();
      this.TSB = new SelveDor.ToolStripEx();
      this.TSB_saveBuffer = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
      this.TSB_clearDisplay = new System.Windows.Forms.ToolStripButton();
      this.TSB_pauseResume = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.TSB_sendMessage = new System.Windows.Forms.ToolStripButton();
      this.TSB_messageFile = new System.Windows.Forms.ToolStripButton();
      this.TSB_groupFile = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.TSB_periodicMessages = new System.Windows.Forms.ToolStripButton();
      this.TSB_filters = new System.Windows.Forms.ToolStripButton();
      this.TSB_emulation = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.TSB_definitionFile = new System.Windows.Forms.ToolStripButton();
      this.TSB_scriptFile = new System.Windows.Forms.ToolStripButton();
      this.TSB_triggeredLogging = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
      this.TSB_displayMode = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
      this.TSB_options = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
      this.TSB_findMessage = new System.Windows.Forms.ToolStripButton();
      this.TSB_connectLocal = new System.Windows.Forms.ToolStripButton();
      this.TEST = new SelveDor.ToolStripEx();
      this.TEST_setRowTimer = new System.Windows.Forms.ToolStripButton();
      this.TEST_virtualMode = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
      this.TEST_msgPerSec = new System.Windows.Forms.ToolStripTextBox();
      this.TEST_testButton1 = new System.Windows.Forms.ToolStripButton();
      this.TEST_testButton2 = new System.Windows.Forms.ToolStripButton();
      this.TEST_testButton3 = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.messageView)).BeginInit();
      this.messageViewContextMenu.SuspendLayout();
      this.messageFileViewContextMenu.SuspendLayout();
      this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
      this.toolStripContainer.ContentPanel.SuspendLayout();
      this.toolStripContainer.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer.SuspendLayout();
      this.configsContextMenu.SuspendLayout();
      this.STATUSBAR.SuspendLayout();
      this.MENU.SuspendLayout();
      this.TSB.SuspendLayout();
      this.TEST.SuspendLayout();
      this.SuspendLayout();
      // 
      // visibleColumnsToolStripMenuItem
      // 
      this.visibleColumnsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewAllToolStripMenuItem,
            this.toolStripSeparator16,
            this.msgNumberToolStripMenuItem,
            this.portToolStripMenuItem,
            this.transmitRecieveToolStripMenuItem,
            this.busTypeToolStripMenuItem,
            this.relativeTimeToolStripMenuItem,
            this.absoluteTimeToolStripMenuItem,
            this.rawDataToolStripMenuItem,
            this.decodeDataToolStripMenuItem,
            this.shortDataToolStripMenuItem,
            this.asciiDataToolStripMenuItem,
            this.scaleDataToolStripMenuItem,
            this.toolStripSeparator17,
            this.hideAllToolStripMenuItem});
      this.visibleColumnsToolStripMenuItem.Name = "visibleColumnsToolStripMenuItem";
      this.visibleColumnsToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this.visibleColumnsToolStripMenuItem.Text = "Visible Columns";
      // 
      // viewAllToolStripMenuItem
      // 
      this.viewAllToolStripMenuItem.Name = "viewAllToolStripMenuItem";
      this.viewAllToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.viewAllToolStripMenuItem.Text = "View All";
      this.viewAllToolStripMenuItem.Click += new System.EventHandler(this.viewAllToolStripMenuItem_Click);
      // 
      // toolStripSeparator16
      // 
      this.toolStripSeparator16.Name = "toolStripSeparator16";
      this.toolStripSeparator16.Size = new System.Drawing.Size(163, 6);
      // 
      // msgNumberToolStripMenuItem
      // 
      this.msgNumberToolStripMenuItem.CheckOnClick = true;
      this.msgNumberToolStripMenuItem.Name = "msgNumberToolStripMenuItem";
      this.msgNumberToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.msgNumberToolStripMenuItem.Text = "Msg Number";
      this.msgNumberToolStripMenuItem.Click += new System.EventHandler(this.msgNumberToolStripMenuItem_Click);
      // 
      // portToolStripMenuItem
      // 
      this.portToolStripMenuItem.CheckOnClick = true;
      this.portToolStripMenuItem.Name = "portToolStripMenuItem";
      this.portToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.portToolStripMenuItem.Text = "Port";
      this.portToolStripMenuItem.Click += new System.EventHandler(this.portToolStripMenuItem_Click);
      // 
      // transmitRecieveToolStripMenuItem
      // 
      this.transmitRecieveToolStripMenuItem.CheckOnClick = true;
      this.transmitRecieveToolStripMenuItem.Name = "transmitRecieveToolStripMenuItem";
      this.transmitRecieveToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.transmitRecieveToolStripMenuItem.Text = "Transmit/Receive";
      this.transmitRecieveToolStripMenuItem.Click += new System.EventHandler(this.transmitRecieveToolStripMenuItem_Click);
      // 
      // busTypeToolStripMenuItem
      // 
      this.busTypeToolStripMenuItem.CheckOnClick = true;
      this.busTypeToolStripMenuItem.Name = "busTypeToolStripMenuItem";
      this.busTypeToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.busTypeToolStripMenuItem.Text = "Bus Type";
      this.busTypeToolStripMenuItem.Click += new System.EventHandler(this.busTypeToolStripMenuItem_Click);
      // 
      // relativeTimeToolStripMenuItem
      // 
      this.relativeTimeToolStripMenuItem.CheckOnClick = true;
      this.relativeTimeToolStripMenuItem.Name = "relativeTimeToolStripMenuItem";
      this.relativeTimeToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.relativeTimeToolStripMenuItem.Text = "Relative Time";
      this.relativeTimeToolStripMenuItem.Click += new System.EventHandler(this.relativeTimeToolStripMenuItem_Click);
      // 
      // absoluteTimeToolStripMenuItem
      // 
      this.absoluteTimeToolStripMenuItem.CheckOnClick = true;
      this.absoluteTimeToolStripMenuItem.Name = "absoluteTimeToolStripMenuItem";
      this.absoluteTimeToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.absoluteTimeToolStripMenuItem.Text = "Absolute Time";
      this.absoluteTimeToolStripMenuItem.Click += new System.EventHandler(this.absoluteTimeToolStripMenuItem_Click);
      // 
      // rawDataToolStripMenuItem
      // 
      this.rawDataToolStripMenuItem.CheckOnClick = true;
      this.rawDataToolStripMenuItem.Name = "rawDataToolStripMenuItem";
      this.rawDataToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.rawDataToolStripMenuItem.Text = "Raw Data";
      this.rawDataToolStripMenuItem.Click += new System.EventHandler(this.rawDataToolStripMenuItem_Click);
      // 
      // decodeDataToolStripMenuItem
      // 
      this.decodeDataToolStripMenuItem.CheckOnClick = true;
      this.decodeDataToolStripMenuItem.Name = "decodeDataToolStripMenuItem";
      this.decodeDataToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.decodeDataToolStripMenuItem.Text = "Decode Data";
      this.decodeDataToolStripMenuItem.Click += new System.EventHandler(this.decodeDataToolStripMenuItem_Click);
      // 
      // shortDataToolStripMenuItem
      // 
      this.shortDataToolStripMenuItem.CheckOnClick = true;
      this.shortDataToolStripMenuItem.Name = "shortDataToolStripMenuItem";
      this.shortDataToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.shortDataToolStripMenuItem.Text = "Short Data";
      this.shortDataToolStripMenuItem.Click += new System.EventHandler(this.shortDataToolStripMenuItem_Click);
      // 
      // asciiDataToolStripMenuItem
      // 
      this.asciiDataToolStripMenuItem.CheckOnClick = true;
      this.asciiDataToolStripMenuItem.Name = "asciiDataToolStripMenuItem";
      this.asciiDataToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.asciiDataToolStripMenuItem.Text = "ASCII Data";
      this.asciiDataToolStripMenuItem.Click += new System.EventHandler(this.asciiDataToolStripMenuItem_Click);
      // 
      // scaleDataToolStripMenuItem
      // 
      this.scaleDataToolStripMenuItem.Name = "scaleDataToolStripMenuItem";
      this.scaleDataToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.scaleDataToolStripMenuItem.Text = "Scale Data";
      // 
      // toolStripSeparator17
      // 
      this.toolStripSeparator17.Name = "toolStripSeparator17";
      this.toolStripSeparator17.Size = new System.Drawing.Size(163, 6);
      // 
      // hideAllToolStripMenuItem
      // 
      this.hideAllToolStripMenuItem.Name = "hideAllToolStripMenuItem";
      this.hideAllToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
      this.hideAllToolStripMenuItem.Text = "Hide All";
      this.hideAllToolStripMenuItem.Click += new System.EventHandler(this.hideAllToolStripMenuItem_Click);
      // 
      // toolStripSeparator10
      // 
      this.toolStripSeparator10.Name = "toolStripSeparator10";
      this.toolStripSeparator10.Size = new System.Drawing.Size(6, 23);
      // 
      // splitContainer
      // 
      this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer.Location = new System.Drawing.Point(0, 0);
      this.splitContainer.Name = "splitContainer";
      this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.messageView);
      this.splitContainer.Panel1MinSize = 0;
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.messageFileView);
      this.splitContainer.Panel2MinSize = 0;
      this.splitContainer.Size = new System.Drawing.Size(1171, 602);
      this.splitContainer.SplitterDistance = 258;
      this.splitContainer.TabIndex = 4;
      // 
      // messageView
      // 
      this.messageView.AllowUserToAddRows = false;
      this.messageView.AllowUserToDeleteRows = false;
      this.messageView.AllowUserToOrderColumns = true;
      this.messageView.AllowUserToResizeRows = false;
      this.messageView.BackgroundColor = System.Drawing.SystemColors.Window;
      this.messageView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.messageView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
      this.messageView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.messageView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.messageView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.messageView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MsgNum,
            this.Port,
            this.TxRx,
            this.Bus,
            this.RelTS,
            this.AbsTS,
            this.Raw,
            this.Decode,
            this.Short,
            this.Ascii});
      this.messageView.ContextMenuStrip = this.messageViewContextMenu;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Courier New", 8.25F);
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.messageView.DefaultCellStyle = dataGridViewCellStyle2;
      this.messageView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.messageView.Location = new System.Drawing.Point(0, 0);
      this.messageView.Name = "messageView";
      this.messageView.ReadOnly = true;
      this.messageView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.messageView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
      this.messageView.RowHeadersVisible = false;
      this.messageView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.messageView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.messageView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.messageView.ShowCellToolTips = false;
      this.messageView.ShowEditingIcon = false;
      this.messageView.Size = new System.Drawing.Size(1167, 254);
      this.messageView.TabIndex = 0;
      this.messageView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.messageView_CellDoubleClick);
      this.messageView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.messageView_CellValueNeeded);
      this.messageView.Resize += new System.EventHandler(this.messageView_Resize);
      // 
      // MsgNum
      // 
      this.MsgNum.HeaderText = "Msg #";
      this.MsgNum.MinimumWidth = 50;
      this.MsgNum.Name = "MsgNum";
      this.MsgNum.ReadOnly = true;
      this.MsgNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.MsgNum.Width = 75;
      // 
      // Port
      // 
      this.Port.HeaderText = "Port";
      this.Port.MinimumWidth = 50;
      this.Port.Name = "Port";
      this.Port.ReadOnly = true;
      this.Port.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.Port.Width = 50;
      // 
      // TxRx
      // 
      this.TxRx.HeaderText = "Tx / Rx";
      this.TxRx.MinimumWidth = 50;
      this.TxRx.Name = "TxRx";
      this.TxRx.ReadOnly = true;
      this.TxRx.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.TxRx.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.TxRx.Width = 50;
      // 
      // Bus
      // 
      this.Bus.HeaderText = "Bus";
      this.Bus.MinimumWidth = 50;
      this.Bus.Name = "Bus";
      this.Bus.ReadOnly = true;
      this.Bus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.Bus.Width = 50;
      // 
      // RelTS
      // 
      this.RelTS.HeaderText = "Rel TS";
      this.RelTS.MinimumWidth = 50;
      this.RelTS.Name = "RelTS";
      this.RelTS.ReadOnly = true;
      this.RelTS.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.RelTS.Width = 50;
      // 
      // AbsTS
      // 
      this.AbsTS.HeaderText = "Abs TS";
      this.AbsTS.MinimumWidth = 90;
      this.AbsTS.Name = "AbsTS";
      this.AbsTS.ReadOnly = true;
      this.AbsTS.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.AbsTS.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.AbsTS.Width = 115;
      // 
      // Raw
      // 
      this.Raw.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.Raw.FillWeight = 80F;
      this.Raw.HeaderText = "Raw";
      this.Raw.MinimumWidth = 50;
      this.Raw.Name = "Raw";
      this.Raw.ReadOnly = true;
      this.Raw.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // Decode
      // 
      this.Decode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.Decode.FillWeight = 80F;
      this.Decode.HeaderText = "Decode";
      this.Decode.MinimumWidth = 50;
      this.Decode.Name = "Decode";
      this.Decode.ReadOnly = true;
      this.Decode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // Short
      // 
      this.Short.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.Short.FillWeight = 80F;
      this.Short.HeaderText = "Short";
      this.Short.MinimumWidth = 50;
      this.Short.Name = "Short";
      this.Short.ReadOnly = true;
      this.Short.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // Ascii
      // 
      this.Ascii.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.Ascii.FillWeight = 80F;
      this.Ascii.HeaderText = "ASCII";
      this.Ascii.MinimumWidth = 50;
      this.Ascii.Name = "Ascii";
      this.Ascii.ReadOnly = true;
      this.Ascii.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // messageViewContextMenu
      // 
      this.messageViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.messageView_copySelection,
            this.toolStripSeparator14,
            this.visibleColumnsToolStripMenuItem,
            this.clearDisplayToolStripMenuItem,
            this.watchMessageToolStripMenuItem,
            this.pauseResumeDisplayToolStripMenuItem,
            this.displayModeToolStripMenuItem,
            this.toolStripSeparator15,
            this.optionsToolStripMenuItem});
      this.messageViewContextMenu.Name = "contextMenuStrip1";
      this.messageViewContextMenu.Size = new System.Drawing.Size(200, 170);
      // 
      // messageView_copySelection
      // 
      this.messageView_copySelection.Name = "messageView_copySelection";
      this.messageView_copySelection.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.messageView_copySelection.Size = new System.Drawing.Size(199, 22);
      this.messageView_copySelection.Text = "Copy Selection";
      this.messageView_copySelection.Click += new System.EventHandler(this.messageView_copySelection_Click);
      // 
      // toolStripSeparator14
      // 
      this.toolStripSeparator14.Name = "toolStripSeparator14";
      this.toolStripSeparator14.Size = new System.Drawing.Size(196, 6);
      // 
      // clearDisplayToolStripMenuItem
      // 
      this.clearDisplayToolStripMenuItem.Name = "clearDisplayToolStripMenuItem";
      this.clearDisplayToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this.clearDisplayToolStripMenuItem.Text = "Clear Display";
      this.clearDisplayToolStripMenuItem.Click += new System.EventHandler(this.clearDisplayToolStripMenuItem_Click);
      // 
      // watchMessageToolStripMenuItem
      // 
      this.watchMessageToolStripMenuItem.Name = "watchMessageToolStripMenuItem";
      this.watchMessageToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this.watchMessageToolStripMenuItem.Text = "Fixed Position Message";
      this.watchMessageToolStripMenuItem.Click += new System.EventHandler(this.watchMessageToolStripMenuItem_Click);
      // 
      // pauseResumeDisplayToolStripMenuItem
      // 
      this.pauseResumeDisplayToolStripMenuItem.Name = "pauseResumeDisplayToolStripMenuItem";
      this.pauseResumeDisplayToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this.pauseResumeDisplayToolStripMenuItem.Text = "Pause / Resume Display";
      this.pauseResumeDisplayToolStripMenuItem.Click += new System.EventHandler(this.pauseResumeDisplayToolStripMenuItem_Click);
      // 
      // displayModeToolStripMenuItem
      // 
      this.displayModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rawToolStripMenuItem,
            this.decodeToolStripMenuItem,
            this.shortToolStripMenuItem,
            this.asciiToolStripMenuItem});
      this.displayModeToolStripMenuItem.Name = "displayModeToolStripMenuItem";
      this.displayModeToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this.displayModeToolStripMenuItem.Text = "Display Mode";
      // 
      // rawToolStripMenuItem
      // 
      this.rawToolStripMenuItem.Name = "rawToolStripMenuItem";
      this.rawToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
      this.rawToolStripMenuItem.Text = "Raw";
      this.rawToolStripMenuItem.Click += new System.EventHandler(this.rawToolStripMenuItem_Click);
      // 
      // decodeToolStripMenuItem
      // 
      this.decodeToolStripMenuItem.Name = "decodeToolStripMenuItem";
      this.decodeToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
      this.decodeToolStripMenuItem.Text = "Decode";
      this.decodeToolStripMenuItem.Click += new System.EventHandler(this.decodeToolStripMenuItem_Click);
      // 
      // shortToolStripMenuItem
      // 
      this.shortToolStripMenuItem.Name = "shortToolStripMenuItem";
      this.shortToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
      this.shortToolStripMenuItem.Text = "Short";
      this.shortToolStripMenuItem.Click += new System.EventHandler(this.shortToolStripMenuItem_Click);
      // 
      // asciiToolStripMenuItem
      // 
      this.asciiToolStripMenuItem.Name = "asciiToolStripMenuItem";
      this.asciiToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
      this.asciiToolStripMenuItem.Text = "ASCII";
      this.asciiToolStripMenuItem.Click += new System.EventHandler(this.asciiToolStripMenuItem_Click);
      // 
      // toolStripSeparator15
      // 
      this.toolStripSeparator15.Name = "toolStripSeparator15";
      this.toolStripSeparator15.Size = new System.Drawing.Size(196, 6);
      // 
      // optionsToolStripMenuItem
      // 
      this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
      this.optionsToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this.optionsToolStripMenuItem.Text = "Options";
      this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
      // 
      // messageFileView
      // 
      this.messageFileView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.messageFileView.ContextMenuStrip = this.messageFileViewContextMenu;
      this.messageFileView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.messageFileView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.messageFileView.FormattingEnabled = true;
      this.messageFileView.Location = new System.Drawing.Point(0, 0);
      this.messageFileView.Name = "messageFileView";
      this.messageFileView.Size = new System.Drawing.Size(1167, 336);
      this.messageFileView.TabIndex = 0;
      this.messageFileView.DoubleClick += new System.EventHandler(this.messageFileView_DoubleClick);
      this.messageFileView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.messageFileView_KeyPress);
      // 
      // messageFileViewContextMenu
      // 
      this.messageFileViewContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.messageFileView_copySelection,
            this.toolStripSeparator19,
            this.loadMessageFileToolStripMenuItem,
            this.editMessageToolStripMenuItem,
            this.editMessageFileToolStripMenuItem,
            this.notepadToolStripMenuItem});
      this.messageFileViewContextMenu.Name = "messageFileViewContextMenuStrip";
      this.messageFileViewContextMenu.Size = new System.Drawing.Size(171, 120);
      // 
      // messageFileView_copySelection
      // 
      this.messageFileView_copySelection.Name = "messageFileView_copySelection";
      this.messageFileView_copySelection.Size = new System.Drawing.Size(170, 22);
      this.messageFileView_copySelection.Text = "Copy Selection";
      this.messageFileView_copySelection.Click += new System.EventHandler(this.messageFileView_copySelection_Click);
      // 
      // toolStripSeparator19
      // 
      this.toolStripSeparator19.Name = "toolStripSeparator19";
      this.toolStripSeparator19.Size = new System.Drawing.Size(167, 6);
      // 
      // loadMessageFileToolStripMenuItem
      // 
      this.loadMessageFileToolStripMenuItem.Name = "loadMessageFileToolStripMenuItem";
      this.loadMessageFileToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
      this.loadMessageFileToolStripMenuItem.Text = "Load Message File";
      this.loadMessageFileToolStripMenuItem.Click += new System.EventHandler(this.loadMessageFileToolStripMenuItem_Click);
      // 
      // editMessageToolStripMenuItem
      // 
      this.editMessageToolStripMenuItem.Name = "editMessageToolStripMenuItem";
      this.editMessageToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
      this.editMessageToolStripMenuItem.Text = "Edit Message";
      this.editMessageToolStripMenuItem.Click += new System.EventHandler(this.editMessageToolStripMenuItem_Click);
      // 
      // editMessageFileToolStripMenuItem
      // 
      this.editMessageFileToolStripMenuItem.Name = "editMessageFileToolStripMenuItem";
      this.editMessageFileToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
      this.editMessageFileToolStripMenuItem.Text = "Edit Message File";
      this.editMessageFileToolStripMenuItem.Click += new System.EventHandler(this.editMessageFileToolStripMenuItem_Click);
      // 
      // notepadToolStripMenuItem
      // 
      this.notepadToolStripMenuItem.Name = "notepadToolStripMenuItem";
      this.notepadToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
      this.notepadToolStripMenuItem.Text = "Notepad";
      this.notepadToolStripMenuItem.Click += new System.EventHandler(this.notepadToolStripMenuItem_Click);
      // 
      // openMessageFile
      // 
      this.openMessageFile.Filter = "Message files (*.msg)|*.msg|Text files (*.txt)|*.txt";
      // 
      // loadGroupFileDlg
      // 
      this.loadGroupFileDlg.Filter = "Group files (*.grp)|*.grp";
      // 
      // loadWorkspaceFileDlg
      // 
      this.loadWorkspaceFileDlg.Filter = "SelveDor workspace files (*.wrk)|*.wrk";
      // 
      // saveWorkspaceFileDlg
      // 
      this.saveWorkspaceFileDlg.Filter = "SelveDor workspace files (*.wrk)|*.wrk";
      // 
      // saveLogFileDlg
      // 
      this.saveLogFileDlg.Filter = "Text files (*.txt) | *.txt";
      this.saveLogFileDlg.OverwritePrompt = false;
      // 
      // toolStripContainer
      // 
      // 
      // toolStripContainer.BottomToolStripPanel
      // 
      this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.STATUSBAR);
      // 
      // toolStripContainer.ContentPanel
      // 
      this.toolStripContainer.ContentPanel.AutoScroll = true;
      this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer);
      this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1171, 602);
      this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer.Name = "toolStripContainer";
      this.toolStripContainer.Size = new System.Drawing.Size(1171, 688);
      this.toolStripContainer.TabIndex = 6;
      this.toolStripContainer.Text = "toolStripContainer1";
      // 
      // toolStripContainer.TopToolStripPanel
      // 
      this.toolStripContainer.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.MENU);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.TSB);
      // 
      // configsContextMenu
      // 
      this.configsContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteConfigToolStripMenuItem,
            this.deleteAllToolStripMenuItem,
            this.renameConfigToolStripMenuItem});
      this.configsContextMenu.Name = "configsContextMenu";
      this.configsContextMenu.Size = new System.Drawing.Size(125, 70);
      this.configsContextMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.configsContextMenu_Closing);
      // 
      // deleteConfigToolStripMenuItem
      // 
      this.deleteConfigToolStripMenuItem.Name = "deleteConfigToolStripMenuItem";
      this.deleteConfigToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
      this.deleteConfigToolStripMenuItem.Text = "Delete";
      this.deleteConfigToolStripMenuItem.Click += new System.EventHandler(this.deleteConfigToolStripMenuItem_Click);
      // 
      // deleteAllToolStripMenuItem
      // 
      this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
      this.deleteAllToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
      this.deleteAllToolStripMenuItem.Text = "Delete All";
      this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);
      // 
      // renameConfigToolStripMenuItem
      // 
      this.renameConfigToolStripMenuItem.Name = "renameConfigToolStripMenuItem";
      this.renameConfigToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
      this.renameConfigToolStripMenuItem.Text = "Rename";
      this.renameConfigToolStripMenuItem.Click += new System.EventHandler(this.renameConfigToolStripMenuItem_Click);
      // 
      // tipInvalidCharacters
      // 
      this.tipInvalidCharacters.IsBalloon = true;
      // 
      // loadLogFileDlg
      // 
      this.loadLogFileDlg.FileName = "loadLogFileDlg";
      this.loadLogFileDlg.Filter = "Text files (*.txt)|*.txt";
      // 
      // STATUSBAR
      // 
      this.STATUSBAR.ClickThrough = true;
      this.STATUSBAR.Dock = System.Windows.Forms.DockStyle.None;
      this.STATUSBAR.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.STATUSBAR_TxDevices,
            this.toolStripSeparator1,
            this.STATUSBAR_RxDevices,
            this.toolStripSeparator29,
            this.STATUSBAR_ConfigTxRx,
            this.toolStripSeparator5,
            this.STATUSBAR_scrollPause,
            this.toolStripSeparator6,
            this.STATUSBAR_logging,
            this.toolStripSeparator7,
            this.STATUSBAR_messageFile,
            this.toolStripSeparator8,
            this.STATUSBAR_displayMode,
            this.toolStripSeparator9,
            this.STATUSBAR_filters});
      this.STATUSBAR.Location = new System.Drawing.Point(0, 0);
      this.STATUSBAR.Name = "STATUSBAR";
      this.STATUSBAR.ShowItemToolTips = true;
      this.STATUSBAR.Size = new System.Drawing.Size(1171, 23);
      this.STATUSBAR.TabIndex = 3;
      // 
      // STATUSBAR_TxDevices
      // 
      this.STATUSBAR_TxDevices.AutoSize = false;
      this.STATUSBAR_TxDevices.AutoToolTip = false;
      this.STATUSBAR_TxDevices.Name = "STATUSBAR_TxDevices";
      this.STATUSBAR_TxDevices.Size = new System.Drawing.Size(130, 21);
      this.STATUSBAR_TxDevices.Text = "Engine Not Present";
      this.STATUSBAR_TxDevices.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.STATUSBAR_TxDevices.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.STATUSBAR_TxDevices_DropDownItemClicked);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
      // 
      // STATUSBAR_RxDevices
      // 
      this.STATUSBAR_RxDevices.AutoSize = false;
      this.STATUSBAR_RxDevices.AutoToolTip = false;
      this.STATUSBAR_RxDevices.Name = "STATUSBAR_RxDevices";
      this.STATUSBAR_RxDevices.Size = new System.Drawing.Size(130, 21);
      this.STATUSBAR_RxDevices.Text = "Engine Not Present";
      this.STATUSBAR_RxDevices.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.STATUSBAR_RxDevices.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.STATUSBAR_RxDevices_DropDownItemClicked);
      // 
      // toolStripSeparator29
      // 
      this.toolStripSeparator29.Name = "toolStripSeparator29";
      this.toolStripSeparator29.Size = new System.Drawing.Size(6, 23);
      // 
      // STATUSBAR_ConfigTxRx
      // 
      this.STATUSBAR_ConfigTxRx.AutoSize = false;
      this.STATUSBAR_ConfigTxRx.AutoToolTip = false;
      this.STATUSBAR_ConfigTxRx.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator30,
            this.saveChangesToCurrentConfigToolStripMenuItem,
            this.saveAsNewConfigToolStripMenuItem});
      this.STATUSBAR_ConfigTxRx.Name = "STATUSBAR_ConfigTxRx";
      this.STATUSBAR_ConfigTxRx.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.STATUSBAR_ConfigTxRx.Size = new System.Drawing.Size(155, 21);
      this.STATUSBAR_ConfigTxRx.Text = "Config: None";
      this.STATUSBAR_ConfigTxRx.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.STATUSBAR_ConfigTxRx.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.STATUSBAR_ConfigTxRx_DropDownItemClicked);
      // 
      // toolStripSeparator30
      // 
      this.toolStripSeparator30.Name = "toolStripSeparator30";
      this.toolStripSeparator30.Size = new System.Drawing.Size(243, 6);
      // 
      // saveChangesToCurrentConfigToolStripMenuItem
      // 
      this.saveChangesToCurrentConfigToolStripMenuItem.Enabled = false;
      this.saveChangesToCurrentConfigToolStripMenuItem.Name = "saveChangesToCurrentConfigToolStripMenuItem";
      this.saveChangesToCurrentConfigToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
      this.saveChangesToCurrentConfigToolStripMenuItem.Text = "Save Changes To Current Config";
      // 
      // saveAsNewConfigToolStripMenuItem
      // 
      this.saveAsNewConfigToolStripMenuItem.Name = "saveAsNewConfigToolStripMenuItem";
      this.saveAsNewConfigToolStripMenuItem.ShortcutKeyDisplayString = "";
      this.saveAsNewConfigToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
      this.saveAsNewConfigToolStripMenuItem.Text = "Save As New Config";
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(6, 23);
      // 
      // STATUSBAR_scrollPause
      // 
      this.STATUSBAR_scrollPause.AutoSize = false;
      this.STATUSBAR_scrollPause.Name = "STATUSBAR_scrollPause";
      this.STATUSBAR_scrollPause.Size = new System.Drawing.Size(42, 18);
      this.STATUSBAR_scrollPause.Text = "Scroll";
      this.STATUSBAR_scrollPause.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      this.toolStripSeparator6.Size = new System.Drawing.Size(6, 23);
      // 
      // STATUSBAR_logging
      // 
      this.STATUSBAR_logging.AutoSize = false;
      this.STATUSBAR_logging.Name = "STATUSBAR_logging";
      this.STATUSBAR_logging.Size = new System.Drawing.Size(78, 18);
      this.STATUSBAR_logging.Text = "Log: Off";
      this.STATUSBAR_logging.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      this.toolStripSeparator7.Size = new System.Drawing.Size(6, 23);
      // 
      // STATUSBAR_messageFile
      // 
      this.STATUSBAR_messageFile.Name = "STATUSBAR_messageFile";
      this.STATUSBAR_messageFile.Size = new System.Drawing.Size(480, 18);
      this.STATUSBAR_messageFile.Spring = true;
      this.STATUSBAR_messageFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // toolStripSeparator8
      // 
      this.toolStripSeparator8.Name = "toolStripSeparator8";
      this.toolStripSeparator8.Size = new System.Drawing.Size(6, 23);
      // 
      // STATUSBAR_displayMode
      // 
      this.STATUSBAR_displayMode.AutoSize = false;
      this.STATUSBAR_displayMode.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.STATUSBAR_displayMode.Name = "STATUSBAR_displayMode";
      this.STATUSBAR_displayMode.Size = new System.Drawing.Size(45, 18);
      this.STATUSBAR_displayMode.Text = "Raw";
      this.STATUSBAR_displayMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // toolStripSeparator9
      // 
      this.toolStripSeparator9.Name = "toolStripSeparator9";
      this.toolStripSeparator9.Size = new System.Drawing.Size(6, 23);
      // 
      // STATUSBAR_filters
      // 
      this.STATUSBAR_filters.AutoSize = false;
      this.STATUSBAR_filters.Name = "STATUSBAR_filters";
      this.STATUSBAR_filters.Size = new System.Drawing.Size(54, 18);
      this.STATUSBAR_filters.Text = "Filter: Off";
      this.STATUSBAR_filters.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // MENU
      // 
      this.MENU.BackColor = System.Drawing.SystemColors.Control;
      this.MENU.ClickThrough = true;
      this.MENU.Dock = System.Windows.Forms.DockStyle.None;
      this.MENU.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_FILE,
            this.MENU_VIEW,
            this.MENU_DECODE,
            this.MENU_DISPLAY,
            this.MENU_LOG,
            this.MENU_CONFIGURATION,
            this.MENU_MESSAGE,
            this.MENU_SERVER,
            this.loadDatabaseToolStripMenuItem,
            this.MENU_HELP});
      this.MENU.Location = new System.Drawing.Point(0, 0);
      this.MENU.Name = "MENU";
      this.MENU.Size = new System.Drawing.Size(1171, 24);
      this.MENU.TabIndex = 7;
      this.MENU.Text = "menuStripEx1";
      // 
      // MENU_FILE
      // 
      this.MENU_FILE.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_FILE_saveBufferToFile,
            this.toolStripSeparator31,
            this.loadRawLogFileToolStripMenuItem,
            this.toolStripSeparator13,
            this.MENU_FILE_loadWorkspaceFile,
            this.MENU_FILE_saveWorkspaceFile,
            this.toolStripSeparator11,
            this.recentMessageFiles,
            this.recentFile1,
            this.recentFile2,
            this.recentFile3,
            this.recentFile4,
            this.recentFile5,
            this.toolStripSeparator22,
            this.MENU_FILE_exit});
      this.MENU_FILE.Name = "MENU_FILE";
      this.MENU_FILE.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_FILE.Size = new System.Drawing.Size(37, 20);
      this.MENU_FILE.Text = "&File";
      // 
      // MENU_FILE_saveBufferToFile
      // 
      this.MENU_FILE_saveBufferToFile.Name = "MENU_FILE_saveBufferToFile";
      this.MENU_FILE_saveBufferToFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.MENU_FILE_saveBufferToFile.Size = new System.Drawing.Size(208, 22);
      this.MENU_FILE_saveBufferToFile.Text = "&Save Buffer to File";
      this.MENU_FILE_saveBufferToFile.Click += new System.EventHandler(this.MENU_FILE_saveBufferToFile_Click);
      // 
      // toolStripSeparator31
      // 
      this.toolStripSeparator31.Name = "toolStripSeparator31";
      this.toolStripSeparator31.Size = new System.Drawing.Size(205, 6);
      // 
      // loadRawLogFileToolStripMenuItem
      // 
      this.loadRawLogFileToolStripMenuItem.Name = "loadRawLogFileToolStripMenuItem";
      this.loadRawLogFileToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
      this.loadRawLogFileToolStripMenuItem.Text = "Load Raw Log File";
      this.loadRawLogFileToolStripMenuItem.Click += new System.EventHandler(this.loadRawLogFileToolStripMenuItem_Click);
      // 
      // toolStripSeparator13
      // 
      this.toolStripSeparator13.Name = "toolStripSeparator13";
      this.toolStripSeparator13.Size = new System.Drawing.Size(205, 6);
      // 
      // MENU_FILE_loadWorkspaceFile
      // 
      this.MENU_FILE_loadWorkspaceFile.Name = "MENU_FILE_loadWorkspaceFile";
      this.MENU_FILE_loadWorkspaceFile.Size = new System.Drawing.Size(208, 22);
      this.MENU_FILE_loadWorkspaceFile.Text = "&Load Workspace File";
      this.MENU_FILE_loadWorkspaceFile.Click += new System.EventHandler(this.MENU_FILE_loadWorkspaceFile_Click);
      // 
      // MENU_FILE_saveWorkspaceFile
      // 
      this.MENU_FILE_saveWorkspaceFile.Name = "MENU_FILE_saveWorkspaceFile";
      this.MENU_FILE_saveWorkspaceFile.Size = new System.Drawing.Size(208, 22);
      this.MENU_FILE_saveWorkspaceFile.Text = "S&ave Workspace File";
      this.MENU_FILE_saveWorkspaceFile.Click += new System.EventHandler(this.MENU_FILE_saveWorkspaceFile_Click);
      // 
      // toolStripSeparator11
      // 
      this.toolStripSeparator11.Name = "toolStripSeparator11";
      this.toolStripSeparator11.Size = new System.Drawing.Size(205, 6);
      // 
      // recentMessageFiles
      // 
      this.recentMessageFiles.Enabled = false;
      this.recentMessageFiles.Name = "recentMessageFiles";
      this.recentMessageFiles.Size = new System.Drawing.Size(208, 22);
      this.recentMessageFiles.Text = "Recent Message Files";
      // 
      // recentFile1
      // 
      this.recentFile1.Name = "recentFile1";
      this.recentFile1.Size = new System.Drawing.Size(208, 22);
      this.recentFile1.Text = "Recent File 1";
      this.recentFile1.Visible = false;
      this.recentFile1.Click += new System.EventHandler(this.MENU_FILE_recentFile_Click);
      // 
      // recentFile2
      // 
      this.recentFile2.Name = "recentFile2";
      this.recentFile2.Size = new System.Drawing.Size(208, 22);
      this.recentFile2.Text = "Recent File 2";
      this.recentFile2.Visible = false;
      this.recentFile2.Click += new System.EventHandler(this.MENU_FILE_recentFile_Click);
      // 
      // recentFile3
      // 
      this.recentFile3.Name = "recentFile3";
      this.recentFile3.Size = new System.Drawing.Size(208, 22);
      this.recentFile3.Text = "Recent File 3";
      this.recentFile3.Visible = false;
      this.recentFile3.Click += new System.EventHandler(this.MENU_FILE_recentFile_Click);
      // 
      // recentFile4
      // 
      this.recentFile4.Name = "recentFile4";
      this.recentFile4.Size = new System.Drawing.Size(208, 22);
      this.recentFile4.Text = "Recent File 4";
      this.recentFile4.Visible = false;
      this.recentFile4.Click += new System.EventHandler(this.MENU_FILE_recentFile_Click);
      // 
      // recentFile5
      // 
      this.recentFile5.Name = "recentFile5";
      this.recentFile5.Size = new System.Drawing.Size(208, 22);
      this.recentFile5.Text = "Recent File 5";
      this.recentFile5.Visible = false;
      this.recentFile5.Click += new System.EventHandler(this.MENU_FILE_recentFile_Click);
      // 
      // toolStripSeparator22
      // 
      this.toolStripSeparator22.Name = "toolStripSeparator22";
      this.toolStripSeparator22.Size = new System.Drawing.Size(205, 6);
      // 
      // MENU_FILE_exit
      // 
      this.MENU_FILE_exit.Name = "MENU_FILE_exit";
      this.MENU_FILE_exit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
      this.MENU_FILE_exit.Size = new System.Drawing.Size(208, 22);
      this.MENU_FILE_exit.Text = "E&xit";
      this.MENU_FILE_exit.Click += new System.EventHandler(this.MENU_FILE_exit_Click);
      // 
      // MENU_VIEW
      // 
      this.MENU_VIEW.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_VIEW_toolbar,
            this.MENU_VIEW_statusbar,
            this.MENU_VIEW_messageFile,
            this.toolStripSeparator12,
            this.MENU_VIEW_options,
            this.MENU_VIEW_search,
            this.watchMessagesToolStripMenuItem});
      this.MENU_VIEW.Name = "MENU_VIEW";
      this.MENU_VIEW.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_VIEW.Size = new System.Drawing.Size(44, 20);
      this.MENU_VIEW.Text = "&View";
      // 
      // MENU_VIEW_toolbar
      // 
      this.MENU_VIEW_toolbar.Checked = true;
      this.MENU_VIEW_toolbar.CheckOnClick = true;
      this.MENU_VIEW_toolbar.CheckState = System.Windows.Forms.CheckState.Checked;
      this.MENU_VIEW_toolbar.Name = "MENU_VIEW_toolbar";
      this.MENU_VIEW_toolbar.Size = new System.Drawing.Size(196, 22);
      this.MENU_VIEW_toolbar.Text = "&Toolbar";
      this.MENU_VIEW_toolbar.Click += new System.EventHandler(this.MENU_VIEW_toolbar_Click);
      // 
      // MENU_VIEW_statusbar
      // 
      this.MENU_VIEW_statusbar.Checked = true;
      this.MENU_VIEW_statusbar.CheckOnClick = true;
      this.MENU_VIEW_statusbar.CheckState = System.Windows.Forms.CheckState.Checked;
      this.MENU_VIEW_statusbar.Name = "MENU_VIEW_statusbar";
      this.MENU_VIEW_statusbar.Size = new System.Drawing.Size(196, 22);
      this.MENU_VIEW_statusbar.Text = "&Status Bar";
      this.MENU_VIEW_statusbar.Click += new System.EventHandler(this.MENU_VIEW_statusbar_Click);
      // 
      // MENU_VIEW_messageFile
      // 
      this.MENU_VIEW_messageFile.CheckOnClick = true;
      this.MENU_VIEW_messageFile.Name = "MENU_VIEW_messageFile";
      this.MENU_VIEW_messageFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
      this.MENU_VIEW_messageFile.Size = new System.Drawing.Size(196, 22);
      this.MENU_VIEW_messageFile.Text = "&Message File";
      this.MENU_VIEW_messageFile.Click += new System.EventHandler(this.MENU_VIEW_messageFile_Click);
      // 
      // toolStripSeparator12
      // 
      this.toolStripSeparator12.Name = "toolStripSeparator12";
      this.toolStripSeparator12.Size = new System.Drawing.Size(193, 6);
      // 
      // MENU_VIEW_options
      // 
      this.MENU_VIEW_options.Name = "MENU_VIEW_options";
      this.MENU_VIEW_options.Size = new System.Drawing.Size(196, 22);
      this.MENU_VIEW_options.Text = "&Options";
      this.MENU_VIEW_options.Click += new System.EventHandler(this.MENU_VIEW_options_Click);
      // 
      // MENU_VIEW_search
      // 
      this.MENU_VIEW_search.Name = "MENU_VIEW_search";
      this.MENU_VIEW_search.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
      this.MENU_VIEW_search.Size = new System.Drawing.Size(196, 22);
      this.MENU_VIEW_search.Text = "&Find Message";
      this.MENU_VIEW_search.Click += new System.EventHandler(this.MENU_VIEW_findMessage_Click);
      // 
      // watchMessagesToolStripMenuItem
      // 
      this.watchMessagesToolStripMenuItem.CheckOnClick = true;
      this.watchMessagesToolStripMenuItem.Name = "watchMessagesToolStripMenuItem";
      this.watchMessagesToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
      this.watchMessagesToolStripMenuItem.Text = "Fixed Position Message";
      this.watchMessagesToolStripMenuItem.Click += new System.EventHandler(this.watchMessageToolStripMenuItem_Click);
      // 
      // MENU_DECODE
      // 
      this.MENU_DECODE.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_DECODE_can,
            this.MENU_DECODE_keyword2000,
            this.scalingToolStripMenuItem});
      this.MENU_DECODE.Name = "MENU_DECODE";
      this.MENU_DECODE.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_DECODE.Size = new System.Drawing.Size(59, 20);
      this.MENU_DECODE.Text = "&Decode";
      // 
      // MENU_DECODE_can
      // 
      this.MENU_DECODE_can.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_DECODE_can_standard,
            this.MENU_DECODE_can_11bitGMLAN,
            this.MENU_DECODE_can_29bitGMLAN});
      this.MENU_DECODE_can.Name = "MENU_DECODE_can";
      this.MENU_DECODE_can.Size = new System.Drawing.Size(152, 22);
      this.MENU_DECODE_can.Text = "&CAN";
      // 
      // MENU_DECODE_can_standard
      // 
      this.MENU_DECODE_can_standard.Checked = true;
      this.MENU_DECODE_can_standard.CheckOnClick = true;
      this.MENU_DECODE_can_standard.CheckState = System.Windows.Forms.CheckState.Checked;
      this.MENU_DECODE_can_standard.Name = "MENU_DECODE_can_standard";
      this.MENU_DECODE_can_standard.Size = new System.Drawing.Size(150, 22);
      this.MENU_DECODE_can_standard.Text = "&Standard";
      this.MENU_DECODE_can_standard.Click += new System.EventHandler(this.MENU_DECODE_can_standard_Click);
      // 
      // MENU_DECODE_can_11bitGMLAN
      // 
      this.MENU_DECODE_can_11bitGMLAN.CheckOnClick = true;
      this.MENU_DECODE_can_11bitGMLAN.Name = "MENU_DECODE_can_11bitGMLAN";
      this.MENU_DECODE_can_11bitGMLAN.Size = new System.Drawing.Size(150, 22);
      this.MENU_DECODE_can_11bitGMLAN.Text = "&11-bit GMLAN";
      this.MENU_DECODE_can_11bitGMLAN.Click += new System.EventHandler(this.MENU_DECODE_can_11bitGMLAN_Click);
      // 
      // MENU_DECODE_can_29bitGMLAN
      // 
      this.MENU_DECODE_can_29bitGMLAN.CheckOnClick = true;
      this.MENU_DECODE_can_29bitGMLAN.Name = "MENU_DECODE_can_29bitGMLAN";
      this.MENU_DECODE_can_29bitGMLAN.Size = new System.Drawing.Size(150, 22);
      this.MENU_DECODE_can_29bitGMLAN.Text = "&29-bit GMLAN";
      this.MENU_DECODE_can_29bitGMLAN.Click += new System.EventHandler(this.MENU_DECODE_can_29bitGMLAN_Click);
      // 
      // MENU_DECODE_keyword2000
      // 
      this.MENU_DECODE_keyword2000.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_DECODE_keyword2000_standard,
            this.MENU_DECODE_keyword2000_ford9141});
      this.MENU_DECODE_keyword2000.Name = "MENU_DECODE_keyword2000";
      this.MENU_DECODE_keyword2000.Size = new System.Drawing.Size(152, 22);
      this.MENU_DECODE_keyword2000.Text = "&Keyword 2000";
      // 
      // MENU_DECODE_keyword2000_standard
      // 
      this.MENU_DECODE_keyword2000_standard.Checked = true;
      this.MENU_DECODE_keyword2000_standard.CheckOnClick = true;
      this.MENU_DECODE_keyword2000_standard.CheckState = System.Windows.Forms.CheckState.Checked;
      this.MENU_DECODE_keyword2000_standard.Name = "MENU_DECODE_keyword2000_standard";
      this.MENU_DECODE_keyword2000_standard.Size = new System.Drawing.Size(125, 22);
      this.MENU_DECODE_keyword2000_standard.Text = "&Standard";
      this.MENU_DECODE_keyword2000_standard.Click += new System.EventHandler(this.MENU_DECODE_keyword2000_standard_Click);
      // 
      // MENU_DECODE_keyword2000_ford9141
      // 
      this.MENU_DECODE_keyword2000_ford9141.CheckOnClick = true;
      this.MENU_DECODE_keyword2000_ford9141.Name = "MENU_DECODE_keyword2000_ford9141";
      this.MENU_DECODE_keyword2000_ford9141.Size = new System.Drawing.Size(125, 22);
      this.MENU_DECODE_keyword2000_ford9141.Text = "&Ford 9141";
      this.MENU_DECODE_keyword2000_ford9141.Click += new System.EventHandler(this.MENU_DECODE_keyword2000_ford9141_Click);
      // 
      // scalingToolStripMenuItem
      // 
      this.scalingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scalingOptionToolStripMenuItem,
            this.scalingEnableToolStripMenuItem});
      this.scalingToolStripMenuItem.Name = "scalingToolStripMenuItem";
      this.scalingToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.scalingToolStripMenuItem.Text = "Scaling";
      // 
      // scalingOptionToolStripMenuItem
      // 
      this.scalingOptionToolStripMenuItem.Name = "scalingOptionToolStripMenuItem";
      this.scalingOptionToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.scalingOptionToolStripMenuItem.Text = "Define";
      this.scalingOptionToolStripMenuItem.Click += new System.EventHandler(this.scalingOptionToolStripMenuItem_Click);
      // 
      // scalingEnableToolStripMenuItem
      // 
      this.scalingEnableToolStripMenuItem.CheckOnClick = true;
      this.scalingEnableToolStripMenuItem.Name = "scalingEnableToolStripMenuItem";
      this.scalingEnableToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.scalingEnableToolStripMenuItem.Text = "Enable";
      this.scalingEnableToolStripMenuItem.Click += new System.EventHandler(this.scalingEnableToolStripMenuItem_Click);
      // 
      // MENU_DISPLAY
      // 
      this.MENU_DISPLAY.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_DISPLAY_pauseResume,
            this.MENU_DISPLAY_clear,
            this.MENU_DISPLAY_mode,
            this.MENU_DISPLAY_colorFilters});
      this.MENU_DISPLAY.Name = "MENU_DISPLAY";
      this.MENU_DISPLAY.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_DISPLAY.Size = new System.Drawing.Size(57, 20);
      this.MENU_DISPLAY.Text = "D&isplay";
      // 
      // MENU_DISPLAY_pauseResume
      // 
      this.MENU_DISPLAY_pauseResume.Name = "MENU_DISPLAY_pauseResume";
      this.MENU_DISPLAY_pauseResume.ShortcutKeyDisplayString = "Esc";
      this.MENU_DISPLAY_pauseResume.Size = new System.Drawing.Size(182, 22);
      this.MENU_DISPLAY_pauseResume.Text = "&Pause / Resume";
      this.MENU_DISPLAY_pauseResume.Click += new System.EventHandler(this.MENU_DISPLAY_pauseResume_Click);
      // 
      // MENU_DISPLAY_clear
      // 
      this.MENU_DISPLAY_clear.Name = "MENU_DISPLAY_clear";
      this.MENU_DISPLAY_clear.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
      this.MENU_DISPLAY_clear.Size = new System.Drawing.Size(182, 22);
      this.MENU_DISPLAY_clear.Text = "&Clear";
      this.MENU_DISPLAY_clear.Click += new System.EventHandler(this.MENU_DISPLAY_clear_Click);
      // 
      // MENU_DISPLAY_mode
      // 
      this.MENU_DISPLAY_mode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_DISPLAY_mode_raw,
            this.MENU_DISPLAY_mode_decode,
            this.MENU_DISPLAY_mode_short,
            this.MENU_DISPLAY_mode_ascii});
      this.MENU_DISPLAY_mode.Name = "MENU_DISPLAY_mode";
      this.MENU_DISPLAY_mode.Size = new System.Drawing.Size(182, 22);
      this.MENU_DISPLAY_mode.Text = "&Mode";
      // 
      // MENU_DISPLAY_mode_raw
      // 
      this.MENU_DISPLAY_mode_raw.Checked = true;
      this.MENU_DISPLAY_mode_raw.CheckOnClick = true;
      this.MENU_DISPLAY_mode_raw.CheckState = System.Windows.Forms.CheckState.Checked;
      this.MENU_DISPLAY_mode_raw.Name = "MENU_DISPLAY_mode_raw";
      this.MENU_DISPLAY_mode_raw.Size = new System.Drawing.Size(114, 22);
      this.MENU_DISPLAY_mode_raw.Text = "&Raw";
      this.MENU_DISPLAY_mode_raw.Click += new System.EventHandler(this.MENU_DISPLAY_mode_raw_Click);
      // 
      // MENU_DISPLAY_mode_decode
      // 
      this.MENU_DISPLAY_mode_decode.CheckOnClick = true;
      this.MENU_DISPLAY_mode_decode.Name = "MENU_DISPLAY_mode_decode";
      this.MENU_DISPLAY_mode_decode.Size = new System.Drawing.Size(114, 22);
      this.MENU_DISPLAY_mode_decode.Text = "&Decode";
      this.MENU_DISPLAY_mode_decode.Click += new System.EventHandler(this.MENU_DISPLAY_mode_decode_Click);
      // 
      // MENU_DISPLAY_mode_short
      // 
      this.MENU_DISPLAY_mode_short.CheckOnClick = true;
      this.MENU_DISPLAY_mode_short.Name = "MENU_DISPLAY_mode_short";
      this.MENU_DISPLAY_mode_short.Size = new System.Drawing.Size(114, 22);
      this.MENU_DISPLAY_mode_short.Text = "&Short";
      this.MENU_DISPLAY_mode_short.Click += new System.EventHandler(this.MENU_DISPLAY_mode_short_Click);
      // 
      // MENU_DISPLAY_mode_ascii
      // 
      this.MENU_DISPLAY_mode_ascii.CheckOnClick = true;
      this.MENU_DISPLAY_mode_ascii.Name = "MENU_DISPLAY_mode_ascii";
      this.MENU_DISPLAY_mode_ascii.Size = new System.Drawing.Size(114, 22);
      this.MENU_DISPLAY_mode_ascii.Text = "ASCII";
      this.MENU_DISPLAY_mode_ascii.Click += new System.EventHandler(this.MENU_DISPLAY_mode_ascii_Click);
      // 
      // MENU_DISPLAY_colorFilters
      // 
      this.MENU_DISPLAY_colorFilters.Name = "MENU_DISPLAY_colorFilters";
      this.MENU_DISPLAY_colorFilters.Size = new System.Drawing.Size(182, 22);
      this.MENU_DISPLAY_colorFilters.Text = "C&olor Filters";
      this.MENU_DISPLAY_colorFilters.Click += new System.EventHandler(this.MENU_DISPLAY_colorFilters_Click);
      // 
      // MENU_LOG
      // 
      this.MENU_LOG.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_LOG_rawData,
            this.MENU_LOG_decodeData,
            this.MENU_LOG_shortData,
            this.MENU_LOG_asciiData,
            this.MENU_LOG_WYSIWYG,
            this.toolStripSeparator32,
            this.MENU_LOG_EnableMultiFileLogging,
            this.MENU_LOG_EnableLogDecimination});
      this.MENU_LOG.Name = "MENU_LOG";
      this.MENU_LOG.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_LOG.Size = new System.Drawing.Size(39, 20);
      this.MENU_LOG.Text = "&Log";
      // 
      // MENU_LOG_rawData
      // 
      this.MENU_LOG_rawData.CheckOnClick = true;
      this.MENU_LOG_rawData.Name = "MENU_LOG_rawData";
      this.MENU_LOG_rawData.Size = new System.Drawing.Size(208, 22);
      this.MENU_LOG_rawData.Text = "&Raw Data";
      this.MENU_LOG_rawData.Click += new System.EventHandler(this.MENU_LOG_rawData_Click);
      // 
      // MENU_LOG_decodeData
      // 
      this.MENU_LOG_decodeData.CheckOnClick = true;
      this.MENU_LOG_decodeData.Name = "MENU_LOG_decodeData";
      this.MENU_LOG_decodeData.Size = new System.Drawing.Size(208, 22);
      this.MENU_LOG_decodeData.Text = "&Decode Data";
      this.MENU_LOG_decodeData.Click += new System.EventHandler(this.MENU_LOG_decodeData_Click);
      // 
      // MENU_LOG_shortData
      // 
      this.MENU_LOG_shortData.CheckOnClick = true;
      this.MENU_LOG_shortData.Name = "MENU_LOG_shortData";
      this.MENU_LOG_shortData.Size = new System.Drawing.Size(208, 22);
      this.MENU_LOG_shortData.Text = "&Short Data";
      this.MENU_LOG_shortData.Click += new System.EventHandler(this.MENU_LOG_shortData_Click);
      // 
      // MENU_LOG_asciiData
      // 
      this.MENU_LOG_asciiData.CheckOnClick = true;
      this.MENU_LOG_asciiData.Name = "MENU_LOG_asciiData";
      this.MENU_LOG_asciiData.Size = new System.Drawing.Size(208, 22);
      this.MENU_LOG_asciiData.Text = "&ASCII Data";
      this.MENU_LOG_asciiData.Click += new System.EventHandler(this.MENU_LOG_asciiData_Click);
      // 
      // MENU_LOG_WYSIWYG
      // 
      this.MENU_LOG_WYSIWYG.CheckOnClick = true;
      this.MENU_LOG_WYSIWYG.Name = "MENU_LOG_WYSIWYG";
      this.MENU_LOG_WYSIWYG.Size = new System.Drawing.Size(208, 22);
      this.MENU_LOG_WYSIWYG.Text = "&WYSIWYG";
      this.MENU_LOG_WYSIWYG.Click += new System.EventHandler(this.MENU_LOG_WYSIWYG_Click);
      // 
      // toolStripSeparator32
      // 
      this.toolStripSeparator32.Name = "toolStripSeparator32";
      this.toolStripSeparator32.Size = new System.Drawing.Size(205, 6);
      // 
      // MENU_LOG_EnableMultiFileLogging
      // 
      this.MENU_LOG_EnableMultiFileLogging.CheckOnClick = true;
      this.MENU_LOG_EnableMultiFileLogging.Name = "MENU_LOG_EnableMultiFileLogging";
      this.MENU_LOG_EnableMultiFileLogging.Size = new System.Drawing.Size(208, 22);
      this.MENU_LOG_EnableMultiFileLogging.Text = "Enable Multi-file Logging";
      this.MENU_LOG_EnableMultiFileLogging.Click += new System.EventHandler(this.enableMultiFileLoggingToolStripMenuItem_Click);
      // 
      // MENU_LOG_EnableLogDecimination
      // 
      this.MENU_LOG_EnableLogDecimination.CheckOnClick = true;
      this.MENU_LOG_EnableLogDecimination.Name = "MENU_LOG_EnableLogDecimination";
      this.MENU_LOG_EnableLogDecimination.Size = new System.Drawing.Size(208, 22);
      this.MENU_LOG_EnableLogDecimination.Text = "Enable Log Decimination";
      this.MENU_LOG_EnableLogDecimination.Click += new System.EventHandler(this.MENU_LOG_EnableLogDecimination_Click);
      // 
      // MENU_CONFIGURATION
      // 
      this.MENU_CONFIGURATION.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_CONFIGURATION_reset,
            this.MENU_CONFIGURATION_getVersion,
            this.toolStripSeparator20,
            this.MENU_CONFIGURATION_timeStamp,
            this.toolStripSeparator21,
            this.MENU_CONFIGURATION_echoTransmit});
      this.MENU_CONFIGURATION.Name = "MENU_CONFIGURATION";
      this.MENU_CONFIGURATION.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_CONFIGURATION.Size = new System.Drawing.Size(93, 20);
      this.MENU_CONFIGURATION.Text = "&Configuration";
      // 
      // MENU_CONFIGURATION_reset
      // 
      this.MENU_CONFIGURATION_reset.Name = "MENU_CONFIGURATION_reset";
      this.MENU_CONFIGURATION_reset.Size = new System.Drawing.Size(150, 22);
      this.MENU_CONFIGURATION_reset.Text = "&Reset";
      this.MENU_CONFIGURATION_reset.Click += new System.EventHandler(this.MENU_CONFIGURATION_reset_Click);
      // 
      // MENU_CONFIGURATION_getVersion
      // 
      this.MENU_CONFIGURATION_getVersion.Name = "MENU_CONFIGURATION_getVersion";
      this.MENU_CONFIGURATION_getVersion.Size = new System.Drawing.Size(150, 22);
      this.MENU_CONFIGURATION_getVersion.Text = "&Get Version";
      this.MENU_CONFIGURATION_getVersion.Click += new System.EventHandler(this.MENU_CONFIGURATION_getVersion_Click);
      // 
      // toolStripSeparator20
      // 
      this.toolStripSeparator20.Name = "toolStripSeparator20";
      this.toolStripSeparator20.Size = new System.Drawing.Size(147, 6);
      // 
      // MENU_CONFIGURATION_timeStamp
      // 
      this.MENU_CONFIGURATION_timeStamp.Checked = true;
      this.MENU_CONFIGURATION_timeStamp.CheckOnClick = true;
      this.MENU_CONFIGURATION_timeStamp.CheckState = System.Windows.Forms.CheckState.Checked;
      this.MENU_CONFIGURATION_timeStamp.Name = "MENU_CONFIGURATION_timeStamp";
      this.MENU_CONFIGURATION_timeStamp.Size = new System.Drawing.Size(150, 22);
      this.MENU_CONFIGURATION_timeStamp.Text = "Time Stamp";
      this.MENU_CONFIGURATION_timeStamp.Click += new System.EventHandler(this.MENU_CONFIGURATION_timeStamp_Click);
      // 
      // toolStripSeparator21
      // 
      this.toolStripSeparator21.Name = "toolStripSeparator21";
      this.toolStripSeparator21.Size = new System.Drawing.Size(147, 6);
      // 
      // MENU_CONFIGURATION_echoTransmit
      // 
      this.MENU_CONFIGURATION_echoTransmit.Checked = true;
      this.MENU_CONFIGURATION_echoTransmit.CheckOnClick = true;
      this.MENU_CONFIGURATION_echoTransmit.CheckState = System.Windows.Forms.CheckState.Checked;
      this.MENU_CONFIGURATION_echoTransmit.Name = "MENU_CONFIGURATION_echoTransmit";
      this.MENU_CONFIGURATION_echoTransmit.Size = new System.Drawing.Size(150, 22);
      this.MENU_CONFIGURATION_echoTransmit.Text = "Echo Transmit";
      this.MENU_CONFIGURATION_echoTransmit.Click += new System.EventHandler(this.MENU_CONFIGURATION_echoTransmit_Click);
      // 
      // MENU_MESSAGE
      // 
      this.MENU_MESSAGE.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_MESSAGE_sendMessage,
            this.MENU_MESSAGE_messageFile,
            this.MENU_MESSAGE_groupFile,
            this.toolStripSeparator23,
            this.MENU_MESSAGE_periodicMessage,
            this.MENU_MESSAGE_filter,
            this.MENU_MESSAGE_emulation,
            this.toolStripSeparator24,
            this.MENU_MESSAGE_definitionFile,
            this.MENU_MESSAGE_scriptFile,
            this.MENU_MESSAGE_triggeredLogging,
            this.MENU_MESSAGE_watchWindow,
            this.MENU_MESSAGE_messageRecurrenceWatch});
      this.MENU_MESSAGE.Name = "MENU_MESSAGE";
      this.MENU_MESSAGE.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_MESSAGE.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
      this.MENU_MESSAGE.Size = new System.Drawing.Size(65, 20);
      this.MENU_MESSAGE.Text = "&Message";
      // 
      // MENU_MESSAGE_sendMessage
      // 
      this.MENU_MESSAGE_sendMessage.Name = "MENU_MESSAGE_sendMessage";
      this.MENU_MESSAGE_sendMessage.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
      this.MENU_MESSAGE_sendMessage.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_sendMessage.Text = "&Send Message";
      this.MENU_MESSAGE_sendMessage.Click += new System.EventHandler(this.MENU_MESSAGE_sendMessage_Click);
      // 
      // MENU_MESSAGE_messageFile
      // 
      this.MENU_MESSAGE_messageFile.Name = "MENU_MESSAGE_messageFile";
      this.MENU_MESSAGE_messageFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
      this.MENU_MESSAGE_messageFile.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_messageFile.Text = "&Message File";
      this.MENU_MESSAGE_messageFile.Click += new System.EventHandler(this.MENU_MESSAGE_messageFile_Click);
      // 
      // MENU_MESSAGE_groupFile
      // 
      this.MENU_MESSAGE_groupFile.Name = "MENU_MESSAGE_groupFile";
      this.MENU_MESSAGE_groupFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
      this.MENU_MESSAGE_groupFile.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_groupFile.Text = "&Group File";
      this.MENU_MESSAGE_groupFile.Click += new System.EventHandler(this.MENU_MESSAGE_groupFile_Click);
      // 
      // toolStripSeparator23
      // 
      this.toolStripSeparator23.Name = "toolStripSeparator23";
      this.toolStripSeparator23.Size = new System.Drawing.Size(257, 6);
      // 
      // MENU_MESSAGE_periodicMessage
      // 
      this.MENU_MESSAGE_periodicMessage.Name = "MENU_MESSAGE_periodicMessage";
      this.MENU_MESSAGE_periodicMessage.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
      this.MENU_MESSAGE_periodicMessage.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_periodicMessage.Text = "&Periodic Messages";
      this.MENU_MESSAGE_periodicMessage.Click += new System.EventHandler(this.MENU_MESSAGE_periodicMessages_Click);
      // 
      // MENU_MESSAGE_filter
      // 
      this.MENU_MESSAGE_filter.Name = "MENU_MESSAGE_filter";
      this.MENU_MESSAGE_filter.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
      this.MENU_MESSAGE_filter.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_filter.Text = "&Filters";
      this.MENU_MESSAGE_filter.Click += new System.EventHandler(this.MENU_MESSAGE_filter_Click);
      // 
      // MENU_MESSAGE_emulation
      // 
      this.MENU_MESSAGE_emulation.Name = "MENU_MESSAGE_emulation";
      this.MENU_MESSAGE_emulation.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
      this.MENU_MESSAGE_emulation.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_emulation.Text = "&Emulation";
      this.MENU_MESSAGE_emulation.Click += new System.EventHandler(this.MENU_MESSAGE_emulation_Click);
      // 
      // toolStripSeparator24
      // 
      this.toolStripSeparator24.Name = "toolStripSeparator24";
      this.toolStripSeparator24.Size = new System.Drawing.Size(257, 6);
      // 
      // MENU_MESSAGE_definitionFile
      // 
      this.MENU_MESSAGE_definitionFile.Name = "MENU_MESSAGE_definitionFile";
      this.MENU_MESSAGE_definitionFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
      this.MENU_MESSAGE_definitionFile.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_definitionFile.Text = "&Definition File";
      this.MENU_MESSAGE_definitionFile.Click += new System.EventHandler(this.MENU_MESSAGE_definitionFile_Click);
      // 
      // MENU_MESSAGE_scriptFile
      // 
      this.MENU_MESSAGE_scriptFile.Name = "MENU_MESSAGE_scriptFile";
      this.MENU_MESSAGE_scriptFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
      this.MENU_MESSAGE_scriptFile.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_scriptFile.Text = "Scr&ipt File";
      this.MENU_MESSAGE_scriptFile.Click += new System.EventHandler(this.MENU_MESSAGE_scriptFile_Click);
      // 
      // MENU_MESSAGE_triggeredLogging
      // 
      this.MENU_MESSAGE_triggeredLogging.Name = "MENU_MESSAGE_triggeredLogging";
      this.MENU_MESSAGE_triggeredLogging.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
      this.MENU_MESSAGE_triggeredLogging.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_triggeredLogging.Text = "&Triggered Logging";
      this.MENU_MESSAGE_triggeredLogging.Click += new System.EventHandler(this.MENU_MESSAGE_triggeredLogging_Click);
      // 
      // MENU_MESSAGE_watchWindow
      // 
      this.MENU_MESSAGE_watchWindow.Name = "MENU_MESSAGE_watchWindow";
      this.MENU_MESSAGE_watchWindow.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
      this.MENU_MESSAGE_watchWindow.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_watchWindow.Text = "&Watch Window";
      this.MENU_MESSAGE_watchWindow.Click += new System.EventHandler(this.MENU_MESSAGE_watchWindow_Click);
      // 
      // MENU_MESSAGE_messageRecurrenceWatch
      // 
      this.MENU_MESSAGE_messageRecurrenceWatch.Name = "MENU_MESSAGE_messageRecurrenceWatch";
      this.MENU_MESSAGE_messageRecurrenceWatch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
      this.MENU_MESSAGE_messageRecurrenceWatch.Size = new System.Drawing.Size(260, 22);
      this.MENU_MESSAGE_messageRecurrenceWatch.Text = "Message &Recurrence Watch";
      this.MENU_MESSAGE_messageRecurrenceWatch.Click += new System.EventHandler(this.MENU_MESSAGE_messageRecurrenceWatch_Click);
      // 
      // MENU_SERVER
      // 
      this.MENU_SERVER.Name = "MENU_SERVER";
      this.MENU_SERVER.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_SERVER.Size = new System.Drawing.Size(118, 20);
      this.MENU_SERVER.Text = "&Automation Server";
      this.MENU_SERVER.Click += new System.EventHandler(this.MENU_AUTOMATIONSERVER_Click);
      // 
      // loadDatabaseToolStripMenuItem
      // 
      this.loadDatabaseToolStripMenuItem.Name = "loadDatabaseToolStripMenuItem";
      this.loadDatabaseToolStripMenuItem.Size = new System.Drawing.Size(96, 20);
      this.loadDatabaseToolStripMenuItem.Text = "Load Database";
      this.loadDatabaseToolStripMenuItem.Visible = false;
      this.loadDatabaseToolStripMenuItem.Click += new System.EventHandler(this.Load_Database_Click);
      // 
      // MENU_HELP
      // 
      this.MENU_HELP.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MENU_HELP_help,
            this.MENU_HELP_aboutSaintMonitor3});
      this.MENU_HELP.Name = "MENU_HELP";
      this.MENU_HELP.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
      this.MENU_HELP.Size = new System.Drawing.Size(44, 20);
      this.MENU_HELP.Text = "&Help";
      // 
      // MENU_HELP_help
      // 
      this.MENU_HELP_help.Name = "MENU_HELP_help";
      this.MENU_HELP_help.Size = new System.Drawing.Size(213, 22);
      this.MENU_HELP_help.Text = "&Help";
      this.MENU_HELP_help.Click += new System.EventHandler(this.MENU_HELP_help_Click);
      // 
      // MENU_HELP_aboutSaintMonitor3
      // 
      this.MENU_HELP_aboutSaintMonitor3.Name = "MENU_HELP_aboutSaintMonitor3";
      this.MENU_HELP_aboutSaintMonitor3.Size = new System.Drawing.Size(213, 22);
      this.MENU_HELP_aboutSaintMonitor3.Text = "&About GalteMex Monitor 2";
      this.MENU_HELP_aboutSaintMonitor3.Click += new System.EventHandler(this.MENU_HELP_aboutSaintMonitor2_Click);
      // 
      // TSB
      // 
      this.TSB.BackColor = System.Drawing.SystemColors.Control;
      this.TSB.ClickThrough = true;
      this.TSB.Dock = System.Windows.Forms.DockStyle.None;
      this.TSB.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.TSB.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSB_saveBuffer,
            this.toolStripSeparator27,
            this.TSB_clearDisplay,
            this.TSB_pauseResume,
            this.toolStripSeparator2,
            this.TSB_sendMessage,
            this.TSB_messageFile,
            this.TSB_groupFile,
            this.toolStripSeparator3,
            this.TSB_periodicMessages,
            this.TSB_filters,
            this.TSB_emulation,
            this.toolStripSeparator4,
            this.TSB_definitionFile,
            this.TSB_scriptFile,
            this.TSB_triggeredLogging,
            this.toolStripSeparator26,
            this.TSB_displayMode,
            this.toolStripSeparator25,
            this.TSB_options,
            this.toolStripSeparator28,
            this.TSB_findMessage,
            this.TSB_connectLocal});
      this.TSB.Location = new System.Drawing.Point(0, 24);
      this.TSB.Name = "TSB";
      this.TSB.Size = new System.Drawing.Size(1171, 39);
      this.TSB.Stretch = true;
      this.TSB.TabIndex = 8;
      // 
      // TSB_saveBuffer
      // 
      this.TSB_saveBuffer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_saveBuffer.Image = global::SelveDor.Properties.Resources.save_buffer;
      this.TSB_saveBuffer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_saveBuffer.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_saveBuffer.Name = "TSB_saveBuffer";
      this.TSB_saveBuffer.Size = new System.Drawing.Size(36, 36);
      this.TSB_saveBuffer.Text = "Save Buffer to File";
      this.TSB_saveBuffer.Click += new System.EventHandler(this.TSB_saveBuffer_Click);
      // 
      // toolStripSeparator27
      // 
      this.toolStripSeparator27.Name = "toolStripSeparator27";
      this.toolStripSeparator27.Size = new System.Drawing.Size(6, 39);
      // 
      // TSB_clearDisplay
      // 
      this.TSB_clearDisplay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_clearDisplay.Image = global::SelveDor.Properties.Resources.clear;
      this.TSB_clearDisplay.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_clearDisplay.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_clearDisplay.Name = "TSB_clearDisplay";
      this.TSB_clearDisplay.Size = new System.Drawing.Size(36, 36);
      this.TSB_clearDisplay.Text = "Clear Display";
      this.TSB_clearDisplay.Click += new System.EventHandler(this.TSB_clearDisplay_Click);
      // 
      // TSB_pauseResume
      // 
      this.TSB_pauseResume.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_pauseResume.Image = global::SelveDor.Properties.Resources.ready;
      this.TSB_pauseResume.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_pauseResume.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_pauseResume.Name = "TSB_pauseResume";
      this.TSB_pauseResume.Size = new System.Drawing.Size(36, 36);
      this.TSB_pauseResume.Text = "Pause / Resume";
      this.TSB_pauseResume.Click += new System.EventHandler(this.TSB_pauseResume_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
      // 
      // TSB_sendMessage
      // 
      this.TSB_sendMessage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_sendMessage.Image = global::SelveDor.Properties.Resources.send_message;
      this.TSB_sendMessage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_sendMessage.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_sendMessage.Name = "TSB_sendMessage";
      this.TSB_sendMessage.Size = new System.Drawing.Size(36, 36);
      this.TSB_sendMessage.Text = "Send Message";
      this.TSB_sendMessage.Click += new System.EventHandler(this.TSB_sendMessage_Click);
      // 
      // TSB_messageFile
      // 
      this.TSB_messageFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_messageFile.Image = global::SelveDor.Properties.Resources.message_file;
      this.TSB_messageFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_messageFile.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_messageFile.Name = "TSB_messageFile";
      this.TSB_messageFile.Size = new System.Drawing.Size(36, 36);
      this.TSB_messageFile.Text = "Open Message File";
      this.TSB_messageFile.Click += new System.EventHandler(this.TSB_messageFile_Click);
      // 
      // TSB_groupFile
      // 
      this.TSB_groupFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_groupFile.Image = global::SelveDor.Properties.Resources.group_file;
      this.TSB_groupFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_groupFile.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_groupFile.Name = "TSB_groupFile";
      this.TSB_groupFile.Size = new System.Drawing.Size(36, 36);
      this.TSB_groupFile.Text = "Open Group File";
      this.TSB_groupFile.Click += new System.EventHandler(this.TSB_groupFile_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
      // 
      // TSB_periodicMessages
      // 
      this.TSB_periodicMessages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_periodicMessages.Image = global::SelveDor.Properties.Resources.periodic;
      this.TSB_periodicMessages.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_periodicMessages.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_periodicMessages.Name = "TSB_periodicMessages";
      this.TSB_periodicMessages.Size = new System.Drawing.Size(36, 36);
      this.TSB_periodicMessages.Text = "Periodic Messages";
      this.TSB_periodicMessages.Click += new System.EventHandler(this.TSB_periodicMessages_Click);
      // 
      // TSB_filters
      // 
      this.TSB_filters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_filters.Image = global::SelveDor.Properties.Resources.filters;
      this.TSB_filters.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_filters.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_filters.Name = "TSB_filters";
      this.TSB_filters.Size = new System.Drawing.Size(36, 36);
      this.TSB_filters.Text = "Filters";
      this.TSB_filters.Click += new System.EventHandler(this.TSB_filters_Click);
      // 
      // TSB_emulation
      // 
      this.TSB_emulation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_emulation.Image = global::SelveDor.Properties.Resources.emulation;
      this.TSB_emulation.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_emulation.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_emulation.Name = "TSB_emulation";
      this.TSB_emulation.Size = new System.Drawing.Size(36, 36);
      this.TSB_emulation.Text = "Emulation";
      this.TSB_emulation.Click += new System.EventHandler(this.TSB_emulation_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(6, 39);
      // 
      // TSB_definitionFile
      // 
      this.TSB_definitionFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_definitionFile.Image = global::SelveDor.Properties.Resources.definition_file;
      this.TSB_definitionFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_definitionFile.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_definitionFile.Name = "TSB_definitionFile";
      this.TSB_definitionFile.Size = new System.Drawing.Size(36, 36);
      this.TSB_definitionFile.Text = "Load Definition File";
      this.TSB_definitionFile.Click += new System.EventHandler(this.TSB_definitionFile_Click);
      // 
      // TSB_scriptFile
      // 
      this.TSB_scriptFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_scriptFile.Image = global::SelveDor.Properties.Resources.script_file;
      this.TSB_scriptFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_scriptFile.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_scriptFile.Name = "TSB_scriptFile";
      this.TSB_scriptFile.Size = new System.Drawing.Size(36, 36);
      this.TSB_scriptFile.Text = "Load Script File";
      this.TSB_scriptFile.Click += new System.EventHandler(this.TSB_scriptFile_Click);
      // 
      // TSB_triggeredLogging
      // 
      this.TSB_triggeredLogging.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_triggeredLogging.Image = global::SelveDor.Properties.Resources.triggered_logging;
      this.TSB_triggeredLogging.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_triggeredLogging.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_triggeredLogging.Name = "TSB_triggeredLogging";
      this.TSB_triggeredLogging.Size = new System.Drawing.Size(36, 36);
      this.TSB_triggeredLogging.Text = "Triggered Logging";
      this.TSB_triggeredLogging.Click += new System.EventHandler(this.TSB_triggeredLogging_Click);
      // 
      // toolStripSeparator26
      // 
      this.toolStripSeparator26.Name = "toolStripSeparator26";
      this.toolStripSeparator26.Size = new System.Drawing.Size(6, 39);
      // 
      // TSB_displayMode
      // 
      this.TSB_displayMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_displayMode.Image = global::SelveDor.Properties.Resources.display_raw;
      this.TSB_displayMode.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_displayMode.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_displayMode.Name = "TSB_displayMode";
      this.TSB_displayMode.Size = new System.Drawing.Size(36, 36);
      this.TSB_displayMode.Text = "Display Mode";
      this.TSB_displayMode.Click += new System.EventHandler(this.TSB_displayMode_Click);
      // 
      // toolStripSeparator25
      // 
      this.toolStripSeparator25.Name = "toolStripSeparator25";
      this.toolStripSeparator25.Size = new System.Drawing.Size(6, 39);
      // 
      // TSB_options
      // 
      this.TSB_options.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_options.Image = global::SelveDor.Properties.Resources.options;
      this.TSB_options.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_options.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_options.Name = "TSB_options";
      this.TSB_options.Size = new System.Drawing.Size(36, 36);
      this.TSB_options.Text = "Options";
      this.TSB_options.Click += new System.EventHandler(this.TSB_options_Click);
      // 
      // toolStripSeparator28
      // 
      this.toolStripSeparator28.Name = "toolStripSeparator28";
      this.toolStripSeparator28.Size = new System.Drawing.Size(6, 39);
      // 
      // TSB_findMessage
      // 
      this.TSB_findMessage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_findMessage.Image = global::SelveDor.Properties.Resources.find_message;
      this.TSB_findMessage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_findMessage.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_findMessage.Name = "TSB_findMessage";
      this.TSB_findMessage.Size = new System.Drawing.Size(36, 36);
      this.TSB_findMessage.Text = "Find Message";
      this.TSB_findMessage.Click += new System.EventHandler(this.TSB_findMessage_Click);
      // 
      // TSB_connectLocal
      // 
      this.TSB_connectLocal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.TSB_connectLocal.Image = global::SelveDor.Properties.Resources.SBE2;
      this.TSB_connectLocal.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.TSB_connectLocal.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TSB_connectLocal.Name = "TSB_connectLocal";
      this.TSB_connectLocal.Size = new System.Drawing.Size(36, 36);
      this.TSB_connectLocal.Text = "Quick Connect";
      this.TSB_connectLocal.Visible = false;
      this.TSB_connectLocal.Click += new System.EventHandler(this.TSB_connectLocal_Click);
      // 
      // TEST
      // 
      this.TEST.BackColor = System.Drawing.SystemColors.Control;
      this.TEST.ClickThrough = true;
      this.TEST.Dock = System.Windows.Forms.DockStyle.None;
      this.TEST.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.TEST.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TEST_setRowTimer,
            this.TEST_virtualMode,
            this.toolStripSeparator18,
            this.TEST_msgPerSec,
            this.TEST_testButton1,
            this.TEST_testButton2,
            this.TEST_testButton3,
            this.toolStripButton1});
      this.TEST.Location = new System.Drawing.Point(0, 63);
      this.TEST.Name = "TEST";
      this.TEST.Size = new System.Drawing.Size(501, 25);
      this.TEST.Stretch = true;
      this.TEST.TabIndex = 8;
      this.TEST.Visible = false;
      // 
      // TEST_setRowTimer
      // 
      this.TEST_setRowTimer.Checked = true;
      this.TEST_setRowTimer.CheckOnClick = true;
      this.TEST_setRowTimer.CheckState = System.Windows.Forms.CheckState.Checked;
      this.TEST_setRowTimer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.TEST_setRowTimer.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TEST_setRowTimer.Name = "TEST_setRowTimer";
      this.TEST_setRowTimer.Size = new System.Drawing.Size(80, 22);
      this.TEST_setRowTimer.Text = "setRowTimer";
      this.TEST_setRowTimer.Click += new System.EventHandler(this.TEST_setRowTimer_Click);
      // 
      // TEST_virtualMode
      // 
      this.TEST_virtualMode.CheckOnClick = true;
      this.TEST_virtualMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.TEST_virtualMode.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TEST_virtualMode.Name = "TEST_virtualMode";
      this.TEST_virtualMode.Size = new System.Drawing.Size(75, 22);
      this.TEST_virtualMode.Text = "virtualMode";
      this.TEST_virtualMode.Click += new System.EventHandler(this.TEST_virtualMode_Click);
      // 
      // toolStripSeparator18
      // 
      this.toolStripSeparator18.Name = "toolStripSeparator18";
      this.toolStripSeparator18.Size = new System.Drawing.Size(6, 25);
      // 
      // TEST_msgPerSec
      // 
      this.TEST_msgPerSec.BackColor = System.Drawing.SystemColors.Window;
      this.TEST_msgPerSec.Name = "TEST_msgPerSec";
      this.TEST_msgPerSec.ReadOnly = true;
      this.TEST_msgPerSec.Size = new System.Drawing.Size(100, 25);
      // 
      // TEST_testButton1
      // 
      this.TEST_testButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.TEST_testButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TEST_testButton1.Name = "TEST_testButton1";
      this.TEST_testButton1.Size = new System.Drawing.Size(87, 22);
      this.TEST_testButton1.Text = "Connect Local";
      this.TEST_testButton1.Click += new System.EventHandler(this.TEST_testButton1_Click);
      // 
      // TEST_testButton2
      // 
      this.TEST_testButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.TEST_testButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TEST_testButton2.Name = "TEST_testButton2";
      this.TEST_testButton2.Size = new System.Drawing.Size(86, 22);
      this.TEST_testButton2.Text = "Decode Tester";
      this.TEST_testButton2.Click += new System.EventHandler(this.TEST_testButton2_Click);
      // 
      // TEST_testButton3
      // 
      this.TEST_testButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.TEST_testButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.TEST_testButton3.Name = "TEST_testButton3";
      this.TEST_testButton3.Size = new System.Drawing.Size(72, 19);
      this.TEST_testButton3.Text = "testButton3";
      this.TEST_testButton3.Click += new System.EventHandler(this.TEST_testButton3_Click);
      // 
      // toolStripButton1
      // 
      this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
      this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton1.Name = "toolStripButton1";
      this.toolStripButton1.Size = new System.Drawing.Size(23, 20);
      this.toolStripButton1.Text = "toolStripButton1";
      this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click_1);
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1171, 688);
      this.Controls.Add(this.toolStripContainer);
      this.DoubleBuffered = true;
      this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TableOfContents);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Name = "MainForm";
      this.helpProvider.SetShowHelp(this, true);
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = WINDOW_TITLE;
      this.MaximumSizeChanged += new System.EventHandler(this.MainForm_MaximumSizeChanged);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Shown += new System.EventHandler(this.MainForm_Shown);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
      this.Move += new System.EventHandler(this.MainForm_Move);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel2.ResumeLayout(false);
      this.splitContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.messageView)).EndInit();
      this.messageViewContextMenu.ResumeLayout(false);
      this.messageFileViewContextMenu.ResumeLayout(false);
      this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.BottomToolStripPanel.PerformLayout();
      this.toolStripContainer.ContentPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.PerformLayout();
      this.toolStripContainer.ResumeLayout(false);
      this.toolStripContainer.PerformLayout();
      this.configsContextMenu.ResumeLayout(false);
      this.STATUSBAR.ResumeLayout(false);
      this.STATUSBAR.PerformLayout();
      this.MENU.ResumeLayout(false);
      this.MENU.PerformLayout();
      this.TSB.ResumeLayout(false);
      this.TSB.PerformLayout();
      this.TEST.ResumeLayout(false);
      this.TEST.PerformLayout();
      this.ResumeLayout(false);
    }

  }
}
