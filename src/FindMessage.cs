/*
 * A reusable find dialog over the main form's message grid. Opening the column list rebuilds it
 * from the grid's visible columns. The Find button checks its input, maps the chosen column label
 * to a column index, picks a start row from the current selection and calls SearchForMessage,
 * which joins each message's continuation rows and tests them with StringString; a miss restarts
 * once from row 0. searchCounter, foundMatch, sameMessage and searchMessage carry the search
 * position from one click to the next. Each search term is moved to the front of a comma-separated
 * history in the settings, and LoadSettings reloads the list from there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using SelveDor.Properties;

namespace SelveDor
{
    public class FindMessage : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button findButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ComboBox findMsgCombo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox findColumnCombo;
        private System.Windows.Forms.HelpProvider helpProvider;
        /// <summary>
        /// The trimmed text left in the last matched message after its match. When sameMessage is
        /// set, the next search uses it in place of rebuilding the row text.
        /// </summary>
        private string searchMessage = "";
        private MainForm mainForm;
        /// <summary>
        /// Row index where the next SearchForMessage starts. It is passed by ref, so the search
        /// leaves it at the matched row or past the last row.
        /// </summary>
        private int searchCounter;
        /// <summary>
        /// Written by SearchForMessage and read by findButton_Click to decide whether to restart
        /// the search from row 0.
        /// </summary>
        private bool foundMatch;
        /// <summary>
        /// True when the remainder of the last matched message holds another match, so the next
        /// Find stays on that row and keeps its selection.
        /// </summary>
        private bool sameMessage;
        /// <summary>
        /// The last chosen column label, restored after Restructure clears and refills the column
        /// list.
        /// </summary>
        private string prevFindColumn = "";

        public FindMessage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            mainForm = MainForm.GetInstance();

            // Fills the criteria list from the saved history before the dialog is first shown.
            LoadSettings();
            this.ActiveControl = findMsgCombo;
            helpProvider.HelpNamespace = mainForm.HelpFilePath;
        }

        //Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.findButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.findMsgCombo = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.findColumnCombo = new System.Windows.Forms.ComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // findButton
            // 
            this.findButton.Location = new System.Drawing.Point(91, 88);
            this.findButton.Name = "findButton";
            this.findButton.Size = new System.Drawing.Size(75, 23);
            this.findButton.TabIndex = 1;
            this.findButton.Text = "Find";
            this.findButton.UseVisualStyleBackColor = true;
            this.findButton.Click += new System.EventHandler(this.findButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(172, 88);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.close_Button_Click);
            // 
            // findMsgCombo
            // 
            this.findMsgCombo.FormattingEnabled = true;
            this.findMsgCombo.Location = new System.Drawing.Point(131, 37);
            this.findMsgCombo.Name = "findMsgCombo";
            this.findMsgCombo.Size = new System.Drawing.Size(172, 21);
            this.findMsgCombo.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.findColumnCombo);
            this.groupBox1.Controls.Add(this.findMsgCombo);
            this.groupBox1.Location = new System.Drawing.Point(7, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(318, 70);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Find Specific Message";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(128, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Search criteria:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Search in column:";
            // 
            // findColumnCombo
            // 
            this.findColumnCombo.DropDownHeight = 130;
            this.findColumnCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.findColumnCombo.FormattingEnabled = true;
            this.findColumnCombo.IntegralHeight = false;
            this.findColumnCombo.Location = new System.Drawing.Point(15, 37);
            this.findColumnCombo.MaxDropDownItems = 10;
            this.findColumnCombo.Name = "findColumnCombo";
            this.findColumnCombo.Size = new System.Drawing.Size(94, 21);
            this.findColumnCombo.TabIndex = 1;
            this.findColumnCombo.DropDownClosed += new System.EventHandler(this.findColumnCombo_DropDownClosed);
            this.findColumnCombo.DropDown += new System.EventHandler(this.findColumnCombo_DropDown);
            // 
            // FindMessage
            // 
            this.AcceptButton = this.findButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(332, 116);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.findButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "FindMessage.html");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindMessage";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find Message";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        void OnClose(object sender, FormClosingEventArgs e)
        {
            // Every close except an owner close is cancelled and turned into a hide, so this
            // instance keeps its history, column choice and search position between uses.
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
                // Gives the criteria box focus again for the next time the dialog is shown.
                this.ActiveControl = findMsgCombo;
                mainForm.Focus(); //Prevents keyboard get switched views
            }
        }

        private void findColumnCombo_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt on every open so it follows columns hidden or shown in the grid
            // since the last open.
            Restructure();
        }

        private void findColumnCombo_DropDownClosed(object sender, EventArgs e)
        {
            // Saved so the next Restructure can select this column again after it clears the
            // items.
            prevFindColumn = findColumnCombo.Text;
            findColumnCombo.Text = prevFindColumn;
            findMsgCombo.Focus();
        }

        private void findButton_Click(object sender, System.EventArgs e)
        {
            if (!mainForm.Paused)
            {
                MessageBox.Show(this,"You must pause before you can start a search.",Resources.ErrorBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }

            // The caret position is saved because rewriting the text and reloading the history can
            // move it; it is restored at the end.
            int startPos = findMsgCombo.SelectionStart;
            string tempMessage = findMsgCombo.Text;
            DataGridView datagridview = mainForm.MessageView;
            string tempSearch = "";
            // Msg # is used when the combo text matches none of the labels below, for example when
            // it is empty.
            int findColumn = (int)MainForm.Columns.msgNumber;

            switch (findColumnCombo.Text)
            {
                case "Msg #":
                    findColumn = (int)MainForm.Columns.msgNumber;
                    break;
                case "Port":
                    findColumn = (int)MainForm.Columns.port;
                    break;
                case "Tx / Rx":
                    findColumn = (int)MainForm.Columns.txRx;
                    break;
                case "Bus":
                    findColumn = (int)MainForm.Columns.busType;
                    break;
                case "Rel TS":
                    findColumn = (int)MainForm.Columns.relTS;
                    break;
                case "Abs TS":
                    findColumn = (int)MainForm.Columns.absTS;
                    break;
                case "Raw":
                    findColumn = (int)MainForm.Columns.rawMsg;
                    break;
                case "Decode":
                    findColumn = (int)MainForm.Columns.decodeMsg;
                    break;
                case "Short":
                    findColumn = (int)MainForm.Columns.shortMsg;
                    break;
                case "ASCII":
                    findColumn = (int)MainForm.Columns.asciiMsg;
                    break;
                default:
                    break;
            }

            if (string.IsNullOrEmpty(tempMessage))
            {
                MessageBox.Show(this, "Please enter a message to search for.", Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if ((findColumn == (int)MainForm.Columns.rawMsg || findColumn == (int)MainForm.Columns.shortMsg) && !MainForm.TryFormatHexString(tempMessage, out tempMessage, true, false))
            {
                // For Raw and Short, TryFormatHexString has already replaced tempMessage with its
                // formatted hex. Only input that fails this check reaches this error.
                MessageBox.Show(this, Resources.BadHexString, Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (datagridview.RowCount <= 0)
            {
                MessageBox.Show(this,"There are no messages to search for.",Resources.ErrorBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
            else
            {
                if (findColumn == (int)MainForm.Columns.rawMsg || findColumn == (int)MainForm.Columns.shortMsg)
                {
                    // Shows the formatted hex in the box, so the box and the saved history hold
                    // the same text that was searched.
                    findMsgCombo.Text = tempMessage;
                }

                // A new search takes its start row from the selection. A continued search within
                // the same message keeps searchCounter where the last match left it.
                if (!sameMessage)
                {
                    checkForHighlightedMessages(datagridview);
                }

                if (findColumn >= (int)MainForm.Columns.msgNumber && findColumn <= (int)MainForm.Columns.asciiMsg)
                {
                    if (sameMessage)
                    {
                        // tempSearch stays empty for a new search, and SearchForMessage then
                        // builds the text from the grid. When continuing, it is the remainder
                        // saved after the last match.
                        tempSearch = searchMessage;
                    }
                    SearchForMessage(datagridview, findColumn, ref searchCounter, tempSearch, tempMessage);
                    if (!foundMatch)
                    {
                        // A miss leaves searchCounter at RowCount, so the search restarts once
                        // from row 0 over the whole grid. A second miss means no row matches at
                        // all.
                        searchCounter = 0;
                        SearchForMessage(datagridview, findColumn, ref searchCounter, tempSearch, tempMessage);
                        if (!foundMatch)
                        {
                            MessageBox.Show(this, "There are no matches found for: \"" + tempMessage + "\"", Resources.WarningBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }

                // Writes the history of Find Messages to the settings
                if (Settings.Default.SearchedMessages != tempMessage)
                {
                    // A term equal to the whole history, or already at its front, leaves the
                    // history unchanged. In any other case the term is removed from the list and
                    // put in front.
                    if (Settings.Default.SearchedMessages.Length == 0)
                    {
                        Settings.Default.SearchedMessages = tempMessage;
                    }
                    else if (String.Compare(Settings.Default.SearchedMessages, 0, tempMessage + ",", 0, tempMessage.Length + 1) != 0)
                    {
                        // Example: the history "AB,CD,EF" with the term "CD" becomes "AB,EF" here,
                        // and then "CD,AB,EF" after the insert.
                        string temp = Settings.Default.SearchedMessages.Replace("," + tempMessage + ",", ",");
                        if (temp.Length > tempMessage.Length + 1 && String.Compare(temp, temp.Length - (tempMessage.Length + 1), "," + tempMessage, 0, tempMessage.Length + 1) == 0)
                        {
                            // A last entry has no trailing comma, so the Replace misses it.
                            // Example: with the term "EF", "AB,CD,EF" loses ",EF" here and becomes
                            // "EF,AB,CD".
                            temp = temp.Remove(temp.Length - (tempMessage.Length + 1));
                        }
                        Settings.Default.SearchedMessages = temp.Insert(0, tempMessage + ",");
                    }
                }
                // Reloads the list so the new history order shows at once.
                LoadSettings();
            }

            findMsgCombo.Focus();
            findMsgCombo.SelectionStart = startPos;
            findMsgCombo.SelectionLength = 0;
        }

        private void close_Button_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Scans from the bottom, so the lowest selected row sets the start. For a message whose
        /// rows are all selected, the search therefore starts after the whole group. Example: with
        /// 10 rows and row 4 selected, the start is 5. With row 9 selected, 10 is not below
        /// RowCount, so the start wraps to 0. With no row selected, the start is 0.
        /// </summary>
        public void checkForHighlightedMessages(DataGridView messageView)
        {
            for (int i = messageView.RowCount - 1; i >= 0; i--)
			{
                if (messageView.Rows[i].Selected)
                {
                    searchCounter = i + 1;
                    if (searchCounter < messageView.RowCount)
                    {
                        break;
                    }
                    searchCounter = 0;
                    return;
                }
                else
                {
                    searchCounter = 0;
                }
			}
        }

        /// <summary>
        /// Rows whose Msg # cell is empty continue the message above them. Their text is joined to
        /// the message's first row so that a message spread over several rows is matched as one
        /// string.
        /// </summary>
        public void SearchForMessage(DataGridView messageView, int findColumn, ref int index, string temp, string message)
        {
            while (index < messageView.RowCount)
            {
                // get current row's message and concatenate with dupes
                if (!(String.IsNullOrEmpty(messageView[(int)MainForm.Columns.msgNumber, index].Value.ToString())) && !(sameMessage))
                {
                    // The row text is taken only on a row that starts a message and only for a
                    // fresh search. A continued search keeps the remainder passed in as temp.
                    temp = messageView[findColumn, index].Value.ToString();
                }
                // Appends the following continuation rows and moves index to the last of them.
                while (index + 1 < messageView.RowCount && String.IsNullOrEmpty(messageView[(int)MainForm.Columns.msgNumber, index + 1].Value.ToString()) && !(sameMessage))
                {
                    temp += messageView[findColumn, index + 1].Value.ToString();
                    index++;
                }

                // Both strings are upper-cased, so a lowercase 'x' typed in a Raw or Short search
                // also works as StringString's wildcard.
                temp = temp.ToUpper();
                message = message.ToUpper();

                int endIndex;
                if (StringString(message.ToCharArray(), temp.ToCharArray(), out endIndex, findColumn))
                {
                    if (!(sameMessage))
                    {
                        // find match
                        // Under Mono, FirstDisplayedScrollingRowIndex below only stores the number;
                        // moving the current cell scrolls. After a jump to the last row Mono's
                        // scroll bar sits a page past its end, so row 0 is made current first.
                        messageView.CurrentCell = messageView[findColumn, 0];
                        messageView.CurrentCell = messageView[findColumn, index];
                        // index points at the last continuation row, so this selection walks back
                        // up to the row holding the Msg #. The whole message is selected, and
                        // index ends on its first row.
                        messageView.ClearSelection();
                        while (index > 0 && messageView[(int)MainForm.Columns.msgNumber, index].Value.ToString() == "")
                        {
                            messageView.Rows[index--].Selected = true;
                        }
                        messageView.Rows[index].Selected = true;
                    }
                    foundMatch = true;
                    messageView.FirstDisplayedScrollingRowIndex = index;
                    // The text after the match end is checked for a second hit. A hit keeps index
                    // here for the next Find; no hit moves index past the first row.
                    temp = temp.Substring(endIndex, (temp.Length - endIndex));
                    temp = temp.Trim();
                    if (StringString(message.ToCharArray(), temp.ToCharArray(), out endIndex, findColumn))
                    {
                        sameMessage = true;
                        searchMessage = temp;
                    }
                    else
                    {
                        sameMessage = false;
                        index++;
                    }
                    break;
                }
                else
                {
                    // A miss clears both flags. The loop then moves on with temp emptied, so the
                    // next row builds its own text.
                    foundMatch = false;
                    sameMessage = false;
                }

                temp = "";
                index++;
            }
        }

        /// <summary>
        /// A plain substring search that gives the position just past the match in endIndex, or -1
        /// and false when nothing matches. Raw and Short use an exact character compare with 'X' in
        /// the needle matching any character; other columns compare case-insensitively. Example:
        /// the needle "1X3" in "A123" fails at start 0 and matches at start 1, giving endIndex 4.
        /// An empty needle or haystack returns false.
        /// </summary>
        public bool StringString(char[] needle, char[] haystack, out int endIndex, int findColumn)
        {
            int needleIndex = 0, haystackIndex = 0;
            int initialIndex = haystackIndex;

            if (needle.Length > 0 && haystack.Length > 0)
            {
                // A start position is tried only if the whole needle still fits before the end of
                // the haystack. After a mismatch the search restarts one position further on.
                while (haystackIndex + (needle.Length-1) <= haystack.Length - 1)
                {
                    if (findColumn == (int)MainForm.Columns.rawMsg || findColumn == (int)MainForm.Columns.shortMsg)
                    {
                        if (needle[needleIndex] == 'X' || needle[needleIndex] == haystack[initialIndex])
                        {
                            needleIndex++;
                            initialIndex++;
                        }
                        else
                        {
                            needleIndex = 0;
                            haystackIndex++;
                            initialIndex = haystackIndex;
                        }
                    }
                    else if (String.Compare(needle[needleIndex].ToString(), haystack[initialIndex].ToString(), true) == 0)
                    {
                        needleIndex++;
                        initialIndex++;
                    }
                    else
                    {
                        needleIndex = 0;
                        haystackIndex++;
                        initialIndex = haystackIndex;
                    }

                    if (needleIndex == needle.Length)
                    {
                        endIndex = initialIndex;
                        return true;
                    }
                }
            }

            endIndex = -1;
            return false;
        }

        public void LoadSettings()
        {
            findMsgCombo.Items.Clear();
            if (!String.IsNullOrEmpty(Settings.Default.SearchedMessages))
            {
                // RemoveEmptyEntries drops empty pieces, such as one left by doubled commas.
                findMsgCombo.Items.AddRange(Settings.Default.SearchedMessages.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries));
                if (String.IsNullOrEmpty(findMsgCombo.Text))
                {
                    // Selecting the first entry shows the most recent search when the box is
                    // empty.
                    findMsgCombo.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Lists only the grid's visible columns, in a fixed order. The labels are the same strings
        /// that findButton_Click's switch maps to column indexes.
        /// </summary>
        public void Restructure()
        {
            lock (findColumnCombo)
            {
                findColumnCombo.Items.Clear();
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.msgNumber].Visible)
                {
                    findColumnCombo.Items.Add("Msg #");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.port].Visible)
                {
                    findColumnCombo.Items.Add("Port");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.txRx].Visible)
                {
                    findColumnCombo.Items.Add("Tx / Rx");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.busType].Visible)
                {
                    findColumnCombo.Items.Add("Bus");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.relTS].Visible)
                {
                    findColumnCombo.Items.Add("Rel TS");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.absTS].Visible)
                {
                    findColumnCombo.Items.Add("Abs TS");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.rawMsg].Visible)
                {
                    findColumnCombo.Items.Add("Raw");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.decodeMsg].Visible)
                {
                    findColumnCombo.Items.Add("Decode");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.shortMsg].Visible)
                {
                    findColumnCombo.Items.Add("Short");
                }
                if (mainForm.MessageView.Columns[(int)MainForm.Columns.asciiMsg].Visible)
                {
                    findColumnCombo.Items.Add("ASCII");
                }
                findColumnCombo.Text = prevFindColumn;
                // When no previous choice is shown, the default is the column that matches the
                // main form's current display mode. The value "Ascii" maps to the label "ASCII",
                // and any other mode leaves the column empty.
                if (String.IsNullOrEmpty(findColumnCombo.Text))
                {
                    string defaultText = "";
                    switch (mainForm.CurrentDisplay.ToString())
                    {
                        case "Raw":
                            defaultText = "Raw";
                            break;
                        case "Decode":
                            defaultText = "Decode";
                            break;
                        case "Short":
                            defaultText = "Short";
                            break;
                        case "Ascii":
                            defaultText = "ASCII";
                            break;
                        default:
                            break;
                    }
                    findColumnCombo.Text = defaultText;
                    prevFindColumn = defaultText;
                }
            }
        }
    }
}
