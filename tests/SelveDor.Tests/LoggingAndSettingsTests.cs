/*
 * Runs logging, saved files and settings through the main form by reflection. Field walks up the
 * base types to reach private fields, Call and Click invoke private handlers with the arguments a
 * menu click would pass, and Answering runs an action on the UI thread while a WinForms timer,
 * ticking inside any modal loop that action enters, hands each new modal form to the next answer.
 * All tests share one form, one connection and one settings store, so settings are written
 * straight into Ui.Settings and put back in finally blocks. Files go under one temp folder, and
 * Temp deletes a file left from an earlier run so it cannot be read by mistake.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    /// <summary>
    /// Logging, saved files and settings, run through MainForm and its windows. Modal windows
    /// (file dialogs, message boxes, Options) are answered as they open.
    /// </summary>
    public class LoggingAndSettingsTests
    {
        /// <summary>
        /// Instance members of any visibility, so private handlers and fields can be reached.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "LoggingAndSettingsTests");

        private static string Temp(string name)
        {
            // The folder is created on every call, and Delete does nothing when the file is
            // absent.
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, name);
            File.Delete(path);
            return path;
        }

        private static object Field(object owner, string name)
        {
            Type type = owner.GetType();
            // Fields declared on a base class are found by climbing the hierarchy. A name found
            // nowhere ends in a null type and throws.
            while (type.GetField(name, Any) == null)
            {
                type = type.BaseType;
            }
            return type.GetField(name, Any).GetValue(owner);
        }

        /// <summary>
        /// Calls a private handler or method of the owner, as its menu item or the program does.
        /// </summary>
        private static void Call(object owner, string name, params object[] args)
        {
            // Looked up by name alone on the runtime type, so an overloaded name would throw
            // AmbiguousMatchException.
            owner.GetType().GetMethod(name, Any).Invoke(owner, args);
        }

        private static void Click(object owner, string handler)
        {
            // Passes a null sender and EventArgs.Empty, as a handler with the usual event
            // signature expects.
            Call(owner, handler, null, EventArgs.Empty);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// Runs action on the UI thread; each modal window it opens is handed, in turn, to the next
        /// answer. Returns each window's message (a message box's text, else its title).
        /// </summary>
        private static List<string> Answering(Action action, params Action<Form>[] answers)
        {
            List<string> seen = new List<string>();
            Ui.Run(() =>
            {
                HashSet<Form> answered = new HashSet<Form>();
                int next = 0;
                // A Forms timer ticks on the UI thread whenever messages are pumped, which
                // includes every modal loop that the action blocks in.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // Forms are dropped from the answered set once they are hidden, so a form
                    // object shown again, such as Options, can be answered a second time.
                    answered.RemoveWhere(f => !f.Visible);
                    // The most recently opened visible modal form that has not been answered yet
                    // is taken. Once the answers run out, further forms are left open.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != Ui.Form && f.Modal && f.Visible && !answered.Contains(f));
                    if (form != null && next < answers.Length)
                    {
                        answered.Add(form);
                        FieldInfo text = form.GetType().GetField("msgbox_text", Any);
                        // The message box text is recorded when the form has a msgbox_text field,
                        // and the form's title otherwise. The entry is made before the answer
                        // runs, so the order matches the order the forms opened in.
                        seen.Add(text != null ? (string)text.GetValue(form) : form.Text);
                        answers[next++](form);
                    }
                };
                timer.Start();
                try
                {
                    action();
                }
                finally
                {
                    // Disposed only after the action has returned, so every modal form the action
                    // opens can be answered.
                    timer.Dispose();
                }
            });
            return seen;
        }

        /// <summary>
        /// Answers a file dialog with the path.
        /// </summary>
        private static Action<Form> FileName(string path)
        {
            return form =>
            {
                // The dialog form's owner field holds the object with the file name box and the
                // open/save button.
                object dialog = Field(form, "owner");
                ((ComboBox)Field(dialog, "fileNameComboBox")).Text = path;
                ((Button)Field(dialog, "openSaveButton")).PerformClick();
            };
        }

        private static Action<Form> Press(string button)
        {
            // Ampersands are stripped, so "&OK" matches "OK". First throws when no button matches.
            return form => All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        }

        private static void SetSetting(string name, object value)
        {
            Ui.Settings[name] = value;
        }

        private static ToolStripMenuItem MenuItem(string menu, string item)
        {
            // Menus and items are matched by caption with ampersands stripped.
            ToolStripMenuItem top = Ui.Find<MenuStrip>(Ui.Form).Items.Cast<ToolStripItem>().OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == menu);
            return top.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == item);
        }

        /// <summary>
        /// Writes a single-file log of the messages through the program's Logger and returns the
        /// file's lines.
        /// </summary>
        private static string[] WriteLog(string path, params string[][] messages)
        {
            Ui.Run(() =>
            {
                Logger logger = Ui.Form.LoggerInstance;
                // The header is written with the Options window's current decimation flag, so the
                // decimation settings apply to the messages that follow.
                logger.WriteHeader(Logger.Logging.Raw, "FTDI1 - V1.0", false, false, Ui.Form.OptionsInstance.isDecimation(), "Msg#", "Port", "TS(ms)", "Bus", "Tx/Rx", "Data");
                foreach (string[] message in messages)
                {
                    logger.AddMessage(message);
                }
                // Stopping with a path writes the comment and footer and saves the file there.
                Ui.Form.StopLogging("my comment", path);
            });
            return File.ReadAllLines(path);
        }

        [Fact]
        public void LoadRawLogFileShowsEveryMessageOfALogTheProgramWrote()
        {
            string path = Temp("raw.txt");
            // 3 + 22 + 3 = 28 bytes, too long for one log line, so the file gets a continuation
            // line starting with five tabs.
            string longFrame = "51 01 23 " + string.Join(" ", Enumerable.Repeat("AA", 22)) + " 00 12 44";
            string[] log = WriteLog(path,
                new[] { "1", "FTDI1", "0", "CAN1", "Rx", "51 01 23 11 22 33 00 12 34" },
                new[] { "2", "FTDI1", "16", "CAN1", "Rx", longFrame },
                new[] { "3", "COM3", "0", "CFG", "Rx", "08 92 56 31 2E 30" });
            Assert.Contains("; Comments: my comment", log);
            Assert.Contains(log, l => l.StartsWith("\t\t\t\t\t"));

            string[][] rows = null;
            Answering(() =>
            {
                // The load handler opens a file dialog, which the FileName answer fills in.
                Click(Ui.Form, "loadRawLogFileToolStripMenuItem_Click");
                MessageList list = Ui.Form.MessageListInstance;
                // Rows are read inside the action, before the clear below. Rows with an empty
                // first column are skipped.
                rows = Enumerable.Range(0, list.Count).Select(i => list[i]).Where(r => !string.IsNullOrEmpty(r[0])).ToArray();
                // Cleared before the grid paints, and connected again as the tests found it.
                Click(Ui.Form, "MENU_DISPLAY_clear_Click");
                Ui.Form.SetPause(false);
                Ui.Form.Connect((string)Ui.Settings["Host"], (string)Ui.Settings["Port"]);
            }, FileName(path));

            // Each logged message, including the one spread over a continuation line, comes back
            // as one row.
            Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r[(int)MainForm.Columns.msgNumber]));
            Assert.Equal("51 01 23 11 22 33 00 12 34", rows[0][(int)MainForm.Columns.rawMsg]);
            Assert.Equal("08 92 56 31 2E 30", rows[2][(int)MainForm.Columns.rawMsg]);
        }

        /// <summary>
        /// The test toolbar's older loader, on a log the program wrote and on the same log cut
        /// before its last message, so that it ends in a continuation line.
        /// </summary>
        [Theory]
        [InlineData(false, "1,2,3")]
        [InlineData(true, "1,2")]
        public void OlderLogLoaderShowsTheLastMessageOfALog(bool cutBeforeTheLastMessage, string shown)
        {
            string path = Temp("older.txt");
            string longFrame = "51 01 23 " + string.Join(" ", Enumerable.Repeat("AA", 22)) + " 00 12 44";
            string[] log = WriteLog(path,
                new[] { "1", "COM3", "0", "CFG", "Rx", "08 92 56 31 2E 30" },
                new[] { "2", "FTDI1", "16", "CAN1", "Rx", longFrame },
                new[] { "3", "FTDI1", "0", "CAN1", "Rx", "51 01 23 11 22 33 00 12 34" });
            if (cutBeforeTheLastMessage)
            {
                // Drops message 3 and everything after it, the footer included, so the file ends
                // on message 2's continuation line.
                File.WriteAllLines(path, log.TakeWhile(l => !l.StartsWith("3\t")));
            }

            string[][] rows = null;
            List<string> seen = Answering(() =>
            {
                // This loader is reached through the toolbar button.
                Ui.Field<ToolStripButton>(Ui.Form, "toolStripButton1").PerformClick();
                MessageList list = Ui.Form.MessageListInstance;
                rows = Enumerable.Range(0, list.Count).Select(i => list[i]).Where(r => !string.IsNullOrEmpty(r[0])).ToArray();
                Click(Ui.Form, "MENU_DISPLAY_clear_Click");
                Ui.Form.SetPause(false);
                Ui.Form.Connect((string)Ui.Settings["Host"], (string)Ui.Settings["Port"]);
            }, FileName(path), Press("OK"));

            // The file dialog alone: no message box.
            Assert.Single(seen);
            // Cut or whole, the last message left in the file is listed, so a trailing
            // continuation line is not lost.
            Assert.Equal(shown, string.Join(",", rows.Select(r => r[(int)MainForm.Columns.msgNumber])));
        }

        [Theory]
        [InlineData(false, 1, "", "1,2,3")]
        [InlineData(true, 2, "", "1,3")]
        [InlineData(true, 1, "CAN1", "1,3")]
        public void LogKeepsEveryMessageOrDecimatesByStepAndByCADID(bool decimation, int step, string cadid, string kept)
        {
            // Off keeps 1, 2 and 3. Step 2 keeps every second message, 1 and 3. Step 1 with CADID
            // set to CAN1 drops message 2, the only one on another bus.
            SetSetting("LogDeciminationEnabled", decimation);
            SetSetting("LogDeciminationStep", step);
            SetSetting("CADID", cadid);
            // The step count runs on from the last log; this one starts it afresh.
            Ui.Form.LoggerInstance.GetType().GetField("deciminationCounter", Any).SetValue(Ui.Form.LoggerInstance, 0);
            try
            {
                string[] log = WriteLog(Temp("decimated.txt"),
                    new[] { "1", "FTDI1", "0", "CAN1", "Rx", "51 01 23 11 00 12 34" },
                    new[] { "2", "COM3", "0", "CFG", "Rx", "08 92 56 31" },
                    new[] { "3", "FTDI1", "16", "CAN1", "Rx", "51 01 23 12 00 12 44" });
                // The data lines run from the column underline to the footer's blank line.
                string[] ids = log.SkipWhile(l => !l.StartsWith(";----")).Skip(1).TakeWhile(l => !l.StartsWith(";")).Select(l => l.Split('\t')[0]).ToArray();
                // The last entry comes from the blank line before the footer, whose id is empty,
                // so it is dropped.
                Assert.Equal(kept, string.Join(",", ids.Take(ids.Length - 1)));
            }
            finally
            {
                // The shared settings are put back, so later tests log every message.
                SetSetting("LogDeciminationEnabled", false);
                SetSetting("LogDeciminationStep", 1);
                SetSetting("CADID", "CADID");
            }
        }

        [Fact]
        public void DecimationByCanIdWritesTheSameMessagesToOneFileAndToMultipleFiles()
        {
            FiltersTests.Ready();
            // The display is cleared first, so row 0 is one of the frames played here.
            Ui.Run(() => Click(Ui.Form, "MENU_DISPLAY_clear_Click"));
            Play(false, "51 01 23 11", "C1 07 DF 01");
            // Column 3 of the first listed row gives the bus whose messages are written.
            string bus = Ui.Run(() => Ui.Form.MessageListInstance[0][3]);
            string single = Temp("canid.txt");
            string multiple = Temp("canids.txt");
            Func<string, string[]> data = path => File.ReadAllLines(path).Where(l => l.Length > 0 && l[0] != ';').ToArray();
            // Both calls write the same bus from the same list, one as a single file and one as
            // multiple files.
            Ui.Run(() => Ui.Form.EnableDecimationDataByCANID(bus, single, false, 10));
            Ui.Run(() => Ui.Form.EnableDecimationDataByCANID(bus, multiple, true, 10));
            string[] written = data(single);
            Assert.Equal(2, written.Length);
            // Only messages on that bus are written, and column 3 of each data line holds it.
            Assert.All(written, l => Assert.Equal(bus, l.Split('\t')[3]));
            // The first of the multiple files is named with " 0" before the extension and holds
            // the same data lines.
            Assert.Equal(written, data(multiple.Replace(".txt", " 0.txt")));
        }

        [Theory]
        [InlineData(3)]
        [InlineData(30)]
        public void MultiFileLogRollsOverAtTheSetCount(int secondMessageBytes)
        {
            string dir = Path.Combine(Dir, "multi");
            // A fresh folder, so the file count below covers only this log.
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(dir);
            SetSetting("MultiFileLoggingEnabled", true);
            SetSetting("LoggingFilename", Path.Combine(dir, "log"));
            // Two messages a file.
            SetSetting("LoggingMessagesPerFile", 2);
            try
            {
                Logger logger = Ui.Form.LoggerInstance;
                Ui.Run(() =>
                {
                    logger.WriteHeader(Logger.Logging.Short, "FTDI1 - V1.0", false, false, false, "Msg#", "Port", "TS(ms)", "Bus", "Tx/Rx", "Data");
                    logger.AddMessage("1", "FTDI1", "0", "CAN1", "Rx", "01 23 11");
                });
                // The next file's name carries the time to the second.
                Thread.Sleep(1100);
                Ui.Run(() =>
                {
                    // A message longer than a log line takes more than one, which steps past the count.
                    logger.AddMessage("2", "FTDI1", "0", "CAN1", "Rx", string.Join(" ", Enumerable.Repeat("12", secondMessageBytes)));
                    logger.AddMessage("3", "FTDI1", "0", "CAN1", "Rx", "01 23 13");
                    Ui.Form.StopLogging("", logger.CurrentLogFile);
                });
                // File names carry the time, so sorting by name puts the files in the order they
                // were written.
                string[][] files = Directory.GetFiles(dir).OrderBy(f => f).Select(File.ReadAllLines).ToArray();
                Assert.Equal(2, files.Length);
                // Lines starting with a tab are continuation lines of message 2 and are left out.
                Assert.Equal(new[] { "1", "2" }, files[0].Where(l => l.Length > 0 && l[0] != ';' && l[0] != '\t').Select(l => l.Split('\t')[0]));
                Assert.Equal(new[] { "3" }, files[1].Where(l => l.Length > 0 && l[0] != ';').Select(l => l.Split('\t')[0]));
                // Each file is closed with its own footer.
                Assert.All(files, f => Assert.Contains(f, l => l.StartsWith("; Log Stopped: ")));
            }
            finally
            {
                SetSetting("MultiFileLoggingEnabled", false);
                SetSetting("LoggingFilename", "saint2log");
                SetSetting("LoggingMessagesPerFile", 10000);
            }
        }

        /// <summary>
        /// Sets the Options boxes and presses OK.
        /// </summary>
        private static Action<Form> Options(string refreshRate, string flushTime, int step)
        {
            return form =>
            {
                // Controls.Find searches nested containers as well.
                form.Controls.Find("messageViewRefreshRateBox", true)[0].Text = refreshRate;
                form.Controls.Find("logFlushTimeBox", true)[0].Text = flushTime;
                ((NumericUpDown)form.Controls.Find("loggingDeceminationUpDown", true)[0]).Value = step;
                Press("OK")(form);
            };
        }

        [Fact]
        public void OptionsAppliesAndKeepsItsSettingsAndLoggingLeavesDecimationAlone()
        {
            // Opened by its menu item, as a modal dialog that must leave the main window usable.
            Action open = () => MenuItem("View", "Options").PerformClick();
            // Sets the refresh rate to 60, the flush time to 20 and the step to 3, then presses
            // OK.
            Answering(open, Options("60", "20", 3));
            // The main form is enabled again once the modal Options dialog closes.
            Assert.True(Ui.Run(() => Ui.Form.Enabled));
            Assert.Equal(60, (int)Ui.Settings["MsgViewRefreshRate"]);
            Assert.Equal(20, (int)Ui.Settings["LogFlushTime"]);
            // The step alone was changed.
            Assert.Equal(3, (int)Ui.Settings["LogDeciminationStep"]);

            // A log stopping re-enables the decimation box; it must not tick it.
            Ui.Run(() => Ui.Form.StopLogging("", ""));
            Answering(open, Options("50", "30", 1));
            // Stopping the log did not tick the decimation box, so the setting stays off after OK.
            Assert.False((bool)Ui.Settings["LogDeciminationEnabled"]);
            Assert.Equal(50, (int)Ui.Settings["MsgViewRefreshRate"]);
            Assert.Equal(1, (int)Ui.Settings["LogDeciminationStep"]);

            // Cancel drops the edits, so OK at the next showing keeps the stored values.
            Answering(open, form =>
            {
                form.Controls.Find("messageViewRefreshRateBox", true)[0].Text = "70";
                Press("Cancel")(form);
            });
            // OK alone is pressed here, so the stored 50 must survive the cancelled 70.
            Answering(open, Press("OK"));
            Assert.Equal(50, (int)Ui.Settings["MsgViewRefreshRate"]);
        }

        [Fact]
        public void LogMenuEnablesAndDisablesDecimation()
        {
            ToolStripMenuItem item = Ui.Run(() => MenuItem("Log", "Enable Log Decimination"));
            // Each click toggles the setting.
            Ui.Run(() => item.PerformClick());
            Assert.True((bool)Ui.Settings["LogDeciminationEnabled"]);
            Ui.Run(() => item.PerformClick());
            Assert.False((bool)Ui.Settings["LogDeciminationEnabled"]);
        }

        [Fact]
        public void WysiwygLogWritesTheVisibleColumnsInTheirDisplayOrder()
        {
            string path = Temp("wysiwyg.txt");
            ToolStripMenuItem wysiwyg = Ui.Run(() => MenuItem("Log", "WYSIWYG"));
            ToolStripMenuItem port = Ui.Field<ToolStripMenuItem>(Ui.Form, "portToolStripMenuItem");
            DataGridViewColumn msgNum = Ui.Form.MessageView.Columns["MsgNum"];
            try
            {
                // Port hidden from the grid's Visible Columns menu; Msg # moved to the end.
                Ui.Run(() => { port.PerformClick(); msgNum.DisplayIndex = 9; });
                // The first click starts the log without opening any modal form. Empty checks
                // that, and the OK answer goes unused.
                Assert.Empty(Answering(() => wysiwyg.PerformClick(), Press("OK")));
                Play(false, "51 02 22 01 02");
                // Stopping asks for the comment, then the file.
                Answering(() => wysiwyg.PerformClick(), Press("OK"), FileName(path));
                string[] log = File.ReadAllLines(path);
                // The header lists only the visible columns, in display order, with Msg # last and
                // Port left out.
                Assert.Contains(";Tx / Rx\tBus\tRel TS\tAbs TS\tRaw\tMsg #", log);
                Assert.Contains(log, l => l.StartsWith("Rx\t") && l.Contains("\t51 02 22 01 02 "));
            }
            finally
            {
                Ui.Run(() => { port.PerformClick(); msgNum.DisplayIndex = 0; });
            }
        }

        [Fact]
        public void AsciiLogWithDecimationWritesItsFile()
        {
            string path = Temp("ascii.txt");
            ToolStripMenuItem decimation = Ui.Run(() => MenuItem("Log", "Enable Log Decimination"));
            ToolStripMenuItem ascii = Ui.Run(() => MenuItem("Log", "ASCII Data"));
            // An empty CADID, so decimation does not restrict the log to one bus.
            SetSetting("CADID", "");
            try
            {
                // Turns decimation on and starts the ASCII log in one UI call.
                Ui.Run(() => { decimation.PerformClick(); ascii.PerformClick(); });
                // The data column holds ".3LOG": text, not hex.
                Play(false, "51 03 33 4C 4F 47");
                // The second click on ASCII stops the log, which asks for the comment and then the
                // file.
                Answering(() => ascii.PerformClick(), Press("OK"), FileName(path));
                Assert.Contains(File.ReadAllLines(path), l => l.EndsWith("\tRx\t.3LOG"));
            }
            finally
            {
                // The same menu click turns decimation back off.
                Ui.Run(() => decimation.PerformClick());
                SetSetting("CADID", "CADID");
            }
        }

        [Fact]
        public void UserDecodeScalingIsLoadedSavedAndAppliedAndABadOffsetIsReported()
        {
            string rules = Temp("scaling.xml");
            // The file starts with a "Global Enabled" line, followed by the rule rows as XML.
            File.WriteAllText(rules, "Global Enabled = 1\n" +
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ArrayOfScalingRow>\n" +
                "<ScalingRow><label>Speed</label><filter>50 01 23</filter><multiplier>0.5</multiplier><offset>0</offset><startByte>4</startByte><startBit>0</startBit><howMany>8</howMany><enabled>true</enabled></ScalingRow>\n" +
                "<ScalingRow><label>Temp</label><filter>50 01 24</filter><multiplier>1</multiplier><offset>-100</offset><startByte>4</startByte><startBit>0</startBit><howMany>8</howMany><enabled>true</enabled></ScalingRow>\n" +
                "<ScalingRow><label>Odometer</label><filter>50 01 25</filter><multiplier>1</multiplier><offset>0</offset><startByte>4</startByte><startBit>0</startBit><howMany>40</howMany><enabled>true</enabled></ScalingRow>\n" +
                "</ArrayOfScalingRow>\n");
            string saved = Temp("scaling_saved.xml");
            User_Decode userDecode = Ui.Form.UserDecodeInstance;
            Func<string, ToolStripMenuItem> fileItem = text => Ui.Find<MenuStrip>(userDecode).Items.OfType<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).First(i => i.Text == text);
            DataGridView grid = Ui.Find<DataGridView>(userDecode);
            try
            {
                Ui.Run(() => Click(Ui.Form, "scalingOptionToolStripMenuItem_Click"));
                Answering(() => fileItem("Load").PerformClick(), FileName(rules));
                // Byte 4, counted from 1, of "50 01 23 11 …" is 0x11 = 17, and 17 × 0.5 = 8.5. The
                // widest value is 255 × 0.5 = 127.5, five characters, so the width is 6.
                Assert.Equal(", Speed = " + "8.5".PadLeft(6), Ui.Run(() => userDecode.decodeMessage("50 01 23 11 22 33 00")));
                // 255 - 100 = 155 is the widest value: 3 characters and one space.
                Assert.Equal(", Temp = " + "-83".PadLeft(4), Ui.Run(() => userDecode.decodeMessage("50 01 24 11 22 33 00")));
                // Over 32 bits: 2^40 - 1 = 1099511627775 is the widest value.
                Assert.Equal(", Odometer = " + "4294967296".PadLeft(14), Ui.Run(() => userDecode.decodeMessage("50 01 25 01 00 00 00 00 00")));

                Answering(() => fileItem("Save As").PerformClick(), FileName(saved));
                string[] savedLines = File.ReadAllLines(saved);
                // Saving keeps the first line and the negative offset.
                Assert.Equal("Global Enabled = 1", savedLines[0]);
                Assert.Contains(savedLines, l => l.Contains("<offset>-100</offset>"));

                List<string> errors = Answering(() =>
                {
                    // Column 3 takes the offset. Toggling column 7 off and on makes the row be
                    // read again, which reports the bad value in a single box.
                    grid[3, 0].Value = "ten";
                    grid[7, 0].Value = false;
                    grid[7, 0].Value = true;
                }, Press("OK"));
                Assert.Equal(new[] { "Invalid offset value" }, errors);
            }
            finally
            {
                Ui.Run(() =>
                {
                    // Rows are cleared so later tests start with no scaling rules.
                    grid.Rows.Clear();
                    userDecode.Hide();
                });
            }
        }

        [Fact]
        public void MessageFilePaneLoadsAFileAndEditOpensItInTheTextEditor()
        {
            string messages = Temp("quick.msg");
            File.WriteAllLines(messages, new[] { "08 80 \"Reset QK:1", "50 01 23 11 \"ID 123 QK:a" });
            string opened = Temp("opened.txt");
            string editor = Temp("editor.sh");
            // The script writes the argument it is given to opened, so the file shows what the
            // editor was asked to open.
            File.WriteAllText(editor, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + editor).WaitForExit();
            // The stubs folder is found five levels above the test binaries and put first on PATH.
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs"));
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + path);
            Environment.SetEnvironmentVariable("VISUAL", editor);
            try
            {
                Answering(() => Click(Ui.Form, "MENU_MESSAGE_messageFile_Click"), FileName(messages));
                ListBox pane = (ListBox)Field(Ui.Form, "messageFileView");
                Assert.Equal(2, Ui.Run(() => pane.Items.Count));
                // The loaded file becomes the first recent file item.
                Assert.Equal(messages, Ui.Run(() => ((ToolStripMenuItem)Field(Ui.Form, "recentFile1")).Text));

                Ui.Run(() => Click(Ui.Form, "editMessageFileToolStripMenuItem_Click"));
                // The editor runs in its own process, so this polls up to about 5 s for its
                // output.
                for (int i = 0; i < 50 && !File.Exists(opened); i++)
                {
                    Thread.Sleep(100);
                }
                // The editor was given the path of the loaded message file.
                Assert.Equal(messages, File.ReadAllText(opened).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("VISUAL", null);
            }
        }

        [Fact]
        public void RecentMessageFilesAtStartGoToTheRecentFileItems()
        {
            string kept = (string)Ui.Settings["MessageFiles"];
            // Paths are separated by "|" and do not need to exist.
            SetSetting("MessageFiles", "/nowhere/a.msg|/nowhere/b.msg");
            try
            {
                Ui.Run(() => Call(Ui.Form, "LoadRecentMessageFiles"));
                Assert.Equal("/nowhere/a.msg", Ui.Run(() => ((ToolStripMenuItem)Field(Ui.Form, "recentFile1")).Text));
                Assert.Equal("/nowhere/b.msg", Ui.Run(() => ((ToolStripMenuItem)Field(Ui.Form, "recentFile2")).Text));
                Assert.Equal("Recent Message Files", Ui.Run(() => ((ToolStripMenuItem)Field(Ui.Form, "recentMessageFiles")).Text));
            }
            finally
            {
                SetSetting("MessageFiles", kept);
                // The saved value is reloaded, so the menu matches it again.
                Ui.Run(() => Call(Ui.Form, "LoadRecentMessageFiles"));
            }
        }

        [Fact]
        public void PeriodicMessagesTitleNamesTheLoadedFile()
        {
            string file = Temp("one.per");
            File.WriteAllText(file, "Transmit,50 01 23 11 22,1000,False\n");
            PeriodicMessages periodic = Ui.Form.PeriodicMessagesInstance;
            try
            {
                Ui.Run(() => Click(Ui.Form, "MENU_MESSAGE_periodicMessages_Click"));
                ToolStripMenuItem load = Ui.Run(() => Ui.Find<MenuStrip>(periodic).Items.OfType<ToolStripMenuItem>()
                    .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).First(i => i.Text == "&Load"));
                Answering(() => load.PerformClick(), FileName(file));
                // The window title names the file after loading.
                Assert.Equal("Periodic Messages | Setting=" + file, Ui.Run(() => periodic.Text));
            }
            finally
            {
                Ui.Run(() => periodic.Hide());
            }
        }
            /// <summary>
        /// Plays the frames from the stand-in engine and waits until the last one is in the
        /// message list (and, when shown, in the grid).
        /// </summary>
        private static void Play(bool shown, params string[] frames)
        {
            // Unlike Received, this does not call Ready.
            foreach (string frame in frames)
            {
                Ui.Engine.Play(frame.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray());
            }
            string last = frames[frames.Length - 1];
            // The whole list is searched, so an earlier row starting with the same frame also
            // satisfies it. With shown set, column 6 of a grid row must also start with it.
            Func<bool> arrived = () => FiltersTests.Since(0).Any(r => r.StartsWith(last)) &&
                (!shown || Ui.Form.MessageView.Rows.Cast<DataGridViewRow>().Any(r => ((string)r.Cells[6].Value ?? "").StartsWith(last)));
            FiltersTests.WaitFor(arrived);
            // WaitFor does not fail on timeout, so the condition is asserted here.
            Assert.True(Ui.Run(arrived));
        }

        [Fact]
        public void SaveBufferToFileWritesTheHeaderAndTheMessages()
        {
            string path = Temp("buffer.txt");
            Play(false, "51 07 77 01 02");
            Answering(() => Click(Ui.Form, "MENU_FILE_saveBufferToFile_Click"), FileName(path));
            string[] saved = File.ReadAllLines(path);
            // Each receiving device's firmware, one a line.
            Assert.Contains(saved, l => l.StartsWith("; Saint firmware: ") && l.EndsWith(" - V1.0"));
            // Two firmware lines, one for each device.
            Assert.Equal(2, saved.Count(l => l.EndsWith("FTDI1 - V1.0") || l.EndsWith("COM3 - V1.0")));
            Assert.Contains(saved, l => l.StartsWith("; GalteMex Engine 2 version: "));
            // The data column holds the short form: the frame without its header byte.
            Assert.Contains(saved, l => l.EndsWith("\tRx\t07 77 01 02"));
        }

        [Fact]
        public void LoadWorkspaceBringsBackTheSettingsAndReconnects()
        {
            string path = Temp("workspace.wsp");
            Answering(() => Click(Ui.Form, "MENU_FILE_saveWorkspaceFile_Click"), FileName(path));
            string port = (string)Ui.Settings["Port"];
            // Kept so the load can be checked against the values saved with the workspace.
            int width = (int)Ui.Settings["ColPortWid"];
            SetSetting("Port", "1");
            SetSetting("ColPortWid", width + 17);
            Answering(() => Click(Ui.Form, "MENU_FILE_loadWorkspaceFile_Click"), FileName(path));
            Assert.Equal(port, (string)Ui.Settings["Port"]);
            // The width is applied to the grid's column 1 as well as stored in the setting.
            Assert.Equal(width, Ui.Run(() => Ui.Form.MessageView.Columns[1].Width));
            // Loading reconnects, so the test waits for the connection before the next test runs.
            FiltersTests.WaitFor(() => Ui.Form.Connected);
            Assert.True(Ui.Run(() => Ui.Form.Connected));
        }

        [Fact]
        public void LoadWorkspaceThatChangesTheBufferAnsweredNoKeepsTheMessages()
        {
            string path = Temp("buffer.wsp");
            Answering(() => Click(Ui.Form, "MENU_FILE_saveWorkspaceFile_Click"), FileName(path));
            int buffer = (int)Ui.Settings["MsgViewBuffer"];
            // The buffer size is changed after saving, so loading the workspace would change it
            // back.
            SetSetting("MsgViewBuffer", buffer + 1000);
            FiltersTests.Ready();
            Play(false, "51 07 78 01 02");
            // No to the information-loss prompt: the buffer setting comes back, the list stays.
            List<string> seen = Answering(() => Click(Ui.Form, "MENU_FILE_loadWorkspaceFile_Click"), FileName(path), Press("No"));
            Assert.Contains(seen, m => m.Contains("Message View Buffer Size"));
            // Even after No, the buffer setting goes back to the saved value, and the listed frame
            // is kept.
            Assert.Equal(buffer, (int)Ui.Settings["MsgViewBuffer"]);
            Assert.Contains(Ui.Run(() => FiltersTests.Since(0)), r => r.StartsWith("51 07 78 01 02"));
            FiltersTests.WaitFor(() => Ui.Form.Connected);
        }

        [Fact]
        public void RestoreDefaultSettingsResetsTheSettings()
        {
            SetSetting("MsgViewRefreshRate", 77);
            Action open = () => MenuItem("View", "Options").PerformClick();
            try
            {
                // In Options, opened by its menu item: a box edited, then the button (clicked once
                // the dialog's own loop runs), Yes to the warning, OK to the failed connection to
                // the default host.
                Answering(open, form =>
                {
                    form.Controls.Find("messageViewRefreshRateBox", true)[0].Text = "77";
                    // The click is queued with BeginInvoke, so it runs after this answer returns,
                    // inside Options' modal loop. There the timer can answer the warning with Yes
                    // and the connection error with OK.
                    form.BeginInvoke(new Action(() => Press("Restore Default Settings")(form)));
                }, Press("Yes"), Press("OK"));
                Assert.True(Ui.Run(() => Ui.Form.Enabled));
                // Restoring the defaults sets the host to localhost, whose connection fails, and
                // the refresh rate to 50.
                Assert.Equal("localhost", (string)Ui.Settings["Host"]);
                Assert.Equal(50, (int)Ui.Settings["MsgViewRefreshRate"]);
                // OK in Options afterwards keeps the defaults.
                Answering(open, Press("OK"));
                Assert.Equal(50, (int)Ui.Settings["MsgViewRefreshRate"]);
            }
            finally
            {
                // Points the settings and the connection back at the engine for the tests that
                // follow.
                SetSetting("Host", "127.0.0.1");
                SetSetting("Port", Ui.Engine.Port.ToString());
                Ui.Run(() => Ui.Form.Connect("127.0.0.1", Ui.Engine.Port.ToString()));
            }
        }

        [Fact]
        public void FindMessageWhilePausedFindsAFrameAndSaysWhenNoneMatches()
        {
            // The frame amid others, so that it is out of view once the pause jumps to the end.
            Play(true, Enumerable.Range(0, 40).Select(i => i == 20 ? "51 06 66 01 02" : "51 06 55 " + i.ToString("X2")).ToArray());
            FindMessage find = Ui.Form.FindMessageInstance;
            try
            {
                Ui.Run(() =>
                {
                    // Pausing jumps to the end, so the target is out of view until Find scrolls to
                    // it.
                    Ui.Form.SetPause(true);
                    Click(Ui.Form, "MENU_VIEW_findMessage_Click");
                    find.Controls.Find("findColumnCombo", true)[0].Text = "Raw";
                    find.Controls.Find("findMsgCombo", true)[0].Text = "51 06 66";
                    Click(find, "findButton_Click");
                });
                Assert.StartsWith("51 06 66", Ui.Run(() => (string)Ui.Form.MessageView.SelectedRows[0].Cells[6].Value));
                // Displayed becomes true only after the grid has scrolled, so the test waits for
                // it.
                FiltersTests.WaitFor(() => Ui.Form.MessageView.SelectedRows[0].Displayed);
                Assert.True(Ui.Run(() => Ui.Form.MessageView.SelectedRows[0].Displayed));
                List<string> boxes = Answering(() =>
                {
                    find.Controls.Find("findMsgCombo", true)[0].Text = "7E 7E 7E 7E";
                    Click(find, "findButton_Click");
                }, Press("OK"));
                // A search with no match reports it in one box, which quotes the searched text.
                Assert.Equal(new[] { "There are no matches found for: \"7E 7E 7E 7E\"" }, boxes);
            }
            finally
            {
                Ui.Run(() =>
                {
                    find.Hide();
                    Ui.Form.SetPause(false);
                });
            }
        }

        [Fact]
        public void GroupFileSendsStepsAndCancelStopsTheGroupNotAPeriodicMessage()
        {
            string periodicFile = Temp("cancel.per");
            // A periodic message every 300 ms, enabled below through column 3 and the global
            // enable box.
            File.WriteAllText(periodicFile, "Transmit,51 05 55 AA,300,False\n");
            PeriodicMessages periodic = Ui.Form.PeriodicMessagesInstance;
            GroupFile group = Ui.Form.GroupFileInstance;
            DataGridView rows = Ui.Find<DataGridView>(group);
            CheckBox enable = (CheckBox)Field(periodic, "globalEnable");
            try
            {
                Ui.Run(() =>
                {
                    periodic.LoadPeriodicMsgFile(periodicFile);
                    Ui.Find<DataGridView>(periodic)[3, 0].Value = true;
                    enable.Checked = true;
                    group.Show(Ui.Form);
                    rows.Rows.Clear();
                    // The second group row waits 1500 ms.
                    rows.Rows.Add("0000", "51 05 55 B1", "");
                    rows.Rows.Add("1500", "51 05 55 B2", "");
                    Click(group, "sendButton_Click");
                });
                // Waits for the first group frame before cancelling.
                Play(false, "51 05 55 B1");
                // Cancel opens a box that is answered with OK.
                Answering(() => All(group).OfType<Button>().First(b => b.Text == "Cancel").PerformClick(), Press("OK"));
                int from = Ui.Form.MessageListInstance.Count;
                // 2 s is longer than the 1500 ms wait, so B2 would have been listed by now if
                // Cancel had not stopped the group.
                Thread.Sleep(2000);
                Assert.DoesNotContain(FiltersTests.Since(0), r => r.StartsWith("51 05 55 B2"));
                // The periodic frame is still listed after the cancel, since from.
                Assert.Contains(FiltersTests.Since(from), r => r.StartsWith("51 05 55 AA"));

                Ui.Run(() =>
                {
                    rows.ClearSelection();
                    // Selecting a cell in row 1 makes Step send that row's frame.
                    rows[1, 1].Selected = true;
                    Click(group, "stepButton_Click");
                });
                Play(false, "51 05 55 B2");
            }
            finally
            {
                Ui.Run(() =>
                {
                    // The periodic messages are turned off, and both grids are emptied, before the
                    // group window is hidden.
                    enable.Checked = false;
                    Ui.Find<DataGridView>(periodic).Rows.Clear();
                    rows.Rows.Clear();
                    group.Hide();
                });
            }
        }
    }
}
