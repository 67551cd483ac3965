using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    public class AutomationServerTests
    {
        /// <summary>
        /// Opens the window from its menu, starts it on a free port and connects a client, runs
        /// the commands, then disconnects and stops.
        /// </summary>
        private static T Session<T>(Func<Func<string, string>, T> run)
        {
            // Binding to port 0 lets the system choose a free port; the probe is stopped at once
            // so the server can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            AutomationServer server = Ui.Run(() => Ui.Form.AutomationServerInstance);
            Button[] buttons = Ui.Run(() =>
            {
                // The port is typed in before the first button is clicked, so the server starts on
                // the probed port.
                Ui.Find<MenuStrip>(Ui.Form).Items.Cast<ToolStripItem>().First(i => i.Text == "&Automation Server").PerformClick();
                Ui.Find<TextBox>(server).Text = port.ToString();
                Button[] b = server.Controls.OfType<Button>().ToArray();
                b[0].PerformClick();
                return b;
            });
            try
            {
                using (TcpClient client = new TcpClient("127.0.0.1", port))
                {
                    client.ReceiveTimeout = 5000;
                    StreamReader reader = new StreamReader(client.GetStream());
                    StreamWriter writer = new StreamWriter(client.GetStream());
                    writer.AutoFlush = true;
                    // Each command is one line out and one line back; ReadLine throws if no reply
                    // comes within the 5 s receive timeout.
                    return run(c => { writer.WriteLine(c); return reader.ReadLine(); });
                }
            }
            finally
            {
                // This runs even when the commands throw, so the server is stopped and its window
                // closed before the next test opens it again.
                Ui.Run(() => { buttons[1].PerformClick(); server.Close(); });
            }
        }

        /// <summary>
        /// A frame the program sends to its Tx devices is received on the bus by COM3, the
        /// other engine device; this second engine client has COM3 open and sees it there.
        /// </summary>
        [Fact]
        public void ClientSendsAFrameReadsTheCountAndLoadsPeriodicMessages()
        {
            string good = Path.GetTempFileName();
            string empty = Path.GetTempFileName();
            // good holds a single periodic message line, while empty stays empty; loading either
            // file is expected to answer OK.
            File.WriteAllText(good, "Transmit,50 01 23 44,100,True\n");
            using (TcpClient bus = new TcpClient("127.0.0.1", Ui.Run(() => Ui.Engine.Port)))
            {
                bus.ReceiveTimeout = 5000;
                StreamReader busReader = new StreamReader(bus.GetStream());
                StreamWriter busWriter = new StreamWriter(bus.GetStream());
                busWriter.AutoFlush = true;
                // The bus client opens COM3 before any frame is sent, otherwise it would not see
                // the program's frames.
                busWriter.Write("HELLO bus\nOPEN COM3\n");
                // Reads the bus until COM3 (id 1) receives the frame; throws after 5 s without it.
                Action<string> onBus = frame =>
                {
                    while (!busReader.ReadLine().StartsWith("DATA 1 " + frame))
                    {
                    }
                };
                Session(ask =>
                {
                    WaitForDevices(ask);
                    Assert.Equal("OK", ask("SendDataToTxDevices 50 01 23"));
                    onBus("51 01 23 00");
                    Assert.Matches("^OK [0-9]+$", ask("MessageNumber"));
                    Assert.Equal("OK", ask("PeriodicMessagesInstance.LoadPeriodicMsgFile " + good));
                    Assert.Equal("OK", ask("PeriodicMessagesInstance.GlobalEnable.Checked True"));
                    // Two matching frames in a row show that the loaded message keeps repeating
                    // while GlobalEnable is checked.
                    onBus("51 01 23 44");
                    onBus("51 01 23 44");
                    Assert.Equal("OK", ask("PeriodicMessagesInstance.GlobalEnable.Checked False"));
                    Assert.Equal("OK", ask("PeriodicMessagesInstance.LoadPeriodicMsgFile " + empty));
                    // An unknown member yields an ERROR reply, and the session keeps working.
                    Assert.StartsWith("ERROR ", ask("NoSuchMember 1"));
                    return 0;
                });
            }
        }

        /// <summary>
        /// Waits (up to 5 s) until the program lists both engine devices.
        /// </summary>
        private static void WaitForDevices(Func<string, string> ask)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The loop stops on "OK 2" or after 5 s and does not fail by itself; a timeout shows
            // up in the asserts that follow.
            while (ask("DeviceIDs.Count") != "OK 2" && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void DialogErrorReachesTheClientInsteadOfAMessageBox()
        {
            string bad = Path.GetTempFileName();
            // This line has fewer fields than the good file's line, so loading it fails with the
            // message that would otherwise go to a dialog.
            File.WriteAllText(bad, "Transmit,50 01 23\n");
            Assert.Equal("ERROR Periodic message file formatted incorrectly.",
                Session(ask => ask("PeriodicMessagesInstance.LoadPeriodicMsgFile " + bad)));
        }
    }
}
