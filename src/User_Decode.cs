/*
 * A Windows Forms dialog holds a grid of decode rules; each row has a label, a message filter, a
 * multiplier, an offset, a 1-based start byte, a start bit, a bit count and an enabled flag.
 * decodeMessage is the public entry point: it takes a space-separated hex message, matches it
 * against each enabled row's filter through compareFilter2 and compareFilter, pulls the chosen
 * bits out, scales them and appends "label = value" text. Ticking a row's enabled box runs the
 * check methods in order, and editing any other cell of the row clears the box, so a row must pass
 * validation again before it decodes. Rows are saved to and loaded from a file holding a "Global
 * Enabled = " line followed by serialized XML; the constructor reloads the temporary file that
 * saveSettingToTemporaryFile writes. All reads and writes of the grid are done inside
 * lock(userDecodeView).
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SelveDor
{
    public partial class User_Decode : Form
    {
        /// <summary>
        /// These indices must match the column order passed to Columns.AddRange in
        /// InitializeComponent; every cell access in this class goes through them.
        /// </summary>
        private int LABEL_COL = 0;
        private int FILTER_COL = 1;
        private int MULTIPLIER_COL = 2;
        private int OFFSET_COL = 3;
        private int START_BYTE_COL = 4;
        private int START_BIT_COL = 5;
        private int HOW_MANY_BITS_COL = 6;
        private int ENABLED_COL = 7;

        /// <summary>
        /// Built from the current directory at the time the form is constructed, not at the time
        /// the file is saved.
        /// </summary>
        private string TEMP_FILE = Environment.CurrentDirectory + "\\scaling_settings_temp.xml";

        private OpenFileDialog openFileDialog = new OpenFileDialog();
        private SaveFileDialog saveFileDialog = new SaveFileDialog();

        /// <summary>
        /// Stays false while the constructor loads the temporary file, so
        /// userDecodeView_CellValueChanged skips all checks and shows no error boxes for those
        /// rows.
        /// </summary>
        private bool initialized = false;
        private MainForm mainForm;

        /// <summary>
        /// Set by whichever check method fails first; userDecodeView_CellValueChanged reads it to
        /// report the error. Because the checks are chained with ||, only one message is set per
        /// validation.
        /// </summary>
        private string errorMessage = "";

        public User_Decode()
        {
            InitializeComponent();
            // With no control box, the form is closed only through the Close button or the Close
            // menu item, and both of those hide it instead of disposing it.
            this.ControlBox = false;

            openFileDialog.DefaultExt = saveFileDialog.DefaultExt = "xml";
            openFileDialog.Filter = saveFileDialog.Filter = "Xml files (*.xml)|*.xml";

            mainForm = MainForm.GetInstance();
            if (File.Exists(TEMP_FILE))
            {
                loadSettingFromFile(TEMP_FILE);
            }
            initialized = true;
            // Runs after the temporary file is loaded, so the stored application setting replaces
            // whatever global flag that file held.
            globalEnable.Checked = Properties.Settings.Default.userDecodeGlobalEnabled;
        }

        /// <summary>
        /// Rejects a null, empty or whitespace-only label. For example, "  " trims to length 0 and
        /// fails.
        /// </summary>
        private bool checkLabel(int rowNum)
        {
            string label = (string)userDecodeView[LABEL_COL, rowNum].Value;
            if (string.IsNullOrEmpty(label) || (label.Trim().Length <= 0))
            {
                errorMessage = "Please enter a valid label.";
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// On success the cell is overwritten with the text that MainForm.TryFormatHexBinString
        /// returns. That write raises CellValueChanged for the filter column, which only replaces a
        /// null value.
        /// </summary>
        private bool checkFilter(int rowNum)
        {
            string filter = (string)userDecodeView[FILTER_COL, rowNum].Value;
            if (string.IsNullOrEmpty(filter))
            {
                errorMessage = "Please enter a decode message filter.";
                return false;
            }
            else
            {
                string retFormatted;
                if (!MainForm.TryFormatHexBinString(filter, out retFormatted))
                {
                    errorMessage = "Decode message filter has an invalid format";
                    return false;
                }
                else
                {
                    userDecodeView[FILTER_COL, rowNum].Value = retFormatted;
                }
            }
            return true;
        }

        /// <summary>
        /// A parse failure, including a null cell, ends in the catch. Zero is accepted, but a
        /// negative value is rejected.
        /// </summary>
        private bool checkMultiplier(int rowNum)
        {
            try
            {
                double multiplier = double.Parse((string)userDecodeView[MULTIPLIER_COL, rowNum].Value);
                if (multiplier < 0)
                {
                    errorMessage = "Invalid multiplier value";
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                errorMessage = "Invalid multiplier value";
                return false;
            }
        }

        /// <summary>
        /// The parsed value is thrown away; the method only checks that the text is a double, so
        /// negative offsets pass.
        /// </summary>
        private bool checkOffset(int rowNum)
        {
            try
            {
                double offset = double.Parse((string)userDecodeView[OFFSET_COL, rowNum].Value);
                return true;
            }
            catch (Exception)
            {
                errorMessage = "Invalid offset value";
                return false;
            }
        }

        /// <summary>
        /// The start byte is 1-based, so it must be at least 1. decodeMessage turns it into the
        /// hex-character offset (startByte - 1) * 2.
        /// </summary>
        private bool checkStartByte(int rowNum)
        {
            try
            {
                int startByte = int.Parse((string)userDecodeView[START_BYTE_COL, rowNum].Value);
                if (startByte <= 0)
                {
                    errorMessage = "Invalid start byte value";
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                errorMessage = "Invalid start byte value";
                return false;
            }
        }

        /// <summary>
        /// Limited to 0–7, matching the combo-box items. The bit is counted from the most
        /// significant bit of the start byte.
        /// </summary>
        private bool checkStartBit(int rowNum)
        {
            try
            {
                int startBit = int.Parse((string)userDecodeView[START_BIT_COL, rowNum].Value);
                if (startBit < 0 || startBit > 7)
                {
                    errorMessage = "Invalid start bit value";
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                errorMessage = "Invalid start bit value";
                return false;
            }
        }

        private bool checkHowManyBits(int rowNum)
        {
            try
            {
                int howManyBits = int.Parse((string)userDecodeView[HOW_MANY_BITS_COL, rowNum].Value);
                if (howManyBits <= 0)
                {
                    errorMessage = "Invalid how many bits value";
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                errorMessage = "Invalid how many bits value";
                return false;
            }
        }

        private void addRowButton_Click(object sender, System.EventArgs e) 
        {
            // The new row gets a label built from the row count, a blank filter, multiplier 0,
            // offset 0, byte 1, bit 0, one bit, and starts disabled. With three rows the label is
            // "label3".
            addRow("label" + userDecodeView.RowCount.ToString(), "", "0", "0", "1", "0", "1", false);
        }

        private void removeRowButton_Click(object sender, System.EventArgs e)
        {
            if (userDecodeView.RowCount > 0)
            {
                int index;

                lock (userDecodeView)
                {
                    // Removes the row that holds the first selected cell.
                    index = userDecodeView.SelectedCells[0].RowIndex;
                    userDecodeView.Rows.RemoveAt(index);
                }
            }
        }

        private void closeButton_Click(object sender, System.EventArgs e)
        {
            // Hide keeps the form and its rows alive, so decodeMessage keeps working while the
            // dialog is not shown.
            Hide();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.DialogResult result = openFileDialog.ShowDialog(this);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                loadSettingFromFile(openFileDialog.FileName);
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reuses the file name from the last Save As. When no name has been chosen yet, it
            // falls back to Save As.
            if (!string.IsNullOrEmpty(saveFileDialog.FileName))
            {
                saveSettingToFile(saveFileDialog.FileName);
            }
            else
            {
                saveAsToolStripMenuItem_Click(null, null);
            }
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.DialogResult result = saveFileDialog.ShowDialog(this);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                saveSettingToFile(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// addRow makes every Enabled cell ReadOnly, so a click does not toggle the box by itself.
        /// This handler flips the value in code instead, which raises CellValueChanged and runs
        /// validation.
        /// </summary>
        private void userDecodeView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex != -1) && (e.ColumnIndex == ENABLED_COL))
            {
                lock (userDecodeView)
                {
                    Console.WriteLine("CellContentClick toggle checkbox");
                    userDecodeView[ENABLED_COL, e.RowIndex].Value = !(bool)userDecodeView[ENABLED_COL, e.RowIndex].Value;
                }
            }
        }

        private void userDecodeView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            Console.WriteLine("userDecodeView_CellValueChanged");
            if (initialized)
            {
                bool errorChecking = false;
                // A null value is replaced with "" so that the string casts and ToString calls in
                // the check methods and in decodeMessage have text to work on.
                if (userDecodeView[e.ColumnIndex, e.RowIndex].Value == null)
                {
                    userDecodeView[e.ColumnIndex, e.RowIndex].Value = "";
                }
                if (e.ColumnIndex == ENABLED_COL)
                {
                    lock (userDecodeView)
                    {
                        // Validation runs only when a row is switched on. Switching it off needs
                        // no checks.
                        if ((bool)userDecodeView[ENABLED_COL, e.RowIndex].Value == true)
                        {
                            if ( false == this.checkLabel(e.RowIndex) ||
                                 false == this.checkFilter(e.RowIndex) ||
                                 false == this.checkMultiplier(e.RowIndex) ||
                                 false == this.checkOffset(e.RowIndex) ||
                                 false == this.checkStartByte(e.RowIndex) ||
                                 false == this.checkStartBit(e.RowIndex) ||
                                 false == this.checkHowManyBits(e.RowIndex))
                            {
                                errorChecking = true;
                                // Setting the cell to false raises this handler again. With the
                                // value false, no checks run on that second pass.
                                userDecodeView[ENABLED_COL, e.RowIndex].Value = false;
                            }
                        }
                    }
                    if (errorChecking)
                    {
                        // When an automation client is connected, no modal box is shown. Instead
                        // the error is left on AutomationServerInstance for that client to read.
                        if (!mainForm.AutomationServerInstance.ClientConnected)
                        {
                            MessageBox.Show(this, errorMessage, Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {                            
                            mainForm.AutomationServerInstance.DialogActionError = true;
                            mainForm.AutomationServerInstance.DialogActionErrorStr = errorMessage;
                        }
                    }
                }
            }
        }

        private void userDecodeView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Any edit to a parameter cell disables the row. The new values must then pass the
            // checks in userDecodeView_CellValueChanged before decodeMessage uses the row again.
            if (e.ColumnIndex != ENABLED_COL)
            {
                lock (userDecodeView)
                {
                    userDecodeView[ENABLED_COL, e.RowIndex].Value = false;
                }
            }
        }      

        /// <summary>
        /// Returns "" when the global box is unchecked or no row matches. Otherwise it returns one
        /// ", label = value" piece per matching enabled row, in grid order, so the result begins
        /// with ", ".
        /// </summary>
        public string decodeMessage(string message)
        {
            if (!globalEnable.Checked)
            {
                return "";
            }

            bool found = false;

            // The message is packed into one string of hex digits for extraction, while filter
            // matching below still uses the original text with spaces. For example, "12 34 56"
            // becomes "123456".
            string canData = message.Replace(" ", "").ToUpper();

            string filter;
            StringBuilder ret = new StringBuilder();
            
            lock (userDecodeView)
            {
                for (int i = 0; i < userDecodeView.RowCount; i++)
                {
                    if (userDecodeView.Rows[i].Cells[ENABLED_COL].Value != null && ((bool)userDecodeView.Rows[i].Cells[ENABLED_COL].Value == true))
                    {
                        filter = userDecodeView[FILTER_COL, i].Value.ToString();
                        // Lengths are compared on the raw texts, spaces included, so a filter as
                        // long as the message itself is skipped.
                        if (filter.Length >= message.Length)
                        {
                            continue;
                        }
                        if (!compareFilter2(message, filter))
                        {
                            continue;
                        }
                        found = true;
                        filter = filter.Replace(" ", "").ToUpper();

                        int startByte = Convert.ToInt32(userDecodeView[START_BYTE_COL, i].Value.ToString());
                        int startBit = Convert.ToInt32(userDecodeView[START_BIT_COL, i].Value.ToString());
                        int howManyBits = Convert.ToInt32(userDecodeView[HOW_MANY_BITS_COL, i].Value.ToString());

                        int relPos = 0;

                        // howManyBytes is actually a count of hex digits. It is the number of
                        // 4-bit digits needed to cover startBit + howManyBits bits. For startBit 3
                        // and 6 bits, rangeHigh is 9, giving 3 digits.
                        int rangeHigh = startBit + howManyBits;
                        int howManyBytes = (rangeHigh % 4 == 0)? rangeHigh / 4 : (rangeHigh / 4) + 1;

                        Console.Out.WriteLine("longer = " + (((startByte - 1) * 2) + howManyBytes > canData.Length).ToString());
                        // Skips the row when the digits it needs run past the end of the message,
                        // rather than reading out of range.
                        if ((((startByte - 1) *2) + howManyBytes) > canData.Length)
                        {
                            continue;
                        }
                        string newDataHexStr = canData.Substring(relPos + ((startByte - 1) * 2), howManyBytes);
                        string bin = "";

                        // Each hex digit is expanded to four binary characters, most significant
                        // bit first. For example, "345" becomes "001101000101".
                        for (int k = 0; k < newDataHexStr.Length; k++)
                        {
                            bin += Convert.ToString(Convert.ToByte(newDataHexStr[k].ToString(), 16), 2).PadLeft(4, '0');
                        }

                        // Continuing the example, Substring(3, 6) gives "101000". The Aggregate
                        // below reads it from the left as 40, and output is 40 * multiplier +
                        // offset.
                        string numInBin = bin.Substring(startBit, howManyBits);
                        double multiplier = double.Parse((string)userDecodeView[MULTIPLIER_COL, i].Value);
                        double offset = double.Parse((string)userDecodeView[OFFSET_COL, i].Value);
                        double output = numInBin.Aggregate(0d, (value, bit) => value * 2 + (bit - '0')) * multiplier + offset;
                        
                        // Pads each value to the width of the largest possible output plus one.
                        // With 8 bits, multiplier 1 and offset 0, the largest value is 255, so the
                        // width is 4 and a value of 7 prints as "   7". One more column is added
                        // when the range reaches negative values.
                        int howManySpaces = ((Math.Pow(2, howManyBits) - 1) * multiplier + offset).ToString().Length + 1;
                        if ((Math.Pow(2, howManyBits) * multiplier + offset) < 0)
                        {
                            howManySpaces += 1;
                        }

                        ret.Append(", " + userDecodeView[LABEL_COL, i].Value.ToString() + " = " + (output.ToString()).PadLeft(howManySpaces));
                    }
                }
            }
            if (found)
            {
                return ret.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// An 8-character pattern token is a bit pattern: the message token is parsed as a hex byte
        /// and written as 8 binary digits, and a lowercase 'x' in the pattern matches either bit.
        /// For example, "A5" becomes "10100101", which "1010xxxx" matches. Any other token is
        /// compared character by character, where an uppercase 'X' matches any digit and only as
        /// many characters as the pattern has are checked.
        /// </summary>
        public bool compareFilter(string str, string pattern)
        {
            if (pattern.Length == 8)
            {
                string hexbin = Convert.ToString(Convert.ToByte(str, 16), 2).PadLeft(8, '0');
                for (int i = 0; i < pattern.Length; i++)
                {
                    if (pattern[i] != 'x' && hexbin[i] != pattern[i])
                    {
                        return false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < pattern.Length; i++)
                {
                    if (pattern[i] != 'X' && str[i] != pattern[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Only as many tokens as the pattern has are compared. Extra message bytes after them are
        /// ignored, so "12 X4" matches "12 34 56", unless the pattern ends with '$': "12 X4 $"
        /// matches only a message that ends there. A shorter message never matches.
        /// </summary>
        public bool compareFilter2(string str, string pattern)
        {
            string[] strs = str.Split(' ');
            // Each pattern token is handed to compareFilter, so its length alone decides between
            // bit matching and hex-digit matching.
            string[] patterns = pattern.TrimEnd('$', ' ').Split(' ');
            if (patterns.Length > strs.Length || (pattern.EndsWith("$") && patterns.Length != strs.Length)) return false;
            for (int i = 0; i < patterns.Length; i++)
            {
                if (false == compareFilter(strs[i], patterns[i])) return false;
            }

            return true;
        }

        private void addRow(string label, string filter, string multiplier, string offset, string startByte, string startBit, string howMany, bool enabled)
        {
            lock (userDecodeView)
            {
                userDecodeView.Rows.Add(new object[]    {
                                                            label,
                                                            filter,
                                                            multiplier,
                                                            offset,
                                                            startByte,
                                                            startBit,
                                                            howMany,
                                                            enabled
                                                        });
                // The Enabled cell is made ReadOnly so that only userDecodeView_CellContentClick,
                // or code, changes it. This routes every switch-on through validation.
                userDecodeView[ENABLED_COL, userDecodeView.Rows.Count - 1].ReadOnly = true;
            }
        }        
        
        public bool getGlobalEnableChecked()
        {
            return globalEnable.Checked;
        }

        /// <summary>
        /// Writes the file that the constructor reloads the next time the form is created.
        /// </summary>
        public void saveSettingToTemporaryFile()
        {
            saveSettingToFile(TEMP_FILE);
        }

        private void saveSettingToFile(string filename)
        {
            TextWriter streamWriter = null;
            // An empty grid writes nothing, so an existing file is left as it was.
            if (userDecodeView.RowCount <= 0)
            {
                Console.WriteLine("User_Decode: No settings to save!");
                return;
            }
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<ScalingRow>));
                streamWriter = new StreamWriter(filename);
                List<ScalingRow> scalings = new List<ScalingRow>();
                ScalingRow scalingRow;

                lock (userDecodeView)
                {
                    for (int i = 0; i < userDecodeView.RowCount; i++)
                    {
                        scalingRow = new ScalingRow();
                        scalingRow.label = userDecodeView[LABEL_COL, i].Value.ToString();
                        scalingRow.filter = userDecodeView[FILTER_COL, i].Value.ToString();
                        scalingRow.multiplier = userDecodeView[MULTIPLIER_COL, i].Value.ToString();
                        scalingRow.offset = userDecodeView[OFFSET_COL, i].Value.ToString();
                        scalingRow.startByte = userDecodeView[START_BYTE_COL, i].Value.ToString();
                        scalingRow.startBit = userDecodeView[START_BIT_COL, i].Value.ToString();
                        scalingRow.howMany = userDecodeView[HOW_MANY_BITS_COL, i].Value.ToString();
                        scalingRow.enabled = (userDecodeView[ENABLED_COL, i].Value != null) ? (bool)userDecodeView[ENABLED_COL, i].Value : false;

                        scalings.Add(scalingRow);
                    }
                }
                // The file format puts a plain text line ahead of the XML. loadSettingFromFile
                // reads that line first and hands the rest of the stream to the deserializer.
                streamWriter.WriteLine("Global Enabled = " + (globalEnable.Checked ? "1" : "0"));
                serializer.Serialize(streamWriter, scalings);
                Text = "User_Decode | Setting=" + filename;
            }
            catch (Exception e)
            {
                MessageBox.Show("Unable to save setting to file: " + e.Message);
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Rows are replaced only after the whole file deserializes. A file that fails to parse
        /// shows a message box and leaves the current rows as they were.
        /// </summary>
        private void loadSettingFromFile(string filename)
        {
            TextReader streamReader = null;
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(List<ScalingRow>));
                streamReader = new StreamReader(filename);
                List<ScalingRow> scalings = null;

                string globalEnableLine = streamReader.ReadLine();
                // "Global Enabled = " is 17 characters long, so index 17 is the digit written by
                // saveSettingToFile.
                bool globalEnableChecked = (globalEnableLine[17] == '1');

                scalings = (List<ScalingRow>)deserializer.Deserialize(streamReader);
                if (scalings != null)
                {
                    // The global box is unchecked while the rows are cleared and re-added, so
                    // decodeMessage returns "" during the swap. The flag read from the file is
                    // restored afterwards.
                    globalEnable.Checked = false;
                    lock (userDecodeView)
                    {
                        userDecodeView.Rows.Clear();
                    }
                    for (int i = 0; i < scalings.Count; i++)
                    {
                        ScalingRow item = scalings[i];
                        // Values go back in as the saved strings. addRow marks each Enabled cell
                        // ReadOnly again, but no validation runs on loaded rows.
                        addRow(item.label, item.filter, item.multiplier, item.offset, item.startByte, item.startBit, item.howMany, item.enabled);
                    }

                    globalEnable.Checked = globalEnableChecked;
                    Text = "User_Decode | Setting=" + filename;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Unable to load User_Decode setting from file: " + e.Message);
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }
        }

        private void moveUpButton_Click(object sender, EventArgs e)
        {
            if (userDecodeView.CurrentCell != null)
            {
                int prevIndex = userDecodeView.CurrentCell.RowIndex;
                if (prevIndex > 0)
                {
                    switchRow(prevIndex, prevIndex - 1);
                }
            }
        }

        private void moveDownButton_Click(object sender, EventArgs e)
        {
            if (userDecodeView.CurrentCell != null)
            {
                int prevIndex = userDecodeView.CurrentCell.RowIndex;
                // Moves the row only when a row exists below it; the up handler likewise needs a
                // row above.
                if ((prevIndex >= 0) && (prevIndex < userDecodeView.RowCount - 1))
                {
                    switchRow(prevIndex, prevIndex + 1);
                }
            }
        }

        /// <summary>
        /// The same row object is removed and reinserted, so its values and the ReadOnly Enabled
        /// cell move with it. Selection and the current cell then follow the moved row, so repeated
        /// Up or Down clicks keep moving it. Row order sets the order of the pieces that
        /// decodeMessage appends.
        /// </summary>
        private void switchRow(int prevIndex, int targetIndex)
        {
            lock (userDecodeView)
            {
                DataGridViewRowCollection rows = userDecodeView.Rows;
                DataGridViewRow row = rows[prevIndex];
                rows.RemoveAt(prevIndex);
                rows.Insert(targetIndex, row);
                userDecodeView.ClearSelection();
                userDecodeView.Rows[targetIndex].Selected = true;
                userDecodeView.CurrentCell = userDecodeView[0, targetIndex];
            }
        }

        /// <summary>
        /// The serialized form of one grid row. Numbers are kept as the typed strings and parsed
        /// again by decodeMessage, so a saved file can hold values that have not been validated.
        /// </summary>
        public struct ScalingRow
        {
            public string label;
            public string filter;
            public string multiplier;
            public string offset;
            public string startByte;
            public string startBit;
            public string howMany;

            public bool enabled;
        }
    }
}
