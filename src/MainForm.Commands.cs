/*
 * Writes the captured message buffer to text logs: one appended file, or a run of indexed files
 * starting at the entry held in the field limit, optionally thinned to every num-th message or to
 * one CAN ID. Every save first sends "08 92" to the receive devices, waits up to one second, and
 * puts the firmware answers collected in firmware_lookup into a commented header. The fields
 * limit, total, x and len carry positions across the split-file loops, and messageList is locked
 * while it is read or cleared. The file also switches decoder modes with their menu checks, resets
 * the display state, and loads a message file with its quick keys and recent-file list.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SelveDor.Properties;

namespace SelveDor
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Appends one snapshot of the whole buffer to file, creating the file if it is absent. The
        /// calling thread blocks for up to 1000 ms while firmware answers arrive, then writes the
        /// header and one tab-separated line per message.
        /// </summary>
        public void SaveBufferToFile(string file) {
            // version ends up as "device - firmware" entries joined by commas, or as a single
            // error text when no devices are configured.
            string version = "";
            if (currentConfig.RxDevices.Count > 0) {
                // numOfDevices holds the device count only while the query is outstanding and is
                // zeroed right after the wait, whether or not an answer came.
                numOfDevices = currentConfig.RxDevices.Count;
                // The handle is made before the query, so an answer that comes at once is not lost.
                GetFirmwareEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                SendDataToRxDevices("08 92");

                // The wait's result is ignored. On timeout the loop below still runs and marks
                // each device with no lookup entry as timed out, so a late or missing answer never
                // stops the save.
                GetFirmwareEvent.WaitOne(1000, false);
                numOfDevices = 0;

                // The lookup is read and then cleared under its own lock, so the next query starts
                // empty and answers from this one are not reused.
                lock (firmware_lookup) {
                    for (int x = 0; x != currentConfig.RxDevices.Count; x++) {
                        // Example: devices A and B, where only A answered with 1.2, give "A -
                        // 1.2,B - ERROR: Firmware Event Timed Out".
                        if (x != 0) version += ",";
                        version += currentConfig.RxDevices[x] + " - ";

                        if (firmware_lookup.ContainsKey(currentConfig.RxDevices[x])) {
                            version += firmware_lookup[currentConfig.RxDevices[x]];
                        } else {
                            version += "ERROR: Firmware Event Timed Out";
                        }
                    }
                    firmware_lookup.Clear();
                }
            } else {
                version = "ERROR: No Devices Connected";
            }

            // File.AppendText keeps earlier content, so repeated saves stack their header blocks
            // one after another in the same file.
            using (StreamWriter writeLog = File.AppendText(file)) {
                writeLog.WriteLine(";*********************************************************");
                writeLog.WriteLine("; Buffer Saved At: " +  DateTime.Now.ToString("G"));
                // Each comma becomes a line break plus a semicolon and spaces, so every device
                // sits on its own comment line aligned under the first value.
                writeLog.WriteLine("; Saint firmware: " + version.Replace(",", "\r\n;                 "));
                writeLog.WriteLine("; GalteMex Monitor 2 version: " + AboutBox.AssemblyVersion);
                writeLog.WriteLine("; GalteMex Engine 2 version: " + this.GalteMexEngine2Version );
                writeLog.WriteLine("; Filters Enabled: " + (filters.isFiltered() ? "yes" : "no"));
                writeLog.WriteLine("; Emulation Enabled: " + (emulation.isEmulation() ? "yes" : "no"));
                writeLog.WriteLine("; MultiFileLogging Enabled: no");
                writeLog.WriteLine("; Decimation Enabled: no");
                writeLog.WriteLine("; Comments: #INSERT COMMENT HERE#");
                writeLog.WriteLine(";*********************************************************");
                // The columns take message fields in the order 0, 1, 4, 3, 2, 8, and every data
                // line below uses the same order.
                writeLog.WriteLine(";Msg#\tPort\tTS(ms)\tBus\tTx/Rx\tData");
                writeLog.WriteLine(";----\t----\t------\t---\t-----\t-----------");

                // messageList stays locked for the whole write, so ClearDisplay cannot empty it
                // partway through.
                lock (messageList) {
                    for (int index = 0; index < messageList.Count; index++) {
                        string[] message = messageList[index];
                        // Field 8 fills the Data column. Entries where it is null or empty produce
                        // no line at all.
                        if (!String.IsNullOrEmpty(message[8])) {
                            writeLog.WriteLine(message[0] + "\t" + message[1] + "\t" + message[4] + "\t" + message[3] + "\t" + message[2] + "\t" + message[8]);
                        }
                    }
                }

                // A blank line ends the block and separates it from the next appended save.
                writeLog.WriteLine();
            }
        }

        /// <summary>
        /// Splits the buffer into new files of num + 1 scanned entries each, beginning at the entry
        /// held in limit. The header matches SaveBufferToFile, but each file is created afresh
        /// instead of appended to.
        /// </summary>
        public void EnableMultiLogging(int num, string file) {
            string version = "";
            if (currentConfig.RxDevices.Count > 0) {
                // This is the same firmware query and timeout handling as in SaveBufferToFile.
                numOfDevices = currentConfig.RxDevices.Count;
                // The handle is made before the query, so an answer that comes at once is not lost.
                GetFirmwareEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                SendDataToRxDevices("08 92");

                GetFirmwareEvent.WaitOne(1000, false);
                numOfDevices = 0;

                lock (firmware_lookup) {
                    for (int x = 0; x != currentConfig.RxDevices.Count; x++) {
                        if (x != 0) version += ",";
                        version += currentConfig.RxDevices[x] + " - ";

                        if (firmware_lookup.ContainsKey(currentConfig.RxDevices[x])) {
                            version += firmware_lookup[currentConfig.RxDevices[x]];
                        } else {
                            version += "ERROR: Firmware Event Timed Out";
                        }
                    }
                    firmware_lookup.Clear();
                }
            } else {
                version = "ERROR: No Devices Connected";
            }

            // The starting index goes before the extension, so "log.txt" with limit 0 becomes "log
            // 0.txt". strNew is kept so that later names can swap this index for each new start.
            string strNew = " " + limit + ".txt";
            file = file.Replace(".txt", strNew);

            // total fixes the end at the buffer's size right now, so messages added during the
            // write do not extend the run. limit is class state and is not reset here, so it must
            // already hold the first index to write.
            total = messageList.Count;
            while (limit < total && limit < messageList.Count) {
                // Example: limit 0, num 99 and 250 messages give "log 0.txt" with entries 0 to 99,
                // "log 100.txt" with 100 to 199, and "log 200.txt" with 200 to 249.
                // File.CreateText replaces any file of the same name.
                using (StreamWriter writeLog = File.CreateText(file.Replace(strNew, " " + limit + ".txt"))) {
                    writeLog.WriteLine(";*********************************************************");
                    writeLog.WriteLine("; Buffer Saved At: " + DateTime.Now.ToString("G"));
                    writeLog.WriteLine("; Saint firmware: " + version.Replace(",", "\r\n;                 "));
                    writeLog.WriteLine("; GalteMex Monitor 2 version: " + AboutBox.AssemblyVersion);
                    writeLog.WriteLine("; GalteMex Engine 2 version: " + this.GalteMexEngine2Version);
                    writeLog.WriteLine("; Filters Enabled: " + (filters.isFiltered() ? "yes" : "no"));
                    writeLog.WriteLine("; Emulation Enabled: " + (emulation.isEmulation() ? "yes" : "no"));
                    writeLog.WriteLine("; MultiFileLogging Enabled: yes");
                    writeLog.WriteLine("; Decimation Enabled: no");
                    writeLog.WriteLine("; Comments: #INSERT COMMENT HERE#");
                    writeLog.WriteLine(";*********************************************************");
                    writeLog.WriteLine(";Msg#\tPort\tTS(ms)\tBus\tTx/Rx\tData");
                    writeLog.WriteLine(";----\t----\t------\t---\t-----\t-----------");

                    lock (messageList) {
                        // x is a field that counts entries scanned in this file, empty ones
                        // included, so a file can hold fewer than num + 1 lines.
                        x = 0;
                        while (x < (num + 1) && limit < messageList.Count) {
                            string[] message = messageList[limit];
                            if (!String.IsNullOrEmpty(message[8])) {
                                writeLog.WriteLine(message[0] + "\t" + message[1] + "\t" + message[4] + "\t" + message[3] + "\t" + message[2] + "\t" + message[8]);
                            }
                            // limit advances for every entry scanned, so the next file's name and
                            // first entry pick up exactly where this file stopped.
                            limit += 1;
                            x += 1;
                        }
                    }

                    writeLog.WriteLine();
                }
            }
        }

        /// <summary>
        /// Writes every num-th message, either appended to one file or split into indexed files.
        /// num must be positive: it is used as a modulus, and zero throws DivideByZeroException.
        /// </summary>
        public void EnableDecimationDataByMessages(int num, string file, bool enablemultifilelogging, int multiFileLogSize) {
            string version = "";
            if (currentConfig.RxDevices.Count > 0) {
                // This is the same firmware query as in SaveBufferToFile.
                numOfDevices = currentConfig.RxDevices.Count;
                // The handle is made before the query, so an answer that comes at once is not lost.
                GetFirmwareEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                SendDataToRxDevices("08 92");

                GetFirmwareEvent.WaitOne(1000, false);
                numOfDevices = 0;

                lock (firmware_lookup) {
                    for (int x = 0; x != currentConfig.RxDevices.Count; x++) {
                        if (x != 0) version += ",";
                        version += currentConfig.RxDevices[x] + " - ";

                        if (firmware_lookup.ContainsKey(currentConfig.RxDevices[x])) {
                            version += firmware_lookup[currentConfig.RxDevices[x]];
                        } else {
                            version += "ERROR: Firmware Event Timed Out";
                        }
                    }
                    firmware_lookup.Clear();
                }
            } else {
                version = "ERROR: No Devices Connected";
            }
            if (enablemultifilelogging) {
                // Naming, total and limit work as in EnableMultiLogging. Only the amount of data
                // per file differs.
                string strNew = " " + limit + ".txt";
                file = file.Replace(".txt", strNew);

                total = messageList.Count;
                while (limit < total && limit < messageList.Count) {
                    using (StreamWriter writeLog = File.CreateText(file.Replace(strNew, " " + limit + ".txt"))) {
                        writeLog.WriteLine(";*********************************************************");
                        writeLog.WriteLine("; Buffer Saved At: " + DateTime.Now.ToString("G"));
                        writeLog.WriteLine("; Saint firmware: " + version.Replace(",", "\r\n;                 "));
                        writeLog.WriteLine("; GalteMex Monitor 2 version: " + AboutBox.AssemblyVersion);
                        writeLog.WriteLine("; GalteMex Engine 2 version: " + this.GalteMexEngine2Version);
                        writeLog.WriteLine("; Filters Enabled: " + (filters.isFiltered() ? "yes" : "no"));
                        writeLog.WriteLine("; Emulation Enabled: " + (emulation.isEmulation() ? "yes" : "no"));
                        writeLog.WriteLine("; MultiFileLogging Enabled: yes");
                        writeLog.WriteLine("; Decimation Enabled: yes");
                        writeLog.WriteLine("; Comments: #INSERT COMMENT HERE#");
                        writeLog.WriteLine(";*********************************************************");
                        writeLog.WriteLine(";Msg#\tPort\tTS(ms)\tBus\tTx/Rx\tData");
                        writeLog.WriteLine(";----\t----\t------\t---\t-----\t-----------");

                        lock (messageList) {
                            // len starts at multiFileLogSize and grows by one for every message
                            // that decimation skips. Each file therefore holds about
                            // multiFileLogSize + 1 written lines, not that many scanned entries.
                            len = multiFileLogSize;
                            // x restarts at 0 for each file, so decimation counts from each file's
                            // first entry, not from the start of the buffer as the single-file
                            // path does.
                            x = 0;
                            while (x <= len && limit < messageList.Count) {
                                string[] message = messageList[limit];
                                // An empty field 8 still advances x and limit but does not raise
                                // len, so empty entries use up the file's budget.
                                if (!String.IsNullOrEmpty(message[8])) {
                                    // Example with num 3 and multiFileLogSize 2, all entries
                                    // non-empty: entries 0, 3 and 6 are written, len climbs to 6
                                    // and x stops at 7. The file holds three lines, and the next
                                    // file starts seven entries later.
                                    if ((x % num) == 0) {
                                        writeLog.WriteLine(message[0] + "\t" + message[1] + "\t" + message[4] + "\t" + message[3] + "\t" + message[2] + "\t" + message[8]);
                                    } else {
                                        len += 1;
                                    }
                                }
                                limit += 1;
                                x += 1;
                            }
                        }

                        writeLog.WriteLine();
                    }
                }            
            } else {
                // With splitting off, the output is appended to one file, as in SaveBufferToFile.
                using (StreamWriter writeLog = File.AppendText(file)) {
                    writeLog.WriteLine(";*********************************************************");
                    writeLog.WriteLine("; Buffer Saved At: " + DateTime.Now.ToString("G"));
                    writeLog.WriteLine("; Saint firmware: " + version.Replace(",", "\r\n;                 "));
                    writeLog.WriteLine("; GalteMex Monitor 2 version: " + AboutBox.AssemblyVersion);
                    writeLog.WriteLine("; GalteMex Engine 2 version: " + this.GalteMexEngine2Version);
                    writeLog.WriteLine("; Filters Enabled: " + (filters.isFiltered() ? "yes" : "no"));
                    writeLog.WriteLine("; Emulation Enabled: " + (emulation.isEmulation() ? "yes" : "no"));
                    writeLog.WriteLine("; MultiFileLogging Enabled: no");
                    writeLog.WriteLine("; Decimation Enabled: yes");
                    writeLog.WriteLine("; Comments: #INSERT COMMENT HERE#");
                    writeLog.WriteLine(";*********************************************************");
                    writeLog.WriteLine(";Msg#\tPort\tTS(ms)\tBus\tTx/Rx\tData");
                    writeLog.WriteLine(";----\t----\t------\t---\t-----\t-----------");

                    lock (messageList) {
                        for (int index = 0; index < messageList.Count; index++) {
                            string[] message = messageList[index];
                            if (!String.IsNullOrEmpty(message[8])){
                                // Here the position in the whole buffer decides. With num 10,
                                // entries 0, 10, 20 and so on are written, and such an entry with
                                // an empty field 8 is dropped, not replaced by a neighbour.
                                if ((index % num) == 0) {
                                    writeLog.WriteLine(message[0] + "\t" + message[1] + "\t" + message[4] + "\t" + message[3] + "\t" + message[2] + "\t" + message[8]);
                                }
                            }
                        }
                    }

                    writeLog.WriteLine();
                }
            }
        }

        /// <summary>
        /// Writes only the messages whose field 3 equals CANID, appended to one file or split into
        /// indexed files. CANID must not be null, because Equals is called on it.
        /// </summary>
        public void EnableDecimationDataByCANID(string CANID, string file, bool enablemultifilelogging, int multiFileLogSize) {
            string version = "";
            if (currentConfig.RxDevices.Count > 0) {
                // This is the same firmware query as in SaveBufferToFile.
                numOfDevices = currentConfig.RxDevices.Count;
                // The handle is made before the query, so an answer that comes at once is not lost.
                GetFirmwareEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
                SendDataToRxDevices("08 92");

                GetFirmwareEvent.WaitOne(1000, false);
                numOfDevices = 0;

                lock (firmware_lookup) {
                    for (int x = 0; x != currentConfig.RxDevices.Count; x++) {
                        if (x != 0) version += ",";
                        version += currentConfig.RxDevices[x] + " - ";

                        if (firmware_lookup.ContainsKey(currentConfig.RxDevices[x])) {
                            version += firmware_lookup[currentConfig.RxDevices[x]];
                        } else {
                            version += "ERROR: Firmware Event Timed Out";
                        }
                    }
                    firmware_lookup.Clear();
                }
            } else {
                version = "ERROR: No Devices Connected";
            }
            if (enablemultifilelogging) {
                // Naming, total and limit work as in EnableMultiLogging.
                string strNew = " " + limit + ".txt";
                file = file.Replace(".txt", strNew);

                total = messageList.Count;
                while (limit < total && limit < messageList.Count) {
                    using (StreamWriter writeLog = File.CreateText(file.Replace(strNew, " " + limit + ".txt"))) {
                        writeLog.WriteLine(";*********************************************************");
                        writeLog.WriteLine("; Buffer Saved At: " + DateTime.Now.ToString("G"));
                        writeLog.WriteLine("; Saint firmware: " + version.Replace(",", "\r\n;                 "));
                        writeLog.WriteLine("; GalteMex Monitor 2 version: " + AboutBox.AssemblyVersion);
                        writeLog.WriteLine("; GalteMex Engine 2 version: " + this.GalteMexEngine2Version);
                        writeLog.WriteLine("; Filters Enabled: " + (filters.isFiltered() ? "yes" : "no"));
                        writeLog.WriteLine("; Emulation Enabled: " + (emulation.isEmulation() ? "yes" : "no"));
                        writeLog.WriteLine("; MultiFileLogging Enabled: yes");
                        writeLog.WriteLine("; Decimation Enabled: yes");
                        writeLog.WriteLine("; Comments: #INSERT COMMENT HERE#");
                        writeLog.WriteLine(";*********************************************************");
                        writeLog.WriteLine(";Msg#\tPort\tTS(ms)\tBus\tTx/Rx\tData");
                        writeLog.WriteLine(";----\t----\t------\t---\t-----\t-----------");

                        lock (messageList) {
                            // len grows for each message whose field 3 differs from CANID.
                            // Those messages are not written, and writing continues until about
                            // multiFileLogSize + 1 lines are in the file.
                            len = multiFileLogSize;
                            x = 0;
                            // x < len + 1 is the same bound as x <= len in
                            // EnableDecimationDataByMessages. Example with multiFileLogSize 1 and
                            // entries alternating match, no match: entries 0 and 2 are written,
                            // then x reaches 3 against len 2 and the file closes.
                            while (x < (len + 1) && limit < messageList.Count) {
                                string[] message = messageList[limit];
                                if (!String.IsNullOrEmpty(message[8])) {
                                    // As in single-file mode, a message is written only when its
                                    // field 3 equals CANID. The comparison is ordinal and
                                    // case-sensitive.
                                    if (CANID.Equals(message[3])) {
                                        writeLog.WriteLine(message[0] + "\t" + message[1] + "\t" + message[4] + "\t" + message[3] + "\t" + message[2] + "\t" + message[8]);
                                    } else {
                                        len += 1;
                                    }
                                }
                                // When no later entry matches, len rises in step with x, so the
                                // file scans to the end of the buffer, which also ends the outer
                                // loop.
                                limit += 1;
                                x += 1;
                            }
                        }

                        writeLog.WriteLine();
                    }
                }
            } else {
                // With splitting off, every matching message goes to one appended file.
                using (StreamWriter writeLog = File.AppendText(file)) {
                    writeLog.WriteLine(";*********************************************************");
                    writeLog.WriteLine("; Buffer Saved At: " + DateTime.Now.ToString("G"));
                    writeLog.WriteLine("; Saint firmware: " + version.Replace(",", "\r\n;                 "));
                    writeLog.WriteLine("; GalteMex Monitor 2 version: " + AboutBox.AssemblyVersion);
                    writeLog.WriteLine("; GalteMex Engine 2 version: " + this.GalteMexEngine2Version);
                    writeLog.WriteLine("; Filters Enabled: " + (filters.isFiltered() ? "yes" : "no"));
                    writeLog.WriteLine("; Emulation Enabled: " + (emulation.isEmulation() ? "yes" : "no"));
                    writeLog.WriteLine("; MultiFileLogging Enabled: no");
                    writeLog.WriteLine("; Decimation Enabled: yes");
                    writeLog.WriteLine("; Comments: #INSERT COMMENT HERE#");
                    writeLog.WriteLine(";*********************************************************");
                    writeLog.WriteLine(";Msg#\tPort\tTS(ms)\tBus\tTx/Rx\tData");
                    writeLog.WriteLine(";----\t----\t------\t---\t-----\t-----------");

                    lock (messageList) {
                        for (int index = 0; index < messageList.Count; index++) {
                            string[] message = messageList[index];
                            if (!String.IsNullOrEmpty(message[8])){
                                // Field 3 is the column headed Bus, so CANID is matched against
                                // that column's text.
                                if (CANID.Equals(message[3])) {
                                    writeLog.WriteLine(message[0] + "\t" + message[1] + "\t" + message[4] + "\t" + message[3] + "\t" + message[2] + "\t" + message[8]);
                                }
                            }
                        }
                    }

                    writeLog.WriteLine();
                }
            }
        }

        /// <summary>
        /// Sets the decoder's CAN mode and checks the matching menu item while unchecking the other
        /// two, so exactly one of the three shows as selected. Any other value leaves both the
        /// decoder and the menu unchanged.
        /// </summary>
        public void SwitchToCANMode(Decoder.CANMode mode) {
            switch (mode) {
                case Decoder.CANMode.Standard:
                    decoder.CurrentCANMode = Decoder.CANMode.Standard;
                    MENU_DECODE_can_standard.Checked = true;
                    MENU_DECODE_can_11bitGMLAN.Checked = false;
                    MENU_DECODE_can_29bitGMLAN.Checked = false;
                    break;

                case Decoder.CANMode._11bitGMLAN:
                    decoder.CurrentCANMode = Decoder.CANMode._11bitGMLAN;
                    MENU_DECODE_can_standard.Checked = false;
                    MENU_DECODE_can_11bitGMLAN.Checked = true;
                    MENU_DECODE_can_29bitGMLAN.Checked = false;
                    break;

                case Decoder.CANMode._29bitGMLAN:
                    decoder.CurrentCANMode = Decoder.CANMode._29bitGMLAN;
                    MENU_DECODE_can_standard.Checked = false;
                    MENU_DECODE_can_11bitGMLAN.Checked = false;
                    MENU_DECODE_can_29bitGMLAN.Checked = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Works like SwitchToCANMode for the two keyword modes: the decoder mode and one checked
        /// menu item change together, and other values change nothing.
        /// </summary>
        public void SwitchToKW2000Mode(Decoder.Keyword2000Mode mode) {
            switch (mode) {
                case Decoder.Keyword2000Mode.Standard:
                    decoder.CurrentKeyword2000Mode = Decoder.Keyword2000Mode.Standard;
                    MENU_DECODE_keyword2000_standard.Checked = true;
                    MENU_DECODE_keyword2000_ford9141.Checked = false;
                    break;

                case Decoder.Keyword2000Mode.Ford9141:
                    decoder.CurrentKeyword2000Mode = Decoder.Keyword2000Mode.Ford9141;
                    MENU_DECODE_keyword2000_standard.Checked = false;
                    MENU_DECODE_keyword2000_ford9141.Checked = true;
                    break;

                default:
                    break;
            }
        }

        public void ClearDisplay() {
            //Clear the queue, the display, then unpause display mode    
            messageNum = 0;

            // The index restarts at 0, and every slot of msgs_15765 is set to the string "0"
            // instead of being emptied.
            index_for15765 = 0;
            for (int x = 0; x < msgs_15765.Length; x++) {
                msgs_15765[x] = "0";
            }

            // Each collection is cleared under its own lock. messageList uses the same lock the
            // save methods hold while writing, so a clear waits for any save in progress.
            lock (messageList) {
                messageList.Clear();
            }  

            lock (Fixed_Message) {  
                Fixed_Message.Clear();
            }  

            lock (recievedFirstMessage) {
                // Array.Clear resets every element to its default value and keeps the array's
                // length.
                Array.Clear(recievedFirstMessage, 0, recievedFirstMessage.Length);
            }

            // Pause is lifted only after all state is cleared.
            SetPause(false);
        }

        /// <summary>
        /// Replaces the message list view with the lines of filePath, builds the quick-key table
        /// from them, and moves the path to the front of the recent-file list and menu.
        /// </summary>
        public void LoadMessageFile(string filePath) {
            // The status text, the view and both quick-key collections are reset before the
            // existence check, so a missing path leaves an empty view and no file name.
            STATUSBAR_messageFile.Text = "";

            messageFileView.Items.Clear();
            quickKeyTable.Clear();
            quickKeyAlreadyDefinedList.Clear();

            if (File.Exists(filePath)) {

                // Each line becomes one item, so an item's index equals its line number counted
                // from zero, and that index is stored with its quick key.
                messageFileView.Items.AddRange(File.ReadAllLines(filePath));

                //Extract quick keys
                for (int index = 0; index < messageFileView.Items.Count; index++) {
                    string line = messageFileView.Items[index].ToString();
                    if (!string.IsNullOrEmpty(line)) {
                        // Only the text from the first double quote onward is searched for "QK:".
                        // The text before that quote, trimmed, is the message stored with the key.
                        int commentCharIndex = line.IndexOf('"');
                        if (commentCharIndex != -1) {
                            string comment = line.Substring(commentCharIndex);
                            int quickKeyCharIndex = comment.IndexOf("QK:");
                            // The bound check makes sure a character follows "QK:". Lines where it
                            // ends the text are skipped.
                            if (quickKeyCharIndex != -1 && (quickKeyCharIndex + 3) < comment.Length) {
                                string quickKey = comment.Substring(quickKeyCharIndex + 3, 1).ToLower();
                                // A key character that is neither a letter nor a digit is ignored
                                // without notice.
                                if (Char.IsLetterOrDigit(quickKey, 0)) {
                                    // The first line that defines a key wins. Later ones are only
                                    // recorded, once per key, for the warning below.
                                    if (!quickKeyTable.ContainsKey(quickKey)) {
                                        quickKeyTable.Add(quickKey, new MessageFileViewQK(line.Remove(commentCharIndex).Trim(), index));
                                    } else {
                                        if (!quickKeyAlreadyDefinedList.Contains(quickKey)) {
                                            quickKeyAlreadyDefinedList.Add(quickKey);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //Tell the user if there are any quick keys with overlapping definitions.
                if (connected && quickKeyAlreadyDefinedList.Count > 0) {
                    // The warning appears only while connected. Otherwise duplicate keys are
                    // dropped silently.
                    string str_quickKeyAlreadyDefinedList = String.Empty;
                    foreach (string quickKey in quickKeyAlreadyDefinedList) {
                        str_quickKeyAlreadyDefinedList += quickKey + ", ";
                    }
                    // The trailing ", " is removed, so keys a and b read "a, b". The list is
                    // non-empty here, so Length - 2 cannot be negative.
                    str_quickKeyAlreadyDefinedList = str_quickKeyAlreadyDefinedList.Remove(str_quickKeyAlreadyDefinedList.Length - 2);
                    MessageBox.Show(this, 
                        "There are multiple quick keys assigned to the same character." + Environment.NewLine +
                        "They are: " + str_quickKeyAlreadyDefinedList + Environment.NewLine +
                        "Only the keys that were first defined will be used.", 
                        "GalteMex Monitor 2 Warning", 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Exclamation);
                }

                recentMessageFiles.Visible = false;

                // The path is removed where it is a whole entry, put at the front, and the doubled
                // separators are collapsed. For example, "b|a|c" loaded with "a" becomes "|b|c|",
                // then "a||b|c|" and "a|b|c|"; a longer path such as "a2" is left whole.
                var recentFiles = ("|" + Properties.Settings.Default.MessageFiles + "|").Replace("|" + filePath + "|", "|").Insert(0, filePath + "|").Replace("||", "|");
                // Trimming removes the separator left at either end.
                Properties.Settings.Default.MessageFiles = recentFiles.Trim('|');
                // RemoveEmptyEntries drops blank names, so the first entry is always the path just
                // loaded.
                var recentFilesStrings = Properties.Settings.Default.MessageFiles.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                //Display up to 5 message files
                int i;
                // Only menu slots 8 to 12 are written. Slots past the list's length keep whatever
                // visibility and text they already had.
                for (i = 0; i < recentFilesStrings.Length && i < 5; i++) {

                    //NOTE: Relies on the order of the File menu items
                    MENU_FILE.DropDownItems[8 + i].Visible = true; //Visible
                    MENU_FILE.DropDownItems[8 + i].Text = recentFilesStrings[i]; //Text
                }

                //Save the most recent five
                if (recentFilesStrings.Length > 5) {
                    // When more than five paths are stored, only the five newest are kept, with
                    // the current path first.
                    Properties.Settings.Default.MessageFiles = String.Join("|", recentFilesStrings, 0, 5);
                }

                // The status bar shows only the file name, not the full path.
                STATUSBAR_messageFile.Text = Path.GetFileName(filePath);
            }
        }
    }
}
