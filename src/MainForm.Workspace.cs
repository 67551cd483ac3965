/*
 * Copies the form's settings between Properties.Settings.Default and a plain-text workspace file,
 * then reapplies them to the running form. loadWorkspaceFile checks the whole file in one pass and
 * copies accepted values into Settings.Default in a second pass. It then reloads the periodic,
 * filter, emulation and group files from the resulting paths, asks before discarding buffered
 * data, and ends in Reinitialize, which disconnects, reloads settings into the form and
 * reconnects. saveWorkspaceFile writes the settings back as quote-prefixed comment lines and KEY =
 * value lines. The other methods rebuild the message lists under a lock, read a bus header table
 * from a CSV in the application directory, and push font, color and refresh-rate settings onto the
 * views and the row timer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using SelveDor.Properties;
using Timer = System.Windows.Forms.Timer;

namespace SelveDor
{
    public partial class MainForm : Form
    {
        #region Workspace file functions

        /// <summary>
        /// Applies a workspace file to Settings.Default and restarts the connection with the
        /// result. A value that fails parsing or its range check is skipped and leaves the earlier
        /// setting in place, so a file may name only some keys.
        /// </summary>
        private void loadWorkspaceFile(string filePath)
        {
            // A null or empty path does nothing: no setting changes, no prompt, no reconnect.
            if (!string.IsNullOrEmpty(filePath))
            {
                // Exceptions from File.ReadAllLines, such as a missing file, are not caught here
                // and reach the caller.
                string[] settings = File.ReadAllLines(filePath);
                string[] words;
                // These three record the changes that need the message list or logger rebuilt, and
                // their names for the confirmation prompt.
                string workspaceFileMsgBoxStr = "";
                bool newMessageList = false;
                bool newLogger = false;

                // The validation pass is all-or-nothing: one bad line rejects the whole file
                // before any setting is touched. For example, "HOST = a=b" splits into three
                // parts, so no value in the file may itself contain '='.
                foreach (string setting in settings)
                {
                    // Blank lines and lines whose very first character is a double quote are
                    // skipped. A quote after leading spaces does not count, and such a line must
                    // then hold exactly one '='.
                    if (!string.IsNullOrEmpty(setting.Trim()) && (setting[0] != '"'))
                    {
                        words = setting.Split('=');
                        if (words.Length != 2)
                        {
                            MessageBox.Show(this, "Workspace file formatted incorrectly.", Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                // The second pass relies on the first, so words always has two parts here.
                foreach (string setting in settings)
                {
                    if (!string.IsNullOrEmpty(setting.Trim()) && (setting[0] != '"'))
                    {
                        words = setting.Split('=');
                        // The key is trimmed but compared case-sensitively against the WRK_
                        // constants. A key that matches none of them is ignored without a message.
                        string s = words[0].Trim();

                        ushort tmpPort;
                        float tmpFontSize;
                        int tmpInt;
                        bool tmpBool;
                        string[] tmpStringArray;
                        Display tmpDisplay;
                        FormWindowState tmpState;
                        bool tmpSizeParsed;
                        bool tmpStyleParsed;
                        FontStyle tmpStyle;
                        Color tmpFgColor;
                        Color tmpBgColor;
                        int tmpY;
                        int tmpWidth;
                        int tmpHeight;
                        
                        switch (s)
                        {
                            case WRK_host:
                                Properties.Settings.Default.Host = words[1].Trim();
                                break;
                            // The port must parse as a nonzero ushort (1 to 65535), but it is
                            // stored as the trimmed text, not the parsed number.
                            case WRK_port:
                                if (ushort.TryParse(words[1].Trim(), out tmpPort) && tmpPort != 0)
                                    Properties.Settings.Default.Port = words[1].Trim();
                                break;
                            case WRK_font:
                                // The format is Name,Size,Style, for example "Name,10,Bold". Any
                                // other number of comma-separated parts leaves the font unchanged.
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                tmpSizeParsed = float.TryParse(tmpStringArray[1], out tmpFontSize);
                                tmpStyle = FontStyle.Regular;
                                tmpStyleParsed = true;
                                try
                                {
                                    // The style name is matched case-insensitively. An unknown
                                    // name throws ArgumentException, caught below to mark the
                                    // style as unparsed.
                                    tmpStyle = (FontStyle)Enum.Parse(typeof(FontStyle), tmpStringArray[2], true);
                                }
                                catch (ArgumentException)
                                {
                                    tmpStyleParsed = false;
                                }
                                // The font is replaced only when size and style both parse and the
                                // size lies in (0, 20]. A size of 24 keeps the old font.
                                if (tmpSizeParsed && tmpStyleParsed && tmpFontSize > 0 && tmpFontSize <= 20)
                                    Properties.Settings.Default.Font = new Font(tmpStringArray[0], tmpFontSize, tmpStyle);
                                break;
                            case WRK_fgColor:
                                // A result of Color.Empty is taken as unparsable and leaves the
                                // color unchanged.
                                tmpFgColor = ColorFilters.ColorFromHexString(words[1].Trim());
                                if (tmpFgColor != Color.Empty)
                                    Properties.Settings.Default.ForegroundColor = tmpFgColor;
                                break;
                            case WRK_bgColor:
                                tmpBgColor = ColorFilters.ColorFromHexString(words[1].Trim());
                                if (tmpBgColor != Color.Empty)
                                    Properties.Settings.Default.BackgroundColor = tmpBgColor;
                                break;
                            case WRK_msgBuffer:
                                // This is flagged only when the value is new, in 1000 to 1000000.
                                // Loading the same file twice therefore raises no prompt the
                                // second time.
                                if (int.TryParse(words[1].Trim(), out tmpInt) && tmpInt >= 1000 && tmpInt <= 1000000 && Properties.Settings.Default.MsgViewBuffer != tmpInt)
                                {
                                    Properties.Settings.Default.MsgViewBuffer = tmpInt;
                                    workspaceFileMsgBoxStr += "\n - Message View Buffer Size";
                                    newMessageList = true;
                                }
                                break;
                            case WRK_refreshRate:
                                // The refresh rate in 10 to 1000 is later used as the row timer's
                                // interval, in milliseconds, by ApplyRefreshRateChange.
                                if (int.TryParse(words[1].Trim(), out tmpInt) && tmpInt >= 10 && tmpInt <= 1000)
                                    Properties.Settings.Default.MsgViewRefreshRate = tmpInt;
                                break;
                            case WRK_bytesPerLine:
                                // The line length feeds both the message list and the logger, so a
                                // change flags both for rebuilding.
                                if (int.TryParse(words[1].Trim(), out tmpInt) && tmpInt >= 5 && tmpInt <= 100 && Properties.Settings.Default.MsgViewDisplayLineLength != tmpInt)
                                {
                                    Properties.Settings.Default.MsgViewDisplayLineLength = tmpInt;
                                    workspaceFileMsgBoxStr += "\n - Message View Display Line Length";
                                    newMessageList = newLogger = true;
                                }
                                break;
                            case WRK_logBuffer:
                                if (int.TryParse(words[1].Trim(), out tmpInt) && tmpInt >= 100 && tmpInt <= 1000000 && Properties.Settings.Default.LogBuffer != tmpInt)
                                {
                                    Properties.Settings.Default.LogBuffer = tmpInt;
                                    workspaceFileMsgBoxStr += "\n - Log Buffer Size";
                                    newLogger = true;
                                }
                                break;
                            case WRK_logFlushTime:
                                // The accepted range is 1 to 3600. Out-of-range values keep the
                                // old setting.
                                if (int.TryParse(words[1].Trim(), out tmpInt) && tmpInt >= 1 && tmpInt <= 3600)
                                    Properties.Settings.Default.LogFlushTime = tmpInt;
                                break;
                            case WRK_colMsgNum:
                                // Each column line is visibility,display index,width. Each part is
                                // parsed on its own, so "True,x,120" sets visibility and width and
                                // keeps the old index. The index must be 0 to 8 and the width 1 to
                                // 65535.
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColMsgNumVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColMsgNumLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColMsgNumWid = tmpInt;
                                break;
                            case WRK_colPort:
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColPortVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColPortLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColPortWid = tmpInt;
                                break;
                            case WRK_colTxRx:
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColTxRxVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColTxRxLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColTxRxWid = tmpInt;
                                break;
                            case WRK_colBus:
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColBusVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColBusLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColBusWid = tmpInt;
                                break;
                            case WRK_colRelTS:
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColRelTSVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColRelTSLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColRelTSWid = tmpInt;
                                break;
                            case WRK_colAbsTS:
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColAbsTSVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColAbsTSLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColAbsTSWid = tmpInt;
                                break;
                            case WRK_colRaw:
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColRawVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColRawLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColRawWid = tmpInt;
                                break;
                            case WRK_colDecode:
                                tmpStringArray = words[1].Trim().Split(',');
                                if(tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColDecodeVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColDecodeLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColDecodeWid = tmpInt;
                                break;
                            case WRK_colShort:
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColShortVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColShortLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColShortWid = tmpInt;
                                break;
                            case WRK_colAscii:
                                tmpStringArray = words[1].Trim().Split(',');
                                if (tmpStringArray.Length != 3)
                                    break;
                                if (bool.TryParse(tmpStringArray[0], out tmpBool))
                                    Properties.Settings.Default.ColAsciiVis = tmpBool;
                                if (int.TryParse(tmpStringArray[1], out tmpInt) && tmpInt >= 0 && tmpInt <= 8)
                                    Properties.Settings.Default.ColAsciiLoc = tmpInt;
                                if (int.TryParse(tmpStringArray[2], out tmpInt) && tmpInt > 0 && tmpInt < 65536)
                                    Properties.Settings.Default.ColAsciiWid = tmpInt;
                                break;
                            case WRK_perPath:
                                // The four file paths are stored without checking. The files are
                                // loaded only after the loop, from whatever paths Settings.Default
                                // then holds.
                                Properties.Settings.Default.periodicMsgFile = words[1].Trim();
                                break;
                            case WRK_filPath:
                                Properties.Settings.Default.filterFile = words[1].Trim();
                                break;
                            case WRK_emuPath:
                                Properties.Settings.Default.emulationFile = words[1].Trim();
                                break;
                            case WRK_grpPath:
                                Properties.Settings.Default.groupFile = words[1].Trim();
                                break;
                            case WRK_sentMessages:
                                // Sent messages, message files and color filters are stored as raw
                                // strings, and their inner format is left to the code that reads
                                // these settings.
                                Properties.Settings.Default.SentMessages = words[1].Trim();
                                break;
                            case WRK_messageFiles:
                                Properties.Settings.Default.MessageFiles = words[1].Trim();
                                break;
                            case WRK_colorFilters:
                                Properties.Settings.Default.ColorFilters = words[1].Trim();
                                break;
                            case WRK_displayMode:
                                tmpDisplay = Display.Raw;
                                tmpBool = true;
                                try
                                {
                                    // The mode name is matched case-insensitively. On
                                    // ArgumentException the flag stays false and DisplayMode is
                                    // untouched; on success the enum is stored as its int value.
                                    tmpDisplay = (Display)Enum.Parse(typeof(Display), words[1].Trim(), true);
                                }
                                catch (ArgumentException)
                                {
                                    tmpBool = false;
                                }
                                if (tmpBool)
                                    Properties.Settings.Default.DisplayMode = (int)tmpDisplay;
                                break;
                            case WRK_msgFile:
                                if (bool.TryParse(words[1].Trim(), out tmpBool))
                                    Properties.Settings.Default.MessageFileView = !tmpBool;
                                break;
                            case WRK_splitterDistance:
                                if (int.TryParse(words[1].Trim(), out tmpInt) && tmpInt > 0)
                                    Properties.Settings.Default.SplitterDistance = tmpInt;
                                break;
                            case WRK_windowBounds:
                                tmpStringArray = words[1].Trim().Split(',');
                                // X and Y may be any int, including negative, but width and height
                                // must be positive. "100,50,800,600" gives Rectangle(100, 50, 800,
                                // 600).
                                if (tmpStringArray.Length != 4 || !int.TryParse(tmpStringArray[0], out tmpInt) || !int.TryParse(tmpStringArray[1], out tmpY) || !int.TryParse(tmpStringArray[2], out tmpWidth) || tmpWidth <= 0 || !int.TryParse(tmpStringArray[3], out tmpHeight) || tmpHeight <= 0)
                                    break;
                                Properties.Settings.Default.WindowBounds = new Rectangle(tmpInt, tmpY, tmpWidth, tmpHeight);
                                break;
                            case WRK_windowState:
                                tmpState = FormWindowState.Normal;
                                tmpBool = true;
                                try
                                {
                                    tmpState = (FormWindowState)Enum.Parse(typeof(FormWindowState), words[1].Trim(), true);
                                }
                                catch (ArgumentException)
                                {
                                    tmpBool = false;
                                }
                                // A parsed Minimized state is dropped, so only Normal or Maximized
                                // can come from the file.
                                if (tmpBool && tmpState != FormWindowState.Minimized)
                                    Properties.Settings.Default.WindowState = tmpState;
                                break;
                        }
                    }
                }

                // These reload even when the workspace file named no path, in which case the paths
                // already in the settings are loaded again.
                periodicMessages.LoadPeriodicMsgFile(Settings.Default.periodicMsgFile);
                filters.LoadFilterFile(Settings.Default.filterFile);
                emulation.LoadEmulationFile(Settings.Default.emulationFile);
                groupFile.LoadGroupFile(Settings.Default.groupFile);

                // Only the buffer size, line length and log buffer changes can raise this prompt.
                // The other settings apply without asking.
                if (newMessageList || newLogger)
                {
                    DialogResult msgBoxResult = MessageBox.Show(this, Resources.ResetWorkspace + Resources.InformationLoss + workspaceFileMsgBoxStr, Resources.WarningBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Declining clears both flags, so nothing is rebuilt, but the new values
                    // already written to Settings.Default stay there.
                    if (msgBoxResult != DialogResult.Yes)
                        newMessageList = newLogger = false;
                }

                // This runs whether or not any setting changed, so every successful load
                // disconnects and reconnects.
                Reinitialize(newMessageList, newLogger);
            }
        }

        

        /// <summary>
        /// Writes the current settings as a workspace file that loadWorkspaceFile can read back.
        /// Each value sits on a KEY = value line under a quote-prefixed comment line.
        /// </summary>
        private void saveWorkspaceFile(string filePath)
        {
            // A null or empty path writes nothing.
            if (!string.IsNullOrEmpty(filePath))
            {
                // SaveSettings runs before any Settings.Default value below is read.
                SaveSettings();

                // This constructor overwrites an existing file rather than appending.
                StreamWriter writer = new StreamWriter(filePath);
                writer.WriteLine("\" Server to connect to");
                // The extra "\r\n" plus WriteLine's own line end leaves a blank line between
                // groups. The loader skips blank lines.
                writer.WriteLine("HOST = " + Settings.Default.Host + "\r\n");
                writer.WriteLine("\" Port server runs on");
                writer.WriteLine("PORT = " + Settings.Default.Port + "\r\n");
                writer.WriteLine("\" Font settings (Format: Name,Size,Style)");
                // The size is written with the current culture, as float.TryParse in the loader
                // reads it, so the round trip holds under the same culture.
                writer.WriteLine("FONT = " + Settings.Default.Font.Name + "," + Settings.Default.Font.Size + "," + Settings.Default.Font.Style + "\r\n");
                writer.WriteLine("\" Foreground color");
                writer.WriteLine("FG_COLOR = " + ColorFilters.ColorToHexString(Settings.Default.ForegroundColor) + "\r\n");
                writer.WriteLine("\" Background color");
                writer.WriteLine("BG_COLOR = " + ColorFilters.ColorToHexString(Settings.Default.BackgroundColor) + "\r\n");
                writer.WriteLine("\" Message buffer size");
                writer.WriteLine("MSG_BUFFER = " + Settings.Default.MsgViewBuffer + "\r\n");
                writer.WriteLine("\" Refresh of display (ms)");
                writer.WriteLine("REFRESH_RATE = " + Settings.Default.MsgViewRefreshRate + "\r\n");
                writer.WriteLine("\" Max Number of Bytes to display per line");
                writer.WriteLine("BYTES_PER_LINE = " + Settings.Default.MsgViewDisplayLineLength + "\r\n");
                writer.WriteLine("\" Log buffer size");
                writer.WriteLine("LOG_BUFFER = " + Settings.Default.LogBuffer + "\r\n");
                writer.WriteLine("\" Log flush time (ms)");
                writer.WriteLine("LOG_FLUSH_TIME = " + Settings.Default.LogFlushTime + "\r\n");
                writer.WriteLine("\" Column Settings (Format: visibility,display index,width");
                // The ten column lines are written back to back, with one blank line only after
                // COL_ASCII.
                writer.WriteLine("COL_MSGNUM = " + Settings.Default.ColMsgNumVis + "," + Settings.Default.ColMsgNumLoc + "," + Settings.Default.ColMsgNumWid);
                writer.WriteLine("COL_PORT = " + Settings.Default.ColPortVis + "," + Settings.Default.ColPortLoc + "," + Settings.Default.ColPortWid);
                writer.WriteLine("COL_TXRX = " + Settings.Default.ColTxRxVis + "," + Settings.Default.ColTxRxLoc + "," + Settings.Default.ColTxRxWid);
                writer.WriteLine("COL_BUS = " + Settings.Default.ColBusVis + "," + Settings.Default.ColBusLoc + "," + Settings.Default.ColBusWid);
                writer.WriteLine("COL_RELTS = " + Settings.Default.ColRelTSVis + "," + Settings.Default.ColRelTSLoc + "," + Settings.Default.ColRelTSWid);
                writer.WriteLine("COL_ABSTS = " + Settings.Default.ColAbsTSVis + "," + Settings.Default.ColAbsTSLoc + "," + Settings.Default.ColAbsTSWid);
                writer.WriteLine("COL_RAW = " + Settings.Default.ColRawVis + "," + Settings.Default.ColRawLoc + "," + Settings.Default.ColRawWid);
                writer.WriteLine("COL_DECODE = " + Settings.Default.ColDecodeVis + "," + Settings.Default.ColDecodeLoc + "," + Settings.Default.ColDecodeWid);
                writer.WriteLine("COL_SHORT = " + Settings.Default.ColShortVis + "," + Settings.Default.ColShortLoc + "," + Settings.Default.ColShortWid);
                writer.WriteLine("COL_ASCII = " + Settings.Default.ColAsciiVis + "," + Settings.Default.ColAsciiLoc + "," + Settings.Default.ColAsciiWid + "\r\n");
                writer.WriteLine("\" Periodic file to use");
                writer.WriteLine("PER_PATH = " + Settings.Default.periodicMsgFile + "\r\n");
                writer.WriteLine("\" Filter file to use");
                writer.WriteLine("FIL_PATH = " + Settings.Default.filterFile + "\r\n");
                writer.WriteLine("\" Emulation file to use");
                writer.WriteLine("EMU_PATH = " + Settings.Default.emulationFile + "\r\n");
                writer.WriteLine("\" Group file to use");
                writer.WriteLine("GRP_PATH = " + Settings.Default.groupFile + "\r\n");
                writer.WriteLine("\" Recently sent messages");
                writer.WriteLine("SENT_MESSAGES = " + Settings.Default.SentMessages + "\r\n");
                writer.WriteLine("\" Recently loaded message files");
                writer.WriteLine("MSG_FILES = " + Settings.Default.MessageFiles + "\r\n");
                writer.WriteLine("\" Color Filters (Format: filter,fg color,bg color - ';' between different color filters)");
                writer.WriteLine("COLOR_FILTERS = " + Settings.Default.ColorFilters + "\r\n");
                writer.WriteLine("\" Display mode to use - 'Raw', 'Decode', 'Short', or 'ASCII'");
                // The stored int is cast back to Display so its name is written, which the
                // loader's case-insensitive Enum.Parse accepts.
                writer.WriteLine("DISPLAY_MODE = " + ((Display)Settings.Default.DisplayMode).ToString() + "\r\n");
                writer.WriteLine("\" Display message file view? Can be 'True' or 'False'");
                // This is inverted here, mirroring the inversion in loadWorkspaceFile.
                writer.WriteLine("MSG_FILE = " + !Settings.Default.MessageFileView + "\r\n");
                writer.WriteLine("\" Location of horizontal splitter in pixels");
                writer.WriteLine("SPLITTER_DISTANCE = " + Settings.Default.SplitterDistance + "\r\n");
                writer.WriteLine("\" Window bounds in pixels (Format: X,Y,Width,Height)");
                writer.WriteLine("WINDOW_BOUNDS = " + Settings.Default.WindowBounds.X + "," + Settings.Default.WindowBounds.Y + "," + Settings.Default.WindowBounds.Width + "," + Settings.Default.WindowBounds.Height + "\r\n");
                writer.WriteLine("\" Window state");
                // Only the last line ends without the extra blank line.
                writer.WriteLine("WINDOW_STATE = " + Settings.Default.WindowState);
                // Close flushes the buffered text. Until then the file may be incomplete.
                writer.Close();
            }
        }

        #endregion
        
        /// <summary>
        /// Tears down and rebuilds the connection around freshly loaded settings. Disconnect comes
        /// first so nothing runs while the lists and settings are replaced, and Connect comes last
        /// so it uses the host and port just applied.
        /// </summary>
        public void Reinitialize(bool newMessageList, bool newLogger)
        {
            Disconnect();
            // Both bars are forced visible and their menu items checked, whatever their earlier
            // state.
            MENU_VIEW_statusbar.Checked = TSB.Visible = true;
            MENU_VIEW_toolbar.Checked = STATUSBAR.Visible = true;
            // The send-message and color-filter parts re-read their own settings before the form's
            // settings are reloaded.
            sendMessage.LoadSettings();
            colorFilters.LoadSettings();
            // The list is renewed only when asked for; when the user declined the prompt, it and
            // the display are kept.
            if (newMessageList)
                RenewMessageList();
            LoadSettings();
            LoadMoreSettings();
            // Host and Port are the strings from Settings.Default, as set by the loader or
            // earlier.
            Connect(Settings.Default.Host, Settings.Default.Port);
        }

        /// <summary>
        /// Replaces the message lists with new instances sized from the current buffer and
        /// line-length settings, then clears the display. It runs while holding the lock on the
        /// current messageList.
        /// </summary>
        public void RenewMessageList()
        {
            lock (messageList)
            {
                // Fixed_Message and messageList are built from the same buffer size, line length
                // and list type.
                Fixed_Message = MessageList.GetInstance(Settings.Default.MsgViewBuffer, Settings.Default.MsgViewDisplayLineLength, MessageList.MessageListType.LineBuffer);
                // This sets two characters per byte plus one between neighbouring bytes. With 16
                // bytes per line that is 16 * 2 + 15 = 47.
                msgperlines = Settings.Default.MsgViewDisplayLineLength * 2 + (Settings.Default.MsgViewDisplayLineLength - 1);
                messageList = MessageList.GetInstance(Settings.Default.MsgViewBuffer, Settings.Default.MsgViewDisplayLineLength, MessageList.MessageListType.LineBuffer);
                // The clear-menu handler is called directly with null sender and args.
                MENU_DISPLAY_clear_Click(null, null);
            }
        }

        /// <summary>
        /// Fills HeaderBusType from the CSV header file in the application directory. A missing
        /// file leaves the table as it was.
        /// </summary>
        private void ReadHeaderFile()
        {            
            if (File.Exists(applicationDirectory + CSV_header))
            {
                string[] lines = File.ReadAllLines(applicationDirectory + CSV_header);
                string[] words;
                byte outByte;
                bool outBool;
                foreach (string line in lines)
                {
                    // Empty lines and lines starting with a double quote are skipped. Unlike the
                    // workspace loader, whitespace-only lines are not, and they then fail the
                    // checks below.
                    if (!string.IsNullOrEmpty(line) && (line[0] != '"'))
                    {
                        words = line.Split(',');
                        // A line needs exactly three fields: a hex byte key, a name and a bool.
                        // "1A,Name,true" adds key 0x1A (26). A line failing any check is skipped
                        // silently.
                        if (words.Length == 3 && byte.TryParse(words[0], NumberStyles.HexNumber, null, out outByte) && bool.TryParse(words[2], out outBool))
                        {
                            HeaderBusType.Add(outByte, new HeaderType(words[1], outBool));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the font setting onto both views. The row height is set first, with 4 pixels of
        /// padding over the font height, so the resize handler works from the new height.
        /// </summary>
        public void ApplyFontChange()
        {
            messageView.RowTemplate.Height = Settings.Default.Font.Height + 4;
            messageView_Resize(null, null);
            messageView.DefaultCellStyle.Font = Settings.Default.Font;
            messageFileView.Font = Settings.Default.Font;
        }

        /// <summary>
        /// The foreground color goes to the message view's default cell style and to the message
        /// file view.
        /// </summary>
        public void ApplyForegroundColorChange()
        {
            messageView.DefaultCellStyle.ForeColor = Settings.Default.ForegroundColor;
            messageFileView.ForeColor = Settings.Default.ForegroundColor;
        }

        /// <summary>
        /// The background is set on the cells, on the file view, and on the message view's own
        /// background, which shows where no rows are drawn.
        /// </summary>
        public void ApplyBackgroundColorChange()
        {
            messageView.DefaultCellStyle.BackColor = Settings.Default.BackgroundColor;
            messageFileView.BackColor = Settings.Default.BackgroundColor;
            messageView.BackgroundColor = Settings.Default.BackgroundColor;
        }

        /// <summary>
        /// The interval is in milliseconds. Values from a workspace file are kept in 10 to 1000 by
        /// loadWorkspaceFile.
        /// </summary>
        public void ApplyRefreshRateChange()
        {
            setRowTimer.Interval = Settings.Default.MsgViewRefreshRate;
        }
    }
}
