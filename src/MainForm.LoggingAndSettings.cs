/*
 * Manages the message grid's pause state, turns header bytes into bus and direction text, and
 * drives the start and stop of logging. It also restores and saves window, column and menu
 * settings, and reformats hex input. StartOrStopLogging checks logger.CurrentLogging to choose
 * between StartLogging and StopLogging. Both update menus through the ChangeLog… helpers, which
 * move work to the UI thread, and they bracket the log with logger.WriteHeader and
 * logger.WriteFooter. SetPause and StartLogging share a Monitor lock on messageView, and
 * StartLogging locks firmware_lookup while reading the versions that answer its device query.
 * LoadSettings runs before LoadMoreSettings, and SaveSettings writes back the same keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using SelveDor.Properties;
using System.Drawing;
using System.Threading;
using System.Diagnostics;

namespace SelveDor
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Switches the grid between a live view with a fixed number of rows and a paused,
        /// virtual-mode view sized to the whole message store. When called off the UI thread it
        /// re-enters itself through Invoke. Invoke blocks the caller until the UI thread has
        /// applied the change, unlike the BeginInvoke used by the logging status helpers.
        /// </summary>
        public void SetPause(bool pause)
        {
            if (messageView.InvokeRequired)
            {
                SetPauseCallback d = new SetPauseCallback(SetPause);
                this.Invoke(d, new object[] { pause });
            }
            else
            {
                // The list's Paused flag is set before the grid lock is taken, so it changes even
                // if the lock has to wait.
                messageList.Paused = pause;

                // The same messageView lock is held by StartLogging while it reads column order.
                // The row-count swap and that read therefore never overlap.
                Monitor.Enter(messageView);
                try
                {
                    if (pause)
                    {
                        paused = true;
                        TSB_pauseResume.Image = Resources.paused;
                        STATUSBAR_scrollPause.Text = "Paused";
                        // Existing rows are cleared first, so the new RowCount builds the grid
                        // from empty rather than trimming or extending old rows.
                        messageView.Rows.Clear();
                        if (Watch_Message)
                        {
                            // When Watch_Message is set, the paused view is sized from
                            // Fixed_Message instead of messageList.
                            messageView.RowCount = Fixed_Message.Count;
                        }
                        else
                        {
                        messageView.RowCount = messageList.Count; //Filter the gridview but not the List
                        }
                        messageView.VirtualMode = true;
                        // Scrolls to the end only when there are more rows than fit the live view.
                        // For example, with numOfRows of 30 and 500 messages, the first displayed
                        // row becomes 499.
                        if (messageView.RowCount > numOfRows)
                        {
                            messageView.FirstDisplayedScrollingRowIndex = messageView.RowCount - 1;
                            // Either scroll index can be -1 when nothing is displayed. The guard
                            // keeps the CurrentCell lookup from using a negative index.
                            if (messageView.FirstDisplayedScrollingColumnIndex >= 0 && messageView.FirstDisplayedScrollingRowIndex >= 0)
                            {
                                messageView.CurrentCell = messageView[messageView.FirstDisplayedScrollingColumnIndex, messageView.FirstDisplayedScrollingRowIndex];
                            }
                        }
                    }
                    else
                    {
                        paused = false;
                        TSB_pauseResume.Image = Resources.ready;
                        STATUSBAR_scrollPause.Text = "Scroll";

                        // Virtual mode is turned off before clearing, so the grid goes back to
                        // holding exactly numOfRows ordinary rows. The dirty flag is set after
                        // that.
                        messageView.VirtualMode = false;
                        messageView.Rows.Clear();
                        messageView.RowCount = numOfRows;
                        dirty = true;
                    }
                }
                finally
                {
                    Monitor.Exit(messageView);
                }
            }
        }

        /// <summary>
        /// Bit 0x02 chooses "Tx" over "Rx", and bit 0x04 adds " CMD". For example, header 0x06
        /// gives "Tx CMD", 0x04 gives "Rx CMD" and 0x00 gives "Rx".
        /// </summary>
        static private  string IsTXRX(byte header)
        {
            return ((((header & 0x02) == 0x02) ? "Tx" : "Rx") + (((header & 0x04) == 0x04) ? " CMD" : ""));
        }

        /// <summary>
        /// Masks the header with Headers.BusTypeMask and maps the result to a display name.
        /// </summary>
        public string GetBusType(byte header)
        {
            //Make sure this switch stays in sync with the one in BusMessage.cs
            byte busType = (byte)(header & (byte)Headers.BusTypeMask);

            // Entries in HeaderBusType are checked before the fixed switch, so a dictionary entry
            // overrides the built-in name for the same code.
            if(HeaderBusType.ContainsKey(busType))
            {
                return HeaderBusType[busType].name ;
            }


            switch (busType)
            {
                case (byte)Headers.NOT_USED1:
                    return "Not Used";
                case (byte)Headers.CFG:
                    return "CFG";
                case (byte)Headers.KW82:
                    return "KW82";
                case (byte)Headers.KW71:
                    return "KW71";
                case (byte)Headers.IIC:
                    return "IIC";
                case (byte)Headers.KW2000:
                    return "KW2000";
                case (byte)Headers.IDB:
                    return "IDB";
                case (byte)Headers.ACP:
                    return "ACP";
                case (byte)Headers.EANDC:
                    return "E&C";
                case (byte)Headers.J1708:
                    return "J1708";
                case (byte)Headers.CAN1:
                    return "CAN1";
                case (byte)Headers.CAN2:
                    return "CAN2";
                case (byte)Headers.C2:
                    return "C2";
                case (byte)Headers.AOS:
                    return "AOS";
                case (byte)Headers.SPI:
                    return "SPI";
                case (byte)Headers.NOT_USED2:
                    return "Not Used";
                case (byte)Headers.UART:
                    return "UART";
                case (byte)Headers.J1850:
                    return "J1850";
                case (byte)Headers.BEAN1:
                    return "BEAN1";
                case (byte)Headers.BEAN2:
                    return "BEAN2";
                case (byte)Headers.DESIP:
                    return "DESIP";
                case (byte)Headers._50UART:
                    return "50UART";
                case (byte)Headers.IE:
                    return "IE";
                case (byte)Headers.LIN:
                    return "LIN";
                case (byte)Headers.CAN3:
                    return "CAN3";
                case (byte)Headers.CAN4:
                    return "CAN4";
                case (byte)Headers.NOT_USED3:
                    return "Not Used";
                case (byte)Headers.NOT_USED4:
                    return "Not Used";
                case (byte)Headers.NOT_USED5:
                    return "Not Used";
                case (byte)Headers.NOT_USED6:
                    return "Not Used";
                case (byte)Headers.NOT_USED7:
                    return "Not Used";
                case (byte) Headers.EXTENDED_ID:
                    return "Extended ID";
                // Reached for any masked value that matches neither the dictionary nor a case
                // label.
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Uses the same masking as GetBusType. A HeaderBusType entry's completionCode flag decides
        /// first; otherwise a fixed list of buses does. In both paths, bit 0x04 (the bit IsTXRX
        /// shows as " CMD") forces false.
        /// </summary>
        public bool HasCompletionCode(byte header)
        {
            if (HeaderBusType.ContainsKey((byte)(header & (byte)Headers.BusTypeMask)))
            {
                return HeaderBusType[(byte)(header & (byte)Headers.BusTypeMask)].completionCode && !((header & 0x04) == 0x04) ;
            }

            switch ((byte)(header & (byte)Headers.BusTypeMask))
            {
                case (byte)Headers.ACP:
                case (byte)Headers.CAN1:
                case (byte)Headers.CAN2:
                case (byte)Headers.C2:
                case (byte)Headers.AOS:
                case (byte)Headers.J1850:
                case (byte)Headers.BEAN1:
                case (byte)Headers.BEAN2:
                case (byte)Headers.LIN:
                case (byte)Headers.CAN3:
                case (byte)Headers.CAN4:
                    // For example, a header whose bus bits are CAN1 returns true when 0x04 is
                    // clear and false when it is set.
                    return !((header & 0x04) == 0x04);
                default:
                    return false;
            }

        }

        /// <summary>
        /// Toggles logging. If the logger is Off, logging starts in logType; otherwise the current
        /// log is stopped. The stop branch uses the caller's logType only to choose which menu item
        /// to re-check or which controls to re-enable.
        /// </summary>
        public void StartOrStopLogging(Logger.Logging logType)
        {
            if (logger.CurrentLogging == Logger.Logging.Off)
            {
                if (logType == Logger.Logging.WYSIWYG)
                {
                    // WYSIWYG logging builds its header from the visible grid columns, so it is
                    // refused when there are none.
                    if (messageView.Columns.Cast<DataGridViewColumn>().Any(c => c.Visible))
                    {
                        // Column reordering and display-mode controls stay disabled while WYSIWYG
                        // logging runs. StartLogging records the column order once, and only the
                        // stop branches below turn these controls back on.
                        messageView.AllowUserToOrderColumns = false;
                        visibleColumnsToolStripMenuItem.Enabled = false;
                        TSB_displayMode.Enabled = false;
                        displayModeToolStripMenuItem.Enabled = false;
                        MENU_DISPLAY_mode.Enabled = false;
                        StartLogging(Logger.Logging.WYSIWYG);
                    }
                    else
                    {
                        MessageBox.Show(this, "WYSIWYG logging cannot be started with no visible columns.", Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // The error path clears the WYSIWYG menu check so the menu does not show
                        // logging as running.
                        MENU_LOG_WYSIWYG.Checked = false;
                    }
                }
                else
                {
                    StartLogging(logType);
                }
            }
            else
            {
                // In single-file mode the user gives a comment and then a destination. Cancelling
                // the comment dialog leaves logging running.
                if (!Settings.Default.MultiFileLoggingEnabled)
                {
                    DialogResult result = logFileComment.ShowDialog(this);

                    if (result == DialogResult.OK)
                    {
                        saveLogFileDlg.Title = logType + " Log File";
                        saveLogFileDlg.OverwritePrompt = true;
                        DialogResult saveResult = saveLogFileDlg.ShowDialog(this);
                        // If the save dialog is cancelled, logging is still stopped, and
                        // StopLogging is passed an empty path.
                        string filePath = string.Empty;

                        if (saveResult == DialogResult.OK)
                        {
                            filePath = saveLogFileDlg.FileName;
                        }
                        StopLogging(logFileComment.Comment, filePath);
                        if (logType == Logger.Logging.WYSIWYG)
                        {
                            messageView.AllowUserToOrderColumns = true;
                            visibleColumnsToolStripMenuItem.Enabled = true;
                            TSB_displayMode.Enabled = true;
                            displayModeToolStripMenuItem.Enabled = true;
                            MENU_DISPLAY_mode.Enabled = true;
                        }
                    }
                    else
                    {
                        // Logging continues after the comment dialog is cancelled. The item for
                        // logType is re-checked, since the click is treated as a stop request and
                        // would otherwise leave the item unchecked while the log is still active.
                        switch (logType)
                        {
                            case Logger.Logging.Raw:
                                MENU_LOG_rawData.Checked = true;
                                break;
                            case Logger.Logging.Decode:
                                MENU_LOG_decodeData.Checked = true;
                                break;
                            case Logger.Logging.Short:
                                MENU_LOG_shortData.Checked = true;
                                break;
                            case Logger.Logging.ASCII:
                                MENU_LOG_asciiData.Checked = true;
                                break;
                            case Logger.Logging.WYSIWYG:
                                MENU_LOG_WYSIWYG.Checked = true;
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // Multi-file mode stops without prompting. It passes an empty comment and the
                    // logger's current file path.
                    StopLogging("", logger.CurrentLogFile);
                    if (logType == Logger.Logging.WYSIWYG)
                    {
                        messageView.AllowUserToOrderColumns = true;
                        visibleColumnsToolStripMenuItem.Enabled = true;
                        TSB_displayMode.Enabled = true;
                        displayModeToolStripMenuItem.Enabled = true;
                        MENU_DISPLAY_mode.Enabled = true;
                    }
                }
            }
        }

        // This deletage enables asynchronous calls for changing the logging status
        public delegate void ChangeLoggingStatusCallback(string status);
        /// <summary>
        /// BeginInvoke queues the update and returns at once when called off the UI thread, so the
        /// status text changes later on the UI thread.
        /// </summary>
        public void ChangeLoggingStatus(string status)
        {
            if (STATUSBAR.InvokeRequired)
            {
                Trace.WriteLine("not in right thread to do gui stuff...");
                STATUSBAR.BeginInvoke(new ChangeLoggingStatusCallback(ChangeLoggingStatus), new object[] { status });
                return;
            }
            Trace.WriteLine("Log is now " + status);
            STATUSBAR_logging.Text = "Log: " + status;
        }

        // This deletage enables asynchronous calls for changing the logging menu items
        public delegate void ChangeLogMenuItemCallback(bool status, ToolStripMenuItem item);
        /// <summary>
        /// Enabling an item also unchecks it; disabling leaves its check mark alone. StartLogging
        /// disables items with false, and StopLogging re-enables them with true.
        /// </summary>
        public void ChangeLogMenuItem(bool status, ToolStripMenuItem item)
        {
            if (MENU.InvokeRequired)
            {
                Trace.WriteLine("not in right thread to do gui stuff...");
                MENU.BeginInvoke(new ChangeLogMenuItemCallback(ChangeLogMenuItem), new object[] { status, item });
                return;
            }
            Trace.WriteLine("Log item is now " + status);
            item.Enabled = status;
            if (status)
                item.Checked = false;

        }

        // This deletage enables asynchronous calls for changing the logging menu items
        public delegate void ChangeLogMenuItemCheckedCallback(bool status, ToolStripMenuItem item);
        /// <summary>
        /// Sets only the check mark, going through the same BeginInvoke marshalling as
        /// ChangeLogMenuItem.
        /// </summary>
        public void ChangeLogMenuItemChecked(bool status, ToolStripMenuItem item)
        {
            if (MENU.InvokeRequired)
            {
                Trace.WriteLine("not in right thread to do gui stuff...");
                MENU.BeginInvoke(new ChangeLogMenuItemCheckedCallback(ChangeLogMenuItemChecked), new object[] { status, item });
                return;
            }
            Trace.WriteLine("Log item is now " + status);
            item.Checked = status;
        }

        /// <summary>
        /// Each log type disables the other four format items plus the multi-file and decimation
        /// items, checks its own item and sets the status text. Then it locks the options dialog
        /// controls, collects firmware versions and writes the log header.
        /// </summary>
        public void StartLogging(Logger.Logging logType)
        {
            switch (logType)
            {
                case Logger.Logging.Raw:
                    ChangeLogMenuItem(false, MENU_LOG_decodeData);
                    ChangeLogMenuItem(false, MENU_LOG_shortData);
                    ChangeLogMenuItem(false, MENU_LOG_asciiData);
                    ChangeLogMenuItem(false, MENU_LOG_WYSIWYG);
                    ChangeLogMenuItem(false, MENU_LOG_EnableMultiFileLogging);
                    ChangeLogMenuItem(false, MENU_LOG_EnableLogDecimination);
                    ChangeLogMenuItemChecked(true, MENU_LOG_rawData);
                    ChangeLoggingStatus("Raw");
                    break;

                case Logger.Logging.Decode:
                    ChangeLogMenuItem(false, MENU_LOG_rawData);
                    ChangeLogMenuItem(false, MENU_LOG_shortData);
                    ChangeLogMenuItem(false, MENU_LOG_asciiData);
                    ChangeLogMenuItem(false, MENU_LOG_WYSIWYG);
                    ChangeLogMenuItem(false, MENU_LOG_EnableMultiFileLogging);
                    ChangeLogMenuItem(false, MENU_LOG_EnableLogDecimination);
                    ChangeLogMenuItemChecked(true, MENU_LOG_decodeData);
                    ChangeLoggingStatus("Decode");
                    break;

                case Logger.Logging.Short:
                    ChangeLogMenuItem(false, MENU_LOG_rawData);
                    ChangeLogMenuItem(false, MENU_LOG_decodeData);
                    ChangeLogMenuItem(false, MENU_LOG_asciiData);
                    ChangeLogMenuItem(false, MENU_LOG_WYSIWYG);
                    ChangeLogMenuItem(false, MENU_LOG_EnableMultiFileLogging);
                    ChangeLogMenuItem(false, MENU_LOG_EnableLogDecimination);
                    ChangeLogMenuItemChecked(true, MENU_LOG_shortData);
                    ChangeLoggingStatus("Short");
                    break;
                case Logger.Logging.ASCII:
                    ChangeLogMenuItem(false, MENU_LOG_rawData);
                    ChangeLogMenuItem(false, MENU_LOG_decodeData);
                    ChangeLogMenuItem(false, MENU_LOG_shortData);
                    ChangeLogMenuItem(false, MENU_LOG_WYSIWYG);
                    ChangeLogMenuItem(false, MENU_LOG_EnableMultiFileLogging);
                    ChangeLogMenuItem(false, MENU_LOG_EnableLogDecimination);
                    ChangeLogMenuItemChecked(true, MENU_LOG_asciiData);
                    ChangeLoggingStatus("ASCII");
                    break;

                case Logger.Logging.WYSIWYG:
                    ChangeLogMenuItem(false, MENU_LOG_rawData);
                    ChangeLogMenuItem(false, MENU_LOG_decodeData);
                    ChangeLogMenuItem(false, MENU_LOG_shortData);
                    ChangeLogMenuItem(false, MENU_LOG_asciiData);
                    ChangeLogMenuItem(false, MENU_LOG_EnableMultiFileLogging);
                    ChangeLogMenuItem(false, MENU_LOG_EnableLogDecimination);
                    ChangeLogMenuItemChecked(true, MENU_LOG_WYSIWYG);
                    ChangeLoggingStatus("WYSIWYG");
                    break;

                // Any other value changes no menus but still goes on to the options, firmware
                // query and header below.
                default:
                    break;
            }
            //Options - disable multi-file log enable
            options.EnableMultiFileLoggingCheckBox(false);
            options.EnableMultiFileLoggingSettingsGroupBox(false);
            options.EnableDeciminationCheckBox(false);
            options.EnableDeciminationStepUpDown(false);
            // Builds entries of the form "device - version", separated by commas, with one entry
            // per Rx device in list order.
            string version = "";

            // write out firmware version of devices
            if (currentConfig.RxDevices.Count > 0)
            {
                // numOfDevices holds the device count only while the version query is in flight,
                // and is set back to 0 after the wait.
                numOfDevices = currentConfig.RxDevices.Count;
                // The handle is made before the query, so an answer that comes at once is not lost.
                GetFirmwareEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                SendDataToRxDevices("08 92"); // Version
                // Waits at most one second and continues whether or not the event was signalled. A
                // device with no entry in firmware_lookup gets the timeout text, for example "A -
                // 1.2,B - ERROR: Firmware Event Timed Out".
                GetFirmwareEvent.WaitOne(1000, false);      // wait (1 sec max)
                numOfDevices = 0;

                Monitor.Enter(firmware_lookup);
                try
                {
                    for (int i = 0; i < currentConfig.RxDevices.Count; i++)
                    {
                        if (i != 0)
                        {
                            version += ",";
                        }
                        version += currentConfig.RxDevices[i] + " - ";
                        if (firmware_lookup.ContainsKey(currentConfig.RxDevices[i]))
                        {
                            version += firmware_lookup[currentConfig.RxDevices[i]];
                        }
                        else
                        {
                            version += "ERROR: Firmware Event Timed Out";
                        }

                    }
                    // The lookup is emptied inside the lock, so the next StartLogging cannot pick
                    // up versions from an earlier query.
                    firmware_lookup.Clear();
                }
                finally
                {
                    Monitor.Exit(firmware_lookup);
                }

            }
            else
            {
                version = "ERROR: No Devices Connected";
            }


            // These flags only describe the session in the header. They are read after the
            // firmware query completes or times out.
            bool filtered = filters.isFiltered();
            bool emulated = emulation.isEmulation();
            bool decimation;

            decimation = options.isDecimation();

            // For WYSIWYG logging, the header and WYSIWYG_ColumnOrder come from the visible
            // columns in DisplayIndex order. If no column is visible, both stay null, and a null
            // header array is passed to WriteHeader.
            if (logType == Logger.Logging.WYSIWYG)
            {
                string[] columnHeader = null;
                WYSIWYG_ColumnOrder = null;
                Monitor.Enter(messageView);
                try
                {
                    // Mono leaves GetColumnCount, GetFirstColumn and GetNextColumn unimplemented.
                    DataGridViewColumn[] visColumns = messageView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToArray();
                    int visColumnCount = visColumns.Length;
                    if (visColumnCount > 0)
                    {
                        columnHeader = new string[visColumnCount];
                        WYSIWYG_ColumnOrder = new string[visColumnCount];
                        // Walks the visible columns in display order, so the header text and
                        // WYSIWYG_ColumnOrder line up with what the user sees.
                        for (int i = 0; i < visColumnCount; i++)
                        {
                            columnHeader[i] = visColumns[i].HeaderText;
                            WYSIWYG_ColumnOrder[i] = visColumns[i].Name;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(messageView);
                }
                logger.WriteHeader(logType, version, filtered, emulated, decimation, columnHeader);
            }
            else
            {
                // Every other log type gets the same six fixed header columns.
                logger.WriteHeader(logType, version, filtered, emulated, decimation, "Msg#", "Port", "TS(ms)", "Bus", "Tx/Rx", "Data");

            }

        }

        /// <summary>
        /// Writes the footer first and then restores the log menus and options to their idle state.
        /// Re-enabling the seven items through ChangeLogMenuItem unchecks all of them, including
        /// the multi-file and decimation items.
        /// </summary>
        public void StopLogging(string comment, string filePath)
        {
            logger.WriteFooter(comment, filePath);

            ChangeLogMenuItem(true, MENU_LOG_rawData);
            ChangeLogMenuItem(true, MENU_LOG_decodeData);
            ChangeLogMenuItem(true, MENU_LOG_shortData);
            ChangeLogMenuItem(true, MENU_LOG_asciiData);
            ChangeLogMenuItem(true, MENU_LOG_WYSIWYG);
            ChangeLogMenuItem(true, MENU_LOG_EnableMultiFileLogging);
            ChangeLogMenuItem(true, MENU_LOG_EnableLogDecimination);
            ChangeLoggingStatus("Off");
            //Options - Change Enable multi-file log enable to enabled
            options.EnableMultiFileLoggingCheckBox(true);
            if (Settings.Default.MultiFileLoggingEnabled)
            {
                // This has to come after the enable call above, which cleared this check. It puts
                // the check back when multi-file logging is still on in Settings.
                ChangeLogMenuItemChecked(true, MENU_LOG_EnableMultiFileLogging);
                options.EnableMultiFileLoggingSettingsGroupBox(true);
            }
            //Options - Change enabled log decimination to enabled
            options.EnableDeciminationCheckBox(true);
            if (Settings.Default.LogDeciminationEnabled)
            {
                // Same reason as the multi-file item: the earlier enable unchecked it, so the
                // saved decimation setting is re-applied here.
                ChangeLogMenuItemChecked(true, MENU_LOG_EnableLogDecimination);
                options.EnableDeciminationStepUpDown(true);
            }
            // The message counter is reset only after the footer has been written.
            logger.MessageCounter = 0;
        }

        /// <summary>
        /// Sets only the filter label text; the filters themselves are not changed.
        /// </summary>
        public void SetStatusbarFiltersMsg(bool filtersActive)
        {
            if (filtersActive)
            {
                STATUSBAR_filters.Text = "Filter: On";
            }
            else
            {
                STATUSBAR_filters.Text = "Filter: Off";
            }
        }

        /// <summary>
        /// The recent list is stored as one '|'-separated string. Entries 8 to 12 of the File menu
        /// are the five recent slots. Longer lists are cut to five in the settings, and the newest
        /// entry is opened at once.
        /// </summary>
        private void LoadRecentMessageFiles()
        {
            messageFileView.Items.Clear();
            STATUSBAR_messageFile.Text = "";
            recentMessageFiles.Visible = true;
            recentFile1.Visible = false;
            recentFile1.Text = "";
            recentFile2.Visible = false;
            recentFile2.Text = "";
            recentFile3.Visible = false;
            recentFile3.Text = "";
            recentFile4.Visible = false;
            recentFile4.Text = "";
            recentFile5.Visible = false;
            recentFile5.Text = "";

            // RemoveEmptyEntries drops blank segments, so "a||b|" gives two files, not four.
            string[] fileList = Settings.Default.MessageFiles.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; (i < fileList.Length) && (i < 5); i++)
            {
                // Slot i maps to File menu item 8 + i. For example, three saved files show items
                // 8, 9 and 10 and leave 11 and 12 hidden.
                MENU_FILE.DropDownItems[8 + i].Visible = true;
                MENU_FILE.DropDownItems[8 + i].Text = fileList[i];
            }
            if (fileList.Length > 5)
            {
                // string.Join with count 5 keeps the first five entries. A seven-entry setting is
                // rewritten to its first five.
                Settings.Default.MessageFiles = string.Join("|", fileList, 0, 5);
            }
            if (fileList.Length > 0)
            {
                // The recentMessageFiles item is visible only when there is no saved file.
                // Otherwise it is hidden and the first entry is loaded.
                recentMessageFiles.Visible = false;
                LoadMessageFile(fileList[0]);
            }

        }

        private void LoadSettings()
        {
            //Font change needs to stay above RefreshRateChange
            ApplyFontChange();
            ApplyForegroundColorChange();
            ApplyBackgroundColorChange();
            ApplyRefreshRateChange();
            LoadRecentMessageFiles();

            //Window size needs to be done before the grid column width setting
            this.Size = Settings.Default.WindowBounds.Size;

            // A saved location of (0,0) is treated as no saved location, and the window is centred
            // instead.
            if (Settings.Default.WindowBounds.Location != Point.Empty)
            {
                this.Location = Settings.Default.WindowBounds.Location;
            }
            else
            {
                this.CenterToScreen();
            }
            this.WindowState = Settings.Default.WindowState;
            // determine if window bounds are within a valid screen
            Boolean BoundsOnScreen = false;
            Rectangle SavedBounds = Settings.Default.WindowBounds;
            int i = 0;
            foreach (Screen screen in Screen.AllScreens)
            {
                Rectangle currentScreenBounds = screen.Bounds;
                // Only the saved top-left corner is tested against each screen. For example,
                // (2500,100) on a single 1920x1080 screen at (0,0) fails, and the window is
                // centred.
                if (SavedBounds.X >= currentScreenBounds.X &&
                    SavedBounds.X < currentScreenBounds.Width + currentScreenBounds.X &&
                    SavedBounds.Y >= currentScreenBounds.Y &&
                    SavedBounds.Y < currentScreenBounds.Height + currentScreenBounds.Y)
                {
                    BoundsOnScreen = true;
                }
                i++;
            }
            if (!BoundsOnScreen)
            {
                CenterToScreen();
            }

            splitContainer.Panel2Collapsed = Settings.Default.MessageFileView; //Message File will view the oposite of set
            MENU_VIEW_messageFile.Checked = !Settings.Default.MessageFileView;
            // The four data-column visibility flags are read before the display-mode handler runs.
            // They are written back afterwards, to the columns, the menu checks and Settings, so
            // the saved values win over anything that handler changes.
            bool rawColVis = Settings.Default.ColRawVis;
            bool decodeColVis = Settings.Default.ColDecodeVis;
            bool shortColVis = Settings.Default.ColShortVis;
            bool asciiColVis = Settings.Default.ColAsciiVis;

            // The click handlers are called with null sender and args. A DisplayMode value that
            // matches no case leaves the display mode unchanged.
            switch (Settings.Default.DisplayMode)
            {
                case (int)Display.Raw:
                    MENU_DISPLAY_mode_raw_Click(null, null);
                    break;
                case (int)Display.Decode:
                    MENU_DISPLAY_mode_decode_Click(null, null);
                    break;
                case (int)Display.Short:
                    MENU_DISPLAY_mode_short_Click(null, null);
                    break;
                case (int)Display.Ascii:
                    MENU_DISPLAY_mode_ascii_Click(null, null);
                    break;
            }

            // Each chained assignment gives a column's visibility and its menu check the same
            // saved value.
            this.MsgNum.Visible = msgNumberToolStripMenuItem.Checked = Settings.Default.ColMsgNumVis;
            this.Port.Visible = portToolStripMenuItem.Checked = Settings.Default.ColPortVis;
            this.TxRx.Visible = transmitRecieveToolStripMenuItem.Checked = Settings.Default.ColTxRxVis;
            this.Bus.Visible = busTypeToolStripMenuItem.Checked = Settings.Default.ColBusVis;
            this.RelTS.Visible = relativeTimeToolStripMenuItem.Checked = Settings.Default.ColRelTSVis;
            this.AbsTS.Visible = absoluteTimeToolStripMenuItem.Checked = Settings.Default.ColAbsTSVis;
            this.Raw.Visible = rawDataToolStripMenuItem.Checked = Settings.Default.ColRawVis = rawColVis;
            this.Decode.Visible = decodeDataToolStripMenuItem.Checked = Settings.Default.ColDecodeVis = decodeColVis;
            this.Short.Visible = shortDataToolStripMenuItem.Checked = Settings.Default.ColShortVis = shortColVis;
            this.Ascii.Visible = asciiDataToolStripMenuItem.Checked = Settings.Default.ColAsciiVis = asciiColVis;

            this.MsgNum.DisplayIndex = Settings.Default.ColMsgNumLoc;
            this.Port.DisplayIndex = Settings.Default.ColPortLoc;
            this.TxRx.DisplayIndex = Settings.Default.ColTxRxLoc;
            this.Bus.DisplayIndex = Settings.Default.ColBusLoc;
            this.RelTS.DisplayIndex = Settings.Default.ColRelTSLoc;
            this.AbsTS.DisplayIndex = Settings.Default.ColAbsTSLoc;
            this.Raw.DisplayIndex = Settings.Default.ColRawLoc;
            this.Decode.DisplayIndex = Settings.Default.ColDecodeLoc;
            this.Short.DisplayIndex = Settings.Default.ColShortLoc;
            this.Ascii.DisplayIndex = Settings.Default.ColAsciiLoc;

            // The fixed columns restore pixel widths, while the four data columns below restore
            // FillWeight. The data columns share the remaining width in proportion to their
            // weights.
            this.MsgNum.Width = Settings.Default.ColMsgNumWid;
            this.Port.Width = Settings.Default.ColPortWid;
            this.TxRx.Width = Settings.Default.ColTxRxWid;
            this.Bus.Width = Settings.Default.ColBusWid;
            this.RelTS.Width = Settings.Default.ColRelTSWid;
            this.AbsTS.Width = Settings.Default.ColAbsTSWid;

            this.Raw.FillWeight = Settings.Default.ColRawWid;
            this.Decode.FillWeight = Settings.Default.ColDecodeWid;
            this.Short.FillWeight = Settings.Default.ColShortWid;
            this.Ascii.FillWeight = Settings.Default.ColAsciiWid;

            Watch_Message = Settings.Default.Watch_Message;
            watchMessageToolStripMenuItem.Checked = Watch_Message;
            watchMessagesToolStripMenuItem.Checked = Watch_Message;

            scalingDisplayed = Settings.Default.scalingDisplayed;
            scalingEnableToolStripMenuItem.Checked = scalingDisplayed;
            // With scaling on, the decode column header reads "Scale". The display-mode icon
            // changes only if Decode is the current display.
            if (scalingDisplayed)
            {
                messageView.Columns[(int)Columns.decodeMsg].HeaderCell.Value = "Scale";

                if (currentDisplay == Display.Decode)
                {
                    ChangeDisplayMode(Resources.display_scale, "Decode");
                }
            }
            else
            {
                messageView.Columns[(int)Columns.decodeMsg].HeaderCell.Value = "Decode";
                if (currentDisplay == Display.Decode)
                {
                    ChangeDisplayMode(Resources.display_decoded, "Decode");
                }
            }

            //Multi-file logging setting
            if (Settings.Default.MultiFileLoggingEnabled)
            {
                // The check is only ever set here, never cleared, so it relies on the menu item
                // starting unchecked.
                MENU_LOG_EnableMultiFileLogging.Checked = true;
            }
        }

        /// <summary>
        /// The splitter position is applied only once the container has a height. This is kept
        /// separate from LoadSettings.
        /// </summary>
        private void LoadMoreSettings()
        {
            if (splitContainer.Height > 0)
            {
                splitContainer.SplitterDistance = Settings.Default.SplitterDistance;
            }
        }

        private void SaveSettings()
        {
            //Store the Window Location if Windows State is normal
            if (WindowState == FormWindowState.Normal)
            {
                // In a normal window DesktopBounds is saved. Otherwise RestoreBounds is saved, so
                // a maximized or minimized window stores its normal-size bounds.
                Settings.Default.WindowBounds = DesktopBounds;
            }
            else
            {
                Settings.Default.WindowBounds = RestoreBounds;
            }

            //Save the Windows state
            if (WindowState == FormWindowState.Minimized)
            {
                // A minimized window is saved as Normal, so the next LoadSettings does not restore
                // it minimized.
                Settings.Default.WindowState = FormWindowState.Normal;
            }
            else
            {
                Settings.Default.WindowState = WindowState;
            }

            Settings.Default.SplitterDistance = splitContainer.SplitterDistance;
            Settings.Default.ColMsgNumLoc = MsgNum.DisplayIndex;
            Settings.Default.ColPortLoc = Port.DisplayIndex;
            Settings.Default.ColTxRxLoc = TxRx.DisplayIndex;
            Settings.Default.ColBusLoc = Bus.DisplayIndex;
            Settings.Default.ColRelTSLoc = RelTS.DisplayIndex;
            Settings.Default.ColAbsTSLoc = AbsTS.DisplayIndex;
            Settings.Default.ColRawLoc = Raw.DisplayIndex;
            Settings.Default.ColDecodeLoc = Decode.DisplayIndex;
            Settings.Default.ColShortLoc = Short.DisplayIndex;
            Settings.Default.ColAsciiLoc = Ascii.DisplayIndex;

            Settings.Default.ColMsgNumWid = MsgNum.Width;
            Settings.Default.ColPortWid = Port.Width;
            Settings.Default.ColTxRxWid = TxRx.Width;
            Settings.Default.ColBusWid = Bus.Width;
            Settings.Default.ColRelTSWid = RelTS.Width;
            Settings.Default.ColAbsTSWid = AbsTS.Width;
            // FillWeight is a float and is truncated for storage. For example, 33.7 is saved as
            // 33.
            Settings.Default.ColRawWid = (int)Raw.FillWeight;
            Settings.Default.ColDecodeWid = (int)Decode.FillWeight;
            Settings.Default.ColShortWid = (int)Short.FillWeight;
            Settings.Default.ColAsciiWid = (int)Ascii.FillWeight;

            Settings.Default.Watch_Message = Watch_Message;

            Settings.Default.scalingDisplayed = scalingDisplayed;

            // Both userDecode steps are skipped when userDecode is null.
            if (userDecode != null)
            {
                Settings.Default.userDecodeGlobalEnabled = userDecode.getGlobalEnableChecked();
            }
            //Save current User Decode File if there is one to the file specified in the Settings
            if (userDecode != null)
            {
                userDecode.saveSettingToTemporaryFile();
            }
        }

        /// <summary>
        /// Makes magenta pixels transparent in the bitmap that is passed in, changing it, and then
        /// builds an icon from its HICON handle.
        /// </summary>
        private static Icon IconFromBitmap(Bitmap b)
        {
            b.MakeTransparent(Color.Magenta);
            return System.Drawing.Icon.FromHandle(b.GetHicon());
        }
        
        /// <summary>
        /// Checks that the input is made only of allowed characters and reformats it as uppercase
        /// pairs separated by single spaces. For example, "0a 1b2c" becomes "0A 1B 2C". With
        /// allowEndOfLineFilter, odd lengths are accepted, so "12$" becomes "12 $".
        /// </summary>
        static public bool TryFormatHexString(string input, out string output, bool allowWildCard, bool allowEndOfLineFilter)
        {
            if (!String.IsNullOrEmpty(input))
            {
                // Trim removes allowed characters from both ends, so the result is empty only when
                // every character is allowed. 'X' is allowed only with wildcards, and '$' only
                // when both flags are set. This check runs before ToUpper, so a lowercase 'x' is
                // rejected.
                if ((!allowWildCard && String.IsNullOrEmpty(input.Trim("0123456789ABCDEFabcdef ".ToCharArray()))) ||
                    (allowWildCard && String.IsNullOrEmpty(input.Trim("0123456789ABCDEFXabcdef ".ToCharArray()))) ||
                    (allowWildCard && (allowEndOfLineFilter != false) && String.IsNullOrEmpty(input.Trim("0123456789ABCDEFXabcdef$ ".ToCharArray()))))
                {
                    input = input.Replace(" ", "").ToUpper();

                    // Without the end-of-line flag, the spaceless string must have an even length.
                    // For example, "0A1B2" fails. With the flag, any length passes, even when
                    // allowWildCard is false.
                    if (((input.Length % 2) == 0 && !allowEndOfLineFilter) ||
                        (allowEndOfLineFilter))
                    {
                        StringBuilder sb = new StringBuilder();
                        int i = 0;
                        foreach (char c in input)
                        {
                            // A space goes before every character at an even index after the
                            // first, which splits the string into pairs. A trailing odd character
                            // stays on its own.
                            if ((i != 0) && ((i % 2) == 0))
                                sb.Append(' ');
                            i++;
                            sb.Append(c);
                        }

                        output = sb.ToString();
                        return true;
                    }
                }
            }

            // Failure output is the original input when it was null, empty or had bad characters.
            // When only the length check failed, the output is the uppercased form with spaces
            // removed.
            output = input;
            return false;
        }
    }
}
