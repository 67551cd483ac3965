/*
 * Handles the message grid of MainForm, the device-list update from the SBE2Connect engine, and
 * the menu, key and mouse handlers around them. check_repeats decides whether an incoming message
 * overwrites a stored row of Fixed_Message or should be added as a new row. It keys each row on a
 * slice of its raw text and uses the shared flags If_15765 and Eleven_bit, which it clears before
 * returning. Menu and resize handlers set dirty, and setRowTimer_Tick then repaints the virtual
 * grid from Fixed_Message in watch mode or from messageList otherwise. It records the rows it
 * pushed in screenRows so that messageView_CellDoubleClick can map a grid row back to its data.
 * The timer locks messageList before messageView, and CellValueNeeded and the double-click handler
 * also take the messageList lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SelveDor
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The scan in check_repeats stops at the first entry that starts with "0", so the used
        /// entries are expected to sit packed at the front. Characters 3 to 7 of each entry are
        /// compared with the key of an incoming message.
        /// </summary>
        public static String[] msgs_15765 = new String[100]; // Used to tell check_repeats which messages are ISO-TP messages.
        /* 
         * Used to check if a new messages are repeats of existing messages
         * structure: index 0,1,2 => message number; 3..7 => pgn; 8,9,10 => addr; 11..47 => msg
         */
        private bool check_repeats(string message_num, string real_time, string abs_time, string currentMsg, string decodemsg, string shortmsg, string asciimsg, MessageList messages, string current_raw)
        {
            #region var_defs

            String msgs;
            String repeated; // Holds the relative TS for a repeated message
            String pgn = "";

            #endregion
            
            // Figure out if message is 11-bit, 29-bit, or ISO-TP
            if (currentMsg.StartsWith("C"))
            {
                // If_15765 and Eleven_bit are fields that outlive this call, so every return path
                // below clears them.
                If_15765 = true;
                // The key is five characters starting at index 3. This is the same slice the loop
                // below takes from msgs_15765 entries and from stored rows.
                pgn = currentMsg.Substring(3,5); // ISO-TP doesn't have all the other junk J1939 CAN messages have.
            }
            // 29-bit messages
            else
            {
                pgn = currentMsg.Substring(3, currentMsg.Length - 36); // Limit the number of digits for pgn.
                if (pgn.StartsWith("0")) // This is an 11 bit
                {
                    pgn = pgn.Substring(0, pgn.Length - 6);
                    Eleven_bit = true;
                }
            }

            if (If_15765)
            {
                // skip becomes true only when the key matches a msgs_15765 entry. str_len holds
                // that entry's length, and its only use is to let the splitting loop start.
                bool skip = false;
                int index = -1;
                int str_len = 0;
                string str = "";

                // Used to check if the PGN is one of the ISO-TP messages.
                for (int ctr = 0; ctr < msgs_15765.Length; ctr++)
                {
                    if (msgs_15765[ctr].StartsWith("0")) { break; }
                    str = msgs_15765[ctr].Substring(3, 5);
                    if (pgn.Equals(str))
                    {
                        str_len = msgs_15765[ctr].Length;
                        skip = true;
                        break;
                    }
                }

                if (skip)
                {
                    // Find the row that already holds this message.
                    for (int ctr = 0; ctr < messages.Count; ctr++)
                    {
                        msgs = messages[ctr].GetValue((int)Columns.rawMsg).ToString();
                        // Padding to 47 characters lets Substring(3, 5) run on stored rows shorter
                        // than 8 characters.
                        for (int i = msgs.Length; i < 47; i++)
                        { msgs += " "; }
                        msgs = msgs.Substring(3, 5);
                        if (pgn.Equals(msgs))
                        {
                            index = ctr;
                            break;
                        }
                    }

                    // No stored row has this key (its row has been written over or has left
                    // the buffer), so the message is added as a new row.
                    if (index < 0)
                    {
                        If_15765 = false;
                        return true;
                    }

                    // repeated first holds the stored row's raw text. Time_Stamp_Same_CAN then
                    // gets that text and the new raw text, both with spaces removed. Math.Abs
                    // makes the result non-negative, and it is stored as the relative time.
                    repeated = messages[index].GetValue((int)Columns.rawMsg).ToString(); // Meat of the message
                    // The index was found by searching messages but is applied to Fixed_Message.
                    // This relies on both lists holding the same rows at the same indexes.
                    Fixed_Message[index].SetValue(message_num, (int)Columns.msgNumber);
                    tmp_time = Math.Abs(Time_Stamp_Same_CAN(repeated.Replace(" ", ""), current_raw.Replace(" ", "")));
                    repeated = tmp_time.ToString();
                    Fixed_Message[index].SetValue(repeated, (int)Columns.relTS);
                    Fixed_Message[index].SetValue(abs_time, (int)Columns.absTS);
                    int k = index;
                    // Splits each text into chunks of msgperlines characters over consecutive rows
                    // starting at the matched row. Take msgperlines = 10 and a 25-character text.
                    // Row k gets characters 0-9 and 11 are removed, leaving 14. Row k+1 gets the
                    // next 10 and 11 are removed, leaving 3. Then the text is padded to 11,
                    // written to row k+2, and removed to empty, which ends the loop.
                    while (str_len > 0)
                    {
                        // Each text is padded to at least msgperlines + 1 characters. Without
                        // this, the Substring and Remove below would throw on the last, shorter
                        // chunk.
                        for (int i = currentMsg.Length; i <= MainForm.msgperlines; i++)
                        { currentMsg += " "; }
                        for (int i = decodemsg.Length; i <= MainForm.msgperlines; i++)
                        { decodemsg += " "; }
                        for (int i = shortmsg.Length; i <= MainForm.msgperlines; i++)
                        { shortmsg += " "; }
                        for (int i = asciimsg.Length; i <= MainForm.msgperlines; i++)
                        { asciimsg += " "; }

                        Fixed_Message[k].SetValue(currentMsg.Substring(0, MainForm.msgperlines), (int)Columns.rawMsg);
                        Fixed_Message[k].SetValue(decodemsg.Substring(0, MainForm.msgperlines), (int)Columns.decodeMsg);
                        Fixed_Message[k].SetValue(shortmsg.Substring(0, MainForm.msgperlines), (int)Columns.shortMsg);
                        Fixed_Message[k].SetValue(asciimsg.Substring(0, MainForm.msgperlines), (int)Columns.asciiMsg);
                        
                        // Removing msgperlines + 1 characters drops the written chunk and the one
                        // character that follows it.
                        currentMsg = currentMsg.Remove(0, MainForm.msgperlines + 1);
                        decodemsg = decodemsg.Remove(0, MainForm.msgperlines + 1);
                        shortmsg = shortmsg.Remove(0, MainForm.msgperlines + 1);
                        asciimsg = asciimsg.Remove(0, MainForm.msgperlines + 1);

                        // The loop ends when the rest is empty or starts with a space, meaning
                        // only padding is left. It also ends at the last row of the stored message
                        // (the next row is not a continuation row, or there is none), so a longer
                        // message is cut there rather than written over the next message's row or
                        // past the end.
                        if (currentMsg.StartsWith(" ") || currentMsg.Length == 0)  { break; }
                        if (k + 1 >= Fixed_Message.Count || Fixed_Message[k + 1][0] != "") { break; }
                        str_len = currentMsg.Length;
                        k++;
                    }
                    // Clears the local and shared flags before reporting that the stored message
                    // was replaced.
                    skip = false;
                    If_15765 = false;
                    
                    return false;  // Do not add. We replaced the message.
                }
            }

            // 29-bit messages go here
            else
            {
                // Standard messages are matched on the whole key against each stored row in order.
                // The first match is overwritten, and later matches are left as they are.
                for (int ctr = 0; ctr < messages.Count; ctr++)
                {
                    // Get the index of the current row again.
                    msgs = messages[ctr].GetValue((int)Columns.rawMsg).ToString();
                    repeated = messages[ctr].GetValue((int)Columns.rawMsg).ToString(); // Meat of the message
                    // Padding makes a short stored row exactly 47 characters long. Then Length -
                    // 42 gives 5 characters and Length - 36 gives 11, the same lengths as the new
                    // message's key.
                    for (int i = msgs.Length; i < 47; i++)
                    { msgs += " "; }

                    if (Eleven_bit)
                    {
                        msgs = msgs.Substring(3, msgs.Length - 42);
                    }
                    else
                    {
                        msgs = msgs.Substring(3, msgs.Length - 36);
                    }

                    if (pgn.Equals(msgs))
                    {
                        Fixed_Message[ctr].SetValue(message_num, (int)Columns.msgNumber);
                        tmp_time = Math.Abs(Time_Stamp_Same_CAN(repeated.Replace(" ", ""), current_raw.Replace(" ", "")));
                        repeated = tmp_time.ToString();
                        Fixed_Message[ctr].SetValue(repeated, (int)Columns.relTS);
                        Fixed_Message[ctr].SetValue(abs_time, (int)Columns.absTS);
                        // Unlike the ISO-TP path, the texts are stored whole in one row, not split
                        // over continuation rows.
                        Fixed_Message[ctr].SetValue(currentMsg, (int)Columns.rawMsg);
                        Fixed_Message[ctr].SetValue(decodemsg, (int)Columns.decodeMsg);
                        Fixed_Message[ctr].SetValue(shortmsg, (int)Columns.shortMsg);
                        Fixed_Message[ctr].SetValue(asciimsg, (int)Columns.asciiMsg);
                        Eleven_bit = false;
                        If_15765 = false;
                        return false;  // Do not add. We replaced the message.
                    }
                }         
            }

            // No stored row matched, so the flags are cleared and true tells the caller to add the
            // message as a new row.
            Eleven_bit = false;
            If_15765 = false;
            
            return true;
        }

        /// <summary>
        /// DeviceListStr is read as comma-separated name,id pairs. The event does nothing unless
        /// connected is set.
        /// </summary>
        private void SBE2Connect_DeviceListChangeEvent(string DeviceListStr)
        {
            if (connected)
            {
                // Re-Configure Devices
                string[] DeviceList = DeviceListStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // FilteredList collects the accepted names in list order. It stays empty when the
                // list is empty, has an odd count, or holds any id outside 0 to 31. An empty list
                // leads to the no-port status text below.
                string FilteredList = "";

                // Update Device Names
                lock (deviceNames)
                    lock (deviceIDs)
                        if (DeviceList.Length % 2 == 0 && DeviceList.Length != 0)
                        {
                            int deviceID;
                            // Even indexes hold names and odd indexes hold ids. For "A,3,B,7" the
                            // maps become 3→A and 7→B, with FilteredList "A,B". Pairs applied
                            // before a bad id stay in both maps, even though the list is cleared.
                            for (int i = 0; i < DeviceList.Length; i += 2)
                            {
                                // Out of bounds device ids should fail the update.
                                if (int.TryParse(DeviceList[i + 1], out deviceID) && deviceID >= 0 && deviceID < 32)
                                {
                                    // Both old mappings are removed before adding, each with its
                                    // reverse entry. Dictionary.Add throws on a duplicate key, and
                                    // this keeps the two maps inverse to each other when a name or
                                    // id moves.
                                    string oldName;
                                    int oldID;
                                    // For example, if id 3 belonged to "A" and "C,3" arrives, "A"
                                    // is removed from deviceIDs. Then 3→C and C→3 are added.
                                    if (deviceNames.TryGetValue(deviceID, out oldName))
                                        deviceIDs.Remove(oldName);
                                    if (deviceIDs.TryGetValue(DeviceList[i], out oldID))
                                        deviceNames.Remove(oldID);
                                    deviceNames.Remove(deviceID);
                                    deviceIDs.Remove(DeviceList[i]);
                                    deviceNames.Add(deviceID, DeviceList[i]);
                                    deviceIDs.Add(DeviceList[i], deviceID);
                                    // A comma goes before every name but the first. Since any
                                    // failure clears the list and stops the loop, the first name
                                    // added is always the one at index 0.
                                    if (i != 0)
                                        FilteredList += ",";
                                    FilteredList += DeviceList[i];
                                }
                                else
                                {
                                    FilteredList = string.Empty;
                                    break;
                                }
                            }
                        }

                // Update Default Preset
                configs[0].UpdateConfig(FilteredList, FilteredList);
                // configs[0] receives the whole filtered list. Its tooltip on the first preset
                // entry is refreshed even when the list is empty.
                STATUSBAR_ConfigTxRx.DropDownItems[0].ToolTipText = configs[0].GetToolTipText();

                // Re-Initialize the controls with the updated DeviceList
                STATUSBAR_TxDevices.DropDownItems.Clear();
                STATUSBAR_RxDevices.DropDownItems.Clear();

                // The Tx and Rx drop-downs were cleared just above. They are refilled only when at
                // least one device was accepted.
                if (!string.IsNullOrEmpty(FilteredList))
                {
                    STATUSBAR_TxDevices.Text = "Tx: \"Select Port(s)\"";
                    STATUSBAR_RxDevices.Text = "Rx: \"Select Port(s)\"";
                    STATUSBAR_TxDevices.ToolTipText = currentConfig.GetTxDevicesList(configs[0].TxDevices);
                    STATUSBAR_RxDevices.ToolTipText = currentConfig.GetRxDevicesList(configs[0].RxDevices);
                    string[] Devices = FilteredList.Split(',');

                    // Parse Devices for FTDI, SZ and COM Devices.
                    string ftdiDevices = string.Empty, comDevices = string.Empty;
                    // Names are sorted into presets by substring. A name containing "FTDI" or "SZ"
                    // goes to configs[1], and one containing "COM" goes to configs[2]. A name
                    // matching both goes to both, and one matching neither appears only in
                    // configs[0].
                    foreach (string Device in Devices)
                    {
                        if (Device.Contains("FTDI") || Device.Contains("SZ"))
                        {
                            if (!string.IsNullOrEmpty(ftdiDevices))
                                ftdiDevices += ",";
                            ftdiDevices += Device;
                        }
                        if (Device.Contains("COM"))
                        {
                            if (!string.IsNullOrEmpty(comDevices))
                                comDevices += ",";
                            comDevices += Device;
                        }
                    }
                    configs[1].UpdateConfig(ftdiDevices, ftdiDevices);
                    configs[2].UpdateConfig(comDevices, comDevices);
                    STATUSBAR_ConfigTxRx.DropDownItems[1].ToolTipText = configs[1].GetToolTipText();
                    STATUSBAR_ConfigTxRx.DropDownItems[2].ToolTipText = configs[2].GetToolTipText();
                    // All three preset entries are shown in bold once devices are present.
                    STATUSBAR_ConfigTxRx.DropDownItems[0].Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
                    STATUSBAR_ConfigTxRx.DropDownItems[1].Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
                    STATUSBAR_ConfigTxRx.DropDownItems[2].Font = new Font("Tahoma", 8.25f, FontStyle.Bold);

                    // Check to see if the previous current config is still valid, and if so, refresh it from the updated preset.
                    if (currentConfig.Name == configs[0].Name)
                        currentConfig = configs[0].Copy();
                    else if (currentConfig.Name == configs[1].Name)
                        currentConfig = configs[1].Copy();
                    else if (currentConfig.Name == configs[2].Name)
                        currentConfig = configs[2].Copy();

                    // One Tx and one Rx menu entry per device, each checked when currentConfig
                    // already lists that device.
                    foreach (string Device in Devices)
                    {
                        ToolStripMenuItem txEntry = new ToolStripMenuItem(Device);
                        txEntry.CheckOnClick = true;
                        txEntry.Checked = currentConfig.TxDevices.Contains(Device);
                        STATUSBAR_TxDevices.DropDownItems.Add(txEntry);

                        ToolStripMenuItem rxEntry = new ToolStripMenuItem(Device);
                        rxEntry.CheckOnClick = true;
                        rxEntry.Checked = currentConfig.RxDevices.Contains(Device);
                        STATUSBAR_RxDevices.DropDownItems.Add(rxEntry);
                    }
                }
                else
                {
                    // Shown when no device passed the filter. The tooltips are cleared to match.
                    STATUSBAR_TxDevices.Text = "Engine Present";
                    STATUSBAR_RxDevices.Text = "No Ports Open";
                    STATUSBAR_TxDevices.ToolTipText = string.Empty;
                    STATUSBAR_RxDevices.ToolTipText = string.Empty;
                }

                // Reconfigure Devices
                foreach (string device in currentConfig.RxDevices)
                {
                    // Each Rx device of the current config is connected when the refreshed default
                    // preset still lists it. Otherwise it is disconnected by id, if its name is
                    // still mapped. A name that is in neither is skipped.
                    if (configs[0].RxDevices.Contains(device))
                        SBE2Connect.ConnectToDevice(device);
                    else if (deviceIDs.ContainsKey(device))
                        SBE2Connect.DisconnectFromDevice(deviceIDs[device]);
                }
            }
        }

        /// <summary>
        /// Repaints the grid only when dirty is set. While live, it builds a window of numOfRows
        /// rows and writes it into grid rows 0 to numOfRows - 1. This relies on messageView_Resize
        /// having set RowCount to numOfRows. While paused, it only shows or hides rows around the
        /// scroll position.
        /// </summary>
        private void setRowTimer_Tick(object sender, EventArgs e)
        {
            if (dirty)
            {
                // Reorganize to avoid one lock per cell updated
                lock (messageList)
                    if (messageList.Count > 0)
                        lock (messageView)
                        {
                            if (!paused)
                            {
                                if (Watch_Message) // Check if we are troubleshooting only certain checksums.
                                {
                                    // Walks Fixed_Message from the end, adding each row at the
                                    // front so the newest ends up last. When the list runs out,
                                    // blank 11-slot rows are appended. With numOfRows = 5 and
                                    // three rows stored, the window is F0, F1, F2, blank, blank.
                                    // All four display cases build the same window.
                                    LinkedList<string[]> rows = new LinkedList<string[]>();
                                    int i = 0;
                                    //Puts messages at the bottom (0 - whatever)
                                    switch (CurrentDisplay)
                                    {
                                        case Display.Raw: i = Fixed_Message.Count - 1; while (rows.Count < numOfRows) { if (i >= 0) { string[] item = Fixed_Message[i--]; rows.AddFirst(item); } else { rows.AddLast(new string[11]); } } break;
                                        case Display.Decode: i = Fixed_Message.Count - 1; while (rows.Count < numOfRows) { if (i >= 0) { string[] item = Fixed_Message[i--]; rows.AddFirst(item); } else { rows.AddLast(new string[11]); } } break;
                                        case Display.Short: i = Fixed_Message.Count - 1; while (rows.Count < numOfRows) { if (i >= 0) { string[] item = Fixed_Message[i--]; rows.AddFirst(item); } else { rows.AddLast(new string[11]); } } break;
                                        case Display.Ascii: i = Fixed_Message.Count - 1; while (rows.Count < numOfRows) { if (i >= 0) { string[] item = Fixed_Message[i--]; rows.AddFirst(item); } else { rows.AddLast(new string[11]); } } break;
                                    }

                                    i = 0;
                                    foreach (string[] temp in rows)
                                    {
                                        // Slot 10 holds the text the colour filters match on, and
                                        // GetColors returns the fore colour then the back colour.
                                        // Blank padding rows pass null here.
                                        Color[] colors = colorFilters.GetColors(temp[(int)Columns.forColorFilter]);
                                        // Only the grid's 10 columns: under Mono, SetValues adds a
                                        // cell for slot 10 and then throws on its column index.
                                        messageView.Rows[i].SetValues(temp.Take(10).ToArray());
                                        // A style of the row's own: under Mono the rows made from
                                        // the template share one, which would colour them all alike.
                                        messageView.Rows[i].DefaultCellStyle = new DataGridViewCellStyle();
                                        messageView.Rows[i].DefaultCellStyle.ForeColor = colors[0];
                                        messageView.Rows[i++].DefaultCellStyle.BackColor = colors[1];
                                    }

                                    // screenRows keeps the window exactly as shown, so a
                                    // double-click on grid row r can find its data.
                                    screenRows = rows.ToArray();
                                    dirty = false;
                                }
                                else // Otherwise we are trying to troubleshoot normal messages (ABS Only).
                                {
                                    // Rows whose message number is empty and whose data lies only
                                    // in hidden columns are skipped, so i keeps falling while
                                    // rows.Count does not grow. Once i drops below 0, blank rows
                                    // fill the window, so the loop always ends.
                                    LinkedList<string[]> rows = new LinkedList<string[]>();
                                    int i = messageList.Count - 1;
                                    while (rows.Count < numOfRows)
                                    {
                                        if (i >= 0)
                                        {
                                            string[] item = messageList[i--];
                                            if (!string.IsNullOrEmpty(item[(int)Columns.msgNumber]) ||
                                                (Raw.Visible && !string.IsNullOrEmpty(item[(int)Columns.rawMsg])) ||
                                                (Decode.Visible && !string.IsNullOrEmpty(item[(int)Columns.decodeMsg])) ||
                                                (Short.Visible && !string.IsNullOrEmpty(item[(int)Columns.shortMsg])) ||
                                                (Ascii.Visible && !string.IsNullOrEmpty(item[(int)Columns.asciiMsg])))
                                                rows.AddFirst(item);
                                        }
                                        else
                                        {
                                            // Display single empty fow when we have no messages.
                                            rows.AddLast(new string[11]);
                                        }
                                    }

                                    i = 0;
                                    foreach (string[] row in rows)
                                    {
                                        Color[] colors = colorFilters.GetColors(row[(int)Columns.forColorFilter]);
                                        messageView.Rows[i].SetValues(row.Take(10).ToArray());
                                        messageView.Rows[i].DefaultCellStyle = new DataGridViewCellStyle();
                                        messageView.Rows[i].DefaultCellStyle.ForeColor = colors[0];
                                        messageView.Rows[i++].DefaultCellStyle.BackColor = colors[1];
                                    }

                                    screenRows = rows.ToArray();
                                    dirty = false;
                                }
                            }
                            else
                            {
                                // Do Partial Refreshes when user is paused to decrease locking.
                                int startVis = messageView.FirstDisplayedScrollingRowIndex;

                                // The window runs from numOfRows before the first visible row to 2
                                // × numOfRows after it, clamped to the grid. For example, startVis
                                // 100, numOfRows 20 and 500 rows give rows 80 to 139. A startVis
                                // of 20 or less starts the window at 0.
                                int begin = startVis > numOfRows ? startVis - numOfRows : 0;
                                int end = startVis + 2 * numOfRows >= messageView.Rows.Count - 1 ? messageView.Rows.Count : startVis + 2 * numOfRows;
                                for (int i = begin; i < end; i++)
                                {
                                    // A row is hidden only when all four data columns are hidden.
                                    if (!Raw.Visible && !Decode.Visible && !Short.Visible && !Ascii.Visible)
                                        messageView.Rows[i].Visible = false;
                                    else
                                        messageView.Rows[i].Visible = true;
                                }
                                dirty = false;
                            }
                        }
            }

        }

        /// <summary>
        /// Polls the engine and runs Disconnect as soon as it reports no connection.
        /// </summary>
        private void isConnectedTimer_Tick(object sender, EventArgs e)
        {
            if (!SBE2Connect.IsConnected())
                Disconnect();
        }

        private void messageView_copySelection_Click(object sender, EventArgs e)
        {
            // Clipboard.SetDataObject throws ExternalException when another process holds the
            // clipboard. This is reported to the user instead of being raised.
            if (messageView.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
            {
                try
                {
                    Clipboard.SetDataObject(messageView.GetClipboardContent());
                }
                catch (ExternalException)
                {
                    MessageBox.Show(this, "The Clipboard could not be accessed. Please try again.", Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // added to display only certain code/source address/PGN combination
        // it will override the control that works with filters
        private void watchMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles watch mode, in which the grid shows Fixed_Message. Both menu items showing
            // the mode are kept in the same checked state.
            Watch_Message = !Watch_Message;
            watchMessageToolStripMenuItem.Checked = Watch_Message;
            watchMessagesToolStripMenuItem.Checked = Watch_Message;
        }
        
        #region  MENU
        /// <summary>
        /// The context-menu items forward to the handlers of the matching main-menu entries.
        /// </summary>
        private void clearDisplayToolStripMenuItem_Click(object sender, EventArgs e) { MENU_DISPLAY_clear_Click(sender, e); }
        private void pauseResumeDisplayToolStripMenuItem_Click(object sender, EventArgs e) { MENU_DISPLAY_pauseResume_Click(sender, e); }
        private void rawToolStripMenuItem_Click(object sender, EventArgs e) { MENU_DISPLAY_mode_raw_Click(sender, e); }
        private void decodeToolStripMenuItem_Click(object sender, EventArgs e) { MENU_DISPLAY_mode_decode_Click(sender, e); }
        private void shortToolStripMenuItem_Click(object sender, EventArgs e) { MENU_DISPLAY_mode_short_Click(sender, e); }
        private void asciiToolStripMenuItem_Click(object sender, EventArgs e) { MENU_DISPLAY_mode_ascii_Click(sender, e); }
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e) { MENU_VIEW_options_Click(sender, e); }
        private void viewAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows every column, saves that in the settings, checks every column menu item, and
            // sets dirty so the timer repaints.
            MsgNum.Visible = Port.Visible = TxRx.Visible = Bus.Visible = RelTS.Visible = AbsTS.Visible = Raw.Visible = Decode.Visible = Short.Visible = Ascii.Visible = true;
            Properties.Settings.Default.ColMsgNumVis = Properties.Settings.Default.ColPortVis = Properties.Settings.Default.ColTxRxVis = Properties.Settings.Default.ColBusVis = Properties.Settings.Default.ColRelTSVis = Properties.Settings.Default.ColAbsTSVis = Properties.Settings.Default.ColRawVis = Properties.Settings.Default.ColDecodeVis = Properties.Settings.Default.ColShortVis = Properties.Settings.Default.ColAsciiVis = true;
            msgNumberToolStripMenuItem.Checked = portToolStripMenuItem.Checked = transmitRecieveToolStripMenuItem.Checked = busTypeToolStripMenuItem.Checked = relativeTimeToolStripMenuItem.Checked = absoluteTimeToolStripMenuItem.Checked = rawDataToolStripMenuItem.Checked = decodeDataToolStripMenuItem.Checked = shortDataToolStripMenuItem.Checked = asciiDataToolStripMenuItem.Checked = true;
            dirty = true;
        }
        /// <summary>
        /// Each toggle flips the column and its saved setting separately. The two therefore stay in
        /// step only if they agreed before the click.
        /// </summary>
        private void msgNumberToolStripMenuItem_Click(object sender, EventArgs e) { MsgNum.Visible = !MsgNum.Visible; Properties.Settings.Default.ColMsgNumVis = !Properties.Settings.Default.ColMsgNumVis; dirty = true; }
        private void portToolStripMenuItem_Click(object sender, EventArgs e) { Port.Visible = !Port.Visible; Properties.Settings.Default.ColPortVis = !Properties.Settings.Default.ColPortVis; dirty = true; }
        private void transmitRecieveToolStripMenuItem_Click(object sender, EventArgs e) { TxRx.Visible = !TxRx.Visible; Properties.Settings.Default.ColTxRxVis = !Properties.Settings.Default.ColTxRxVis; dirty = true; }
        private void busTypeToolStripMenuItem_Click(object sender, EventArgs e) { Bus.Visible = !Bus.Visible; Properties.Settings.Default.ColBusVis = !Properties.Settings.Default.ColBusVis; dirty = true; }
        private void relativeTimeToolStripMenuItem_Click(object sender, EventArgs e) { RelTS.Visible = !RelTS.Visible; Properties.Settings.Default.ColRelTSVis = !Properties.Settings.Default.ColRelTSVis; dirty = true; }
        private void absoluteTimeToolStripMenuItem_Click(object sender, EventArgs e) { AbsTS.Visible = !AbsTS.Visible; Properties.Settings.Default.ColAbsTSVis = !Properties.Settings.Default.ColAbsTSVis; dirty = true; }
        private void rawDataToolStripMenuItem_Click(object sender, EventArgs e) { Raw.Visible = !Raw.Visible; Properties.Settings.Default.ColRawVis = !Properties.Settings.Default.ColRawVis; dirty = true; }
        private void decodeDataToolStripMenuItem_Click(object sender, EventArgs e) { Decode.Visible = !Decode.Visible; Properties.Settings.Default.ColDecodeVis = !Properties.Settings.Default.ColDecodeVis; dirty = true; }
        private void shortDataToolStripMenuItem_Click(object sender, EventArgs e) { Short.Visible = !Short.Visible; Properties.Settings.Default.ColShortVis = !Properties.Settings.Default.ColShortVis; dirty = true; }
        private void asciiDataToolStripMenuItem_Click(object sender, EventArgs e) { Ascii.Visible = !Ascii.Visible; Properties.Settings.Default.ColAsciiVis = !Properties.Settings.Default.ColAsciiVis; dirty = true; }
        private void hideAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hides every column, saves that, and unchecks every column menu item. With all four
            // data columns hidden, the paused refresh also hides the rows.
            MsgNum.Visible = Port.Visible = TxRx.Visible = Bus.Visible = RelTS.Visible = AbsTS.Visible = Raw.Visible = Decode.Visible = Short.Visible = Ascii.Visible = false;
            Properties.Settings.Default.ColMsgNumVis = Properties.Settings.Default.ColPortVis = Properties.Settings.Default.ColTxRxVis = Properties.Settings.Default.ColBusVis = Properties.Settings.Default.ColRelTSVis = Properties.Settings.Default.ColAbsTSVis = Properties.Settings.Default.ColRawVis = Properties.Settings.Default.ColDecodeVis = Properties.Settings.Default.ColShortVis = Properties.Settings.Default.ColAsciiVis = false;
            msgNumberToolStripMenuItem.Checked = portToolStripMenuItem.Checked = transmitRecieveToolStripMenuItem.Checked = busTypeToolStripMenuItem.Checked = relativeTimeToolStripMenuItem.Checked = absoluteTimeToolStripMenuItem.Checked = rawDataToolStripMenuItem.Checked = decodeDataToolStripMenuItem.Checked = shortDataToolStripMenuItem.Checked = asciiDataToolStripMenuItem.Checked = false;
            dirty = true;
        }
        /// <summary>
        /// Copies the selected message-file line as it stands, comment text included.
        /// </summary>
        private void messageFileView_copySelection_Click(object sender, EventArgs e)
        {
            if(messageFileView.SelectedIndex >= 0)
            {
                string selectedRow = messageFileView.SelectedItem.ToString();
                if(!string.IsNullOrEmpty(selectedRow))
                    Clipboard.SetText(selectedRow);
            }
        }
        private void loadMessageFileToolStripMenuItem_Click(object sender, EventArgs e) { MENU_MESSAGE_messageFile_Click(sender, e); }
        private void editMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The context menu's screen position is turned into list coordinates to find the item
            // under it. IndexFromPoint gives -1 when no item is there.
            int index = messageFileView.IndexFromPoint(messageFileView.PointToClient(new Point(messageFileViewContextMenu.Left, messageFileViewContextMenu.Top)));
            if (index != -1)
            {
                string selectedRow = messageFileView.Items[index].ToString();
                if (!string.IsNullOrEmpty(selectedRow))
                {
                    // Everything from the first double quote on is dropped and the rest is
                    // trimmed. "01 02 03 \"note\"" becomes "01 02 03". A line that starts with a
                    // quote ends up empty and is not used.
                    int IndexOfInvertedComma = selectedRow.IndexOf('"');
                    if(IndexOfInvertedComma != -1)
                        selectedRow = selectedRow.Remove(IndexOfInvertedComma).Trim();

                    if (!string.IsNullOrEmpty(selectedRow))
                    {
                        sendMessage.MessageComboText = selectedRow;
                        if(!sendMessage.Visible)
                            sendMessage.Show(this);
                    }
                }
            }
        }

        private void editMessageFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the file named by recentFile1.Text in Notepad, but only if that file exists.
            if (File.Exists(recentFile1.Text))
                Process.Start("notepad.exe", recentFile1.Text);
        }

        private void notepadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("notepad.exe");
        }
        #endregion

        #region NONMENUAND_EVENTS
        /// <summary>
        /// A key pressed with any modifier is ignored entirely. A key mapped as a quick key still
        /// falls through to the D, R, Escape, Home and End handling below.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            //Disallow if other keys used
            if (e.Control || e.Alt || e.Shift)
                return;

            #region MSG_FILE_KEYPRESS
            // The key name is lowercased, and for digit keys the leading letter is dropped.
            // Keys.D5 gives "d5", then "5", while Keys.A gives "a".
            string temp_message_file_key = e.KeyCode.ToString().ToLower();
            // Ensure we can have numeric keys (shown as D<number>)
            if (
                    e.KeyCode == Keys.D0 ||
                    e.KeyCode == Keys.D1 ||
                    e.KeyCode == Keys.D2 ||
                    e.KeyCode == Keys.D3 ||
                    e.KeyCode == Keys.D4 ||
                    e.KeyCode == Keys.D5 ||
                    e.KeyCode == Keys.D6 ||
                    e.KeyCode == Keys.D7 ||
                    e.KeyCode == Keys.D8 ||
                    e.KeyCode == Keys.D9
                )
                // strip out the first character.
                temp_message_file_key = temp_message_file_key.Substring(1);

            if (quickKeyTable.ContainsKey(temp_message_file_key))
            {
                MessageFileViewQK row_data;
                if (quickKeyTable.TryGetValue(temp_message_file_key, out row_data))
                {
                    // Sends the stored message straight to the Tx devices and selects its line in
                    // the message-file list.
                    SendDataToTxDevices(row_data.message);
                    messageFileView.SelectedIndex = row_data.index;
                }
                else
                {
                    if (!sendMessage.Visible)
                        sendMessage.Show(this);
                    sendMessage.MessageComboText = row_data.message;
                }
            }
            #endregion

            if (e.KeyCode == Keys.D)
            {
                // D switches the display mode, R resends the text in the send dialog if there is
                // any, and Escape pauses or resumes.
                TSB_displayMode_Click(null, null);
                return;
            }

            if (e.KeyCode == Keys.R)
            {
                if (!string.IsNullOrEmpty(sendMessage.MessageComboText))
                {
                    sendMessage.sendButton_Click(null, null);
                }
                return;
            }

            if (e.KeyCode == Keys.Escape) { MENU_DISPLAY_pauseResume_Click(null, null); return; }

            // Home and End keys on messageView

            // The first visible column is used, as a hidden or missing cell cannot be made current.
            DataGridViewColumn firstColumn = messageView.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            // Home and End act only when the event came from a grid that has at least one row and
            // a visible column.
            if (sender is DataGridView && firstColumn != null && messageView.RowCount > 0)
            {
                if (e.KeyCode == Keys.Home)
                {
                    messageView.CurrentCell = messageView[firstColumn.Index, 0];
                }
                if (e.KeyCode == Keys.End)
                {
                    messageView.CurrentCell = messageView[firstColumn.Index, messageView.RowCount-1];
                }
            }
        }

        private void messageView_Resize(object sender, EventArgs e)
        {
            lock (messageView)
            {
                // Rows that fit in the grid's height. For example, height 400, splitter width 4
                // and row height 22 give (400 - 8) / 22 = 17 in integer division, minus 1 = 16.
                // Negative results are clamped to 0.
                numOfRows = (messageView.Height - (splitContainer.SplitterWidth * 2)) / messageView.RowTemplate.Height - 1;
                
                if(numOfRows < 0)
                    numOfRows = 0;

                // While live, the grid is rebuilt with exactly numOfRows rows, which the timer's
                // Rows[i] writes depend on. While paused, the rows are kept so the user's scroll
                // position survives.
                if (!paused)
                {
                    messageView.Rows.Clear();
                    messageView.RowCount = numOfRows;
                }
            }
            dirty = true;
        }

        /// <summary>
        /// Fills cells of the virtual grid from Fixed_Message in watch mode and from messageList
        /// otherwise, by row index. A grid row past the end of its list gets no value. An empty
        /// raw, decode, short or ASCII cell sets dirty so the timer repaints.
        /// </summary>
        private void messageView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            lock (messageList)
                if (Watch_Message)
                {
                    if (Fixed_Message.Count > e.RowIndex)
                    {
                        string[] row = Fixed_Message[e.RowIndex];
                        if (e.ColumnIndex == (int)Columns.rawMsg || e.ColumnIndex == (int)Columns.decodeMsg || e.ColumnIndex == (int)Columns.shortMsg || e.ColumnIndex == (int)Columns.asciiMsg)
                            if (string.IsNullOrEmpty(row[e.ColumnIndex]))
                                dirty = true;
                        e.Value = row[e.ColumnIndex];
                    }
                }
                else if (messageList.Count > e.RowIndex)
                {
                    string[] row = messageList[e.RowIndex];
                    if (e.ColumnIndex == (int)Columns.rawMsg || e.ColumnIndex == (int)Columns.decodeMsg || e.ColumnIndex == (int)Columns.shortMsg || e.ColumnIndex == (int)Columns.asciiMsg)
                        if (string.IsNullOrEmpty(row[e.ColumnIndex]))
                            dirty = true;
                    e.Value = row[e.ColumnIndex];
                }
        }

        /// <summary>
        /// After the comment is stripped, a line that TryFormatHexString accepts is sent in its
        /// reformatted form. Any other line is put into the send dialog, which is opened if hidden,
        /// so the user can edit it.
        /// </summary>
        private void messageFileView_DoubleClick(object sender, EventArgs e)
        {
            if (messageFileView.SelectedIndex >= 0)
            {
                string selectedRow = messageFileView.SelectedItem.ToString();
                if (!string.IsNullOrEmpty(selectedRow))
                {
                    int indexOfInvertedComma = selectedRow.IndexOf('"');
                    if (indexOfInvertedComma != -1)
                        selectedRow = selectedRow.Remove(indexOfInvertedComma).Trim();
                    // Check if it is valid hex string, send if true
                    if (TryFormatHexString(selectedRow, out selectedRow, false, false))
                        SendDataToTxDevices(selectedRow);
                    else
                    {
                        if (!sendMessage.Visible)
                            sendMessage.Show(this);
                        sendMessage.MessageComboText = selectedRow;
                    }
                }
            }
        }

        /// <summary>
        /// Blocks every key character that is neither numeric nor a control character, so digits
        /// and editing keys such as Backspace still work.
        /// </summary>
        public static void NumberOnlyTextBox_KeyPress(object sender, KeyPressEventArgs e) { if (!char.IsNumber(e.KeyChar) && !char.IsControl(e.KeyChar)) { e.Handled = true; } }
        /* The purpose of this method is to handle single color filters for users.
         * It works in tandem with colorFilters.ColorFilterMsg, which stores the temporary value */
        private void messageView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0) // Select only if we double-click row data, not column headers.
            {
                lock (messageList)
                {
                    // In watch mode the grid shows the rows of Fixed_Message.
                    MessageList shown = Watch_Message ? Fixed_Message : messageList;
                    // Paused, grid row r shows entry r. Live, it shows row r as last put on screen,
                    // where rows whose data is all in hidden columns are skipped. Blank padding rows
                    // have no slot 10.
                    string[] row = shown.Count <= e.RowIndex ? null
                        : paused ? shown[e.RowIndex] : screenRows.ElementAtOrDefault(e.RowIndex);
                    // Blank padding rows and rows past the end of the list carry no filter text,
                    // so they are ignored.
                    if (row != null && row[(int)Columns.forColorFilter] != null)
                    {
                        // Keeps the first comma-separated field of the filter text minus its last
                        // 6 characters. A 14-character field keeps its first 8.
                        int digitsToSkip = row[(int)Columns.forColorFilter].Split(',')[0].Length - 6;
                        string selectedRow = row[(int)Columns.forColorFilter].Split(',')[0].Substring(0, digitsToSkip);

                        // The text is handed to colorFilters through ColorFilterMsg before the
                        // colour filter dialog is opened, so the dialog can start from this
                        // message.
                        colorFilters.ColorFilterMsg = selectedRow;
                        MENU_DISPLAY_colorFilters_Click(null, null);
                    }
                }
            }
        }
        #endregion
    }
}
