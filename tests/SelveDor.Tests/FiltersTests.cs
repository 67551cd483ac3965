/*
 * Drives the running main form from the test thread. Every read or change of a control goes
 * through Ui.Run, and frames are played through Ui.Engine and then awaited in the shared message
 * list. Modal forms are found by comparing the open forms before and after an action queued with
 * BeginInvoke. WithRow brackets each filter test so that filtering ends up off, the added rows are
 * removed and the window is closed. The static ready flag makes the first frame exchange happen
 * once a run, and LoggingAndSettingsTests reuses Ready, Since and WaitFor as well.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    /// <summary>
    /// The Filters window, the pattern matching that it and the action filters rest on, and the
    /// jobs run through those filters: Triggered Logging and Message Recurrence Watch.
    /// </summary>
    public class FiltersTests
    {
        internal static void Menu(string name)
        {
            // The item is looked up by name under MENU_MESSAGE and clicked on the UI thread, so
            // the window it opens is shown before Ui.Run returns.
            Ui.Run(() => ((ToolStripMenuItem)Ui.Find<MenuStrip>(Ui.Form).Items["MENU_MESSAGE"]).DropDownItems[name].PerformClick());
        }

        internal static T Control<T>(Control parent, string nameOrText) where T : Control
        {
            // Matching on Name or Text lets callers find buttons by their caption, such as "Add
            // Row". First throws when no descendant matches.
            return Ui.Run(() => Descendants(parent).OfType<T>().First(c => c.Name == nameOrText || c.Text == nameOrText));
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // Walks the whole tree on every call, listing each control before its children.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>
        /// Waits (up to 5 s) until the condition, checked on the UI thread, holds.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            // On timeout the loop simply ends without failing, so each caller asserts the
            // condition itself or relies on a later assertion.
            Stopwatch watch = Stopwatch.StartNew();
            while (!Ui.Run(condition) && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Runs a on the UI thread without waiting for it, answers the modal form of the given
        /// type that it opens, and returns what answer returns once a has returned.
        /// </summary>
        internal static string Answer(Action a, string formType, Func<Form, string> answer)
        {
            // The snapshot keeps a form that was already open, the main form included, from being
            // taken for the one the action opens.
            Form[] before = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            // BeginInvoke queues the action so that its modal loop runs on the UI thread while
            // this thread keeps polling, and Ui.Run calls can still be served from inside that
            // loop.
            IAsyncResult done = Ui.Form.BeginInvoke(a);
            Form form = null;
            // The assignment inside the condition keeps the form that was found. If none of that
            // type appears within 5 s, form stays null and answer receives null.
            WaitFor(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.GetType().Name == formType)) != null);
            string result = Ui.Run(() => answer(form));
            // EndInvoke waits until the action has returned, which is after the modal form has
            // closed, and rethrows anything the action threw.
            Ui.Form.EndInvoke(done);
            return result;
        }

        internal static string MessageBoxText(Action a)
        {
            // The box is closed first. Its msgbox_text field is read afterwards, so the caller
            // still gets the text.
            return Answer(a, "MessageBoxForm", box =>
            {
                box.Close();
                return Ui.Field<string>(box, "msgbox_text");
            });
        }

        /// <summary>
        /// Clicks the button that opens the file dialog and answers the dialog with path.
        /// </summary>
        internal static void AnswerFileDialog(Button button, FileDialog dialog, string path)
        {
            // The file name is set before the click, so the dialog only has to be confirmed
            // through its accept button.
            Ui.Run(() => dialog.FileName = path);
            Answer(() => button.PerformClick(), "DialogForm", form =>
            {
                ((Button)form.AcceptButton).PerformClick();
                return null;
            });
        }

        /// <summary>
        /// Static, so it is shared by every test in the run. SavedFilterFileLoadsThroughAWorkspace
        /// clears it after a reconnect.
        /// </summary>
        private static bool ready;

        /// <summary>
        /// Once a run: waits until a frame played on the bus reaches both devices, which the
        /// program opens after it has connected.
        /// </summary>
        internal static void Ready()
        {
            if (!ready)
            {
                // The flag is set before calling Received, because Received calls Ready and would
                // otherwise come straight back here.
                ready = true;
                Received("51 7F F0", "50 7F F0");
            }
        }

        /// <summary>
        /// The raw text of the frames the program has listed since the list held from.
        /// </summary>
        internal static string[] Since(int from)
        {
            // Reads column 6 of each row under the list's lock. If the list has been cleared below
            // from, Range gets a negative count and throws.
            MessageList list = Ui.Form.MessageListInstance;
            lock (list)
            {
                return Enumerable.Range(from, list.Count - from).Select(i => list[i][6]).ToArray();
            }
        }

        /// <summary>
        /// The stand-in engine plays the frames on the bus, and both its devices receive each.
        /// Returns the frames listed from then until two starting with last have arrived.
        /// </summary>
        internal static string[] Received(string last, params string[] frames)
        {
            Ready();
            // The count is taken before any frame is played, so only rows added by this call are
            // returned.
            int from = Ui.Form.MessageListInstance.Count;
            foreach (string frame in frames)
            {
                Ui.Engine.Play(frame.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray());
            }
            // Two copies are awaited because each device lists the frame. For example,
            // Received("51 01 23 11", "50 01 23 11") returns once two rows start with "51 01 23
            // 11". After a timeout, whatever was listed is returned.
            WaitFor(() => Since(from).Count(r => r.StartsWith(last)) >= 2);
            return Since(from);
        }

        /// <summary>
        /// Opens Filters from the Message menu and adds a row; the body gets the grid and the
        /// row. After it, the rows added are removed, filtering is off and the window is closed.
        /// </summary>
        private static void WithRow(Action<DataGridView, int> body)
        {
            Ready();
            Menu("MENU_MESSAGE_filter");
            Filters filters = Ui.Form.FiltersInstance;
            DataGridView view = Ui.Run(() => Ui.Find<DataGridView>(filters));
            // The count is taken before Add Row, so it is also the index of the new row that body
            // receives.
            int rows = Ui.Run(() => view.RowCount);
            Ui.Run(() => Control<Button>(filters, "Add Row").PerformClick());
            try
            {
                body(view, rows);
            }
            finally
            {
                Ui.Run(() =>
                {
                    // The filter box is unticked before rows are removed. Selection is cleared
                    // before each Remove Row click, and the loop runs until the count is back
                    // where it started.
                    Ui.Find<CheckBox>(filters).Checked = false;
                    while (view.RowCount > rows)
                    {
                        view.ClearSelection();
                        Control<Button>(filters, "Remove Row").PerformClick();
                    }
                    filters.Close();
                });
            }
        }

        /// <summary>
        /// The cases use hex bytes with X as a wild nibble, 8-digit binary bytes with x as a wild
        /// bit, and $ as a separate token for the frame's end. 0x51 is 01010001 and 0x01 is
        /// 00000001, so "0000000x" matches the second byte and "0000001x" does not. A pattern
        /// longer than the frame fails. "510123XX" is checked against a frame whose first byte is
        /// 50.
        /// </summary>
        [Theory]
        [InlineData("51 01 23 XX", "51 01 23 11 22", true)]
        [InlineData("510123XX", "50 01 23 11", false)]
        [InlineData("5X 01 2X", "59 01 23", true)]
        [InlineData("01010001 0000000x", "51 01 23", true)]
        [InlineData("01010001 0000001x", "51 01 23", false)]
        [InlineData("51 01 23 $", "51 01 23", true)]
        [InlineData("51 01 23$", "51 01 23 11", false)]
        [InlineData("51 01 23 11", "51 01 23", false)]
        public unsafe void PatternsMatchFromTheHeaderByte(string pattern, string frame, bool shown)
        {
            byte[] bytes = frame.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray();
            Filters filters = Ui.Form.FiltersInstance;
            WithRow((view, row) =>
            {
                Ui.Run(() => view[0, row].Value = pattern);
                Ui.Run(() => Ui.Find<CheckBox>(filters).Checked = true);
                // The array is pinned so that its address can be passed to Include, which is
                // called from the test thread rather than through Ui.Run.
                fixed (byte* p = bytes)
                {
                    Assert.Equal(shown, filters.Include(p, (uint)bytes.Length));
                }
            });
        }

        [Fact]
        public void FilterOnShowsOnlyMatchingFramesAndOffShowsAllAgain()
        {
            Filters filters = Ui.Form.FiltersInstance;
            WithRow((view, row) =>
            {
                Ui.Run(() => view[0, row].Value = "51 01 23 XX");
                Ui.Run(() => Ui.Find<CheckBox>(filters).Checked = true);
                // Ticking the box updates the status bar text as well as the filter.
                Assert.Equal("Filter: On", Ui.Run(() => Ui.Find<StatusStrip>(Ui.Form).Items["STATUSBAR_filters"].Text));
                string log = Path.Combine(Path.GetTempPath(), "FiltersTests.log");
                Ui.Form.StartLogging(Logger.Logging.Raw);
                // Of the two copies of each frame, only the 01 23 ones pass, so exactly two rows
                // are listed.
                string[] shown = Received("51 01 23 11", "50 07 DF 22", "50 01 23 11");
                Ui.Form.StopLogging("", log);
                Assert.Equal(2, shown.Length);
                string[] logged = File.ReadAllLines(log);
                File.Delete(log);
                // The raw log records that filtering was on and holds only the matching copies, so
                // it is filtered as well.
                Assert.Contains("; Filters Enabled: yes", logged);
                Assert.Equal(2, logged.Count(l => l.Contains("51 01 23 11")));
                Assert.DoesNotContain(logged, l => l.Contains("07 DF"));

                Ui.Run(() => Ui.Find<CheckBox>(filters).Checked = false);
                Assert.Equal("Filter: Off", Ui.Run(() => Ui.Find<StatusStrip>(Ui.Form).Items["STATUSBAR_filters"].Text));
                // With filtering off, both copies of the 07 DF frame are listed, with 51 as their
                // first byte.
                shown = Received("51 01 23 11", "50 07 DF 22", "50 01 23 11");
                Assert.Equal(2, shown.Count(r => r.StartsWith("51 07 DF 22")));
            });
        }

        [Fact]
        public void BadPatternIsRefused()
        {
            WithRow((view, row) =>
            {
                // The refusal box opens while the cell value is being set, so setting it is the
                // action whose message box is answered.
                string text = MessageBoxText(() => view[0, row].Value = "51 0G");
                Assert.StartsWith("The message is not a valid hex string", text);
                Assert.Contains("Wild cards", text);
                // The bad pattern is not kept, and the cell is left empty.
                Assert.Equal("", Ui.Run(() => view[0, row].Value));
            });
        }

        [Fact]
        public void SavedFilterFileLoadsThroughAWorkspace()
        {
            string path = Path.Combine(Path.GetTempPath(), "FiltersTests.fil");
            string workspace = Path.Combine(Path.GetTempPath(), "FiltersTests.wrk");
            Filters filters = Ui.Form.FiltersInstance;
            try
            {
                WithRow((view, row) =>
                {
                    Ui.Run(() => view[0, row].Value = "51 01 23 XX");
                    AnswerFileDialog(Control<Button>(filters, "Save..."), Ui.Field<FileDialog>(filters, "saveFilterFileDlg"), path);
                    // The cell is emptied after saving, so the row seen afterwards can only have
                    // come from the file.
                    Ui.Run(() => view[0, row].Value = "");

                    // The workspace holds just the filter file line.
                    File.WriteAllText(workspace, "FIL_PATH = " + path + "\r\n");
                    // The private loader is called by reflection on the UI thread.
                    Ui.Run(() => typeof(MainForm).GetMethod("loadWorkspaceFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Form, new object[] { workspace }));
                    // Exactly one row is expected, so loading replaces the grid's rows rather than
                    // adding to them.
                    Assert.Equal(new[] { "51 01 23 XX" }, Ui.Run(() => view.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToArray()));
                    Assert.Equal(path, Ui.Settings["filterFile"]);
                });
            }
            finally
            {
                Ui.Settings["filterFile"] = "";
                File.Delete(path);
                File.Delete(workspace);
                // The workspace reconnects; wait until the devices are open again.
                ready = false;
                Ready();
            }
        }

        [Fact]
        public void TriggeredLoggingWritesItsFilesWhenTheTriggerArrives()
        {
            string txt = Path.Combine(Path.GetTempPath(), "FiltersTests.txt");
            string html = Path.Combine(Path.GetTempPath(), "FiltersTests.html");
            Menu("MENU_MESSAGE_triggeredLogging");
            TriggeredLogging window = Ui.Form.TriggeredLoggingInstance;
            DataGridView view = window.TriggeredLoggingView;
            try
            {
                Ui.Run(() =>
                {
                    // Column 4 arms each row. The expected file holds one message before the
                    // trigger and two after it, which fits the 1 in column 0 and the 2 in column
                    // 2.
                    view[0, 0].Value = view[0, 1].Value = "1";
                    view[2, 0].Value = view[2, 1].Value = "2";
                    view[1, 0].Value = "51 01 23 XX";
                    view[1, 1].Value = "5X 01 23";
                    view[3, 0].Value = txt;
                    view[3, 1].Value = html;
                    view[4, 0].Value = view[4, 1].Value = true;
                });
                // Each frame reaches both devices: the first copy of 01 23 is the trigger, the
                // second and the first copy of 07 DF 02, which does not match, the post messages.
                Received("51 07 DF 02", "50 07 DF 01", "50 01 23 11", "50 07 DF 02");
                // Each enable box clears itself once its files have been written, so waiting for
                // both boxes to clear means both files are complete.
                WaitFor(() => !(bool)view[4, 0].Value && !(bool)view[4, 1].Value);

                string[] lines = File.ReadAllLines(txt);
                // The text file opens with a "Message Found" line. From its fourth line on, the
                // messages are numbered 1 to 4, and the trigger's number is marked with asterisks.
                Assert.StartsWith("Message Found", lines[0]);
                Assert.Matches(@"^\t1\t.*51 07 DF 01", lines[3]);
                Assert.Matches(@"^\*\*\*\*\*\*\* 2\t.*51 01 23 11", lines[4]);
                Assert.Matches(@"^\t3\t.*51 01 23 11", lines[5]);
                Assert.Matches(@"^\t4\t.*51 07 DF 02", lines[6]);
                // In the HTML file, the trigger row carries id="found" and the post messages are
                // plain rows.
                Assert.Matches("<tr id=\"found\"><td>2</td>.*51 01 23 11", File.ReadAllText(html));
                Assert.Matches("<tr><td>4</td>.*51 07 DF 02", File.ReadAllText(html));
            }
            finally
            {
                Ui.Run(() =>
                {
                    // Both rows are disarmed before their counts and texts are reset and the
                    // window is closed.
                    for (int i = 0; i < 2; i++)
                    {
                        view[4, i].Value = false;
                        view[0, i].Value = view[2, i].Value = 100;
                        view[1, i].Value = view[3, i].Value = "";
                    }
                    window.Close();
                });
                File.Delete(txt);
                File.Delete(html);
            }
        }

        [Fact]
        public void TriggeredLoggingThatCannotWriteItsFileSaysSoAndMessagesKeepComing()
        {
            // Rooted, as the row asks, in a folder that does not exist.
            string missing = Path.Combine(Path.GetTempPath(), "FiltersTests.missing", "log.txt");
            // The devices are opened before the row is armed, so the first exchange of a run
            // cannot set off the trigger.
            Ready();
            Menu("MENU_MESSAGE_triggeredLogging");
            TriggeredLogging window = Ui.Form.TriggeredLoggingInstance;
            DataGridView view = window.TriggeredLoggingView;
            try
            {
                Ui.Run(() =>
                {
                    view[0, 0].Value = view[2, 0].Value = "1";
                    view[1, 0].Value = "51 01 23 XX";
                    view[3, 0].Value = missing;
                    view[4, 0].Value = true;
                });
                // Both devices receive the frame: the first copy is the trigger, the second the
                // post message, after which the log is written.
                string text = Answer(() => Ui.Engine.Play(new byte[] { 0x50, 0x01, 0x23, 0x11 }), "MessageBoxForm", box =>
                {
                    box.Close();
                    return Ui.Field<string>(box, "msgbox_text");
                });
                // The error names the path that could not be written.
                Assert.Contains(missing, text);
                // After the error, new frames are still listed on both devices.
                Assert.Equal(2, Received("51 07 DF 02", "50 07 DF 02").Count(r => r.StartsWith("51 07 DF 02")));
                // The row disarms itself even though its write failed.
                Assert.False(Ui.Run(() => (bool)view[4, 0].Value));
            }
            finally
            {
                Ui.Run(() =>
                {
                    view[4, 0].Value = false;
                    view[0, 0].Value = view[2, 0].Value = 100;
                    view[1, 0].Value = view[3, 0].Value = "";
                    window.Close();
                });
            }
        }

        [Fact]
        public void RecurrenceWatchTimesOutOnceAndStopsAfterwards()
        {
            Menu("MENU_MESSAGE_messageRecurrenceWatch");
            MessageRecurrenceWatch window = Ui.Form.MessageRecurrenceWatchInstance;
            PictureBox status = Control<PictureBox>(window, "statusPictureBox");
            try
            {
                Ui.Run(() =>
                {
                    Control<TextBox>(window, "recurrenceMsgBox").Text = "51 01 23 XX";
                    // The timeout is 300 ms. Once it passes without a matching frame, the watch
                    // sends the message from timeoutMsgBox.
                    Control<TextBox>(window, "messageTimeoutBox").Text = "300";
                    Control<CheckBox>(window, "timeoutMsgCheckBox").Checked = true;
                    Control<TextBox>(window, "timeoutMsgBox").Text = "50 07 DF 99";
                    Control<Button>(window, "statusButton").PerformClick();
                });
                // Taken before the loop, so the final count covers everything listed during the
                // watch.
                int from = Ui.Form.MessageListInstance.Count;
                for (int i = 0; i < 4; i++)
                {
                    // Frames arrive roughly every 100 ms plus their travel time, well inside 300
                    // ms, so the status image stays at its initial one.
                    Received("51 01 23 11", "50 01 23 11");
                    Thread.Sleep(100);
                }
                Assert.True(Ui.Run(() => status.Image == status.InitialImage));

                // Both Tx devices send the timeout message, and each copy reaches the other device.
                Received("51 07 DF 99");
                // 700 ms is more than twice the timeout. Exactly two copies since from shows that
                // the watch timed out once and did not send again.
                Thread.Sleep(700);
                Assert.True(Ui.Run(() => status.Image == status.ErrorImage));
                Assert.Equal(2, Since(from).Count(r => r.StartsWith("51 07 DF 99")));
            }
            finally
            {
                Ui.Run(() =>
                {
                    // Stop is clicked before unticking the box and closing, so the watch cannot
                    // fire during teardown.
                    Control<Button>(window, "Stop").PerformClick();
                    Control<CheckBox>(window, "timeoutMsgCheckBox").Checked = false;
                    window.Close();
                });
            }
        }
    }
}
