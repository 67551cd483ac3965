/*
 * Keeps a list of trigger and response hex messages, saves and loads them as comma-separated
 * lines, and turns them into live filters. Turning emulation on checks and reformats each row,
 * then registers one filter per row with the main form's filter set. Each filter's EmulationAction
 * sends the response to the Tx devices when a frame matches. The returned ids are kept so that
 * turning off ends exactly those filters. Adding, removing or editing a row, and loading a file,
 * all clear the check box first, and the form hides instead of closing, so its rules outlive the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Emulation window: rules of a trigger pattern and a response message. While emulation is
    /// on, each rule is a filter whose action sends the response to the Tx devices.
    /// </summary>
    public class Emulation : Form
    {
        /// <summary>
        /// The main form singleton; it supplies FiltersInstance, where the rules are registered.
        /// </summary>
        private MainForm mainForm;
        // The filter ids of the rules while emulation is on.
        private List<uint> ids = new List<uint>();

        private DataGridView emulationView;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private CheckBox emulationCheckBox;
        private Button addRowButton;
        private Button removeRowButton;
        private Button loadButton;
        private Button saveButton;
        private Button closeButton;
        private OpenFileDialog loadEmulationFileDlg;
        private SaveFileDialog saveEmulationFileDlg;

        public Emulation()
        {
            this.InitializeComponent();
            this.mainForm = MainForm.GetInstance();
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            // Only a close caused by the owner really closes the form; any other close, the Close
            // button included, is cancelled and the window is hidden, so the rows and any
            // registered filters stay.
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        // The remembered file is loaded the first time the window is shown.
        private void Emulation_Shown(object sender, EventArgs e)
        {
            // The grid never adds rows by itself, so zero rows means nothing is loaded; showing
            // the window again after every row was removed reloads the remembered file.
            if (this.emulationView.RowCount == 0)
                this.LoadEmulationFile(Properties.Settings.Default.emulationFile);
        }

        // Changing the rules turns emulation off, so no filter outlives its row.
        private void addRowButton_Click(object sender, EventArgs e)
        {
            this.emulationCheckBox.Checked = false;
            this.emulationView.Rows.Add("", "");
        }

        private void removeRowButton_Click(object sender, EventArgs e)
        {
            this.emulationCheckBox.Checked = false;
            // Removes the row of the first selected cell, or the last row when nothing is
            // selected; with no rows it does nothing.
            if (this.emulationView.SelectedCells.Count > 0)
                this.emulationView.Rows.RemoveAt(this.emulationView.SelectedCells[0].RowIndex);
            else if (this.emulationView.Rows.Count > 0)
                this.emulationView.Rows.RemoveAt(this.emulationView.Rows.Count - 1);
        }

        private void emulationView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            this.emulationCheckBox.Checked = false;
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            if (this.loadEmulationFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                this.LoadEmulationFile(this.loadEmulationFileDlg.FileName);
                Properties.Settings.Default.emulationFile = this.loadEmulationFileDlg.FileName;
            }
        }

        // One rule a line: trigger,response.
        private void saveButton_Click(object sender, EventArgs e)
        {
            if (this.saveEmulationFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                List<string> lines = new List<string>();
                foreach (DataGridViewRow row in this.emulationView.Rows)
                    lines.Add(row.Cells[0].Value + "," + row.Cells[1].Value);
                File.WriteAllLines(this.saveEmulationFileDlg.FileName, lines.ToArray());
                Properties.Settings.Default.emulationFile = this.saveEmulationFileDlg.FileName;
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // Turning on checks every rule that is not empty and registers it; a bad one is refused
        // and turns emulation off again. Turning off ends the rules' filters.
        private void emulationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.emulationCheckBox.Checked)
            {
                foreach (DataGridViewRow row in this.emulationView.Rows)
                {
                    string trigger = (string)row.Cells[0].Value;
                    string response = (string)row.Cells[1].Value;
                    string error = null;
                    // A row whose cells are both empty is skipped rather than refused.
                    if (string.IsNullOrEmpty(trigger) && string.IsNullOrEmpty(response))
                        continue;
                    else if (!MainForm.TryFormatHexBinString(trigger, out trigger))
                        error = Properties.Resources.BadHexString + Properties.Resources.WildCards;
                    else if (!MainForm.TryFormatHexString(response, out response, false, false))
                        error = Properties.Resources.BadHexString;
                    if (error != null)
                    {
                        MessageBox.Show(this, error, Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Clearing the box here raises this handler again with the box off, which
                        // ends the filters already registered for earlier rows and empties ids.
                        this.emulationCheckBox.Checked = false;
                        return;
                    }
                    // The formatted text is written back, so the grid and a later save hold what
                    // the filter uses.
                    row.Cells[0].Value = trigger;
                    row.Cells[1].Value = response;
                    // Each filter id is kept, in row order, for the off branch.
                    this.ids.Add(this.mainForm.FiltersInstance.NewFilter(trigger, false, new EmulationAction(response)));
                }
            }
            else
            {
                foreach (uint id in this.ids)
                    this.mainForm.FiltersInstance.EndFilter(id);
                this.ids.Clear();
            }
        }

        public bool isEmulation()
        {
            return this.emulationCheckBox.Checked;
        }

        /// <summary>
        /// Replaces the rules with the file's, one "trigger,response" a line, and turns emulation
        /// off. A missing file or an empty path leaves them as they are.
        /// </summary>
        public void LoadEmulationFile(string path)
        {
            if (File.Exists(path))
            {
                // The box is cleared before the rows so that the old rules' filters are ended
                // while ids still refers to them.
                this.emulationCheckBox.Checked = false;
                this.emulationView.Rows.Clear();
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] rule = line.Split(',');
                    // Lines that do not split into exactly two parts are skipped.
                    if (rule.Length == 2)
                        this.emulationView.Rows.Add(rule[0], rule[1]);
                }
                // Both dialogs open on the loaded file next time.
                this.loadEmulationFileDlg.FileName = this.saveEmulationFileDlg.FileName = path;
            }
        }

        /// <summary>
        /// Builds the controls and wires every handler; users cannot add or delete grid rows
        /// themselves, so rows change only through the buttons and loading.
        /// </summary>
        private void InitializeComponent()
        {
            this.emulationView = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.emulationCheckBox = new CheckBox();
            this.addRowButton = new Button();
            this.removeRowButton = new Button();
            this.loadButton = new Button();
            this.saveButton = new Button();
            this.closeButton = new Button();
            this.loadEmulationFileDlg = new OpenFileDialog();
            this.saveEmulationFileDlg = new SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)this.emulationView).BeginInit();
            this.SuspendLayout();
            // 
            // emulationView
            // 
            this.emulationView.AllowUserToAddRows = false;
            this.emulationView.AllowUserToDeleteRows = false;
            this.emulationView.AllowUserToResizeRows = false;
            this.emulationView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.emulationView.Columns.AddRange(new DataGridViewColumn[] { this.Column1, this.Column2 });
            this.emulationView.Location = new Point(12, 12);
            this.emulationView.MultiSelect = false;
            this.emulationView.Name = "emulationView";
            this.emulationView.RowHeadersVisible = false;
            this.emulationView.Size = new Size(500, 200);
            this.emulationView.TabIndex = 0;
            this.emulationView.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.emulationView_CellBeginEdit);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "Trigger Message";
            this.Column1.Name = "Column1";
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Response Message";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // emulationCheckBox
            // 
            this.emulationCheckBox.AutoSize = true;
            this.emulationCheckBox.Location = new Point(12, 222);
            this.emulationCheckBox.Name = "emulationCheckBox";
            this.emulationCheckBox.TabIndex = 1;
            this.emulationCheckBox.Text = "Emulation On";
            this.emulationCheckBox.CheckedChanged += new EventHandler(this.emulationCheckBox_CheckedChanged);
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
            this.closeButton.Location = new Point(437, 250);
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "Close";
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // loadEmulationFileDlg, saveEmulationFileDlg
            // 
            this.loadEmulationFileDlg.Filter = this.saveEmulationFileDlg.Filter = "Emulation Files (*.emu)|*.emu|All Files (*.*)|*.*";
            // 
            // Emulation
            // 
            this.ClientSize = new Size(524, 285);
            this.Controls.Add(this.emulationView);
            this.Controls.Add(this.emulationCheckBox);
            this.Controls.Add(this.addRowButton);
            this.Controls.Add(this.removeRowButton);
            this.Controls.Add(this.loadButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Emulation";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Emulation";
            this.Shown += new EventHandler(this.Emulation_Shown);
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            ((System.ComponentModel.ISupportInitialize)this.emulationView).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class EmulationAction : FilterAction
    {
        private string response;

        public EmulationAction(string response)
        {
            // mainForm is the base class's field; DoAction needs it.
            mainForm = MainForm.GetInstance();
            this.response = response;
        }

        /// <summary>
        /// Runs on the data thread for each frame that matches the rule's trigger.
        /// </summary>
        public override void DoAction(string devicename, string message, ulong timestamp)
        {
            // The device, message and timestamp are ignored, so every match sends the same
            // response.
            mainForm.SendDataToTxDevices(response);
        }
    }
}
