using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
        private static string[] Session(params string[] commands)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            AutomationServer server = Ui.Run(() => Ui.Form.AutomationServerInstance);
            Button[] buttons = Ui.Run(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) if (f.GetType().Name == "MessageBoxForm") f.Close(); // TEMP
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
                    return commands.Select(c => { writer.WriteLine(c); return reader.ReadLine(); }).ToArray();
                }
            }
            finally
            {
                Ui.Run(() => { buttons[1].PerformClick(); server.Close(); });
            }
        }

        [Fact]
        public void ClientSendsAFrameReadsTheCountAndLoadsPeriodicMessages()
        {
            string good = Path.GetTempFileName();
            string empty = Path.GetTempFileName();
            File.WriteAllText(good, "Transmit,50 01 23,100,True\n");
            string[] replies = Session(
                "SendDataToTxDevices 50 01 23",
                "MessageNumber",
                "PeriodicMessagesInstance.LoadPeriodicMsgFile " + good,
                "PeriodicMessagesInstance.PeriodicMsgView.RowCount",
                "PeriodicMessagesInstance.LoadPeriodicMsgFile " + empty,
                "NoSuchMember 1");
            Assert.Equal("OK", replies[0]);
            Assert.Matches("^OK [0-9]+$", replies[1]);
            Assert.Equal("OK", replies[2]);
            Assert.Equal("OK 1", replies[3]);
            Assert.Equal("OK", replies[4]);
            Assert.StartsWith("ERROR ", replies[5]);
            Assert.Contains("NoSuchMember", replies[5]);
        }

        [Fact]
        public void DialogErrorReachesTheClientInsteadOfAMessageBox()
        {
            string bad = Path.GetTempFileName();
            File.WriteAllText(bad, "Transmit,50 01 23\n");
            string[] replies = Session("PeriodicMessagesInstance.LoadPeriodicMsgFile " + bad, "MessageNumber");
            Assert.Equal("ERROR Periodic message file formatted incorrectly.", replies[0]);
            Assert.StartsWith("OK ", replies[1]);
        }
    }
}
