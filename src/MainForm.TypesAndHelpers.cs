/*
 * Holds the message monitor window's nested types and helpers. Several tasks live here. The
 * display mode switch keeps the status bar, menu checks, grid column visibility and saved settings
 * in step. Named Tx/Rx device configurations are stored in Settings.Default.Configs and shown in a
 * status bar drop-down. Outgoing data goes only to devices listed in both the current
 * configuration and the first one. Two raw-log loaders read tab-separated lines, merge
 * continuation lines, derive decoded, short and ASCII views, and add each message to messageList.
 * The grid, its cell handlers and the loaders all share messageList, and the cell handlers lock it
 * while reading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using SelveDor.Properties;

namespace SelveDor
{
    public partial class MainForm : Form
    {
        #region Delegates
        public delegate void SetPauseCallback(bool pause);
        /// <summary>
        /// ChangeDisplayMode uses this delegate to post itself back onto the UI thread.
        /// </summary>
        public delegate void ChangeDisplayModeCallback(Bitmap bmp, string text);
        #endregion

        #region Enums
        /// <summary>
        /// These values index the cells of each messageList row. The loaders pass the first ten
        /// values to messageList.Add in this order, and CellFormatting reads forColorFilter to pick
        /// colors.
        /// </summary>
        public enum Columns
        {
            msgNumber = 0,
            port = 1,
            txRx = 2,
            busType = 3,
            relTS = 4,
            absTS = 5,
            rawMsg = 6,
            decodeMsg = 7,
            shortMsg = 8,
            asciiMsg = 9,
            forColorFilter = 10,
        }

        /// <summary>
        /// SetDisplayMode has no case for Scale. Passing Scale hides all four data columns and
        /// leaves the display-mode icon unchanged.
        /// </summary>
        public enum Display
        {
            Raw = 0,
            Decode = 1,
            Short = 2,
            Ascii = 3,
            Scale = 4,
        }

        /// <summary>
        /// Gives the field order in a raw log line. The loaders reorder fields[2] and fields[4] so
        /// that relTS and txRx land in the grid's Columns positions.
        /// </summary>
        private enum rawLogColumns
        {
            msgNumber = 0,
            port = 1,
            relTS = 2,
            busType = 3,
            txRx = 4,
            rawMsg = 5,
        }
        #endregion

        #region CAN Variables
        // header types
        struct HeaderType
        {
            public string name;
            public bool completionCode;

            public HeaderType(string name, bool completionCode)
            {
                this.name = name;
                this.completionCode = completionCode;
            }
        }
        /// <summary>
        /// This is the text length of one line of MsgViewDisplayLineLength bytes: two hex digits
        /// per byte plus one space between bytes. For a length of 8, that gives 2*8 + 7 = 23, the
        /// length of "00 11 22 33 44 55 66 77".
        /// </summary>
        public static int msgperlines = (2 * (Settings.Default.MsgViewDisplayLineLength)) + (Settings.Default.MsgViewDisplayLineLength - 1);
        private static object instanceLock = new object();
        #endregion

        /// <summary>
        /// Carries a device ID, an unmanaged data pointer with its byte length, and an absolute
        /// time, rather than a managed byte array.
        /// </summary>
        public class BareMessage
        {
            public int deviceID;
            public IntPtr data;
            public uint length;
            public DateTime absTime;

            public BareMessage()
            {
            }
        }

        /// <summary>
        /// A named configuration holding the device names to send through (Tx) and the device names
        /// to send to (Rx). Both lists are parsed from comma-separated text. An empty string parses
        /// to a list holding one empty name, which joins back to an empty string.
        /// </summary>
        private class Config
        {
            public string Name;
            public List<string> TxDevices;
            public List<string> RxDevices;

            public Config(string name, string txDeviceList, string rxDeviceList)
            {
                Name = name;
                TxDevices = new List<string>(txDeviceList.Split(new char[] { ',' }));
                RxDevices = new List<string>(rxDeviceList.Split(new char[] { ',' }));
            }

            /// <summary>
            /// Refills the existing lists in place, so anything holding TxDevices or RxDevices sees
            /// the new contents.
            /// </summary>
            public void UpdateConfig(string txDeviceList, string rxDeviceList)
            {
                TxDevices.Clear();
                TxDevices.AddRange(txDeviceList.Split(new char[] { ',' }));
                RxDevices.Clear();
                RxDevices.AddRange(rxDeviceList.Split(new char[] { ',' }));
            }

            public string GetTxDevicesList()
            {
                // Sorting happens in place, so every getter also leaves the stored list sorted.
                TxDevices.Sort();
                return string.Join(",", TxDevices.ToArray());
            }

            /// <summary>
            /// Keeps only names present in openDevices, in sorted order, separated by commas. For
            /// example, TxDevices {"USB2","COM1"} with open {"USB2"} gives "USB2".
            /// </summary>
            public string GetTxDevicesList(List<string> openDevices)
            {
                TxDevices.Sort();
                string list = string.Empty;
                for (int i = 0; i < TxDevices.Count; i++)
                {
                    if (openDevices.Contains(TxDevices[i]))
                    {
                        if (list.Length != 0)
                        {
                            list += ",";
                        }
                        list += TxDevices[i];
                    }
                }
                return list;
            }

            public string GetRxDevicesList()
            {
                RxDevices.Sort();
                return string.Join(",", RxDevices.ToArray());
            }

            public string GetRxDevicesList(List<string> openDevices)
            {
                RxDevices.Sort();
                string list = string.Empty;
                for (int i = 0; i < RxDevices.Count; i++)
                {
                    if (openDevices.Contains(RxDevices[i]))
                    {
                        if (list.Length != 0)
                        {
                            list += ",";
                        }
                        list += RxDevices[i];
                    }
                }
                return list;
            }

            public string GetToolTipText()
            {
                return "Tx: " + GetTxDevicesList() + " - Rx: " + GetRxDevicesList();
            }

            /// <summary>
            /// Produces "Name;tx;rx". LoadConfigs splits entries in this format on ';' and expects
            /// exactly three parts.
            /// </summary>
            public override string ToString()
            {
                return Name + ";" + GetTxDevicesList() + ";" + GetRxDevicesList();
            }

            /// <summary>
            /// Builds new lists from the joined text, so the copy shares no list with this
            /// instance.
            /// </summary>
            public Config Copy()
            {
                return new Config(Name, GetTxDevicesList(), GetRxDevicesList());
            }

            public Config Copy(string name)
            {
                return new Config(name, GetTxDevicesList(), GetRxDevicesList());
            }
        }

        /// <summary>
        /// This function attempts to format a string of a binary bit list.
        /// It assumes the string represents a series of bytes as binary strings, and attempts
        /// to parse them into an output string.
        /// 
        /// valid input: "10000000 10010100 10000000 10000101"
        ///          or "100000001001010010000000100100101"
        ///          or "0b10000000 0b10010100 0b10000000 0b10000101"
        /// 
        /// invalid input will not be completely formatted, returns false and output will equal input
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        public static bool TryFormatHexBinString(string input, out string output)
        {
            //if input is null or invalid reject attempt.
            if (String.IsNullOrEmpty(input) || !String.IsNullOrEmpty(input.Trim(new char[]{'0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F','a','b','c','d','e','f','x',' ','X','$',})) ){ output = input; return false; }
            StringBuilder tempHex = new StringBuilder(), outStr = new StringBuilder();
            bool foundErrors = false;
            string tempStr;
            //check if input is dollar formatted, ignore if it ends with '$' otherwise return false
            string trimed = input.Trim();
            int index = trimed.IndexOf('$');
            // A '$' is accepted only as the last character of the trimmed input. For example,
            // "A0$" passes and "$A0" is rejected.
            if (index != trimed.Length - 1 && index != -1) { output = input; return false; }
            foreach (string s in input.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A token is taken as binary when its length is a multiple of 8, it holds only
                // '0', '1' and 'x', and the pending hex text has an even number of characters.
                if (s.Length % 8 == 0 && String.IsNullOrEmpty(s.Trim(new char[] { '0', '1', 'x' })) && tempHex.Length % 2 == 0)
                {
                    //we can pull from this string to stabilise the temphex by multiples of 2 bytes (16 bits)
                    if (tempHex.Length > 0)
                    {
                        // Pending hex text is formatted and flushed before the binary groups are
                        // written, so the output keeps the input's token order.
                        if (TryFormatHexString(tempHex.ToString(), out tempStr, true, true))
                        {
                            if (outStr.Length != 0) { outStr.Append(" "); }
                            outStr.Append(tempStr);                            
                            tempHex.Length = 0;
                            tempStr = "";
                        }
                        else
                        {
                            foundErrors = true;
                            break;
                        }
                    }
                    //pump this raw string into the output
                    for (int i = 0; i < s.Length; i += 8)
                    {
                        tempStr = s.Substring(i, 8);
                        if (outStr.Length != 0) { outStr.Append(" "); }
                        outStr.Append(tempStr);
                    }
                }
                else if (!s.Contains("x"))
                {
                    // Tokens without 'x' are joined without spaces into one hex run, which is
                    // formatted as a whole later.
                    tempHex.Append(s);
                }
                else
                {
                    // A token containing 'x' that did not qualify as binary stops the parse and
                    // makes the whole call fail.
                    foundErrors = true;
                    break;
                }
            }
            // Flushes any hex text still pending after the last token.
            if (tempHex.Length > 0)
            {
                if (TryFormatHexString(tempHex.ToString(), out tempStr, true, true))
                {
                    if (outStr.Length != 0) { outStr.Append(" "); }
                    outStr.Append(tempStr);                    
                }
                else
                {
                    foundErrors = true;
                }
            }
            if (!foundErrors)
            {
                output = outStr.ToString();
                return true;
            }
            // On failure the caller gets the original input back untrimmed, with no partial
            // formatting.
            output = input;
            return false;
        }

        /// <summary>
        /// If called off the UI thread, it posts itself with BeginInvoke and returns at once, so
        /// the change happens later on the UI thread.
        /// </summary>
        public void ChangeDisplayMode(Bitmap bmp, string text)
        {
            if (TSB.InvokeRequired)
            {
                Trace.WriteLine("not in right thread to do gui stuff...");
                TSB.BeginInvoke(new ChangeDisplayModeCallback(ChangeDisplayMode), new object[] { bmp, text });
                return;
            }
            Trace.WriteLine("Display mode is now " + text);
            TSB_displayMode.Image = bmp;

            if (STATUSBAR.InvokeRequired)
            {
                Trace.WriteLine("not in right thread to do gui stuff...");
                STATUSBAR.BeginInvoke(new ChangeDisplayModeCallback(ChangeDisplayMode), new object[] { bmp, text });
                return;
            }
            STATUSBAR_displayMode.Text = text;
        }

        public void SetDisplayMode(Display mode)
        {
            bool ms_raw = false, ms_decode = false, ms_short = false, ms_ascii = false;
            // The mode is stored both in currentDisplay and in the saved setting before the UI is
            // updated.
            currentDisplay = mode;
            Settings.Default.DisplayMode = (int)mode;
            switch (mode)
            {
                case Display.Raw:
                    ChangeDisplayMode(Resources.display_raw, "Raw");
                    ms_raw = true;
                    break;
                case Display.Decode:
                    // Decode mode shows the scale icon when scalingDisplayed is set and the
                    // decoded icon otherwise. The status text reads "Decode" either way.
                    if (scalingDisplayed)
                    {
                        ChangeDisplayMode(Resources.display_scale, "Decode");
                    }
                    else
                    {
                        ChangeDisplayMode(Resources.display_decoded, "Decode");
                    }
                    ms_decode = true;
                    break;
                case Display.Short:
                    ChangeDisplayMode(Resources.display_short, "Short");
                    ms_short = true;
                    break;
                case Display.Ascii:
                    ChangeDisplayMode(Resources.display_ascii, "ASCII");
                    ms_ascii = true;
                    break;
            }

            // Each chained assignment copies one flag to the main menu check, the two context-menu
            // checks, the grid column's visibility and its saved setting. For Raw through Ascii,
            // exactly one of the four columns stays visible.
            MENU_DISPLAY_mode_raw.Checked = rawToolStripMenuItem.Checked = rawDataToolStripMenuItem.Checked = Raw.Visible = Settings.Default.ColRawVis = ms_raw; 
            MENU_DISPLAY_mode_decode.Checked = decodeToolStripMenuItem.Checked = decodeDataToolStripMenuItem.Checked = Decode.Visible = Settings.Default.ColDecodeVis = ms_decode;
            MENU_DISPLAY_mode_short.Checked = shortToolStripMenuItem.Checked = shortDataToolStripMenuItem.Checked = Short.Visible = Settings.Default.ColShortVis = ms_short;
            MENU_DISPLAY_mode_ascii.Checked = asciiToolStripMenuItem.Checked = asciiDataToolStripMenuItem.Checked = Ascii.Visible = Settings.Default.ColAsciiVis = ms_ascii;

            // put this here too
            dirty = true;
        }

        private void InitializeMoreComponents()
        {
            MENU.CanOverflow = true;

            // The Tx and Rx drop-downs share one Closing handler, and the configuration drop-down
            // has its own.
            STATUSBAR_TxDevices.DropDown.Closing += new ToolStripDropDownClosingEventHandler(TxRxDevices_DropDown_Closing);
            STATUSBAR_RxDevices.DropDown.Closing += new ToolStripDropDownClosingEventHandler(TxRxDevices_DropDown_Closing);
            STATUSBAR_ConfigTxRx.DropDown.Closing += new ToolStripDropDownClosingEventHandler(ConfigTxRx_DropDown_Closing);
        }

        private void messageView_CellToolTipTextNeeded(object sender,
            DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // make sure thread is safe
            lock (messageList)
            {
                // Row 0 never gets a tooltip, because the index must be above 0 and below the list
                // count.
                if (e.RowIndex > 0 && messageList.Count > e.RowIndex)
                {
                    e.ToolTipText = "hey guy";
                }
            }
        }

        private void messageView_RowUnshared(object sender, DataGridViewRowEventArgs e)
        {

        }

        private void messageView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Colors are applied only while paused.
            if (paused)
            {
                lock (messageList)
                {
                    if (messageList.Count > e.RowIndex)
                    {
                        // colorFilters maps the row's forColorFilter cell to a pair of colors:
                        // index 0 is the foreground and index 1 the background.
                        Color[] colors = colorFilters.GetColors(messageList[e.RowIndex][(int)Columns.forColorFilter]);
                        e.CellStyle.ForeColor = colors[0];
                        e.CellStyle.BackColor = colors[1];
                    }
                }
                // Fixed_Message is checked after messageList. When both hold the row,
                // Fixed_Message's colors are the ones that remain.
                lock (Fixed_Message)
                {
                    if (Fixed_Message.Count > e.RowIndex)
                    {
                        Color[] colors = colorFilters.GetColors(Fixed_Message[e.RowIndex][(int)Columns.forColorFilter]);
                        e.CellStyle.ForeColor = colors[0];
                        e.CellStyle.BackColor = colors[1];
                    }
                }
            }
        }

        public void SendDataToTxDevices(string data)
        {
            foreach (string device in currentConfig.TxDevices)
            {
                // A device receives data only if it has an ID in deviceIDs and also appears in the
                // Tx list of configs[0], not just the current configuration.
                if (deviceIDs.ContainsKey(device) &&
                    configs[0].TxDevices.Contains(device))
                {
                    SBE2Connect.SendDataToDevice(deviceIDs[device], data);
                }
            }
            MessageInList = true;

            // The comparison is exact, so spacing or letter case must match for TimeStamped to
            // change. Any other text leaves TimeStamped as it was.
            if (data.Equals("08 87"))
            {
                TimeStamped = true;
            }
            else if (data.Equals("08 86"))
            {
                TimeStamped = false;
            }
        }

        public void SendDataToRxDevices(string data)
        {
            foreach (string device in currentConfig.RxDevices)
            {
                // As on the Tx side, the device must have an ID and appear in the Rx list of
                // configs[0].
                if (deviceIDs.ContainsKey(device) &&
                    configs[0].RxDevices.Contains(device))
                {
                    SBE2Connect.SendDataToDevice(deviceIDs[device], data);
                }
            }
        }

        private void LoadConfigs()
        {
            configs.Clear();
            // Configuration entries sit above the first separator in the drop-down and are removed
            // here before rebuilding. A separator must exist, or the loop runs past the end of the
            // items.
            while (!(STATUSBAR_ConfigTxRx.DropDownItems[0] is ToolStripSeparator))
            {
                STATUSBAR_ConfigTxRx.DropDownItems.RemoveAt(0);
            }
            // The three built-in configurations always occupy indices 0 to 2. SaveConfigs relies
            // on that position and skips them.
            configs.Add(new Config(DEFAULT_CONFIG, string.Empty, string.Empty));
            configs.Add(new Config(DEFAULT_CONFIG_USB, string.Empty, string.Empty));
            configs.Add(new Config(DEFAULT_CONFIG_COM, string.Empty, string.Empty));
            // The current configuration starts as a copy of the first built-in, so editing it
            // leaves configs[0] unchanged.
            currentConfig = configs[0].Copy();
            STATUSBAR_ConfigTxRx.Text = "Config: " + currentConfig.Name;

            string configString = Settings.Default.Configs;
            // Saved entries are separated by '|', and their fields by ';'. Any entry that does not
            // split into exactly three parts is skipped.
            string[] configSplit = configString.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (configSplit.Length > 0)
            {
                foreach (string s in configSplit)
                {
                    string[] rawConfigSplit = s.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (rawConfigSplit.Length == 3)
                    {
                        configs.Add(new Config(rawConfigSplit[0], rawConfigSplit[1], rawConfigSplit[2]));
                    }
                }
            }

            int i = 0;
            foreach (Config config in configs)
            {
                ToolStripMenuItem configMenuItem = new ToolStripMenuItem(config.Name);
                // Only the first built-in starts checked. User configurations get the MouseUp
                // handler, while the USB and COM built-ins get no handler.
                if (config.Name == DEFAULT_CONFIG)
                {
                    configMenuItem.Checked = true;
                }
                else if (string.Compare(config.Name, DEFAULT_CONFIG_USB) != 0 &&
                         string.Compare(config.Name, DEFAULT_CONFIG_COM) != 0)
                {
                    configMenuItem.MouseUp += configMenuItem_MouseUp;
                }
                configMenuItem.ToolTipText = config.GetToolTipText();
                // Items are inserted from index 0 upward, so the menu keeps the order of configs
                // above the separator.
                STATUSBAR_ConfigTxRx.DropDownItems.Insert(i++, configMenuItem);
            }
        }

        private void SaveConfigs()
        {
            string configString = string.Empty;
            // Starts at index 3 so the built-ins are never saved. For example, user configs A and
            // B are stored as "A;tx;rx|B;tx;rx".
            for (int i = 3; i < configs.Count; i++)
            {
                if (i != 3)
                {
                    configString += "|";
                }
                configString += configs[i].ToString();
            }
            Settings.Default.Configs = configString;
        }

        private void MainForm_Move(object sender, EventArgs e)
        {
            keepDropDownOpen = false;
            STATUSBAR_ConfigTxRx.HideDropDown();
        }

        private void MainForm_MaximumSizeChanged(object sender, EventArgs e)
        {
            keepDropDownOpen = false;
            STATUSBAR_ConfigTxRx.HideDropDown();
        }

        public struct MessageFileViewQK
        {
            public string message;
            public int index;

            public MessageFileViewQK(string m, int i)
            {
                message = m;
                index = i;
            }
        }

        private void messageFileView_KeyPress(object sender, KeyPressEventArgs e)
        {
            foreach (string s in quickKeyTable.Keys)
            {
                // The pressed key is lowercased before comparing, so only lowercase
                // single-character keys in quickKeyTable can match. Every key is still checked
                // after a match.
                if (e.KeyChar.ToString().ToLower().Equals(s))
                {
                    MessageFileViewQK result;
                    quickKeyTable.TryGetValue(s, out result);
                    e.Handled = true;
                    messageFileView.SelectedIndex = result.index;
                }
            }
        }

        private void toolStripButton1_Click_1(object sender, EventArgs e)
        {
            string line;
            string newLine;
            string[] fields = new string[7];
            string[] lagFields = new string[7];
            int lineCounter = 0;
            StreamReader reader = null;

            // A failure to open the file is only written to the console, and the method returns
            // before anything is disconnected or cleared.
            try
            {
                // open the file and display it
                DialogResult dlgR = loadLogFileDlg.ShowDialog(this);
                if (dlgR == DialogResult.OK)
                {
                    reader = File.OpenText(loadLogFileDlg.FileName);
                }
                // if the user pressed cancel then do nothing
                else
                {
                    return;
                }
            }
            catch (IOException ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }

            // disconnect pump first
            Disconnect();

            // clear the screen and don't prompt
            MENU_DISPLAY_clear_Click(sender, e);

            try
            {
                // The file is read one line ahead. newLine holds the next line so that
                // continuation lines can be merged into the current message, and each turn of the
                // loop takes the look-ahead as its line.
                newLine = reader.ReadLine();
                lineCounter++;
                do
                {
                    line = newLine;
                    if (line != null)
                    {
                        fields = line.Split('\t');
                        // Splitting on ':' turns "; Log Type: Raw" into "; Log Type" and " Raw",
                        // which the else branch compares.
                        string[] linePipedFields = line.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
                        if (fields.Length >= 1)
                        {
                            newLine = reader.ReadLine();
                            lineCounter++;
                            // The look-ahead may be empty or past the end of the file; the line
                            // itself is still taken.
                            if (!string.IsNullOrEmpty(line))
                            {
                                // A line whose first word holds ';' and no space is treated as a
                                // comment or header line, which the else branch below only checks
                                // for its log type; the line after it is taken in the next turn.
                                if (!line.Split(new char[] { })[0].Contains(";") || line.Split(new char[] { })[0].Contains(" "))
                                {
                                    // Merging starts only when the next line exists and begins
                                    // with a tab.
                                    if (!string.IsNullOrEmpty(newLine) && string.IsNullOrEmpty(newLine.Split('\t')[0]))
                                    {
                                        if (newLine.Split('\t')[0] != ";")
                                        {
                                            string moreData = null;
                                            // Continuation lines begin with a tab, so their first
                                            // field is empty. Their sixth field is appended to the
                                            // message data until a non-continuation line or the
                                            // end of the file is reached.
                                            while (string.IsNullOrEmpty(newLine.Split('\t')[0]) && newLine != "")
                                            {
                                                if (newLine.Split('\t')[0] == ";")
                                                {
                                                    break;
                                                }
                                                moreData += newLine.Split('\t')[5];
                                                newLine = reader.ReadLine() ?? "";
                                            }
                                            fields[5] += moreData;
                                        }
                                    }


                                    if (!string.IsNullOrEmpty(line))
                                    {
                                        // Columns are moved from raw-log order into Columns order.
                                        // The absolute timestamp slot, lagFields[5], is not
                                        // filled, and null is passed for it.
                                        lagFields[0] = fields[0];
                                        lagFields[1] = fields[1];
                                        lagFields[2] = fields[4];
                                        lagFields[3] = fields[3];
                                        lagFields[4] = fields[2];
                                        lagFields[6] = fields[5];
                                        string decoded = decoder.Decode(lagFields[6]);
                                        // An empty separator array splits on whitespace. A doubled
                                        // space therefore yields an empty token, Convert.ToByte
                                        // throws on it, and the catch reports the file as corrupt.
                                        string[] messageBytes = lagFields[6].Split(new char[] { });
                                        string ascii = "";

                                        // Byte 0 is the header and is left out. Letters and digits
                                        // appear as themselves and all other bytes as '.', so "08
                                        // 41 20 39" gives "A.9".
                                        for (int j = 1; j < messageBytes.Length; j++)
                                        {
                                            byte character = Convert.ToByte(messageBytes[j], 16);
                                            char temp = (char)character;
                                            if (Char.IsLetterOrDigit(temp))
                                            {
                                                ascii += temp;
                                            }
                                            else
                                            {
                                                ascii += ".";
                                            }
                                        }
                                        byte header = Convert.ToByte(messageBytes[0], 16);
                                        // Bit 0 of the header selects the long-header layout. The
                                        // short view is not trimmed when the header equals 8.
                                        bool isLongHeader = (header & 1) == 1;
                                        bool completionCode = HasCompletionCode(header);
                                        bool isNull = (header == 8);

                                        string shortmsg = null;
                                        if (isNull)
                                        {
                                            shortmsg = lagFields[6];
                                        }
                                        else
                                        {
                                            // Removing three characters drops the header and its
                                            // space. For a long header, five more characters are
                                            // removed from the end, and three more when a
                                            // completion code is present. For example, "01 41 42
                                            // AB CD" becomes "41 42" if HasCompletionCode is
                                            // false.
                                            shortmsg = lagFields[6].Remove(0, 3);
                                            if (isLongHeader)
                                            {
                                                shortmsg = shortmsg.Remove(shortmsg.Length - 5);
                                            }
                                            if (completionCode)
                                            {
                                                shortmsg = shortmsg.Remove(shortmsg.Length - 3);
                                            }
                                        }
                                        MessageView.Visible = true;
                                        messageList.Add(lagFields[0], lagFields[1], lagFields[2], lagFields[3], lagFields[4], null,
                                                        lagFields[6], decoded, shortmsg, ascii);
                                    }
                                }
                                else
                                {
                                    // This check ends the loop by setting line to null when the
                                    // log type is not " Raw". Rows already added stay in the list.
                                    if (linePipedFields.Length > 0 && linePipedFields[0] == "; Log Type" && linePipedFields[1] != " Raw")
                                    {
                                        MessageBox.Show(this, "Error: Log Type must be Raw to load into the Monitor! Please rebuild Log in Raw mode.", WINDOW_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        line = null;
                                    }
                                }
                            }
                            else
                            {
                                line = newLine;
                            }
                        }
                    }
                } while (line != null);

            }
            catch 
            {
                // Any exception ends the load. lineCounter counts the look-ahead reads as well, so
                // it can be ahead of the line that failed.
                MessageBox.Show(this, "Error: File corruption at line " + lineCounter + ".", WINDOW_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // close the pump when in raw mode
            SetPause(!paused);

            // close
            reader.Close();
        }

        private void loadRawLogFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string line = null;
            string newLine = null;
            string[] fields = new string[7];
            string[] lagFields = new string[7];
            int lineCounter = 0;

            DialogResult dlgR = loadLogFileDlg.ShowDialog(this);
            if (dlgR == DialogResult.Cancel)
            {
                return;
            }

            // The load is rejected before Disconnect, so a missing file leaves the current session
            // untouched.
            if (!File.Exists(loadLogFileDlg.FileName))
            {
                MessageBox.Show(this, "File does not exist.", WINDOW_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // disconnect pump first
            Disconnect();

            // clear the screen and don't prompt
            MENU_DISPLAY_clear_Click(sender, e);

            try
            {
                using (StreamReader reader = File.OpenText(loadLogFileDlg.FileName))
                {
                    // At end of file the look-ahead becomes "" rather than null. That gives one
                    // more turn, which takes "" as the line and skips it. The loop then ends once
                    // newLine is null and the stream is at its end.
                    while (newLine != null || !reader.EndOfStream)
                    {
                        line = newLine ?? reader.ReadLine();
                        newLine = null;
                        lineCounter++;
                        // skip blank lines
                        if (string.IsNullOrEmpty(line) || line.Trim()[0] == ';')
                        {
                            continue;
                        }

                        fields = line.Split('\t');
                        if (fields.Length < 1)
                        {
                            continue;
                        }

                        // The next line is read ahead, so a message's continuation lines can be
                        // merged; the loop's next turn takes the look-ahead as its line.
                        newLine = reader.ReadLine() ?? "";

                        // append continuation lines
                        if (string.IsNullOrEmpty(newLine.Split('\t')[0]) && newLine != "")
                        {
                            if (newLine.Split('\t')[0] != ";")
                            {
                                string moreData = null;
                                while (string.IsNullOrEmpty(newLine.Split('\t')[0]) && newLine != "")
                                {
                                    if (newLine.Split('\t')[0] == ";")
                                    {
                                        break;
                                    }
                                    moreData += newLine.Split('\t')[5];
                                    newLine = reader.ReadLine() ?? "";
                                }
                                fields[5] += moreData;
                            }
                        }

                        // Fields are reordered the same way as in the other loader, and
                        // lagFields[5] is left unset.
                        lagFields[0] = fields[0];
                        lagFields[1] = fields[1];
                        lagFields[2] = fields[4];
                        lagFields[3] = fields[3];
                        lagFields[4] = fields[2];
                        lagFields[6] = fields[5];
                        string decoded = decoder.Decode(lagFields[6]);
                        // Splitting on spaces with empty entries removed means doubled spaces do
                        // not produce empty tokens here.
                        string[] messageBytes = lagFields[6].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        string ascii = "";

                        for (int j = 1; j < messageBytes.Length; j++)
                        {
                            byte character = Convert.ToByte(messageBytes[j], 16);
                            char temp = (char)character;
                            if (Char.IsLetterOrDigit(temp))
                            {
                                ascii += temp;
                            }
                            else
                            {
                                ascii += ".";
                            }
                        }
                        byte header = Convert.ToByte(messageBytes[0], 16);
                        bool isLongHeader = (header & 1) == 1;
                        bool completionCode = HasCompletionCode(header);
                        bool isNull = (header == 8);

                        string shortmsg = null;
                        if (isNull)
                        {
                            shortmsg = lagFields[6];
                        }
                        else
                        {
                            shortmsg = lagFields[6].Remove(0, 3);
                            if (isLongHeader)
                            {
                                shortmsg = shortmsg.Remove(shortmsg.Length - 5);
                            }
                            if (completionCode)
                            {
                                shortmsg = shortmsg.Remove(shortmsg.Length - 3);
                            }
                        }
                        MessageView.Visible = true;
                        messageList.Add(lagFields[0], lagFields[1], lagFields[2], lagFields[3], lagFields[4], null,
                                        lagFields[6], decoded, shortmsg, ascii);
                    }
                }
            }
            catch
            {
                // The using block has already closed the file when this message appears.
                MessageBox.Show(this, "File corruption at line " + lineCounter + ".", WINDOW_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // close the pump when in raw mode
            SetPause(!paused);
        }

        #region More Functions
        /// <summary>
        /// Uses the last four characters of each string with spaces removed, read as hex. For
        /// example, "…05 10" gives "510", which is 1296, and "…05 20" gives 1312, so the result is
        /// 16. The result is negative if the current value is lower. The method also overwrites the
        /// shared fields prevstamp, currentstamp and timestamp.
        /// </summary>
        private int Time_Stamp_Same_CAN(string first, string current)
        {
            #region Parse String
            current = current.Substring(current.Length - 4, 4);
            first = first.Substring(first.Length - 4, 4);
            #endregion

            #region Hex -> Int
            prevstamp = int.Parse(first.Replace(" ", ""), System.Globalization.NumberStyles.HexNumber);
            currentstamp = int.Parse(current.Replace(" ", ""), System.Globalization.NumberStyles.HexNumber);
            #endregion

            #region Math
            timestamp = currentstamp - prevstamp;
            #endregion

            return timestamp;
        }
        #endregion

        private void Load_Database_Click(object sender, EventArgs e)
        {
            // The tree view form is created once and reused. Later clicks show it again, bring it
            // to the front and restore it from a minimized or maximized state.
            if (databaseView == null)
            {
                databaseView = new frmDatabaseTreeView();
            }
            databaseView.Show();
            databaseView.BringToFront();
            databaseView.WindowState = FormWindowState.Normal;
        }
    }
}
