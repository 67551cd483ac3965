/*
 * Each row holds a pattern in column 0, the latest matched frame in column 1 and an on/off flag in
 * column 2, and a row with a non-null Tag has a registered filter. Every way of turning a watch
 * off (unticking, starting an edit, removing the row) sets the flag false, so CellValueChanged is
 * the one place that ends filters and clears the Tag. Ticking goes through CellContentClick,
 * because the column is read-only, and then through the same handler, which formats the pattern
 * and registers it. SetFoundData moves to the UI thread and fills each registered row whose
 * pattern compareFilter2 accepts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Watch Window: each row watches a pattern, registered with FiltersInstance.NewFilter while
    /// its Enabled box is ticked, and shows the latest frame that matched it.
    /// </summary>
    public class WatchWindow : Form
    {
        /// <summary>
        /// Gives access to FiltersInstance, which registers and ends the watches, and
        /// UserDecodeInstance, which compares frames against patterns.
        /// </summary>
        private MainForm mainForm;
        private DataGridView watchView;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewCheckBoxColumn Column3;
        private Button addRowButton;
        private Button removeRowButton;
        private Button closeButton;

        public WatchWindow()
        {
            this.InitializeComponent();
            this.mainForm = MainForm.GetInstance();
        }

        /// <summary>
        /// Hiding keeps the rows and their registered filters alive, so matches still land here
        /// while the window is hidden; unlike the other windows it does not refocus the main form.
        /// </summary>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void addRowButton_Click(object sender, EventArgs e)
        {
            // A new row has an empty pattern and an unticked flag, so it starts with no filter and
            // a null Tag.
            this.watchView.Rows.Add(new object[] { "", "", false });
        }

        // Removes the selected row, or the last one, ending its watch first.
        private void removeRowButton_Click(object sender, EventArgs e)
        {
            // With MultiSelect off there is at most one selected cell; an empty grid gives -1, and
            // then nothing is removed.
            int row = this.watchView.SelectedCells.Count > 0 ? this.watchView.SelectedCells[0].RowIndex : this.watchView.Rows.Count - 1;
            if (row >= 0)
            {
                // This raises CellValueChanged, which ends the filter through the row's Tag;
                // removing the row first would leave that filter registered with no row to end it.
                this.watchView[2, row].Value = false;
                this.watchView.Rows.RemoveAt(row);
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // The check box is read-only; a click on it toggles the value here.
        private void watchView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header. The cast relies on every row holding a bool, as
            // addRowButton_Click gives it.
            if (e.ColumnIndex == 2 && e.RowIndex >= 0)
                this.watchView[2, e.RowIndex].Value = !(bool)this.watchView[2, e.RowIndex].Value;
        }

        // Editing a pattern turns its watch off first.
        private void watchView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The pattern is thus never changed while registered, so SetFoundData never compares
            // frames against text that differs from the filter.
            this.watchView[2, e.RowIndex].Value = false;
        }

        // Ticking checks the pattern and registers it, keeping the filter id in the row's Tag;
        // unticking ends it. A bad pattern is refused and the box unticked again.
        private void watchView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 2)
                return;
            DataGridViewRow row = this.watchView.Rows[e.RowIndex];
            string pattern = (string)row.Cells[0].Value;
            if (!(bool)row.Cells[2].Value)
            {
                // Tag is null when the row was never registered, e.g. after a refused pattern
                // re-enters this handler below.
                if (row.Tag != null)
                    this.mainForm.FiltersInstance.EndFilter((uint)row.Tag);
                row.Tag = null;
            }
            else if (!MainForm.TryFormatHexBinString(pattern, out pattern))
            {
                MessageBox.Show(this, Properties.Resources.BadHexString + Properties.Resources.WildCards, Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // This re-enters the handler and takes the unticked branch, with Tag still null.
                row.Cells[2].Value = false;
            }
            else
            {
                // The formatted pattern replaces the typed one; this change is to column 0, so the
                // CellValueChanged it raises returns at once.
                row.Cells[0].Value = pattern;
                // EndFilter later unboxes this Tag as a uint.
                row.Tag = this.mainForm.FiltersInstance.NewFilter(pattern, false, new WatchWindowAction());
            }
        }

        /// <summary>
        /// Called on the data thread with the raw text of a matched frame. On the UI thread, every
        /// watch that is on and matches it shows it as its latest data.
        /// </summary>
        public void SetFoundData(string message)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call and returns, so the data thread does not wait for
                // the UI.
                this.BeginInvoke(new Action<string>(this.SetFoundData), new object[] { message });
                return;
            }
            // A frame that matches several registered patterns fills each of those rows.
            foreach (DataGridViewRow row in this.watchView.Rows)
                if (row.Tag != null && this.mainForm.UserDecodeInstance.compareFilter2(message, (string)row.Cells[0].Value))
                    row.Cells[1].Value = message;
        }

        private void InitializeComponent()
        {
            this.watchView = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewCheckBoxColumn();
            this.addRowButton = new Button();
            this.removeRowButton = new Button();
            this.closeButton = new Button();
            ((System.ComponentModel.ISupportInitialize)this.watchView).BeginInit();
            this.SuspendLayout();
            // 
            // watchView
            // 
            this.watchView.AllowUserToAddRows = false;
            this.watchView.AllowUserToDeleteRows = false;
            this.watchView.AllowUserToResizeRows = false;
            this.watchView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.watchView.Columns.AddRange(new DataGridViewColumn[] { this.Column1, this.Column2, this.Column3 });
            this.watchView.Location = new Point(12, 12);
            this.watchView.MultiSelect = false;
            this.watchView.Name = "watchView";
            this.watchView.RowHeadersVisible = false;
            this.watchView.Size = new Size(600, 200);
            this.watchView.TabIndex = 0;
            this.watchView.CellValueChanged += new DataGridViewCellEventHandler(this.watchView_CellValueChanged);
            this.watchView.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.watchView_CellBeginEdit);
            this.watchView.CellContentClick += new DataGridViewCellEventHandler(this.watchView_CellContentClick);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Watch Message";
            this.Column1.Name = "Column1";
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 200;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Latest Data";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "Enabled";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 52;
            // 
            // addRowButton
            // 
            this.addRowButton.Location = new Point(12, 226);
            this.addRowButton.Size = new Size(100, 23);
            this.addRowButton.TabIndex = 1;
            this.addRowButton.Text = "Add Row";
            this.addRowButton.Click += new EventHandler(this.addRowButton_Click);
            // 
            // removeRowButton
            // 
            this.removeRowButton.Location = new Point(118, 226);
            this.removeRowButton.Size = new Size(100, 23);
            this.removeRowButton.TabIndex = 2;
            this.removeRowButton.Text = "Remove Row";
            this.removeRowButton.Click += new EventHandler(this.removeRowButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new Point(512, 226);
            this.closeButton.Size = new Size(100, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // WatchWindow
            // 
            this.ClientSize = new Size(624, 261);
            this.Controls.Add(this.watchView);
            this.Controls.Add(this.addRowButton);
            this.Controls.Add(this.removeRowButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WatchWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Watch Window";
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            ((System.ComponentModel.ISupportInitialize)this.watchView).EndInit();
            this.ResumeLayout(false);
        }
    }
}
