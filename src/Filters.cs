/*
 * Keeps display patterns in a one-column grid. Each edit or load is formatted through
 * MainForm.TryFormatHexBinString, and UpdatePatterns then swaps in a fresh array that Include
 * reads on the data thread, along with the check box flag. Action filters sit in a dictionary
 * keyed by ids from NewFilter. NewFilter, EndFilter and DoAction all lock that dictionary, and
 * DoAction runs the matched actions only after releasing it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// The display filter (the window's patterns, turned on and off) and the action filters that
    /// other windows register with NewFilter. A pattern is what MainForm.TryFormatHexBinString
    /// gives, matched by User_Decode.compareFilter2 against the raw frame from its header byte.
    /// </summary>
    public class Filters : Form
    {
        private MainForm mainForm;
        // Both are read on the data thread; patterns is replaced whole when the grid changes.
        private volatile string[] patterns = new string[0];
        /// <summary>
        /// Set only from the check box; while it is false, Include passes every frame without
        /// building its text.
        /// </summary>
        private volatile bool filtering;
        // Filter id -> pattern and the action run for each frame it matches.
        private Dictionary<uint, KeyValuePair<string, FilterAction>> actionFilters = new Dictionary<uint, KeyValuePair<string, FilterAction>>();
        /// <summary>
        /// Pre-incremented in NewFilter, so the first id is 1 and ids are not reused.
        /// </summary>
        private uint lastId;

        private DataGridView filtersView;
        private DataGridViewTextBoxColumn Column1;
        private CheckBox filterCheckBox;
        private Button addRowButton;
        private Button removeRowButton;
        private Button loadButton;
        private Button saveButton;
        private Button closeButton;
        private OpenFileDialog loadFilterFileDlg;
        private SaveFileDialog saveFilterFileDlg;

        public Filters()
        {
            this.InitializeComponent();
            this.mainForm = MainForm.GetInstance();
        }

        /// <summary>
        /// Any close not caused by the owner closing becomes a hide, so the grid, patterns and
        /// action filters survive and the window can be shown again.
        /// </summary>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        // The remembered file is loaded the first time the window is shown.
        private void Filters_Shown(object sender, EventArgs e)
        {
            // The test is on the row count, so a later show with an empty grid also loads the
            // remembered file.
            if (this.filtersView.RowCount == 0)
                this.LoadFilterFile(Properties.Settings.Default.filterFile);
        }

        private void addRowButton_Click(object sender, EventArgs e)
        {
            this.filtersView.Rows.Add("");
        }

        private void removeRowButton_Click(object sender, EventArgs e)
        {
            // Takes the row of the selected cell first, otherwise the last row; with no rows
            // nothing is removed.
            if (this.filtersView.SelectedCells.Count > 0)
                this.filtersView.Rows.RemoveAt(this.filtersView.SelectedCells[0].RowIndex);
            else if (this.filtersView.Rows.Count > 0)
                this.filtersView.Rows.RemoveAt(this.filtersView.Rows.Count - 1);
            this.UpdatePatterns();
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            if (this.loadFilterFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                this.LoadFilterFile(this.loadFilterFileDlg.FileName);
                Properties.Settings.Default.filterFile = this.loadFilterFileDlg.FileName;
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            if (this.saveFilterFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                // Writes the live array, not the grid, so empty rows are left out.
                File.WriteAllLines(this.saveFilterFileDlg.FileName, this.patterns);
                Properties.Settings.Default.filterFile = this.saveFilterFileDlg.FileName;
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void filterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.filtering = this.filterCheckBox.Checked;
            this.mainForm.SetStatusbarFiltersMsg(this.filtering);
        }

        // A pattern is written back formatted; a bad one is refused and its cell emptied.
        private void filtersView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Setting the cell below raises this event again. On that pass the value is compared
            // before writing, so a value that comes back unchanged ends the round. For a bad
            // entry, the first pass writes "", and the second pass skips formatting and writes
            // nothing.
            string pattern = (string)this.filtersView[0, e.RowIndex].Value;
            if (!string.IsNullOrEmpty(pattern) && !MainForm.TryFormatHexBinString(pattern, out pattern))
            {
                MessageBox.Show(this, Properties.Resources.BadHexString + Properties.Resources.WildCards, Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                pattern = "";
            }
            if (pattern != (string)this.filtersView[0, e.RowIndex].Value)
                this.filtersView[0, e.RowIndex].Value = pattern;
            this.UpdatePatterns();
        }

        /// <summary>
        /// Null and empty cells are skipped. Publishing with one reference write lets the data
        /// thread see either the old array or the new one, never a half-filled one.
        /// </summary>
        private void UpdatePatterns()
        {
            List<string> list = new List<string>();
            foreach (DataGridViewRow row in this.filtersView.Rows)
                if (!string.IsNullOrEmpty((string)row.Cells[0].Value))
                    list.Add((string)row.Cells[0].Value);
            this.patterns = list.ToArray();
        }

        /// <summary>
        /// While filtering is on, only a frame that matches one of the patterns is shown and logged.
        /// </summary>
        public unsafe bool Include(byte* data, uint length)
        {
            if (!this.filtering)
                return true;
            // The frame as the Raw view shows it, header byte first.
            StringBuilder raw = new StringBuilder();
            // Bytes 0x50, 0x01, 0x23 with length 3 give "50 01 23"; length 0 gives an empty
            // string.
            for (uint i = 0; i < length; i++)
                raw.Append(i == 0 ? "" : " ").Append(data[i].ToString("X2"));
            string frame = raw.ToString();
            // The field is read once for the whole search. With filtering on and no patterns,
            // Array.Exists returns false and no frame is included.
            return Array.Exists(this.patterns, p => this.mainForm.UserDecodeInstance.compareFilter2(frame, p));
        }

        /// <summary>
        /// Runs on the data thread. The matched actions run outside the lock, because an action
        /// may end its own filter.
        /// </summary>
        public unsafe void DoAction(byte* data, uint length, string deviceName, string raw, ulong relTimeStamp)
        {
            List<FilterAction> matched = new List<FilterAction>();
            // Uses the same lock as NewFilter and EndFilter, so the dictionary is never enumerated
            // while an id is added or removed. A TriggeredLoggingAction whose MessageFound is set
            // is taken on every frame, whatever its pattern.
            lock (this.actionFilters)
                foreach (KeyValuePair<string, FilterAction> filter in this.actionFilters.Values)
                    if (this.mainForm.UserDecodeInstance.compareFilter2(raw, filter.Key) || (filter.Value is TriggeredLoggingAction && ((TriggeredLoggingAction)filter.Value).MessageFound))
                        matched.Add(filter.Value);
            // An action ended during this loop still runs for the current frame, since it was
            // already copied into the list.
            foreach (FilterAction action in matched)
                action.DoAction(deviceName, raw, relTimeStamp);
        }

        public bool isFiltered()
        {
            return this.filtering;
        }

        /// <summary>
        /// Replaces the patterns with the file's, one a line; lines that are not patterns are
        /// skipped. A missing file or an empty path leaves them as they are.
        /// </summary>
        public void LoadFilterFile(string path)
        {
            if (File.Exists(path))
            {
                // Each line is formatted before it is added, and the array is rebuilt once, after
                // all rows are in.
                this.filtersView.Rows.Clear();
                foreach (string line in File.ReadAllLines(path))
                {
                    string pattern;
                    if (MainForm.TryFormatHexBinString(line, out pattern))
                        this.filtersView.Rows.Add(pattern);
                }
                this.UpdatePatterns();
                this.loadFilterFileDlg.FileName = this.saveFilterFileDlg.FileName = path;
            }
        }

        /// <summary>
        /// The flag has no meaning here; every caller passes false.
        /// </summary>
        public uint NewFilter(string pattern, bool flag, FilterAction action)
        {
            lock (this.actionFilters)
            {
                // The returned id is the only handle for EndFilter; the pattern is stored as
                // given, without formatting.
                this.actionFilters.Add(++this.lastId, new KeyValuePair<string, FilterAction>(pattern, action));
                return this.lastId;
            }
        }

        /// <summary>
        /// Ending an id that is not running throws.
        /// </summary>
        public void EndFilter(uint id)
        {
            // Remove returns false for an id that was never issued or was already ended, so ending
            // the same id twice throws.
            lock (this.actionFilters)
                if (!this.actionFilters.Remove(id))
                    throw new KeyNotFoundException("Filter.ID not found: " + id);
        }

        /// <summary>
        /// With MultiSelect off, SelectedCells[0] in the remove handler is the one selected cell.
        /// </summary>
        private void InitializeComponent()
        {
            this.filtersView = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.filterCheckBox = new CheckBox();
            this.addRowButton = new Button();
            this.removeRowButton = new Button();
            this.loadButton = new Button();
            this.saveButton = new Button();
            this.closeButton = new Button();
            this.loadFilterFileDlg = new OpenFileDialog();
            this.saveFilterFileDlg = new SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)this.filtersView).BeginInit();
            this.SuspendLayout();
            // 
            // filtersView
            // 
            this.filtersView.AllowUserToAddRows = false;
            this.filtersView.AllowUserToDeleteRows = false;
            this.filtersView.AllowUserToResizeRows = false;
            this.filtersView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.filtersView.Columns.Add(this.Column1);
            this.filtersView.Location = new Point(12, 12);
            this.filtersView.MultiSelect = false;
            this.filtersView.Name = "filtersView";
            this.filtersView.RowHeadersVisible = false;
            this.filtersView.Size = new Size(400, 200);
            this.filtersView.TabIndex = 0;
            this.filtersView.CellValueChanged += new DataGridViewCellEventHandler(this.filtersView_CellValueChanged);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "Filter Message";
            this.Column1.Name = "Column1";
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // filterCheckBox
            // 
            this.filterCheckBox.AutoSize = true;
            this.filterCheckBox.Location = new Point(12, 222);
            this.filterCheckBox.Name = "filterCheckBox";
            this.filterCheckBox.TabIndex = 1;
            this.filterCheckBox.Text = "Filter On";
            this.filterCheckBox.CheckedChanged += new EventHandler(this.filterCheckBox_CheckedChanged);
            // 
            // addRowButton
            // 
            this.addRowButton.Location = new Point(12, 250);
            this.addRowButton.Size = new Size(75, 23);
            this.addRowButton.TabIndex = 2;
            this.addRowButton.Text = "Add Row";
            this.addRowButton.Click += new EventHandler(this.addRowButton_Click);
            // 
            // removeRowButton
            // 
            this.removeRowButton.Location = new Point(93, 250);
            this.removeRowButton.Size = new Size(85, 23);
            this.removeRowButton.TabIndex = 3;
            this.removeRowButton.Text = "Remove Row";
            this.removeRowButton.Click += new EventHandler(this.removeRowButton_Click);
            // 
            // loadButton
            // 
            this.loadButton.Location = new Point(184, 250);
            this.loadButton.Size = new Size(70, 23);
            this.loadButton.TabIndex = 4;
            this.loadButton.Text = "Load...";
            this.loadButton.Click += new EventHandler(this.loadButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Location = new Point(260, 250);
            this.saveButton.Size = new Size(70, 23);
            this.saveButton.TabIndex = 5;
            this.saveButton.Text = "Save...";
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new Point(337, 250);
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "Close";
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // loadFilterFileDlg, saveFilterFileDlg
            // 
            this.loadFilterFileDlg.Filter = this.saveFilterFileDlg.Filter = "Filter Files (*.fil)|*.fil|All Files (*.*)|*.*";
            // 
            // Filters
            // 
            this.ClientSize = new Size(424, 285);
            this.Controls.Add(this.filtersView);
            this.Controls.Add(this.filterCheckBox);
            this.Controls.Add(this.addRowButton);
            this.Controls.Add(this.removeRowButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Filters";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Filters";
            this.Shown += new EventHandler(this.Filters_Shown);
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            ((System.ComponentModel.ISupportInitialize)this.filtersView).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
