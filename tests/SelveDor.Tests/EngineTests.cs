/*
 * Drives the program's live features through Ui.Form against the engine that Ui starts, and
 * against a second StandIn.Engine in one test. The tests cover connecting, sending between the two
 * devices, configuration commands, the saved buffer header, group files, named Tx/Rx configs,
 * watch mode with ISO-TP rows, the message file pane and periodic messages. The constructor runs
 * before each test and waits for the connection, then clears the display so that row counts start
 * at zero. Tests that change menus, settings or windows put them back in finally blocks. WaitFor
 * never fails by itself, so each wait is followed by an assert. The Click and Send helpers feed
 * raw window messages to WndProc through reflection.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    /// <summary>
    /// The live jobs, run through MainForm against the stand-in engine that Ui starts (devices
    /// FTDI1 and COM3, both Tx and Rx in the start config). Each test starts connected with an
    /// empty display.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// Sent with header 50; the other device shows it as a row whose raw text starts 51 01 23
        /// 11 22 33 00.
        /// </summary>
        private const string Frame = "50 01 23 11 22 33";

        public EngineTests()
        {
            // Waits until connected with at least one Tx device listed; after a timeout the test
            // goes on and fails on its own asserts.
            WaitFor(() => Ui.Form.Connected && StatusItem("STATUSBAR_TxDevices").DropDownItems.Count > 0);
            Ui.Run(() => Ui.Form.ClearDisplay());
        }

        private static ToolStripDropDownButton StatusItem(string name)
        {
            return (ToolStripDropDownButton)Ui.Find<StatusStrip>(Ui.Form).Items[name];
        }

        private static string[] DropDownTexts(string name)
        {
            // The item texts, in drop-down order.
            return Ui.Run(() => StatusItem(name).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
        }

        /// <summary>
        /// Waits (up to 5 s) until the condition, checked on the UI thread, holds.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 50 ms, checking the condition on the UI thread through Ui.Run, and
            // returns quietly once 5000 ms have passed.
            while (!Ui.Run(condition) && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The rows of the program's message list: number, port, Tx/Rx, bus, rel TS, abs TS, raw,
        /// decode, short, ASCII.
        /// </summary>
        private static string[][] Rows()
        {
            return Ui.Run(() =>
            {
                MessageList list = Ui.Form.MessageListInstance;
                // Reads the rows while holding the list object's monitor; rows with an empty
                // number cell are left out.
                lock (list)
                {
                    return Enumerable.Range(0, list.Count).Select(i => list[i]).Where(r => !string.IsNullOrEmpty(r[0])).ToArray();
                }
            });
        }

        /// <summary>
        /// Waits for the message list to hold count rows, then a little more for stragglers.
        /// </summary>
        private static string[][] WaitForRows(int count)
        {
            WaitFor(() => Rows().Length >= count);
            // The extra 300 ms lets late rows in, so callers that count exact matches also see
            // rows beyond the count.
            Thread.Sleep(300);
            return Rows();
        }

        private static void ClickMenu(string name)
        {
            Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, name).PerformClick());
        }

        /// <summary>
        /// Waits for the program's message box, closes it (or presses its button of that text)
        /// and returns its text.
        /// </summary>
        private static string CloseMessageBox(string button = null)
        {
            Form box = null;
            // Looks among the open forms by type name; box is assigned inside the lambda, so it
            // holds the box once WaitFor returns.
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null);
            Assert.NotNull(box);
            return Ui.Run(() =>
            {
                if (button == null)
                {
                    box.Close();
                }
                else
                {
                    // First throws if the box has no button with that text.
                    box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
                }
                // The text is read from the box's private field after it is closed or answered.
                return Ui.Field<string>(box, "msgbox_text");
            });
        }

        [Fact]
        public void ConnectsAtStartAndListsTheEngineDevices()
        {
            Assert.True(Ui.Form.Connected);
            // The title shows the connected state.
            Assert.Equal("GalteMex Monitor 2 (Connected)", Ui.Run(() => Ui.Form.Text));
            Assert.Equal(StandIn.Engine.Version, Ui.Form.GalteMexEngine2Version);
            // Both lists hold the two devices in the order of the start config.
            Assert.Equal(new[] { "FTDI1", "COM3" }, DropDownTexts("STATUSBAR_TxDevices"));
            Assert.Equal(new[] { "FTDI1", "COM3" }, DropDownTexts("STATUSBAR_RxDevices"));
        }

        [Fact]
        public void OptionsRefusesABadPortDisconnectsAndConnectsAgain()
        {
            // Opened as the menu item does, as a modal dialog.
            Options options = Ui.Form.OptionsInstance;
            // Sent with BeginInvoke because Options opens as a modal dialog, which would block
            // Ui.Run; the test thread then polls for Visible.
            Ui.Form.BeginInvoke(new Action(() => ClickMenu("MENU_VIEW_options")));
            WaitFor(() => options.Visible);
            // Searches nested controls by name and takes the first match; it throws if there is
            // none.
            Func<string, Control> control = name => options.Controls.Find(name, true)[0];
            try
            {
                Ui.Form.BeginInvoke(new Action(() =>
                {
                    // 70000 is above 65535, so the connect is refused with a message box and the
                    // old connection stays up.
                    control("portBox").Text = "70000";
                    ((Button)control("connectButton")).PerformClick();
                }));
                Assert.Equal("Port number must be in the range [1,65535].", CloseMessageBox());
                Assert.True(Ui.Form.Connected);

                Ui.Run(() => ((Button)control("disconnectButton")).PerformClick());
                Assert.Equal("GalteMex Monitor 2 (Not Connected)", Ui.Run(() => Ui.Form.Text));
                // After Disconnect, the title and the connection object both report not connected.
                Assert.False(Ui.Form.SBE2ConnectionInstance.IsConnected());

                Ui.Run(() =>
                {
                    control("hostBox").Text = "127.0.0.1";
                    control("portBox").Text = Ui.Engine.Port.ToString();
                    ((Button)control("connectButton")).PerformClick();
                });
                Assert.Equal("GalteMex Monitor 2 (Connected)", Ui.Run(() => Ui.Form.Text));
                // The Rx list fills again only once the engine reports its devices, so this waits
                // for two items.
                WaitFor(() => StatusItem("STATUSBAR_RxDevices").DropDownItems.Count == 2);
                Assert.Equal(new[] { "FTDI1", "COM3" }, DropDownTexts("STATUSBAR_RxDevices"));
            }
            finally
            {
                Ui.Run(() => ((Button)control("cancelButton")).PerformClick());
            }
            WaitFor(() => !options.Visible);
            // The form is enabled again once the modal dialog has closed.
            Assert.True(Ui.Run(() => Ui.Form.Enabled));
        }

        [Fact]
        public void AnEngineWhoseDeviceHasAnotherIdKeepsTheNameAndIdMapsTogether()
        {
            // COM3 is device 0 here, where FTDI1 was.
            StandIn.Engine other = new StandIn.Engine(0, "COM3");
            // This engine has a single device, with ID 0 and the name COM3.
            other.Start();
            // Both maps are written as ID=name and sorted by ID, so the two halves read the same
            // when the maps agree; with the main engine they give 0=FTDI1,1=COM3 0=FTDI1,1=COM3.
            Func<string> maps = () => string.Join(",", Ui.Form.DeviceNames.OrderBy(d => d.Key).Select(d => d.Key + "=" + d.Value)) +
                " " + string.Join(",", Ui.Form.DeviceIDs.OrderBy(d => d.Value).Select(d => d.Value + "=" + d.Key));
            try
            {
                Ui.Run(() => Ui.Form.Connect("127.0.0.1", other.Port.ToString()));
                WaitFor(() => Ui.Form.DeviceNames.ContainsKey(0) && Ui.Form.DeviceNames[0] == "COM3");
                // The earlier entry 1=COM3 and the name at ID 0 are gone from both maps, not just
                // overwritten.
                Assert.Equal("0=COM3 0=COM3", Ui.Run(maps));
            }
            finally
            {
                // Connects back to Ui.Engine so the later tests find both devices again.
                Ui.Run(() => Ui.Form.Connect("127.0.0.1", Ui.Engine.Port.ToString()));
                WaitFor(() => Ui.Form.DeviceNames.ContainsKey(0) && Ui.Form.DeviceNames[0] == "FTDI1");
            }
            Assert.Equal("0=FTDI1,1=COM3 0=FTDI1,1=COM3", Ui.Run(maps));
        }

        [Fact]
        public void AFrameSentFromOneDeviceIsReceivedOnTheOther()
        {
            Ui.Run(() => Ui.Form.SendDataToTxDevices(Frame));
            Thread.Sleep(100);
            Ui.Run(() => Ui.Form.SendDataToTxDevices(Frame));
            // Each send goes out on both Tx devices, and each copy reaches the other device: four
            // rows per send, so eight in all, four of them on COM3.
            string[][] rows = WaitForRows(8).Where(r => r[1] == "COM3").ToArray();
            // Rel TS counts from the device's previous frame; over all four it spans about the
            // 100 ms (the two sends can reach the engine a little closer together).
            Assert.Equal("0", rows[0][4]);
            Assert.InRange(rows.Sum(r => int.Parse(r[4])), 50, 1000);

            rows = rows.Where(r => r[2] == "Rx").ToArray();
            Assert.Equal(2, rows.Length);
            Assert.Equal("CAN1", rows[0][3]);
            // Received with header 51 and followed by more bytes, so only the start is compared.
            Assert.StartsWith("51 01 23 11 22 33 00 ", rows[0][6]);
            Assert.Contains("11 22 33", rows[0][7]);
            // The Short column drops the header byte and keeps the ID and data.
            Assert.Equal("01 23 11 22 33", rows[0][8]);
            // ASCII view: 01, 23, 11 and 22 show as dots, and 33 is the character '3'.
            Assert.Equal("....3", rows[0][9]);

            // Short mode shows the Short column of the grid, filled by the grid refresh.
            try
            {
                ClickMenu("MENU_DISPLAY_mode_short");
                DataGridView grid = Ui.Form.MessageView;
                // The grid is filled by its refresh, not at the click, so this waits for the Short
                // text to appear.
                WaitFor(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (string)r.Cells[8].Value == "01 23 11 22 33"));
                // Short mode shows column 8 and hides the raw column 6.
                Assert.True(Ui.Run(() => grid.Columns[8].Visible && !grid.Columns[6].Visible));
                Assert.Contains("01 23 11 22 33", Ui.Run(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[8].Value).ToArray()));
            }
            finally
            {
                ClickMenu("MENU_DISPLAY_mode_raw");
            }

            Ui.Run(() => Ui.Form.ClearDisplay());
            Assert.Empty(Rows());
        }

        [Fact]
        public void ChosenTxDeviceAloneSends()
        {
            try
            {
                // Clicking the second Tx item, COM3, unticks it, so only the first device sends.
                Ui.Run(() => StatusItem("STATUSBAR_TxDevices").DropDownItems[1].PerformClick());
                Assert.False(Ui.Run(() => ((ToolStripMenuItem)StatusItem("STATUSBAR_TxDevices").DropDownItems[1]).Checked));
                Ui.Run(() => Ui.Form.SendDataToTxDevices(Frame));
                string[][] rows = WaitForRows(2);

                // Sorted so that the order of arrival doesn't matter: one Tx row from the sender
                // and one Rx row on COM3.
                Assert.Equal(new[] { "FTDI1 Tx", "COM3 Rx" }, rows.Select(r => r[1] + " " + r[2]).OrderByDescending(t => t).ToArray());
            }
            finally
            {
                Ui.Run(() => Ui.Form.Connect("127.0.0.1", Ui.Engine.Port.ToString()));
            }
        }

        [Fact]
        public void SendMessageSendsFormattedHexKeepsItAndTheRKeySendsItAgain()
        {
            SendMessage window = Ui.Field<SendMessage>(Ui.Form, "sendMessage");
            // The history setting is kept here and written back in the finally block.
            string history = (string)Ui.Settings["SentMessages"];
            try
            {
                // Seeds the history so the test can see where the new message lands.
                Ui.Settings["SentMessages"] = "08 92";
                ClickMenu("MENU_MESSAGE_sendMessage");
                Ui.Run(() =>
                {
                    window.MessageComboText = "500123";
                    ((Button)window.Controls.Find("sendButton", true)[0]).PerformClick();
                });
                // Two Rx rows, one on each device, each carrying the sent bytes after header 51.
                Assert.Equal(2, WaitForRows(4).Count(r => r[2] == "Rx" && r[6].StartsWith("51 01 23 00 ")));
                // The sent text is stored with spaces at the front of the comma-separated history.
                Assert.Equal("50 01 23,08 92", Ui.Settings["SentMessages"]);
                Assert.Equal("50 01 23", Ui.Run(() => window.MessageComboText));

                // Calls the form's private KeyDown handler with R, which sends the last message
                // again and doubles the Rx rows to four among eight.
                Ui.Run(() => typeof(MainForm).GetMethod("MainForm_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Ui.Form, new object[] { Ui.Form, new KeyEventArgs(Keys.R) }));
                Assert.Equal(4, WaitForRows(8).Count(r => r[2] == "Rx" && r[6].StartsWith("51 01 23 00 ")));
            }
            finally
            {
                Ui.Run(() => window.Close());
                Ui.Settings["SentMessages"] = history;
            }
        }

        [Fact]
        public void SendMessageRefusesABadHexString()
        {
            SendMessage window = Ui.Field<SendMessage>(Ui.Form, "sendMessage");
            // BeginInvoke, because the error shows a modal message box; the click handler is
            // called straight, with null sender and args.
            Ui.Form.BeginInvoke(new Action(() =>
            {
                window.MessageComboText = "50 0G";
                window.sendButton_Click(null, null);
            }));
            Assert.StartsWith("The message is not a valid hex string.", CloseMessageBox());
            // A refused message is not added to the history.
            Assert.DoesNotContain("0G", (string)Ui.Settings["SentMessages"]);
        }

        [Fact]
        public void ConfigurationCommandsChangeWhatComesBack()
        {
            try
            {
                // Both items start checked, so these clicks turn time stamps and transmit echo
                // off.
                ClickMenu("MENU_CONFIGURATION_timeStamp");
                ClickMenu("MENU_CONFIGURATION_echoTransmit");
                // Waits for the rows the two commands bring back, then clears them.
                WaitForRows(4);
                Ui.Run(() => Ui.Form.ClearDisplay());
                Ui.Run(() => Ui.Form.SendDataToTxDevices(Frame));
                // Without echo only the two received copies come back, each just the frame and one
                // trailing 00.
                Assert.Equal(new[] { "50 01 23 11 22 33 00", "50 01 23 11 22 33 00" }, WaitForRows(2).Select(r => r[6]).ToArray());

                ClickMenu("MENU_CONFIGURATION_getVersion");
                string[] version = WaitForRows(4).Last();
                // The reply's last four bytes are the ASCII of V1.0, which the decode column
                // shows.
                Assert.Equal("08 92 56 31 2E 30", version[6]);
                Assert.Equal("Version: V1.0", version[7]);

                ClickMenu("MENU_CONFIGURATION_reset");
                // Waits for the reset's replies before clearing.
                WaitForRows(6);
                Ui.Run(() => Ui.Form.ClearDisplay());
                Ui.Run(() => Ui.Form.SendDataToTxDevices(Frame));
                // After reset, echo is on again, so each device shows a Tx row and an Rx row.
                Assert.Equal(new[] { "Rx", "Rx", "Tx", "Tx" }, WaitForRows(4).Select(r => r[2]).OrderBy(t => t).ToArray());
                // 9 * 3 - 1 = 26 characters is nine two-digit bytes joined by single spaces, so
                // each row holds nine bytes.
                Assert.All(Rows(), r => Assert.Equal(9 * 3 - 1, r[6].Length));
            }
            finally
            {
                Ui.Run(() =>
                {
                    // The items are set back directly, and the two commands are sent to the
                    // devices; the sleep lets their replies land before the next test clears the
                    // display.
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_CONFIGURATION_timeStamp").Checked = true;
                    Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_CONFIGURATION_echoTransmit").Checked = true;
                    Ui.Form.SendDataToTxDevices("08 80");
                    Ui.Form.SendDataToTxDevices("08 87");
                });
                Thread.Sleep(300);
            }
        }

        [Fact]
        public void SaveBufferHeaderNamesTheFirmwareOfEachRxDeviceAndTheEngine()
        {
            string file = Path.GetTempFileName();
            try
            {
                Ui.Run(() => Ui.Form.SaveBufferToFile(file));
                string text = File.ReadAllText(file);
                // The header lists each Rx device with its firmware version.
                Assert.Contains("FTDI1 - V1.0", text);
                Assert.Contains("COM3 - V1.0", text);
                Assert.Contains("; GalteMex Engine 2 version: " + StandIn.Engine.Version, text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GroupFileSendsItsMessagesInOrderAfterTheirDelays()
        {
            string file = Path.GetTempFileName();
            try
            {
                // A line in quotes, then one line per message: a four-digit delay followed by the
                // frame.
                File.WriteAllText(file, "\"two frames\n0000 50 01 23 44\n0200 50 01 24 55\n");
                Ui.Run(() => Ui.Form.GroupFileInstance.SendGroupFile(file));
                string[][] rows = WaitForRows(8).Where(r => r[1] == "COM3").ToArray();

                // The Short column shows both copies of the first message before the second.
                Assert.Equal(new[] { "01 23 44", "01 23 44", "01 24 55", "01 24 55" }, rows.Select(r => r[8]).ToArray());
                // The third COM3 row is the first one from the second message, so its Rel TS shows
                // the 0200 delay.
                Assert.InRange(int.Parse(rows[2][4]), 150, 1000);
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static ToolStripItem ConfigItem(string text)
        {
            // First throws if the menu has no item with that text.
            return StatusItem("STATUSBAR_ConfigTxRx").DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        /// <summary>
        /// Hands a message to control's WndProc, as Mono's message loop does with what X sends.
        /// </summary>
        private static void Send(Control control, int message, int wParam, Point at)
        {
            // lParam packs y into the high 16 bits and x into the low 16, as mouse messages do:
            // (10, 20) gives 0x0014000A.
            Message m = Message.Create(control.Handle, message, (IntPtr)wParam, (IntPtr)(at.Y << 16 | at.X));
            // WndProc is protected, so it is reached through reflection.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { m });
        }

        /// <summary>
        /// Moves the pointer onto item of strip and clicks it there with button.
        /// </summary>
        private static void Click(ToolStrip strip, ToolStripItem item, MouseButtons button)
        {
            // The centre of the item, in the strip's coordinates.
            Point p = new Point(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y + item.Bounds.Height / 2);
            // The pointer is moved too, in screen coordinates, so the item and the pointer
            // position agree.
            Cursor.Position = strip.PointToScreen(p);
            // WM_MOUSEMOVE
            Send(strip, 0x200, 0, p);
            // WM_LBUTTONDOWN or WM_RBUTTONDOWN, then the button's up.
            int down = button == MouseButtons.Left ? 0x201 : 0x204;
            // wParam 1 or 2 marks the left or right button as down; the matching up message is the
            // down code plus one.
            Send(strip, down, button == MouseButtons.Left ? 1 : 2, p);
            Send(strip, down + 1, 0, p);
        }

        /// <summary>
        /// Clicks the config menu's item of that text with button, opening the menu from the
        /// status bar first if it is closed.
        /// </summary>
        private static void ClickConfig(string text, MouseButtons button)
        {
            ToolStripDropDownButton config = StatusItem("STATUSBAR_ConfigTxRx");
            // Opens the menu only if it is closed, because a click on the button would otherwise
            // be taken as another click on it.
            if (!config.DropDown.Visible)
            {
                Click(Ui.Find<StatusStrip>(Ui.Form), config, MouseButtons.Left);
            }
            Click(config.DropDown, ConfigItem(text), button);
        }

        /// <summary>
        /// Right-clicks a config in the config menu and clicks the item of the context menu that
        /// opens (a MainForm field).
        /// </summary>
        private static void ConfigContextMenu(string config, string item)
        {
            // A right-click on the config item makes the form show its context menu, whose item is
            // then clicked there.
            Ui.Run(() => ClickConfig(config, MouseButtons.Right));
            ContextMenuStrip menu = Ui.Field<ContextMenuStrip>(Ui.Form, "configsContextMenu");
            Ui.Run(() => Click(menu, Ui.Field<ToolStripMenuItem>(Ui.Form, item), MouseButtons.Left));
        }

        /// <summary>
        /// Types name into the config menu's name box, which has the focus, and presses Enter as
        /// a user does, the pointer left where it was, handed on as Mono's message loop does:
        /// PreProcessMessage (the drop-down's dialog keys) first.
        /// </summary>
        private static void EnterConfigName(string name)
        {
            // The name box is added to the drop-down only after Save As or Rename, so the test
            // waits for it.
            WaitFor(() => StatusItem("STATUSBAR_ConfigTxRx").DropDownItems.OfType<ToolStripTextBox>().Any());
            Ui.Run(() =>
            {
                ToolStripTextBox box = StatusItem("STATUSBAR_ConfigTxRx").DropDownItems.OfType<ToolStripTextBox>().Single();
                Assert.True(box.Focused);
                box.Text = name;
                // WM_KEYDOWN
                Message enter = Message.Create(box.Control.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero);
                // PreProcessMessage returns true when the drop-down takes Enter as a dialog key;
                // only otherwise does the key go on to the box's WndProc.
                if (!box.Control.PreProcessMessage(ref enter))
                {
                    Send(box.Control, 0x100, (int)Keys.Enter, Point.Empty);
                }
            });
        }

        [Fact]
        public void NamedConfigsAreSavedSwitchedRenamedAndDeleted()
        {
            ToolStripDropDownButton config = StatusItem("STATUSBAR_ConfigTxRx");
            // The starting text, such as Config: <name>, is kept so the finally block can pick the
            // same config again.
            string start = Ui.Run(() => config.Text);
            try
            {
                Ui.Run(() =>
                {
                    // Tx on FTDI1 alone, saved as a new config.
                    StatusItem("STATUSBAR_TxDevices").DropDownItems[1].PerformClick();
                    ClickConfig("Save As New Config", MouseButtons.Left);
                });
                EnterConfigName("Bench");
                // The new config's name shows in the status bar, and its item is checked.
                WaitFor(() => config.Text == "Config: <Bench>");
                Assert.Equal("Config: <Bench>", Ui.Run(() => config.Text));
                Assert.True(Ui.Run(() => ((ToolStripMenuItem)ConfigItem("<Bench>")).Checked));

                Ui.Run(() => ConfigItem("<All Open Devices>").PerformClick());
                Assert.Equal("Config: <All Open Devices>", Ui.Run(() => config.Text));
                // Choosing the all-devices config ticks COM3 for Tx again.
                Assert.True(Ui.Run(() => ((ToolStripMenuItem)StatusItem("STATUSBAR_TxDevices").DropDownItems[1]).Checked));

                Ui.Run(() => ConfigItem("<Bench>").PerformClick());
                // Choosing Bench again unticks COM3, so the saved config kept the Tx choice.
                Assert.False(Ui.Run(() => ((ToolStripMenuItem)StatusItem("STATUSBAR_TxDevices").DropDownItems[1]).Checked));

                ConfigContextMenu("<Bench>", "renameConfigToolStripMenuItem");
                EnterConfigName("Desk");
                WaitFor(() => config.Text == "Config: <Desk>");
                Assert.Equal("Config: <Desk>", Ui.Run(() => config.Text));
                // After the rename the old name is gone from the menu.
                Assert.DoesNotContain("<Bench>", Ui.Run(() => config.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));

                ConfigContextMenu("<Desk>", "deleteConfigToolStripMenuItem");
                // The checked config deleted, the devices stay as they were in a dirty "None".
                Assert.Equal("Config: None", Ui.Run(() => config.Text));
                Assert.True(Ui.Field<bool>(Ui.Form, "currentConfigDirty"));
                Assert.DoesNotContain("<Desk>", Ui.Run(() => config.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));

                // Choosing another config first asks to save the dirty "None": Yes names a new one.
                Ui.Form.BeginInvoke(new Action(() => ClickConfig("<All Open Devices>", MouseButtons.Left)));
                Assert.Equal("Do you want to save the current config?", CloseMessageBox("Yes"));
                EnterConfigName("Spare");
                WaitFor(() => config.Text == "Config: <Spare>");
                Assert.Equal("Config: <Spare>", Ui.Run(() => config.Text));
            }
            finally
            {
                Ui.Run(() =>
                {
                    config.DropDown.Hide();
                    // Skips the save prompt that switching away from a changed config asks.
                    typeof(MainForm).GetField("currentConfigDirty", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ui.Form, false);
                    // Strips the Config: prefix to find the item with the starting config's name.
                    ConfigItem(start.Substring("Config: ".Length)).PerformClick();
                });
            }
        }

        [Fact]
        public void ClosingWithAChangedUnnamedConfigAndYesStaysOpenToNameIt()
        {
            ToolStripDropDownButton config = StatusItem("STATUSBAR_ConfigTxRx");
            string start = Ui.Run(() => config.Text);
            // Runs after the program's own handler: notes whether the close went on, then keeps
            // the window, which every test shares, open.
            bool closing = false;
            // Added after the program's own handler, so it sees whether that handler cancelled the
            // close.
            FormClosingEventHandler keepOpen = (s, e) =>
            {
                closing = !e.Cancel;
                e.Cancel = true;
            };
            Ui.Form.FormClosing += keepOpen;
            try
            {
                // A Tx device toggled makes the config an unsaved "None".
                Ui.Run(() => StatusItem("STATUSBAR_TxDevices").DropDownItems[1].PerformClick());
                // BeginInvoke, because the save prompt that exit shows is modal.
                Ui.Form.BeginInvoke(new Action(() => ClickMenu("MENU_FILE_exit")));
                Assert.Equal("Do you want to save the current config?", CloseMessageBox("Yes"));
                EnterConfigName("Kept");
                WaitFor(() => config.Text == "Config: <Kept>");
                // Answering Yes stopped the close, so the program's handler had cancelled it.
                Assert.False(Ui.Run(() => closing));
                Assert.Equal("Config: <Kept>", Ui.Run(() => config.Text));
            }
            finally
            {
                // The handler is removed before the config is restored, so later closes behave
                // normally.
                Ui.Form.FormClosing -= keepOpen;
                Ui.Run(() =>
                {
                    config.DropDown.Hide();
                    typeof(MainForm).GetField("currentConfigDirty", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ui.Form, false);
                    ConfigItem(start.Substring("Config: ".Length)).PerformClick();
                });
            }
        }

        [Fact]
        public void WatchKeepsEachMessageInItsRowAndPauseHoldsThem()
        {
            DataGridView grid = Ui.Form.MessageView;
            // The form's watch list, which holds one row per message ID.
            MessageList fixedRows = Ui.Field<MessageList>(Ui.Form, "Fixed_Message");
            try
            {
                ClickMenu("watchMessageToolStripMenuItem");
                Ui.Run(() => Ui.Form.SendDataToTxDevices(Frame));
                WaitForRows(4);
                Ui.Run(() => Ui.Form.SendDataToTxDevices(Frame));
                // Two sends of four rows each, all with the same ID.
                string[][] rows = WaitForRows(8);
                // All eight frames share the ID 01 23: one fixed row, holding the latest.
                Assert.Equal(1, Ui.Run(() => fixedRows.Count));
                // The one watch row holds the highest message number, that is, the newest frame.
                Assert.Equal(rows.Max(r => int.Parse(r[0])).ToString(), Ui.Run(() => fixedRows[0][0]));

                ClickMenu("MENU_DISPLAY_pauseResume");
                // Pause puts the grid into virtual mode, showing the watch list's single row.
                Assert.Equal(true + " 1", Ui.Run(() => grid.VirtualMode + " " + grid.RowCount));
                Assert.Equal("Paused", Ui.Run(() => Ui.Find<StatusStrip>(Ui.Form).Items["STATUSBAR_scrollPause"].Text));
                ClickMenu("MENU_DISPLAY_pauseResume");
                Assert.False(Ui.Run(() => grid.VirtualMode));
            }
            finally
            {
                // Turns watch off only if it is still on, because the click toggles it.
                if (Ui.Run(() => Ui.Field<ToolStripMenuItem>(Ui.Form, "watchMessageToolStripMenuItem").Checked))
                {
                    ClickMenu("watchMessageToolStripMenuItem");
                }
                // Unpauses in case an assert failed while the grid was paused.
                Ui.Run(() => Ui.Form.SetPause(false));
            }
        }

        /// <summary>
        /// The watch rows (raw column) of ISO-TP frames, whose raw text starts with "C".
        /// </summary>
        private static string[] IsoTpWatchRows()
        {
            MessageList fixedRows = Ui.Field<MessageList>(Ui.Form, "Fixed_Message");
            // Column 6 is the raw text; ISO-TP frames are sent with header C0.
            return Ui.Run(() => Enumerable.Range(0, fixedRows.Count).Select(i => fixedRows[i][6]).Where(r => r.StartsWith("C")).ToArray());
        }

        [Fact]
        public void WatchKeepsAnIsoTpMessageInItsRowOnceTheKeptListHasGrown()
        {
            // One frame of a new ID for each slot of the kept list, so that the ISO-TP frame
            // after them grows it; then one more new ID, and the ISO-TP frame again.
            int slots = MainForm.msgs_15765.Length;
            for (int i = 0; i < slots; i++)
            {
                // Bytes three and four carry i, so each frame has an ID of its own; i = 300 gives
                // 01 2C.
                Ui.Engine.Play(new byte[] { 0x50, 0x11, (byte)(i >> 8), (byte)i, 0x11 });
            }
            Ui.Engine.Play(new byte[] { 0xC0, 0x07, 0xDF, 0x01 });
            Ui.Engine.Play(new byte[] { 0x50, 0x12, 0x00, 0x00, 0x11 });
            Ui.Engine.Play(new byte[] { 0xC0, 0x07, 0xDF, 0x02 });
            // Each played frame gives two rows, one per device, so slots + 3 frames give 2 ×
            // (slots + 3) rows.
            WaitForRows(2 * (slots + 3));
            string[] isoTp = IsoTpWatchRows();
            Assert.Single(isoTp);
            // The one ISO-TP row holds the later frame of ID 07 DF.
            Assert.StartsWith("C1 07 DF 02 ", isoTp[0]);
        }

        [Fact]
        public void WatchCutsALongerIsoTpRepeatAtItsOwnRowAndGoesOn()
        {
            // The same ID comes twice, the second frame longer, and then a third frame with a new
            // ID.
            Ui.Engine.Play(new byte[] { 0xC0, 0x07, 0xDF, 0x01 });
            Ui.Engine.Play(new byte[] { 0xC0, 0x07, 0xDF }.Concat(Enumerable.Repeat((byte)0x02, 25)).ToArray());
            Ui.Engine.Play(new byte[] { 0xC0, 0x07, 0xE0, 0x03 });
            // Three frames, two rows each.
            WaitForRows(6);
            string[] isoTp = IsoTpWatchRows();
            Assert.Equal(2, isoTp.Length);
            // The longer repeat took the place of the first frame in its row, and ID 07 E0 got a
            // row after it.
            Assert.StartsWith("C1 07 DF 02 02 ", isoTp[0]);
            Assert.StartsWith("C1 07 E0 03 ", isoTp[1]);
        }

        /// <summary>
        /// Sets the message view buffer size in Options, opened by its menu item, and answers Yes
        /// to renewing the message list.
        /// </summary>
        private static void SetMessageViewBuffer(int size)
        {
            Options options = Ui.Form.OptionsInstance;
            MessageList before = Ui.Field<MessageList>(Ui.Form, "Fixed_Message");
            // Options is modal, so it is opened with BeginInvoke.
            Ui.Form.BeginInvoke(new Action(() => ClickMenu("MENU_VIEW_options")));
            WaitFor(() => options.Visible);
            Ui.Form.BeginInvoke(new Action(() =>
            {
                options.Controls.Find("messageViewBufferBox", true)[0].Text = size.ToString();
                ((Button)options.Controls.Find("okButton", true)[0]).PerformClick();
            }));
            // OK asks whether to renew the message list; Yes does.
            CloseMessageBox("Yes");
            // The renewed list is a new object, so the wait ends once the field holds a different
            // reference.
            WaitFor(() => Ui.Field<MessageList>(Ui.Form, "Fixed_Message") != before);
        }

        [Fact]
        public void WatchAddsAnIsoTpMessageWhoseRowHasLeftTheBuffer()
        {
            SetMessageViewBuffer(1000);
            try
            {
                MessageList fixedRows = Ui.Field<MessageList>(Ui.Form, "Fixed_Message");
                // Long frames of new IDs fill the 1000 watch rows until the ISO-TP row goes.
                Ui.Engine.Play(new byte[] { 0xC0, 0x07, 0xDF, 0x01 });
                WaitFor(() => IsoTpWatchRows().Length == 1);
                // Stops as soon as the ISO-TP row has left the list, or after 1000 frames; each
                // frame carries 250 bytes of 22, paced 20 ms apart.
                for (int i = 0; i < 1000 && IsoTpWatchRows().Length > 0; i++)
                {
                    Ui.Engine.Play(new byte[] { 0x50, 0x11, (byte)(i >> 8), (byte)i }.Concat(Enumerable.Repeat((byte)0x22, 250)).ToArray());
                    Thread.Sleep(20);
                }
                Ui.Engine.Play(new byte[] { 0xC0, 0x07, 0xDF, 0x02 });
                // Two rows, one per device, once the repeat has arrived.
                WaitFor(() => Rows().Count(r => r[6].StartsWith("C1 07 DF 02 ")) == 2);
                Thread.Sleep(300);
                // Added as a new row, not written over the oldest row.
                Assert.StartsWith("C1 07 DF 02 ", IsoTpWatchRows().Single());
                // The oldest row, at index 0, was not overwritten with the ISO-TP frame.
                Assert.False(Ui.Run(() => fixedRows[0][6]).StartsWith("C1"));
            }
            finally
            {
                // Sets the buffer back to 10000.
                SetMessageViewBuffer(10000);
            }
        }

        [Fact]
        public void DoubleClickOnAMessageFileLineSendsItOrOpensSendMessage()
        {
            string file = Path.GetTempFileName();
            ListBox pane = Ui.Field<ListBox>(Ui.Form, "messageFileView");
            SendMessage window = Ui.Field<SendMessage>(Ui.Form, "sendMessage");
            // Selects the line and then calls the form's private double-click handler through
            // reflection.
            Action<int> doubleClick = index => Ui.Run(() =>
            {
                pane.SelectedIndex = index;
                typeof(MainForm).GetMethod("messageFileView_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Ui.Form, new object[] { pane, EventArgs.Empty });
            });
            try
            {
                // The first line is hex followed by a quoted note; the second holds a byte that is
                // not hex.
                File.WriteAllLines(file, new[] { "500123 44 \"one frame", "50 0G \"not hex" });
                Ui.Run(() => Ui.Form.LoadMessageFile(file));
                doubleClick(0);
                // The valid line is sent at once, giving two Rx rows.
                Assert.Equal(2, WaitForRows(4).Count(r => r[2] == "Rx" && r[6].StartsWith("51 01 23 44 ")));

                doubleClick(1);
                Assert.True(Ui.Run(() => window.Visible));
                // The invalid line opens Send Message with the line's text up to its note.
                Assert.Equal("50 0G", Ui.Run(() => window.MessageComboText));
            }
            finally
            {
                Ui.Run(() =>
                {
                    window.Close();
                    Ui.Form.LoadMessageFile(file + ".none");
                });
                File.Delete(file);
            }
        }

        [Fact]
        public void PeriodicMessagesRowTypedThenGroupPickedInTheWindowSendsUntilUnchecked()
        {
            PeriodicMessages window = Ui.Form.PeriodicMessagesInstance;
            DataGridView grid = Ui.Field<DataGridView>(window, "periodicMsgView");
            int row = 0;
            // Acts as a click on the enable cell in column 3 of the current row; row is read when
            // the action runs, after it has been set.
            Action enableClick = () => typeof(PeriodicMessages).GetMethod("periodicMsgView_CellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(window, new object[] { grid, new DataGridViewCellEventArgs(3, row) });
            // A click on a cell of the row makes it current and starts its edit.
            Action<int> click = column =>
            {
                grid.CurrentCell = grid[column, row];
                grid.BeginEdit(false);
            };
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            // Two group files, each with one frame at delay 0000, told apart by their last byte.
            File.WriteAllText(first, "0000 50 01 23 66\n");
            File.WriteAllText(second, "0000 50 01 23 77\n");
            // Answers the group file picker that the action opens with the path.
            Action<Action, string> pick = (action, path) =>
            {
                // The path is put in the dialog first, and the form that opens is then accepted
                // with its accept button.
                Ui.Run(() => Ui.Field<FileDialog>(window, "loadGroupFileDlg").FileName = path);
                FiltersTests.Answer(action, "DialogForm", form =>
                {
                    ((Button)form.AcceptButton).PerformClick();
                    return null;
                });
            };
            try
            {
                ClickMenu("MENU_MESSAGE_periodicMessage");
                Ui.Run(() =>
                {
                    // Turns on the global switch and the cycle counters that column 4 shows.
                    window.GlobalEnable.Checked = true;
                    Ui.Field<CheckBox>(window, "enableCycleCounters").Checked = true;
                    ((Button)window.Controls.Find("addRowButton", true)[0]).PerformClick();
                    row = grid.Rows.Count - 1;
                    // Column 1 holds the message and column 2 the period.
                    grid[1, row].Value = "500123 55";
                    grid[2, row].Value = "100";
                    enableClick();
                });
                // The row keeps sending until it is unticked, so the count of received copies is
                // given as a range.
                Assert.InRange(WaitForRows(8).Count(r => r[1] == "COM3" && r[2] == "Rx" && r[6].StartsWith("51 01 23 55 ")), 2, 10);
                // The typed message is shown back with spaces.
                Assert.Equal("50 01 23 55", Ui.Run(() => grid[1, row].Value));
                // The cycle counter shows at least two sends.
                Assert.True(Ui.Run(() => (int)grid[4, row].Value) >= 2);

                // Group chosen in the Options drop-down (an edit, which unticks the row) opens the
                // picker when the choice is committed, as the user leaves the cell. Under Mono the
                // window's first combo edit ends at once and makes row 0 current, so the cell is
                // clicked twice, as by hand.
                Ui.Run(() =>
                {
                    click(0);
                    click(0);
                    ((ComboBox)grid.EditingControl).SelectedItem = "Group";
                });
                pick(() => grid.EndEdit(), first);
                // After the pick, the message cell holds the group file's path.
                Assert.Equal(first, Ui.Run(() => grid[1, row].Value));

                // A double-click on the file cell, which its first click put in edit mode, picks
                // another file.
                Ui.Run(() => click(1));
                // OnCellDoubleClick is protected, so it is called through reflection on the file
                // cell.
                pick(() => typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, row) }), second);
                Ui.Run(() =>
                {
                    grid.EndEdit();
                    Ui.Form.ClearDisplay();
                    // The edit unticked the row, so it is enabled again after clearing.
                    enableClick();
                });
                Assert.InRange(WaitForRows(8).Count(r => r[1] == "COM3" && r[2] == "Rx" && r[6].StartsWith("51 01 23 77 ")), 2, 10);
                // The second pick replaced the file in the cell.
                Assert.Equal(second, Ui.Run(() => grid[1, row].Value));

                Ui.Run(enableClick);
                // Lets any sends already under way arrive, so the check after clearing only fails
                // if sending went on.
                Thread.Sleep(200);
                Ui.Run(() => Ui.Form.ClearDisplay());
                Thread.Sleep(300);
                Assert.Empty(Rows());
            }
            finally
            {
                Ui.Run(() =>
                {
                    window.GlobalEnable.Checked = false;
                    Ui.Field<CheckBox>(window, "enableCycleCounters").Checked = false;
                    // Removes the row the test added.
                    grid.Rows.RemoveAt(row);
                    window.Close();
                });
                File.Delete(first);
                File.Delete(second);
            }
        }
    }
}
