/*
 * Runs Lua scripts in the program's Script File window and checks what they print, what they send
 * and what they report. RunScript writes the script to a temporary file, opens the window from the
 * Message menu, enters the path and clicks Run. It then polls until Run is enabled again and reads
 * the multi-line output box. Controls are touched only through Ui.Run, on the form's message-loop
 * thread, while the sleeps stay on the test thread so that loop keeps running.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    public class ScriptFileTests
    {
        // Opens Message > Script File, runs the script through the window's buttons and returns
        // what the window shows once the run ends.
        private static string RunScript(string script, bool stop)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, script);
            ScriptFile window = Ui.Run(() =>
            {
                ToolStripMenuItem message = (ToolStripMenuItem)Ui.Find<MenuStrip>(Ui.Form).Items.Cast<ToolStripItem>().First(i => i.Text == "&Message");
                message.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Scr&ipt File").PerformClick();
                ScriptFile w = Ui.Form.OwnedForms.OfType<ScriptFile>().Single();
                // The path box is told apart from the output box only by Multiline, and Single
                // throws unless exactly one single-line box exists.
                w.Controls.OfType<TextBox>().Single(t => !t.Multiline).Text = path;
                Button(w, "Run").PerformClick();
                return w;
            });
            if (stop)
            {
                // Half a second lets the script get going before Stop is clicked.
                Thread.Sleep(500);
                Ui.Run(() => Button(window, "Stop").PerformClick());
            }
            // Run enabled again marks the end of a run; after 100 polls of 100 ms, about ten
            // seconds, the output is read anyway.
            for (int i = 0; i < 100 && !Ui.Run(() => Button(window, "Run").Enabled); i++)
            {
                Thread.Sleep(100);
            }
            string output = Ui.Run(() => window.Controls.OfType<TextBox>().Single(t => t.Multiline).Text);
            Ui.Run(() => window.Close());
            File.Delete(path);
            return output;
        }

        private static Button Button(Form window, string text)
        {
            return window.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        // True once some row of the grid's Raw column holds each of the given bytes.
        private static bool InGrid(params string[] frames)
        {
            return Ui.Run(() => frames.All(f => Ui.Form.MessageView.Rows.Cast<DataGridViewRow>()
                .Any(r => ("" + r.Cells[(int)MainForm.Columns.rawMsg].Value).Contains(f))));
        }

        [Fact]
        public void ScriptSendsTwoFramesAndPrintsADecodedMessage()
        {
            // Waits up to about five seconds for at least two device IDs before the script sends
            // its frames.
            for (int i = 0; i < 50 && Ui.Run(() => Ui.Form.DeviceIDs.Count) < 2; i++)
            {
                Thread.Sleep(100);
            }
            string output = RunScript("mainForm:SendDataToTxDevices('50 01 23 5A 6B')\nmainForm:SendDataToTxDevices('50 01 23 7C 8D')\n" +
                "mainForm:SetPause(true)\nprint(mainForm.Paused, mainForm.DecoderInstance:Decode('50 01 23 5A 6B 00'))\nmainForm:SetPause(false)\n", false);
            // print separates its values with a tab; the expected decode comes from the same
            // decoder called directly, so the test doesn't fix the decoded text.
            Assert.Equal("True\t" + Ui.Run(() => Ui.Form.DecoderInstance.Decode("50 01 23 5A 6B 00")), output.Trim());
            for (int i = 0; i < 50 && !InGrid("01 23 5A 6B", "01 23 7C 8D"); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(InGrid("01 23 5A 6B", "01 23 7C 8D"));
        }

        // A script's MessageType shows a frame it has no decoder for as spaced bytes, an odd last
        // digit included.
        [Fact]
        public void ScriptMessageTypeShowsAnOddLengthFrame()
        {
            string output = RunScript("import('SelveDor', 'SelveDor')\nm = MessageType()\nm:SetMessageType(nil, 'Script', '40 12 3')\nprint(m.Data)\n", false);
            Assert.Equal("40 12 3", output.Trim());
        }

        [Theory]
        [InlineData("print('a')\nx = = 1\n", false, ":2: unexpected symbol near '='")]
        [InlineData("print('a')\nluanet.import_type('System.Convert').ToInt32('x')\n", false, ":2: Input string")]
        [InlineData("while true do end\n", true, "Script stopped")]
        public void ErrorOrStopEndsTheRunAndIsShown(string script, bool stop, string shown)
        {
            // Contains, as the shown text may hold more than the message.
            Assert.Contains(shown, RunScript(script, stop));
        }
    }
}
