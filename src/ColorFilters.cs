using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SelveDor.Properties;

namespace SelveDor
{
    /// <summary>
    /// Color Filters window. Each row of the list is a pattern drawn in its own foreground and
    /// background colours; a message grid row whose raw text matches a pattern takes its colours.
    /// The list is kept in Settings.Default.ColorFilters as "filter,fg,bg" entries joined by ';'.
    /// </summary>
    public class ColorFilters : Form
    {
        private DataGridView colorFilterView;
        private DataGridViewTextBoxColumn filterColumn;
        private TextBox patternBox;
        private Button foregroundButton;
        private Button backgroundButton;
        private Button addButton;
        private Button editButton;
        private Button removeButton;
        private Button closeButton;
        private ColorDialog colorDialog;

        private MainForm mainForm;

        /// <summary>
        /// The message of a double-clicked grid row, offered as the pattern of a new filter.
        /// </summary>
        public string ColorFilterMsg;

        public ColorFilters()
        {
            this.InitializeComponent();
            this.mainForm = MainForm.GetInstance();
            this.LoadSettings();
        }

        private void InitializeComponent()
        {
            this.colorFilterView = new DataGridView();
            this.filterColumn = new DataGridViewTextBoxColumn();
            this.patternBox = new TextBox();
            this.foregroundButton = new Button();
            this.backgroundButton = new Button();
            this.addButton = new Button();
            this.editButton = new Button();
            this.removeButton = new Button();
            this.closeButton = new Button();
            this.colorDialog = new ColorDialog();
            ((ISupportInitialize)this.colorFilterView).BeginInit();
            this.SuspendLayout();
            // 
            // colorFilterView
            // 
            this.colorFilterView.AllowUserToAddRows = false;
            this.colorFilterView.AllowUserToDeleteRows = false;
            this.colorFilterView.AllowUserToResizeRows = false;
            this.colorFilterView.Columns.Add(this.filterColumn);
            this.colorFilterView.Location = new Point(12, 12);
            this.colorFilterView.MultiSelect = false;
            this.colorFilterView.Name = "colorFilterView";
            this.colorFilterView.ReadOnly = true;
            this.colorFilterView.RowHeadersWidth = 24;
            this.colorFilterView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.colorFilterView.Size = new Size(336, 200);
            this.colorFilterView.TabIndex = 0;
            this.colorFilterView.CellClick += new DataGridViewCellEventHandler(this.colorFilterView_CellClick);
            // 
            // filterColumn
            // 
            this.filterColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.filterColumn.HeaderText = "Filter";
            this.filterColumn.Name = "filterColumn";
            this.filterColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // patternBox
            // 
            this.patternBox.Location = new Point(12, 218);
            this.patternBox.Name = "patternBox";
            this.patternBox.Size = new Size(336, 20);
            this.patternBox.TabIndex = 1;
            // 
            // foregroundButton
            // 
            this.foregroundButton.Location = new Point(12, 244);
            this.foregroundButton.Name = "foregroundButton";
            this.foregroundButton.Size = new Size(90, 23);
            this.foregroundButton.TabIndex = 2;
            this.foregroundButton.Text = "Foreground...";
            this.foregroundButton.UseVisualStyleBackColor = true;
            this.foregroundButton.Click += new EventHandler(this.colorButton_Click);
            // 
            // backgroundButton
            // 
            this.backgroundButton.Location = new Point(108, 244);
            this.backgroundButton.Name = "backgroundButton";
            this.backgroundButton.Size = new Size(90, 23);
            this.backgroundButton.TabIndex = 3;
            this.backgroundButton.Text = "Background...";
            this.backgroundButton.UseVisualStyleBackColor = true;
            this.backgroundButton.Click += new EventHandler(this.colorButton_Click);
            // 
            // addButton
            // 
            this.addButton.Location = new Point(12, 273);
            this.addButton.Name = "addButton";
            this.addButton.Size = new Size(60, 23);
            this.addButton.TabIndex = 4;
            this.addButton.Text = "Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new EventHandler(this.addOrEditButton_Click);
            // 
            // editButton
            // 
            this.editButton.Location = new Point(78, 273);
            this.editButton.Name = "editButton";
            this.editButton.Size = new Size(60, 23);
            this.editButton.TabIndex = 5;
            this.editButton.Text = "Edit";
            this.editButton.UseVisualStyleBackColor = true;
            this.editButton.Click += new EventHandler(this.addOrEditButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Location = new Point(144, 273);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new Size(60, 23);
            this.removeButton.TabIndex = 6;
            this.removeButton.Text = "Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Location = new Point(288, 273);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(60, 23);
            this.closeButton.TabIndex = 7;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // ColorFilters
            // 
            this.AcceptButton = this.addButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(360, 308);
            this.Controls.Add(this.colorFilterView);
            this.Controls.Add(this.patternBox);
            this.Controls.Add(this.foregroundButton);
            this.Controls.Add(this.backgroundButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.editButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorFilters";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Color Filters";
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            this.VisibleChanged += new EventHandler(this.ColorFilters_VisibleChanged);
            ((ISupportInitialize)this.colorFilterView).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
                this.mainForm.Focus();
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The first Show takes in ColorFilterMsg here; MainForm calls UpdateSettings itself when
        /// the window is already open.
        /// </summary>
        private void ColorFilters_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.UpdateSettings();
            }
        }

        /// <summary>
        /// Offers the message of a double-clicked grid row as the pattern of a new filter. The
        /// message is taken once, so the menu does not offer it again.
        /// </summary>
        public void UpdateSettings()
        {
            if (this.ColorFilterMsg != null)
            {
                this.patternBox.Text = this.ColorFilterMsg;
                this.ColorFilterMsg = null;
            }
        }

        /// <summary>
        /// Rebuilds the list from Settings.Default.ColorFilters. Entries without exactly three
        /// comma-separated parts are skipped.
        /// </summary>
        public void LoadSettings()
        {
            this.colorFilterView.Rows.Clear();
            foreach (string filter in Settings.Default.ColorFilters.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = filter.Split(',');
                if (parts.Length == 3)
                {
                    this.SetFilter(this.colorFilterView.Rows[this.colorFilterView.Rows.Add()], parts[0], ColorFromHexString(parts[1]), ColorFromHexString(parts[2]));
                }
            }
        }

        /// <summary>
        /// Writes the list to Settings.Default.ColorFilters and repaints the message grid.
        /// </summary>
        private void SaveSettings()
        {
            List<string> filters = new List<string>();
            foreach (DataGridViewRow row in this.colorFilterView.Rows)
            {
                filters.Add(row.Cells[0].Value + "," + ColorToHexString(row.DefaultCellStyle.ForeColor) + "," + ColorToHexString(row.DefaultCellStyle.BackColor));
            }
            Settings.Default.ColorFilters = String.Join(";", filters.ToArray());
            this.mainForm.MessageView.Invalidate();
        }

        /// <summary>
        /// The row shows its pattern in its own colours, selected or not.
        /// </summary>
        private void SetFilter(DataGridViewRow row, string pattern, Color foreColor, Color backColor)
        {
            row.Cells[0].Value = pattern;
            row.DefaultCellStyle.ForeColor = row.DefaultCellStyle.SelectionForeColor = foreColor;
            row.DefaultCellStyle.BackColor = row.DefaultCellStyle.SelectionBackColor = backColor;
        }

        /// <summary>
        /// The pattern box shows the colours the next Add or Edit gives the filter.
        /// </summary>
        private void colorButton_Click(object sender, EventArgs e)
        {
            this.colorDialog.Color = sender == this.foregroundButton ? this.patternBox.ForeColor : this.patternBox.BackColor;
            if (this.colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (sender == this.foregroundButton)
                {
                    this.patternBox.ForeColor = this.colorDialog.Color;
                }
                else
                {
                    this.patternBox.BackColor = this.colorDialog.Color;
                }
            }
        }

        /// <summary>
        /// Add appends a filter, Edit overwrites the selected one, both with the pattern box's text
        /// and colours. The pattern uses the syntax of the other pattern windows.
        /// </summary>
        private void addOrEditButton_Click(object sender, EventArgs e)
        {
            string pattern;
            if (!MainForm.TryFormatHexBinString(this.patternBox.Text, out pattern))
            {
                MessageBox.Show(this, Resources.BadHexString + Resources.WildCards, Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (sender == this.addButton || this.colorFilterView.CurrentRow != null)
            {
                this.patternBox.Text = pattern;
                DataGridViewRow row = sender == this.addButton ? this.colorFilterView.Rows[this.colorFilterView.Rows.Add()] : this.colorFilterView.CurrentRow;
                this.SetFilter(row, pattern, this.patternBox.ForeColor, this.patternBox.BackColor);
                this.SaveSettings();
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (this.colorFilterView.CurrentRow != null)
            {
                this.colorFilterView.Rows.Remove(this.colorFilterView.CurrentRow);
                this.SaveSettings();
            }
        }

        /// <summary>
        /// A clicked filter is put in the pattern box, ready to be edited.
        /// </summary>
        private void colorFilterView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                DataGridViewRow row = this.colorFilterView.Rows[e.RowIndex];
                this.patternBox.Text = (string)row.Cells[0].Value;
                this.patternBox.ForeColor = row.DefaultCellStyle.ForeColor;
                this.patternBox.BackColor = row.DefaultCellStyle.BackColor;
            }
        }

        /// <summary>
        /// The colours for a message grid row, [0] foreground and [1] background. row is the grid's
        /// slot 10, "first raw line,type", or null for padding rows. The first filter that matches
        /// the raw line wins; otherwise the colours of the settings are given.
        /// </summary>
        public Color[] GetColors(string row)
        {
            if (row != null)
            {
                string raw = row.Split(',')[0].Trim();
                foreach (DataGridViewRow filter in this.colorFilterView.Rows)
                {
                    string pattern = (string)filter.Cells[0].Value;
                    if (this.mainForm.UserDecodeInstance.compareFilter2(raw, pattern))
                    {
                        return new Color[] { filter.DefaultCellStyle.ForeColor, filter.DefaultCellStyle.BackColor };
                    }
                }
            }
            return new Color[] { Settings.Default.ForegroundColor, Settings.Default.BackgroundColor };
        }

        /// <summary>
        /// Reads "RRGGBB" hex text as an opaque colour; Color.Empty if the text can't be read.
        /// </summary>
        public static Color ColorFromHexString(string text)
        {
            int rgb;
            if (int.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out rgb))
            {
                return Color.FromArgb(255, Color.FromArgb(rgb));
            }
            return Color.Empty;
        }

        /// <summary>
        /// Writes a colour as "RRGGBB" hex text, without its alpha.
        /// </summary>
        public static string ColorToHexString(Color color)
        {
            return (color.ToArgb() & 0xFFFFFF).ToString("X6");
        }
    }
}
