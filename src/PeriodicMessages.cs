/*
 * Runs a dialog whose grid rows each describe a hex message or a group file to send over and over
 * at a set period, each on its own background thread. Checking a row's Enabled box validates the
 * row. When the global Enable box is also checked, the row's text is registered in id_Lookup under
 * a new id and a thread is started on periodicMessageDo. Unchecking either box clears that id's
 * flag in threadRunning_Lookup; the thread notices within about a second, stops and removes its
 * own entry. Workers send through mainForm and hand finished cycles back to the UI thread to bump
 * the row's Cycles cell. Rows can be saved to and loaded from comma-separated .per files, and a
 * group file can also be sent once on a separate thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using SelveDor.Properties;

namespace SelveDor
{
    /// <summary>
    /// UI handlers and worker threads share threadRunning_Lookup, and every access to it is made
    /// under its lock. Grid access is wrapped in lock(periodicMsgView), which the same thread can
    /// re-enter when a handler's own write raises another grid event.
    /// </summary>
    public class PeriodicMessages : Form
    {
        /// <summary>
        /// One step of a cycle: the text handed to mainForm.SendDataToTxDevices and, in period, the
        /// milliseconds slept before sending it.
        /// </summary>
        public struct PeriodicMsgStruct
        {
            public string message;
            public UInt32 period;
            //constructor
            public PeriodicMsgStruct(string _message, UInt32 _period)
            {
                message = _message;
                period = _period;
            }
        }
        /// <summary>
        /// Everything a worker thread needs: the id whose flag in threadRunning_Lookup it polls,
        /// the steps of one cycle in order, and additionalDelay, which is slept after the last step
        /// before the cycle repeats.
        /// </summary>
        public struct PeriodicMsgObject
        {
            public uint additionalDelay;
            public List<PeriodicMsgStruct> messages;
            public uint id;
            //constructor
            public PeriodicMsgObject(uint _id, string _msg, uint _period)
            {
                // A single message is sent with no delay before it, and the whole period follows
                // as additionalDelay; with period 2000 the thread sends, counts a cycle, sleeps
                // 2000 ms and repeats.
                id = _id;
                messages = new List<PeriodicMsgStruct>();

                additionalDelay = _period;
                messages.Add(new PeriodicMsgStruct(_msg, 0));
            }
            //constructor
            public PeriodicMsgObject(uint _id, string[] _msgs, uint[] _delays, uint _additionalDelay)
            {
                // Pairs _msgs[i] with _delays[i], so _delays needs at least as many entries as
                // _msgs. With delays {100, 200} and additional delay 700, a cycle sleeps 100,
                // sends the first, sleeps 200, sends the second, then sleeps 700.
                id = _id;
                messages = new List<PeriodicMsgStruct>();

                additionalDelay = _additionalDelay;
                for (int i = 0; i < _msgs.Length; i++)
                {
                    messages.Add(new PeriodicMsgStruct(_msgs[i], _delays[i]));
                }
            }
        }
        /// <summary>
        /// Lets a worker thread route IncrementCounter back onto the UI thread through Invoke.
        /// </summary>
        public delegate void IncrementCounterCallback(uint id);

        private IContainer components;
        private OpenFileDialog loadPeriodicMsgFileDlg;
        private SaveFileDialog savePeriodicMsgFileDlg;
        private OpenFileDialog loadGroupFileDlg;
        private HelpProvider helpProvider;
        private ToolStripContainer toolStripContainer;
        private Button closeButton;
        private CheckBox enableCycleCounters;
        private CheckBox globalEnable;
        private Button clearCountButton;
        private Button removeRowButton;
        private Button addRowButton;
        private DataGridView periodicMsgView;
        private MainForm mainForm;
        private DataGridViewComboBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewCheckBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private MenuStripEx menuStripEx;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem loadToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem clearToolStripMenuItem;
        /// <summary>
        /// Last id handed out. NewPeriodicMsg pre-increments it, so the first id is 1 and 0 stays
        /// free for the one-shot group run.
        /// </summary>
        private uint next_id;
        /// <summary>
        /// Maps each running worker's id to its run flag. A worker reads its flag under this
        /// dictionary's lock and removes its own entry when it stops, so setting the flag false
        /// ends the thread without the UI side ever joining it.
        /// </summary>
        private volatile Dictionary<uint, bool> threadRunning_Lookup;
        /// <summary>
        /// The most recently created periodic thread; NewPeriodicMsg replaces it, and the caller
        /// starts it straight away.
        /// </summary>
        private Thread PeriodicMessageTread;
        /// <summary>
        /// The last one-shot group run, kept so StopGroupFile can abort it.
        /// </summary>
        private Thread GroupFileThread;
        /// <summary>
        /// Maps a row's message text or group file name to the id of the thread sending it, so a
        /// given text has at most one entry and one thread.
        /// </summary>
        private Dictionary<string, uint> id_Lookup;
        /// <summary>
        /// Stays false while InitializeComponent runs, so CellValueChanged ignores events raised
        /// while the grid is being built.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Set just before an invalid row's Enabled cell is forced back to false. The change event
        /// that write raises then skips stopping a thread and only resets this flag.
        /// </summary>
        private bool programmaticUncheck = false;
        public PeriodicMessages()
        {
            InitializeComponent();
            // mainForm is needed here before the help path is read from it below.
            mainForm = MainForm.GetInstance();
            id_Lookup = new Dictionary<string, uint>();
            threadRunning_Lookup = new Dictionary<uint, bool>();
            helpProvider.HelpNamespace = mainForm.HelpFilePath;
            initialized = true;
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grid column order is fixed here, and every handler indexes cells by it: 0 option, 1
        /// message or group file, 2 period in ms, 3 Enabled, 4 Cycles.
        /// </summary>
        private void InitializeComponent()
        {
            this.loadPeriodicMsgFileDlg = new OpenFileDialog();
            this.savePeriodicMsgFileDlg = new SaveFileDialog();
            this.loadGroupFileDlg = new OpenFileDialog();
            this.helpProvider = new HelpProvider();
            this.toolStripContainer = new ToolStripContainer();
            this.closeButton = new Button();
            this.enableCycleCounters = new CheckBox();
            this.globalEnable = new CheckBox();
            this.clearCountButton = new Button();
            this.removeRowButton = new Button();
            this.addRowButton = new Button();
            this.periodicMsgView = new DataGridView();
            this.Column1 = new DataGridViewComboBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewCheckBoxColumn();
            this.Column5 = new DataGridViewTextBoxColumn();
            this.menuStripEx = new MenuStripEx();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.newToolStripMenuItem = new ToolStripMenuItem();
            this.loadToolStripMenuItem = new ToolStripMenuItem();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.clearToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.periodicMsgView)).BeginInit();
            this.menuStripEx.SuspendLayout();
            this.SuspendLayout();
            // 
            // loadPeriodicMsgFileDlg
            // 
            this.loadPeriodicMsgFileDlg.Filter = "Periodic Msg files (*.per)|*.per";
            // 
            // savePeriodicMsgFileDlg
            // 
            this.savePeriodicMsgFileDlg.Filter = "Periodic Msg files (*.per)|*.per";
            // 
            // loadGroupFileDlg
            // 
            this.loadGroupFileDlg.Filter = "Group files (*.grp)|*.grp";
            // 
            // toolStripContainer
            // 
            //
            // toolStripContainer.ContentPanel
            //
            this.toolStripContainer.ContentPanel.Controls.Add(this.closeButton);
            this.toolStripContainer.ContentPanel.Controls.Add(this.enableCycleCounters);
            this.toolStripContainer.ContentPanel.Controls.Add(this.globalEnable);
            this.toolStripContainer.ContentPanel.Controls.Add(this.clearCountButton);
            this.toolStripContainer.ContentPanel.Controls.Add(this.removeRowButton);
            this.toolStripContainer.ContentPanel.Controls.Add(this.addRowButton);
            this.toolStripContainer.ContentPanel.Controls.Add(this.periodicMsgView);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(564, 259);
            toolStripContainer.ContentPanel.Click += new System.EventHandler(this.toolStripContainer_ContentPanel_Click);
            this.toolStripContainer.Dock = DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.Size = new System.Drawing.Size(564, 283);
            this.toolStripContainer.TabIndex = 7;
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.menuStripEx);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(461, 221);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(90, 23);
            this.closeButton.TabIndex = 13;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // enableCycleCounters
            // 
            this.enableCycleCounters.AutoSize = true;
            this.enableCycleCounters.Location = new System.Drawing.Point(313, 234);
            this.enableCycleCounters.Name = "enableCycleCounters";
            this.enableCycleCounters.Size = new System.Drawing.Size(133, 17);
            this.enableCycleCounters.TabIndex = 12;
            this.enableCycleCounters.Text = "Enable Cycle Counters";
            this.enableCycleCounters.UseVisualStyleBackColor = true;
            // 
            // globalEnable
            // 
            this.globalEnable.AutoSize = true;
            this.globalEnable.Location = new System.Drawing.Point(313, 214);
            this.globalEnable.Name = "globalEnable";
            this.globalEnable.Size = new System.Drawing.Size(59, 17);
            this.globalEnable.TabIndex = 11;
            this.globalEnable.Text = "Enable";
            this.globalEnable.UseVisualStyleBackColor = true;
            this.globalEnable.CheckedChanged += new System.EventHandler(this.globalEnable_CheckedChanged);
            // 
            // clearCountButton
            // 
            this.clearCountButton.Location = new System.Drawing.Point(204, 221);
            this.clearCountButton.Name = "clearCountButton";
            this.clearCountButton.Size = new System.Drawing.Size(90, 23);
            this.clearCountButton.TabIndex = 10;
            this.clearCountButton.Text = "Clear Count";
            this.clearCountButton.UseVisualStyleBackColor = true;
            this.clearCountButton.Click += new System.EventHandler(this.clearCountButton_Click);
            // 
            // removeRowButton
            // 
            this.removeRowButton.Location = new System.Drawing.Point(108, 221);
            this.removeRowButton.Name = "removeRowButton";
            this.removeRowButton.Size = new System.Drawing.Size(90, 23);
            this.removeRowButton.TabIndex = 9;
            this.removeRowButton.Text = "Remove Row";
            this.removeRowButton.UseVisualStyleBackColor = true;
            this.removeRowButton.Click += new System.EventHandler(this.removeRowButton_Click);
            // 
            // addRowButton
            // 
            this.addRowButton.Location = new System.Drawing.Point(12, 221);
            this.addRowButton.Name = "addRowButton";
            this.addRowButton.Size = new System.Drawing.Size(90, 23);
            this.addRowButton.TabIndex = 8;
            this.addRowButton.Text = "Add Row";
            this.addRowButton.UseVisualStyleBackColor = true;
            this.addRowButton.Click += new System.EventHandler(this.addRowButton_Click);
            // 
            // periodicMsgView
            // 
            this.periodicMsgView.AllowUserToAddRows = false;
            this.periodicMsgView.AllowUserToDeleteRows = false;
            this.periodicMsgView.AllowUserToResizeColumns = false;
            this.periodicMsgView.AllowUserToResizeRows = false;
            this.periodicMsgView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.periodicMsgView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5});
            this.periodicMsgView.Location = new System.Drawing.Point(12, 7);
            this.periodicMsgView.MultiSelect = false;
            this.periodicMsgView.Name = "periodicMsgView";
            this.periodicMsgView.RowHeadersVisible = false;
            this.periodicMsgView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.periodicMsgView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.periodicMsgView.Size = new System.Drawing.Size(540, 200);
            this.periodicMsgView.TabIndex = 7;
            this.periodicMsgView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.periodicMsgView_CellValueChanged);
            this.periodicMsgView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.periodicMsgView_CellBeginEdit);
            this.periodicMsgView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.periodicMsgView_CellDoubleClick);
            this.periodicMsgView.CurrentCellDirtyStateChanged += new System.EventHandler(this.periodicMsgView_CurrentCellDirtyStateChanged);
            this.periodicMsgView.Click += new System.EventHandler(this.periodicMsgView_Click);
            this.periodicMsgView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.periodicMsgView_CellContentClick);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Options";
            this.Column1.Items.AddRange(new object[] {
            "Transmit",
            "Group"});
            this.Column1.Name = "Column1";
            this.Column1.Width = 84;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Tx Message / Group File";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "Period (ms)";
            this.Column3.Name = "Column3";
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column3.Width = 85;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "Enabled";
            this.Column4.Name = "Column4";
            this.Column4.Width = 52;
            // 
            // Column5
            // 
            this.Column5.HeaderText = "Cycles";
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            this.Column5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column5.Width = 85;
            // 
            // menuStripEx
            // 
            this.menuStripEx.BackColor = System.Drawing.SystemColors.Control;
            this.menuStripEx.ClickThrough = true;
            this.menuStripEx.Dock = DockStyle.None;
            this.menuStripEx.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStripEx.Location = new System.Drawing.Point(0, 0);
            this.menuStripEx.Name = "menuStripEx";
            this.menuStripEx.Size = new System.Drawing.Size(564, 24);
            this.menuStripEx.TabIndex = 1;
            this.menuStripEx.Text = "menuStripEx1";
            this.menuStripEx.Click += new System.EventHandler(this.menuStripEx_Click);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.newToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.clearToolStripMenuItem,
            this.toolStripSeparator1,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.loadToolStripMenuItem.Text = "&Load";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.clearToolStripMenuItem.Text = "Clear";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // PeriodicMessages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(564, 283);
            this.Controls.Add(this.toolStripContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "PeriodicMessages.html");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PeriodicMessages";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Periodic Messages";
            this.Shown += new System.EventHandler(this.Periodic_Messages_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.periodicMsgView)).EndInit();
            this.menuStripEx.ResumeLayout(false);
            this.menuStripEx.PerformLayout();
            this.ResumeLayout(false);
        }

        #region properties
        /// <summary>
        /// Hands outside code the grid itself, so its rows and Enabled values, which start and stop
        /// threads, can be changed from there too.
        /// </summary>
        public DataGridView PeriodicMsgView
        {
            get { return periodicMsgView; }
            set { periodicMsgView = value; }
        }
        /// <summary>
        /// Setting GlobalEnable.Checked raises globalEnable_CheckedChanged, which starts or stops
        /// the threads of every enabled row.
        /// </summary>
        public CheckBox GlobalEnable
        {
            get { return globalEnable; }
            set { globalEnable = value; }
        }
        /// <summary>
        /// Returns only the last thread created by NewPeriodicMsg, not all the running ones.
        /// </summary>
        public Thread PeriodicMessageThread
        {
            get { return PeriodicMessageTread; }
        }
        /// <summary>
        /// The same dictionary the workers poll; they lock it around every read and write.
        /// </summary>
        public Dictionary<uint, bool> ThreadRunningLookup
        {
            get { return threadRunning_Lookup; }
        }
        #endregion

        //--------------------------------------------------------
        //  Event handlers
        //--------------------------------------------------------
        private void Periodic_Messages_Shown(object sender, EventArgs e)
        {
            // Only the first showing fills the grid. After a user close has hidden the dialog, its
            // rows are still there and are left alone.
            if (periodicMsgView.RowCount == 0)
            {
                // Loads the file remembered from the last load or save, or falls back to four
                // default rows.
                if (File.Exists(Settings.Default.periodicMsgFile))
                {
                    LoadPeriodicMsgFile(Settings.Default.periodicMsgFile);
                    // Both file dialogs are primed with the remembered path.
                    loadPeriodicMsgFileDlg.FileName = savePeriodicMsgFileDlg.FileName = Settings.Default.periodicMsgFile;
                    this.Text = "Periodic Messages | Setting=" + Settings.Default.periodicMsgFile;
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        addRowButton_Click(null, null);
                    }
                }
            }
            ClearSelection();
        }
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            // A close by the user only hides the dialog, and its rows and threads keep running.
            // Only when the owner, the system or the application's exit closes it is the global
            // Enable cleared, which stops every thread.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
                mainForm.Focus();
                return;
            }
            globalEnable.Checked = false;
        }
        private void addRowButton_Click(object sender, EventArgs e)
        {
            // Each new row is Transmit with an empty message, a 2000 ms period, unchecked and a
            // zero count. Its Enabled cell is made read-only, so only
            // periodicMsgView_CellContentClick can toggle it.
            lock (periodicMsgView) {
                periodicMsgView.Rows.Add("Transmit", "", 2000, false, 0);
                periodicMsgView[3, periodicMsgView.Rows.Count - 1].ReadOnly = true;
            }
        }
        private void removeRowButton_Click(object sender, EventArgs e)
        {
            lock (periodicMsgView)
            {
                // Removes the row of the first selected cell, or the last row when nothing is
                // selected. In both cases the row's text is looked up in id_Lookup, and its thread
                // is stopped and unregistered before the row goes.
                if (periodicMsgView.SelectedCells.Count > 0)
                {
                    int index = periodicMsgView.SelectedCells[0].RowIndex;
                    string str = periodicMsgView.Rows[index].Cells[1].Value.ToString();
                    if (id_Lookup.ContainsKey(str))
                    {
                        DisablePeriodicMsg(id_Lookup[str]);
                        id_Lookup.Remove(str);
                    }
                    periodicMsgView.Rows.RemoveAt(index);
                }
                else if (periodicMsgView.Rows.Count > 0)
                {
                    string str = periodicMsgView[1, periodicMsgView.Rows.Count - 1].Value.ToString();
                    if (id_Lookup.ContainsKey(str))
                    {
                        DisablePeriodicMsg(id_Lookup[str]);
                        id_Lookup.Remove(str);
                    }
                    periodicMsgView.Rows.RemoveAt(periodicMsgView.Rows.Count - 1);
                }
            }
        }
        private void clearCountButton_Click(object sender, EventArgs e)
        {
            lock (periodicMsgView)
            {
                // Resets Cycles only for the row of the first selected cell; with nothing
                // selected, nothing changes.
                if (periodicMsgView.SelectedCells.Count > 0)
                {
                    int index = periodicMsgView.SelectedCells[0].RowIndex;
                    periodicMsgView[4, index].Value = 0;
                }
            }
        }
        private void closeButton_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing with UserClosing, so OnClose only hides the dialog.
            Close();
        }
        private void globalEnable_CheckedChanged(object sender, EventArgs e)
        {
            lock (periodicMsgView)
            {
                // Walks every row with its Enabled box checked; unchecked rows have no thread to
                // start or stop.
                for (int row = 0; row < periodicMsgView.Rows.Count; row++)
                {
                    if ((bool)periodicMsgView[3, row].Value)
                    {
                        //TRANSMIT or GROUP
                        string option = periodicMsgView[0, row].Value.ToString();
                        //periodic msg or filename
                        string periodicMsgOrFilename = periodicMsgView[1, row].Value.ToString();
                        string periodStr = periodicMsgView[2, row].Value.ToString();
                        if (globalEnable.Checked)
                        {
                            //check if all data is valid
                            uint period;
                            // Rows whose text already has a thread, or whose period does not parse
                            // as a uint, are passed over. The full checks ran when the row's box
                            // was checked, and that write-back left Transmit rows holding the
                            // formatted hex text used here.
                            if ((!id_Lookup.ContainsKey(periodicMsgOrFilename)) && (UInt32.TryParse(periodStr, out period)))
                            {
                                if (option == "Transmit")
                                {
                                    // The key is added with the id NewPeriodicMsg returns. That
                                    // call also creates PeriodicMessageTread and advances next_id,
                                    // so the Start on the next line launches that new thread with
                                    // the matching id.
                                    id_Lookup.Add(periodicMsgOrFilename, NewPeriodicMsg());
                                    PeriodicMessageTread.Start(new PeriodicMsgObject(next_id, periodicMsgOrFilename, period));
                                }
                                else if (option == "Group")
                                {
                                    uint[] delays;
                                    string[] messages;
                                    string[] comments;
                                    uint addDelay;
                                    // The file is read again here so the thread gets its current
                                    // contents; if it can't be read, the row is left without a
                                    // thread.
                                    if (GroupFile.ReadInGroupFile(periodicMsgOrFilename, out delays, out messages, out comments))
                                    {
                                        uint sum = 0;
                                        if (delays != null)
                                        {
                                            foreach (uint del in delays)
                                            {
                                                sum += del;
                                            }
                                        }
                                        // The rest of the period follows each pass through the
                                        // file: a period of 1000 with delays summing to 300 gives
                                        // 700.
                                        addDelay = period - sum;
                                        id_Lookup.Add(periodicMsgOrFilename, NewPeriodicMsg());
                                        PeriodicMessageTread.Start(new PeriodicMsgObject(next_id, messages, delays, addDelay));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Unchecking global Enable clears each enabled row's flag and forgets
                            // its id; each worker then ends itself.
                            if (id_Lookup.ContainsKey(periodicMsgOrFilename))
                            {
                                DisablePeriodicMsg(id_Lookup[periodicMsgOrFilename]);
                                id_Lookup.Remove(periodicMsgOrFilename);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clicking empty menu or panel space drops any grid selection, as does the content panel
        /// handler below.
        /// </summary>
        private void menuStripEx_Click(object sender, EventArgs e)
        {
            ClearSelection();
        }
        private void toolStripContainer_ContentPanel_Click(object sender, EventArgs e)
        {
            ClearSelection();
        }
        private void periodicMsgView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if(initialized)
            {
                // The lock is re-entered on this thread when writes below raise this event again,
                // so the nested calls don't block.
                lock (periodicMsgView)
                {
                    //value was null
                    if (periodicMsgView[e.ColumnIndex, e.RowIndex].Value == null)
                    {
                        // Null cells become empty strings so the ToString calls below and
                        // elsewhere don't fail on a cleared cell.
                        periodicMsgView[e.ColumnIndex, e.RowIndex].Value = "";
                    }
                    switch (e.ColumnIndex)
                    {
                        case 0: //options
                            // Choosing Group opens the file picker when the combo's value is
                            // committed. Rows added with their values raise this too, outside
                            // edit mode.
                            if (periodicMsgView.IsCurrentCellInEditMode && periodicMsgView[0, e.RowIndex].Value.ToString() == "Group")
                            {
                                if (loadGroupFileDlg.ShowDialog(this) == DialogResult.OK)
                                    periodicMsgView[1, e.RowIndex].Value = loadGroupFileDlg.FileName;
                            }
                            break;
                        // Checking a row runs the checks below in order and stops at the first
                        // that fails. Unchecking stops the row's thread, unless this call is the
                        // echo of a forced uncheck.
                        case 3: //enabled
                            string opt = periodicMsgView[0, e.RowIndex].Value.ToString();
                            string periodicMsgOrFilename = periodicMsgView[1, e.RowIndex].Value.ToString();
                            string periodStr = periodicMsgView[2, e.RowIndex].Value.ToString();

                            if ((bool)periodicMsgView[3, e.RowIndex].Value)
                            {
                                //on
                                //check if all data is valid
                                uint[] delays = null;
                                string[] messages = null;
                                string[] comments = null;
                                uint periodicMsgPeriod = 0;
                                uint addlDelay = 0;
                                bool error = false;
                                string errorStr = "";

                                // Empty text, an empty period, bad hex, a missing or malformed
                                // group file, and a period that is zero or not a uint are each
                                // refused with their own message. For Transmit, TryFormatHexString
                                // replaces periodicMsgOrFilename with its formatted form.
                                if (opt == "Transmit" && String.IsNullOrEmpty(periodicMsgOrFilename))
                                {
                                    error = true;
                                    errorStr = "Please enter a Tx message.";
                                }
                                else if (opt == "Group" && String.IsNullOrEmpty(periodicMsgOrFilename))
                                {
                                    error = true;
                                    errorStr = "Please enter a group file.";
                                }
                                else if (String.IsNullOrEmpty(periodStr))
                                {
                                    error = true;
                                    errorStr = "Please enter a delay period.";
                                }
                                else if (opt == "Transmit" && !MainForm.TryFormatHexString(periodicMsgOrFilename, out periodicMsgOrFilename, false, false))
                                {
                                    error = true;
                                    errorStr = Resources.BadHexString;
                                }
                                else if (opt == "Group" && !File.Exists(periodicMsgOrFilename))
                                {
                                    error = true;
                                    errorStr = "Group file does not exist or could not be opened.";
                                }
                                else if (opt == "Group" && !GroupFile.ReadInGroupFile(periodicMsgOrFilename, out delays, out messages, out comments))
                                {
                                    error = true;
                                    errorStr = "Group file formatted incorrectly.";
                                }
                                else if (!UInt32.TryParse(periodStr, out periodicMsgPeriod) || (periodicMsgPeriod == 0))
                                {
                                    error = true;
                                    errorStr = "Delay is zero, negative, too long, or contains invalid characters.\nMust be between 1 and 4,294,967,295.";
                                }
                                else
                                {
                                    // The formatted text is written back before the duplicate
                                    // check, since that check compares cell texts.
                                    periodicMsgView[1, e.RowIndex].Value = periodicMsgOrFilename;
                                    //all data is valid -> calc add'l delay
                                    uint sum = 0;
                                    // Only group rows have delays; for Transmit the sum stays 0
                                    // and addlDelay is the whole period.
                                    if (delays != null)
                                    {
                                        foreach (uint del in delays)
                                        {
                                            sum += del;
                                        }
                                    }
                                    // The subtraction is done in uint, so the period is compared
                                    // with the sum first: a period shorter than the group delays
                                    // is refused.
                                    addlDelay = periodicMsgPeriod - sum;
                                    if (periodicMsgPeriod < sum)
                                    {
                                        error = true;
                                        errorStr = "Periodic interval is shorter than the sum of the group intervals.";
                                    }
                                    else if (IsDuplicatePeriodicMsg(e.RowIndex))
                                    {
                                        error = true;
                                        errorStr = "Matching periodic message already exists.";
                                    }
                                }

                                //if error make sure checkbox is cleared
                                if (error)
                                {
                                    // With an automation client connected, no message box is
                                    // shown; the error is left on the automation server for the
                                    // client instead.
                                    if (!mainForm.AutomationServerInstance.ClientConnected)
                                        MessageBox.Show(this, errorStr, Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    else
                                    {
                                        mainForm.AutomationServerInstance.DialogActionError = true;
                                        mainForm.AutomationServerInstance.DialogActionErrorStr = errorStr;
                                    }

                                    // Without the flag, the echo of this write would take the off
                                    // path and, for a duplicate, stop the other row's thread
                                    // registered under the same text.
                                    programmaticUncheck = true;
                                    periodicMsgView[3, e.RowIndex].Value = false;
                                }
                                else
                                {
                                    //don't do another if we have the message already
                                    if (globalEnable.Checked)
                                    {
                                        // With global Enable off, the row is only validated, and
                                        // globalEnable_CheckedChanged starts it later. If the text
                                        // already has a thread, nothing new starts.
                                        if (!id_Lookup.ContainsKey(periodicMsgOrFilename))
                                        {
                                            if (opt == "Transmit")
                                            {
                                                //periodic message, name, period
                                                id_Lookup.Add(periodicMsgOrFilename, NewPeriodicMsg());
                                                // For Transmit, addlDelay equals the period because
                                                // the sum of delays is 0.
                                                PeriodicMessageTread.Start(new PeriodicMsgObject(next_id, periodicMsgOrFilename, addlDelay));
                                            }
                                            else if (opt == "Group")
                                            {
                                                //group file, name, period
                                                id_Lookup.Add(periodicMsgOrFilename, NewPeriodicMsg());
                                                PeriodicMessageTread.Start(new PeriodicMsgObject(next_id, messages, delays, addlDelay));
                                            }
                                        }    
                                    }
                                }
                            }
                            else if (!programmaticUncheck)
                            {
                                //off
                                if (id_Lookup.ContainsKey(periodicMsgOrFilename))
                                {
                                    // A user uncheck stops the thread registered under this row's
                                    // text and forgets its id.
                                    DisablePeriodicMsg(id_Lookup[periodicMsgOrFilename]);
                                    id_Lookup.Remove(periodicMsgOrFilename);
                                }
                            }
                            else
                            {
                                // This is the echo of the forced uncheck above, so the flag is
                                // cleared and nothing is stopped.
                                programmaticUncheck = false;
                            }
                            break;
                    }
                }
            }
        }

        //make user check checkbox instead of clicking cell - somehow makes message more apparent
        private void periodicMsgView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Starting to edit any other cell unchecks the row, which through CellValueChanged
            // stops its thread, so a row doesn't keep sending its old values while being edited.
            if(e.ColumnIndex != 3)
            {
                lock (periodicMsgView)
                {
                    periodicMsgView[3, e.RowIndex].Value = false;
                }
            }

        }
        private void periodicMsgView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            lock (periodicMsgView)
            {
                if (periodicMsgView.IsCurrentCellDirty && periodicMsgView.CurrentCell.ColumnIndex == 0)
                {
                    // A combo change is committed at once, so choosing Group opens the file picker
                    // (from CellValueChanged) right away. Mono never raises this event; it commits
                    // the combo when its edit ends.
                    periodicMsgView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }
        private void periodicMsgView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Enabled cells are read-only, so a click on the box itself is turned into a toggle
            // here; the header row, index -1, is ignored. The new value raises CellValueChanged,
            // which does the checking and starting.
            if (e.ColumnIndex == 3 && e.RowIndex != -1)
            {
                lock (periodicMsgView)
                {
                    periodicMsgView[3, e.RowIndex].Value = !(bool)periodicMsgView[3, e.RowIndex].Value;
                }
            }
        }
        private void periodicMsgView_Click(object sender, EventArgs e)
        {
            // Clicks on the grid's empty area or its headers drop the selection; clicks on cells
            // keep it.
            Point point = MousePosition;
            point = periodicMsgView.PointToClient(point);
            DataGridView.HitTestInfo info = periodicMsgView.HitTest(point.X, point.Y);
            if (info.Type != DataGridViewHitTestType.Cell)
            {
                ClearSelection();
            }
        }
        private void periodicMsgView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a group row's file cell offers the picker; other cells edit as
            // usual.
            if (e.ColumnIndex == 1 && e.RowIndex >= 0 && PeriodicMsgView[0, e.RowIndex].Value.ToString() == "Group")
            {
                // A cancelled picker leaves the cell as it was.
                if (loadGroupFileDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The cell's edit is ended first, or its old text would overwrite the chosen
                    // name.
                    periodicMsgView.EndEdit();
                    periodicMsgView[1, periodicMsgView.CurrentCell.RowIndex].Value = loadGroupFileDlg.FileName;
                }
            }
        }
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unchecking global Enable first stops every running thread before the rows that name
            // them are cleared.
            globalEnable.Checked = false;
            periodicMsgView.Rows.Clear();
            for (int i = 0; i < 4; i++)
            {
                addRowButton_Click(null, null);
            }
            ClearSelection();
        }
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dr = loadPeriodicMsgFileDlg.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                // LoadPeriodicMsgFile reports its own format errors and leaves the grid untouched
                // on failure.
                LoadPeriodicMsgFile(loadPeriodicMsgFileDlg.FileName);
                // Remembered so the next first showing of the dialog loads this file.
                if (!String.IsNullOrEmpty(loadPeriodicMsgFileDlg.FileName))
                    Settings.Default.periodicMsgFile = loadPeriodicMsgFileDlg.FileName;
            }
        }
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dr = savePeriodicMsgFileDlg.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                savePeriodicMsgFile(savePeriodicMsgFileDlg.FileName);
                // Remembered so the next first showing of the dialog loads the file just saved.
                if (!String.IsNullOrEmpty(savePeriodicMsgFileDlg.FileName))
                    Settings.Default.periodicMsgFile = savePeriodicMsgFileDlg.FileName;
            }
        }
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        //--------------------------------------------------------
        //  Misc functions
        //--------------------------------------------------------
        public bool IsDuplicatePeriodicMsg(int rowIndex)
        {
            // Looks for another enabled row with exactly the same column 1 text; the row itself
            // and unchecked rows don't count. The comparison is case-sensitive.
            for (int i = 0; i < periodicMsgView.Rows.Count; i++)
            {
                if (i != rowIndex)
                {
                    if ((bool)periodicMsgView[3, i].Value &&
                            periodicMsgView[1, i].Value.ToString() == periodicMsgView[1, rowIndex].Value.ToString())
                        return true;
                }
            }
            return false;
        }
        public void LoadPeriodicMsgFile(string filePath)
        {
            if (!String.IsNullOrEmpty(filePath))
            {
                // Reads the whole file, then makes two passes. The first validates every non-blank
                // line and gives up at the first bad one before the grid is touched; the second
                // replaces the rows.
                string[] configFile = File.ReadAllLines(filePath);
                string[] configLine;
                bool error = false;
                bool oldFlag = false;
                bool result;
                string errorStr = "";

                foreach (string line in configFile)
                {
                    if (!String.IsNullOrEmpty(line.Trim()))
                    {
                        configLine = line.Split(',');
                        // A line has four fields (option, text, period, enabled) or five; five
                        // fields mark the old format. Any comma inside a field splits it too.
                        if (configLine.Length != 4 && configLine.Length != 5)
                        {
                            error = true;
                            errorStr = "Periodic message file formatted incorrectly.";
                            break;
                        }
                        else if (configLine.Length == 5)
                        {
                            oldFlag = true;
                        }
                        //bad option
                        if ((String.Compare(configLine[0], "transmit", true) != 0 &&
                                String.Compare(configLine[0], "group", true) != 0)
                               || (!Boolean.TryParse(configLine[3], out result) && String.Compare(configLine[3], "enabled", true) != 0 && String.Compare(configLine[3], "disabled", true) != 0))
                        {
                            // Reached when the option is neither transmit nor group, ignoring
                            // case, or the fourth field is neither a bool nor enabled/disabled,
                            // ignoring case.
                            error = true;
                            errorStr = "Unknown option in periodic message file.";
                            break;
                        }
                        else if (configLine[0] == "TRANSMIT" || configLine[0] == "GROUP" ||
                           String.Compare(configLine[3], "enabled", true) == 0 || String.Compare(configLine[3], "disabled", true) == 0)
                        {
                            // Exact upper-case option names or enabled/disabled words also mark
                            // the old format, so a line such as GROUP,a.grp,1000,disabled loads
                            // but brings up the notice.
                            oldFlag = true;
                        }
                    }
                }
                if (error)
                {
                    if (!mainForm.AutomationServerInstance.ClientConnected)
                        MessageBox.Show(this, errorStr, Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                    {
                        mainForm.AutomationServerInstance.DialogActionError = true;
                        mainForm.AutomationServerInstance.DialogActionErrorStr = errorStr;
                    }
                    return;
                }
                this.Text = "Periodic Messages | Setting=" + filePath;
                // The notice is only shown when no automation client is connected.
                if (oldFlag && !mainForm.AutomationServerInstance.ClientConnected)
                {
                    MessageBox.Show(this, "Old periodic message file format detected.\nThis program will save in the new format.",
                                        "GalteMex Monitor 2 Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                //uncheck the overall check box
                globalEnable.Checked = false;

                lock (periodicMsgView)
                {
                    //clear old periodic msgs, load new ones, load is unchecked
                    periodicMsgView.Rows.Clear();
                    foreach (string line in configFile)
                    {
                        if (!String.IsNullOrEmpty(line.Trim()))
                        {
                            //check if non-empty periodic msg in column 2
                            configLine = line.Split(',');
                            // Lines with an empty second field are skipped.
                            if (!String.IsNullOrEmpty(configLine[1]))
                            {
                                // Any spelling of transmit becomes Transmit; anything else has
                                // already passed validation as group.
                                periodicMsgView.Rows.Add(
                                    (String.Compare(configLine[0], "transmit", true) == 0) ? "Transmit" : "Group",
                                    configLine[1],
                                    configLine[2],
                                    false,
                                    0
                                );
                                periodicMsgView[3, periodicMsgView.Rows.Count - 1].ReadOnly = true;

                                // Enabled is set after the row exists so that CellValueChanged
                                // validates it. With global Enable just cleared, a valid row is
                                // only checked, and an invalid one is unchecked again with an
                                // error.
                                periodicMsgView[3, periodicMsgView.Rows.Count - 1].Value = 
                                    (Boolean.TryParse(configLine[3], out result) && result == true)
                                    || (String.Compare(configLine[3], "enabled", true) == 0);
                            }
                        }
                    }
                }
            }
        }
        private void savePeriodicMsgFile(string filePath)
        {
            lock (periodicMsgView)
            {
                // Commits any cell still being edited so its text is saved.
                periodicMsgView.EndEdit();

                if (!String.IsNullOrEmpty(filePath))
                {
                    this.Text = "Periodic Messages | Setting=" + filePath;

                    // Overwrites any existing file at this path.
                    StreamWriter sw = new StreamWriter(filePath);

                    for (int i = 0; i < periodicMsgView.Rows.Count; i++)
                    {
                        // Rows with empty text are left out. Each other row is written as
                        // option,text,period,True/False, the four-field form the loader reads
                        // without the old-format notice.
                        if (!String.IsNullOrEmpty(periodicMsgView[1, i].Value.ToString()))
                        {
                            //skip last column because it's cycle count which doesn't need to be exported
                            for (int j = 0; j < periodicMsgView.Columns.Count - 1; j++)
                            {
                                if (j != 0)
                                    sw.Write(",");
                                sw.Write(periodicMsgView[j, i].Value.ToString());
                            }
                            sw.WriteLine("");
                        }
                    }
                    sw.Close();
                }
            }

        }
        private void ClearSelection()
        {
            lock (periodicMsgView)
            {
                // Moves the current cell to the first cell, clears the selection, then puts focus
                // on Close so no grid cell is left highlighted.
                if (periodicMsgView.RowCount > 0)
                    periodicMsgView.CurrentCell = periodicMsgView[0, 0];
                periodicMsgView.ClearSelection();
            }
            closeButton.Focus();
        }
        //--------------------------------------------------------
        //  Thread functions
        //--------------------------------------------------------
        public uint NewPeriodicMsg()
        {
            // Creates the worker but does not start it; callers start PeriodicMessageTread with
            // next_id right after.
            PeriodicMessageTread = new Thread(periodicMessageDo);
            lock (threadRunning_Lookup)
            {
                // The flag starts true; DisablePeriodicMsg is what later sets it false.
                threadRunning_Lookup.Add(++next_id, true);
            }
            return next_id;
        }
        public void NewPeriodicMsg(string messageOrFileName, uint id)
        {
            // Registers a caller-chosen id and name without touching next_id, and the new thread
            // still has to be started through PeriodicMessageThread. Dictionary.Add throws if the
            // id or name is already present.
            PeriodicMessageTread = new Thread(periodicMessageDo);
            lock (threadRunning_Lookup)
            {
                threadRunning_Lookup.Add(id, true);
                id_Lookup.Add(messageOrFileName, id);
            }
        }
        public void SendGroupFile(string filename)
        {
            UInt32[] delays;
            string[] messages;
            string[] comments;
            // Sends the group file once on its own thread. Id 0 has no entry in
            // threadRunning_Lookup, so only a lost connection or StopGroupFile ends it early;
            // nothing happens if the file can't be read.
            if (GroupFile.ReadInGroupFile(filename, out delays, out messages, out comments))
            {
                GroupFileThread = new Thread(periodicMessageDoOnce);
                GroupFileThread.Start(new PeriodicMsgObject(0, messages, delays, 0));
            }
        }
        public void StopGroupFile(string filename)
        {
            DialogResult dr = MessageBox.Show("Are you sure you want to cancel the group file execution?", "Stopping Group File", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            switch (dr)
            {
                case DialogResult.OK:
                    try
                    {
                        // This aborts the last group file run. A NullReferenceException is caught
                        // when no group file has been sent yet.
                        GroupFileThread.Abort();
                    }
                    catch (ThreadAbortException argE)
                    {
                        Console.WriteLine(argE.StackTrace);
                    }
                    catch (NullReferenceException sysE)
                    {
                        Console.WriteLine(sysE.StackTrace);
                    }
                    finally
                    {
                        // Join waits for the aborted thread to finish before this returns.
                        if (GroupFileThread != null)
                            GroupFileThread.Join();
                    }
                    break;
                case DialogResult.Cancel:
                    //do nothing
                    break;
            }
        }
        public void DisablePeriodicMsg(uint id)
        {
            lock (threadRunning_Lookup)
            {
                // Unknown ids are ignored. The worker sees the false flag at its next check and
                // removes the entry itself.
                if (threadRunning_Lookup.ContainsKey(id))
                {
                    threadRunning_Lookup[id] = false;
                }
            }
        }
        public void EnablePeriodicMsg(uint id)
        {
            lock (threadRunning_Lookup)
            {
                // Only a thread still looping can be revived; once it has removed its entry, this
                // does nothing.
                if (threadRunning_Lookup.ContainsKey(id))
                {
                    threadRunning_Lookup[id] = true;
                }
            }
        }
        public void ClearPeriodicMessages()
        {
            //everything in id_lookup contains id, so this will set everything running to false
            foreach (uint id in id_Lookup.Values)
            {
                // Grid rows and their Enabled boxes are left as they are; only the threads stop.
                mainForm.PeriodicMessagesInstance.DisablePeriodicMsg(id);
            }

            id_Lookup.Clear();
        }
        #region Thread backgroundworker functions
        //--------------------------------------------------------
        //  Thread backgroundworker functions
        //--------------------------------------------------------
        private void IncrementCounter(uint id)
        {
            // Counting is skipped entirely while the cycle-counter box is unchecked.
            if (enableCycleCounters.Checked)
            {
                if (periodicMsgView.InvokeRequired)
                {
                    try
                    {
                        // Invoke blocks the worker until the UI thread has updated the cell.
                        // ObjectDisposedException is swallowed, so the worker's call returns
                        // quietly once the form is gone.
                        this.Invoke(new IncrementCounterCallback(IncrementCounter), new object[] { id });
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
                else
                {
                    lock (id_Lookup)
                    {
                        // Finds the text registered under id, then adds 1 to Cycles of the first
                        // enabled row with that text.
                        foreach (KeyValuePair<string, uint> pair in id_Lookup)
                        {
                            if (pair.Value == id)
                            {
                                lock (periodicMsgView)
                                {
                                    //find row
                                    for (int row = 0; row < periodicMsgView.Rows.Count; row++)
                                    {
                                        if (periodicMsgView[1, row].Value.ToString() == pair.Key && (bool)periodicMsgView[3, row].Value)
                                        {
                                            periodicMsgView[4, row].Value = (int)periodicMsgView[4, row].Value + 1;
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void periodicMessageDo(object msgObject)
        {
            // Loops whole cycles until a sleep sees the flag cleared. The break leaves a cycle
            // part-way, so the remaining steps are not sent.
            PeriodicMsgObject obj = (PeriodicMsgObject)msgObject;
            bool result = true;
            while (result)
            {
                foreach (PeriodicMsgStruct msg in obj.messages)
                {
                    result = SleepWithPeriodicCheck(msg.period, obj.id);
                    if (result == false)
                        break;
                    // A step with period 0 skips the sleep and the flag check and sends at once.
                    mainForm.SendDataToTxDevices(msg.message);
                }
                if (result)
                {   // only count a cycle once all of its messages were sent
                    IncrementCounter(obj.id);
                    result = SleepWithPeriodicCheck(obj.additionalDelay, obj.id);
                }
            }
            // The entry stays until this point, so SleepWithPeriodicCheck's indexer finds the id
            // for as long as the loop runs.
            lock (threadRunning_Lookup)
            {
                threadRunning_Lookup.Remove(obj.id);
            }
        }
        private void periodicMessageDoOnce(object msgObject)
        {
            PeriodicMsgObject obj = (PeriodicMsgObject)msgObject;

            // Sleeps each step's delay in slices of at most a second, e.g. 2500 as 1000, 1000 and
            // 500, and checks mainForm.Connected after each slice.
            int delay=0;

            foreach (PeriodicMsgStruct msg in obj.messages)
            {
                delay = (int)msg.period;
                while (delay > 0)
                {
                    Thread.Sleep(delay < 1000 ? delay : 1000);
                    // stop within about a second once the connection is gone
                    delay -= 1000;
                    if (!mainForm.Connected)
                        return;
                }
   
                mainForm.SendDataToTxDevices(msg.message);
            }
        }
        /// <summary>
        /// Sleeps sleepTime ms in slices of at most 1000, checking the thread's flag after each,
        /// and returns false as soon as the flag is cleared. For example, 2500 sleeps 1000, 1000
        /// and 500 and returns true if the flag stayed set; zero returns true without checking.
        /// </summary>
        private bool SleepWithPeriodicCheck(long sleepTime, uint threadID)
        {
            while(sleepTime > 0)
            {
                Thread.Sleep(sleepTime < 1000 ? (int)sleepTime : 1000);
                sleepTime -= 1000;
                lock (threadRunning_Lookup)
                {
                    if (!threadRunning_Lookup[threadID])
                        return false;
                }
            }

            return true;
        }
        #endregion
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same reset as New: stop everything, then add four default rows.
            globalEnable.Checked = false;
            periodicMsgView.Rows.Clear();
            for (int i = 0; i < 4; i++)
            {
                addRowButton_Click(null, null);
            }
            ClearSelection();
        }
    }
}
