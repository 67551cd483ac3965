/*
 * Edits, stores and sends a group file: rows of a delay, a hex message and an optional comment,
 * shown in a three-column grid. Rows enter the grid from a .grp file through ReadInGroupFile and
 * LoadGroupFile, or as blank rows. checkGridFormat validates the rows and turns them into three
 * parallel arrays, and saveGroupFile writes those arrays back as text lines. Send first saves the
 * grid to a temporary file and passes that path to the main form's periodic-message handler, while
 * Step sends one selected row's message directly. The static headerComment is filled by the last
 * read and written back by each save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Fixed dialog whose grid contents last as long as the form object, because a close by the
    /// user only hides it.
    /// </summary>
    public class GroupFile : Form
    {
        private IContainer components;
        private DataGridView groupFileView;
        private Button sendButton;
        private Button cancelButton;
        private Button closeButton;
        private OpenFileDialog loadGroupFileDlg;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private HelpProvider helpProvider;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem loadToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private SaveFileDialog saveGroupFileDlg;
        private Button addRowButton;
        private Button removeRowButton;
        private Button stepButton;

        /// <summary>
        /// Main form singleton. It supplies the help file path, the periodic-message handler that
        /// runs sent files, and direct transmission for Step.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Full path of the scratch .grp file that Send writes and Cancel names. It is set once in
        /// the constructor and deleted when the form really closes.
        /// </summary>
        private readonly string tempPathFileName = "";
        /// <summary>
        /// Static, so it is shared by every instance and by static ReadInGroupFile. Each read of an
        /// existing file resets it, and each save writes it back as the first line.
        /// </summary>
        private static string headerComment;

        public GroupFile()
        {
            this.InitializeComponent();
            this.mainForm = MainForm.GetInstance();
            this.helpProvider.HelpNamespace = this.mainForm.HelpFilePath;
            // The temp directory plus a fixed name, so every instance computes the same scratch
            // path.
            this.tempPathFileName = Path.GetTempPath() + "temp.grp";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Users cannot add or delete rows in the grid itself, so rows come only from Add Row,
        /// Remove Row, New and loading. Columns are not sortable, so the row order is the order
        /// written to file. Enter clicks Send (AcceptButton) and Esc clicks Close (CancelButton),
        /// which OnClose turns into a hide.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupFileView = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.sendButton = new Button();
            this.cancelButton = new Button();
            this.closeButton = new Button();
            this.loadGroupFileDlg = new OpenFileDialog();
            this.helpProvider = new HelpProvider();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.newToolStripMenuItem = new ToolStripMenuItem();
            this.loadToolStripMenuItem = new ToolStripMenuItem();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.saveGroupFileDlg = new SaveFileDialog();
            this.addRowButton = new Button();
            this.removeRowButton = new Button();
            this.stepButton = new Button();
            ((ISupportInitialize)this.groupFileView).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupFileView
            // 
            this.groupFileView.AllowDrop = true;
            this.groupFileView.AllowUserToAddRows = false;
            this.groupFileView.AllowUserToDeleteRows = false;
            this.groupFileView.AllowUserToResizeRows = false;
            this.groupFileView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.groupFileView.Columns.AddRange(new DataGridViewColumn[] {
                this.Column1,
                this.Column2,
                this.Column3});
            this.groupFileView.Location = new Point(12, 36);
            this.groupFileView.Name = "groupFileView";
            this.groupFileView.RowHeadersVisible = false;
            this.groupFileView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.groupFileView.Size = new Size(460, 198);
            this.groupFileView.TabIndex = 0;
            this.groupFileView.CellValueChanged += new DataGridViewCellEventHandler(this.groupFileView_CellValueChanged);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Delay";
            this.Column1.Name = "Column1";
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 75;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Message";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.HeaderText = "Comment";
            this.Column3.Name = "Column3";
            this.Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // sendButton
            // 
            this.sendButton.Location = new Point(280, 240);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new Size(60, 24);
            this.sendButton.TabIndex = 1;
            this.sendButton.Text = "Send";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new EventHandler(this.sendButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(346, 240);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(60, 24);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Location = new Point(412, 240);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(60, 24);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // loadGroupFileDlg
            // 
            this.loadGroupFileDlg.Filter = "Group files (*.grp)|*.grp";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = SystemColors.Control;
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.fileToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(484, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.newToolStripMenuItem,
                this.loadToolStripMenuItem,
                this.saveToolStripMenuItem,
                this.toolStripSeparator1,
                this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new Size(152, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new EventHandler(this.newToolStripMenuItem_Click);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new Size(152, 22);
            this.loadToolStripMenuItem.Text = "Load";
            this.loadToolStripMenuItem.Click += new EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new Size(152, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(149, 6);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new Size(152, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // saveGroupFileDlg
            // 
            this.saveGroupFileDlg.Filter = "Group files (*.grp)|*.grp";
            // 
            // addRowButton
            // 
            this.addRowButton.Location = new Point(12, 240);
            this.addRowButton.Name = "addRowButton";
            this.addRowButton.Size = new Size(65, 22);
            this.addRowButton.TabIndex = 3;
            this.addRowButton.Text = "Add Row";
            this.addRowButton.UseVisualStyleBackColor = true;
            this.addRowButton.Click += new EventHandler(this.addRowButton_Click);
            // 
            // removeRowButton
            // 
            this.removeRowButton.Location = new Point(85, 240);
            this.removeRowButton.Name = "removeRowButton";
            this.removeRowButton.Size = new Size(65, 23);
            this.removeRowButton.TabIndex = 4;
            this.removeRowButton.Text = "Remove Row";
            this.removeRowButton.UseVisualStyleBackColor = true;
            this.removeRowButton.Click += new EventHandler(this.removeRowButton_Click);
            // 
            // stepButton
            // 
            this.stepButton.Location = new Point(214, 240);
            this.stepButton.Name = "stepButton";
            this.stepButton.Size = new Size(60, 24);
            this.stepButton.TabIndex = 5;
            this.stepButton.Text = "Step";
            this.stepButton.UseVisualStyleBackColor = true;
            this.stepButton.Click += new EventHandler(this.stepButton_Click);
            // 
            // GroupFile
            // 
            this.AcceptButton = this.sendButton;
            this.AllowDrop = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(484, 269);
            this.Controls.Add(this.stepButton);
            this.Controls.Add(this.removeRowButton);
            this.Controls.Add(this.addRowButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.groupFileView);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "GroupFile.html");
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupFile";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Group File";
            this.Shown += new EventHandler(this.GroupFile_Shown);
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            ((ISupportInitialize)this.groupFileView).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // On Show make sure there are at least 4 rows so there are 4 actual messages the user can send.
        private void GroupFile_Shown(object sender, EventArgs e)
        {
            // The grid is filled only when it is empty, so later showings of the hidden form keep
            // what the user left.
            if (this.groupFileView.RowCount == 0)
            {
                // The path comes from the setting that Load and Save update. If the file exists
                // but holds no valid rows, the grid stays empty.
                if (File.Exists(Properties.Settings.Default.groupFile))
                {  // Load Group file if there is a valid path in settings.
                    this.LoadGroupFile(Properties.Settings.Default.groupFile);
                    // Both dialogs start on the loaded file.
                    this.loadGroupFileDlg.FileName = this.saveGroupFileDlg.FileName = Properties.Settings.Default.groupFile;
                    this.Text = "Group File | Setting=" + Properties.Settings.Default.groupFile;
                }
                else
                    for (int i = 0; i < 4; i++)
                    {  // Add empty rows
                        this.addRowButton_Click(null, null);
                    }
            }
            // Leaves no cell selected, so Step needs a fresh selection by the user.
            this.ClearSelection();
        }
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            // A close by the user only hides this form, so the grid contents survive until the
            // dialog is shown again; a close by the owner, the system or the application's exit
            // really closes it.
            if (e.CloseReason == CloseReason.UserClosing)
            {  // Stops groupfile if user closed form with X, Esc key or other command.
                e.Cancel = true;
                this.Hide();
                this.mainForm.Focus();
                return;
            }
            // Reached only for closes not made by the user, so the scratch file is removed only
            // once the form is really going away.
            if (File.Exists(this.tempPathFileName))
            {  // Delete temporary group file.
                File.Delete(this.tempPathFileName);
            }
        }
        private void addRowButton_Click(object sender, EventArgs e)
        {
            // Cells start as empty strings rather than null, because checkGridFormat and Step call
            // Value.ToString() on cells.
            this.groupFileView.Rows.Add(new string[] { "", "", "" });
        }
        private void removeRowButton_Click(object sender, EventArgs e)
        {
            // Removes the row of the first selected cell. With no selection it removes the last
            // row, and with an empty grid it does nothing.
            if (this.groupFileView.SelectedCells.Count > 0)
            {
                this.groupFileView.Rows.RemoveAt(this.groupFileView.SelectedCells[0].RowIndex); // must use RemoveAt to get index since SelectedRows does not work.
                return;
            }
            else if (this.groupFileView.Rows.Count > 0)
                this.groupFileView.Rows.RemoveAt(this.groupFileView.Rows.Count - 1);
        }
        private void sendButton_Click(object sender, EventArgs e)
        {
            // The whole grid is validated and written to the scratch file first. On any validation
            // failure, or a grid with no messages, nothing is sent.
            if (this.saveGroupFile(this.tempPathFileName))
                this.SendGroupFile(this.tempPathFileName);
        }
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Stop is given the same scratch path that Send used.
            this.StopGroupFile(this.tempPathFileName);
        }
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void groupFileView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Replaces a null cell value with an empty string so later ToString calls work; a
            // RowIndex below zero is the header row.
            if (e.RowIndex >= 0 && this.groupFileView[e.ColumnIndex, e.RowIndex].Value == null)
                this.groupFileView[e.ColumnIndex, e.RowIndex].Value = "";
        }
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears the rows but keeps headerComment, so the next save still writes the header of
            // the last file read.
            this.groupFileView.Rows.Clear();
            for (int i = 0; i < 4; i++)
            {  // Add empty rows
                this.addRowButton_Click(null, null);
            }
            this.ClearSelection();
        }
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = this.loadGroupFileDlg.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                // LoadGroupFile appends rows, so the grid is emptied first.
                this.groupFileView.Rows.Clear();
                this.LoadGroupFile(this.loadGroupFileDlg.FileName);
                // Remembers the chosen path so a later first showing reloads it.
                if (!string.IsNullOrEmpty(this.loadGroupFileDlg.FileName))
                    Properties.Settings.Default.groupFile = this.loadGroupFileDlg.FileName;
            }
        }
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes the grid to the chosen path and stores that path in settings, as Load does.
            DialogResult result = this.saveGroupFileDlg.ShowDialog(this);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.saveGroupFile(this.saveGroupFileDlg.FileName);
                if (!string.IsNullOrEmpty(this.saveGroupFileDlg.FileName))
                    Properties.Settings.Default.groupFile = this.saveGroupFileDlg.FileName;
            }
        }
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        public void LoadGroupFile(string filePath)
        {
            uint[] delays = null;
            string[] messages = null;
            string[] comments = null;
            // On success the three arrays have equal length, one entry per valid line, so they are
            // indexed together.
            if (GroupFile.ReadInGroupFile(filePath, out delays, out messages, out comments))
            {
                for (int i = 0; i < delays.Length; i++)
                {
                    // Delays are zero-padded to four digits as in the file: 7 becomes 0007, while
                    // 12345 stays as is.
                    this.groupFileView.Rows.Add(new string[] { delays[i].ToString().PadLeft(4, '0'), messages[i], comments[i] });
                }
            }
            // The title is set even when the file yielded no rows.
            this.Text = "Group File | Setting=" + filePath;
        }
        private bool saveGroupFile(string ofilename)
        {
            // Commits a cell still being edited so its typed text is validated and saved.
            this.groupFileView.EndEdit();
            uint[] delays;
            string[] messages;
            string[] comments;
            // On false, checkGridFormat has already shown an error, except when no row holds a
            // message, which returns false without a message box.
            if (this.checkGridFormat(out delays, out messages, out comments))
            {
                // Overwrites any existing file at that path.
                StreamWriter sw = new StreamWriter(ofilename);
                // A header is written as a quote plus its text, the form ReadInGroupFile accepts
                // before the first data line.
                if (headerComment != null && !headerComment.Equals(""))
                    sw.WriteLine("\"" + headerComment);
                for (int i = 0; i < delays.Length; i++)
                {
                    // Each line is delay, space, message, and optionally space, quote, comment:
                    // delay 25, message 01 02 and comment x give 0025 01 02 "x.
                    if (!string.IsNullOrEmpty(comments[i]))
                        sw.WriteLine(delays[i].ToString().PadLeft(4, '0') + " " + messages[i] + " \"" + comments[i]);
                    else
                        sw.WriteLine(delays[i].ToString().PadLeft(4, '0') + " " + messages[i]);
                }
                sw.Close();
                // The title shows the written path, which after Send is the scratch file.
                this.Text = "Group File | Setting=" + ofilename;
                return true;
            }
            return false;
        }
        private bool checkGridFormat(out uint[] delays, out string[] messages, out string[] comments)
        {
            List<uint> delaysList = new List<uint>();
            List<string> messageList = new List<string>();
            List<string> comentList = new List<string>();
            delays = null;
            messages = null;
            comments = null;
            uint value;
            string formattedMessage;
            // Walks each row column by column. A row that passes adds one entry to each list, so
            // the three lists stay the same length.
            for (int i = 0; i < this.groupFileView.RowCount; i++)
                for (int j = 0; j < this.groupFileView.ColumnCount; j++)
                {
                    switch (j)
                    {
                        case 0:  // Delay
                            // An empty delay is allowed only when the message is also empty. The
                            // whole row, comment included, is then skipped by moving j past the
                            // last column.
                            if (string.IsNullOrEmpty(this.groupFileView[j, i].Value.ToString()))
                            {
                                if (string.IsNullOrEmpty(this.groupFileView[j + 1, i].Value.ToString()))
                                    j = this.groupFileView.ColumnCount;  // Skip rows without delay and message.
                                else
                                {
                                    MessageBox.Show(this, "Please enter a number for the delay", Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }
                            else if (uint.TryParse(this.groupFileView[j, i].Value.ToString(), out value))
                                delaysList.Add(value);
                            else
                            {
                                MessageBox.Show(this, "Delay is not a number, please enter a number.", Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // Selecting the bad cell shows the user where the error is.
                                this.groupFileView.ClearSelection();
                                this.groupFileView[j, i].Selected = true;
                                return false;
                            }
                            break;
                        case 1:  // Message
                            // The formatted text replaces the cell value, so the grid and the file
                            // hold the same form.
                            if (MainForm.TryFormatHexString(this.groupFileView[j, i].Value.ToString(), out formattedMessage, false, false))
                            {
                                if (formattedMessage.Length < 5)
                                {  // Saint requires 2 bytes in the group file, so less than 5 characters is a problem.
                                    MessageBox.Show(this, "Message must be at least two bytes long.", Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    this.groupFileView.ClearSelection();
                                    this.groupFileView[j, i].Selected = true;
                                    return false;
                                }
                                this.groupFileView[j, i].Value = formattedMessage;
                                messageList.Add(formattedMessage);
                            }
                            else
                            {
                                MessageBox.Show(this, Properties.Resources.BadHexString, Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                this.groupFileView.ClearSelection();
                                this.groupFileView[j, i].Selected = true;
                                return false;
                            }
                            break;
                        case 2:  // Comment
                            comentList.Add(this.groupFileView[j, i].Value.ToString());
                            break;
                    }
                }
            // A grid with no messages yields false and null arrays.
            if (messageList.Count > 0)
            {
                delays = delaysList.ToArray();
                messages = messageList.ToArray();
                comments = comentList.ToArray();
                return true;
            }
            return false;
        }
        public void SendGroupFile(string filename)
        {
            // Only the path is passed on; the main form's periodic-message handler does the
            // sending.
            this.mainForm.PeriodicMessagesInstance.SendGroupFile(filename);
        }
        public void StopGroupFile(string filename)
        {
            this.mainForm.PeriodicMessagesInstance.StopGroupFile(filename);
        }
        private void ClearSelection()
        {  // Make sure the Close button has focus with no data selected in the grid.
            // Indexing [0, 0] on an empty grid would throw, so CurrentCell is moved only when a
            // row exists.
            if (this.groupFileView.RowCount > 0)
                this.groupFileView.CurrentCell = this.groupFileView[0, 0];
            this.groupFileView.ClearSelection();
            this.closeButton.Focus();
        }
        public static bool ReadInGroupFile(string filename, out uint[] delays, out string[] messages, out string[] comments)
        {
            // A missing file returns false with null arrays and leaves headerComment unchanged.
            if (File.Exists(filename))
            {
                var filelines = File.ReadAllLines(filename);
                List<uint> delaysList = new List<uint>();
                List<string> messageList = new List<string>();
                List<string> commentList = new List<string>();
                uint delay;
                string delayString = "";
                string messageString = "";
                string commentString = "";
                string line = "";
                int commentIndex = -1;
                // Reset for every existing file, so a file without a header clears the header of
                // the previous one.
                headerComment = "";
                bool startOfFile = true;  // Allow only header comment at start of file

                for (int i = 0; i < filelines.Length; i++)
                {
                    // Empty lines are skipped and do not end the header section.
                    if (!string.IsNullOrEmpty(filelines[i]))
                    {
                        // The check uses the untrimmed line, so a quote after leading spaces does
                        // not start a header. When there are several header lines, each overwrites
                        // the last, and only the final one is kept.
                        if (filelines[i][0] == '"' && startOfFile)
                        { // comment at Top of file will become "Header Comment"
                            headerComment = filelines[i].Substring(1);
                            continue;
                        }
                        startOfFile = false;
                        line = filelines[i].Trim();

                        // Read and remove comment from line string
                        commentIndex = line.IndexOf('"');
                        // Everything after the first quote is the comment: 0025 01 02 "x gives
                        // comment x and leaves 0025 01 02.
                        if (commentIndex != -1)
                        {
                            commentString = line.Substring(commentIndex + 1).Trim();
                            line = line.Remove(commentIndex).Trim();
                        }

                        if (!string.IsNullOrEmpty(line))
                        {
                            // The first space or tab splits the delay from the message;
                            // commentIndex is reused here for that split position.
                            commentIndex = line.IndexOfAny(new char[] { ' ', '\t' });
                            if (commentIndex != -1)
                            {
                                messageString = line.Substring(commentIndex + 1).Trim();
                                delayString = line.Substring(0, commentIndex).Trim();
                            }
                        }
                        // Add processed data to the arrayList
                        if (uint.TryParse(delayString, out delay) && MainForm.TryFormatHexString(messageString, out messageString, false, false))
                        {
                            delaysList.Add(delay);
                            messageList.Add(messageString);
                            commentList.Add(commentString);
                        }
                        // Cleared per line so values from one line never carry into the next.
                        delayString = commentString = messageString = line = "";
                        commentIndex = -1;
                    }
                }
                // Succeeds only if at least one valid data line was found.
                if (messageList.Count > 0)
                {
                    delays = delaysList.ToArray();
                    messages = messageList.ToArray();
                    comments = commentList.ToArray();
                    return true;
                }
            }
            delays = null;
            messages = null;
            comments = null;
            return false;
        }
        private void stepButton_Click(object sender, EventArgs e)
        {
            // Step needs exactly one selected cell, in any column; the message of that cell's row
            // is sent.
            if (this.groupFileView.SelectedCells.Count != 1)
            {
                MessageBox.Show("Select only one message.");
                return;
            }
            // The message text is sent as it stands in the grid, without its delay, without the
            // checks of checkGridFormat and without writing any file.
            this.mainForm.SendDataToTxDevices(this.groupFileView[1, this.groupFileView.SelectedCells[0].RowIndex].Value.ToString());
        }
    }
}
