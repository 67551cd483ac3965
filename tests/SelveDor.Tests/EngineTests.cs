using System;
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
    /// The live jobs, run through MainForm against the stand-in engine that Ui starts (devices
    /// FTDI1 and COM3, both Tx and Rx in the start config). Each test starts connected with an
    /// empty display.
    /// </summary>
    public class EngineTests
    {
        private const string Frame = "50 01 23 11 22 33";

        public EngineTests()
        {
            WaitFor(() => Ui.Form.Connected && StatusItem("STATUSBAR_TxDevices").DropDownItems.Count > 0);
            Ui.Run(() => Ui.Form.ClearDisplay());
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static ToolStripDropDownButton StatusItem(string name)
        {
            return (ToolStripDropDownButton)Ui.Find<StatusStrip>(Ui.Form).Items[name];
        }

        private static string[] DropDownTexts(string name)
        {
            return Ui.Run(() => StatusItem(name).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
        }

        /// <summary>
        /// Waits (up to 5 s) until the condition, checked on the UI thread, holds.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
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
            Thread.Sleep(300);
            return Rows();
        }

        private static void ClickMenu(string name)
        {
            Ui.Run(() => Field<ToolStripMenuItem>(Ui.Form, name).PerformClick());
        }

        /// <summary>
        /// Waits for the program's message box, closes it and returns its text.
        /// </summary>
        private static string CloseMessageBox()
        {
            Form box = null;
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null);
            Assert.NotNull(box);
            return Ui.Run(() =>
            {
                box.Close();
                return Field<string>(box, "msgbox_text");
            });
        }

        [Fact]
        public void ConnectsAtStartAndListsTheEngineDevices()
        {
            Assert.True(Ui.Form.Connected);
            Assert.Equal("GalteMex Monitor 2 (Connected)", Ui.Run(() => Ui.Form.Text));
            Assert.Equal(StandIn.Engine.Version, Ui.Form.GalteMexEngine2Version);
            Assert.Equal(new[] { "FTDI1", "COM3" }, DropDownTexts("STATUSBAR_TxDevices"));
            Assert.Equal(new[] { "FTDI1", "COM3" }, DropDownTexts("STATUSBAR_RxDevices"));
        }

        [Fact]
        public void OptionsRefusesABadPortDisconnectsAndConnectsAgain()
        {
            // Shown modeless: under Mono the menu's modal dialog left later tests' windows unusable.
            Options options = Ui.Form.OptionsInstance;
            Ui.Run(() => options.Show(Ui.Form));
            Func<string, Control> control = name => options.Controls.Find(name, true)[0];
            try
            {
                Ui.Form.BeginInvoke(new Action(() =>
                {
                    control("portBox").Text = "70000";
                    ((Button)control("connectButton")).PerformClick();
                }));
                Assert.Equal("Port number must be in the range [1,65535].", CloseMessageBox());
                Assert.True(Ui.Form.Connected);

                Ui.Run(() => ((Button)control("disconnectButton")).PerformClick());
                Assert.Equal("GalteMex Monitor 2 (Not Connected)", Ui.Run(() => Ui.Form.Text));
                Assert.False(Ui.Form.SBE2ConnectionInstance.IsConnected());

                Ui.Run(() =>
                {
                    control("hostBox").Text = "127.0.0.1";
                    control("portBox").Text = Ui.Engine.Port.ToString();
                    ((Button)control("connectButton")).PerformClick();
                });
                Assert.Equal("GalteMex Monitor 2 (Connected)", Ui.Run(() => Ui.Form.Text));
                WaitFor(() => StatusItem("STATUSBAR_RxDevices").DropDownItems.Count == 2);
                Assert.Equal(new[] { "FTDI1", "COM3" }, DropDownTexts("STATUSBAR_RxDevices"));
            }
            finally
            {
                Ui.Run(() => ((Button)control("cancelButton")).PerformClick());
            }
        }

        [Fact]
        public void SendMessageRefusesABadHexString()
        {
            SendMessage window = Field<SendMessage>(Ui.Form, "sendMessage");
            Ui.Form.BeginInvoke(new Action(() =>
            {
                window.MessageComboText = "50 0G";
                window.sendButton_Click(null, null);
            }));
            Assert.StartsWith("The message is not a valid hex string.", CloseMessageBox());
            Assert.DoesNotContain("0G", (string)Ui.Settings["SentMessages"]);
        }
    }
}
