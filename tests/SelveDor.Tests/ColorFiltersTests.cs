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
    public class ColorFiltersTests
    {
        /// <summary>
        /// Calls a private instance method of MainForm on Ui.Form by reflection. It runs on
        /// whatever thread calls it, so the tests only use it inside Ui.Run.
        /// </summary>
        private static void Call(string method, params object[] args)
        {
            typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Form, args);
        }

        [Fact]
        public void FilterColoursMatchingRowsOnlyAndIsSavedInTheWorkspace()
        {
            string path = Path.GetTempFileName();
            Ui.Run(() =>
            {
                // The "&" in the menu texts is the mnemonic marker, so the lookups must match the
                // texts exactly as written, ampersand included.
                ToolStripMenuItem display = Ui.Find<MenuStrip>(Ui.Form).Items.OfType<ToolStripMenuItem>().First(i => i.Text == "D&isplay");
                display.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "C&olor Filters").PerformClick();
                ColorFilters window = Application.OpenForms.OfType<ColorFilters>().Single();
                TextBox patternBox = Ui.Find<TextBox>(window);
                patternBox.Text = "510123";
                // What the Foreground... and Background... colour dialogs give the box.
                patternBox.ForeColor = Color.Red;
                patternBox.BackColor = Color.Yellow;
                window.Controls.OfType<Button>().First(b => b.Text == "Add").PerformClick();
                window.Close();

                Ui.Form.ClearDisplay();
            });

            // Two frames from the bus, each received by both engine devices once they are open.
            Stopwatch watch = Stopwatch.StartNew();
            // Waits at most 5 s until the Rx devices drop-down lists two entries, which is when
            // both engine devices are open; frames played before that would reach no session.
            while (Ui.Run(() => ((ToolStripDropDownButton)Ui.Find<StatusStrip>(Ui.Form).Items["STATUSBAR_RxDevices"]).DropDownItems.Count < 2) && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(300);
            // The engine delivers each frame to both devices with header (0x50 & 0xFC) | 0x01 =
            // 0x51. Bus type 0x50 carries a completion code, so the rows read "51 01 23 11 00 hh
            // ll" and "51 02 23 11 00 hh ll", where hh ll is the millisecond stamp.
            Ui.Engine.Play(new byte[] { 0x50, 0x01, 0x23, 0x11 });
            Ui.Engine.Play(new byte[] { 0x50, 0x02, 0x23, 0x11 });
            // The loop below polls until row 3 of column 6 holds text, which means all four rows
            // are there, and until every row starting "51 01 23" has a yellow background.
            watch.Restart();
            // The grid is refreshed on a timer: wait for the four rows and a refresh that coloured them.
            while (Ui.Run(() => string.IsNullOrEmpty((string)Ui.Form.MessageView[6, 3].Value) ||
                Enumerable.Range(0, 4).Any(k => ((string)Ui.Form.MessageView[6, k].Value).StartsWith("51 01 23") && Ui.Form.MessageView.Rows[k].DefaultCellStyle.BackColor != Color.Yellow)) &&
                watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(50);
            }

            Ui.Run(() =>
            {
                ColorFilters window = Application.OpenForms.OfType<ColorFilters>().Single();
                TextBox patternBox = Ui.Find<TextBox>(window);
                DataGridViewRow[] rows = Enumerable.Range(0, 4).Select(k => Ui.Form.MessageView.Rows[k]).ToArray();
                DataGridViewRow padding = Ui.Form.MessageView.Rows[4];
                // The index of the first row holding the non-matching frame is kept for the
                // double-click step.
                int other = Array.FindIndex(rows, r => ((string)r.Cells[6].Value).StartsWith("51 02 23"));
                foreach (DataGridViewRow row in rows)
                {
                    if (((string)row.Cells[6].Value).StartsWith("51 01 23"))
                    {
                        Assert.Equal(new[] { Color.Red.ToArgb(), Color.Yellow.ToArgb() }, new[] { row.DefaultCellStyle.ForeColor.ToArgb(), row.DefaultCellStyle.BackColor.ToArgb() });
                    }
                    else
                    {
                        // Coloured as a padding row is.
                        Assert.Equal(padding.DefaultCellStyle.ForeColor, row.DefaultCellStyle.ForeColor);
                        Assert.Equal(padding.DefaultCellStyle.BackColor, row.DefaultCellStyle.BackColor);
                    }
                }
                // Without this check the padding comparison above would also pass if padding rows
                // were yellow.
                Assert.NotEqual(Color.Yellow.ToArgb(), rows[other].DefaultCellStyle.BackColor.ToArgb());

                // A double-click on the other row offers its message, without the timestamp bytes.
                string raw = (string)rows[other].Cells[6].Value;
                // The window is found again after the Close above, so closing only hides it. The
                // double-click must show it again and fill the box with the row's text minus the
                // last six characters, " hh ll", for example "51 02 23 11 00".
                Call("messageView_CellDoubleClick", Ui.Form.MessageView, new DataGridViewCellEventArgs(6, other));
                Assert.True(window.Visible);
                Assert.Equal(raw.Substring(0, raw.Length - 6), patternBox.Text);

                Call("saveWorkspaceFile", path);
                // The saved line holds the pattern and then the two colours as RRGGBB hex, red
                // foreground and yellow background.
                Assert.Contains("COLOR_FILTERS = 51 01 23,FF0000,FFFF00", File.ReadAllLines(path));

                // The filter is removed and the display cleared so later tests see uncoloured
                // rows.
                window.Controls.OfType<Button>().First(b => b.Text == "Remove").PerformClick();
                window.Close();
                Ui.Form.ClearDisplay();
            });
            File.Delete(path);
        }

        // A workspace file brings its colour filters back, and an FG_COLOR it can't read leaves the
        // foreground colour as it was. With no buffer or line length lines, no rebuild prompt shows.
        [Fact]
        public void WorkspaceLoadsColorFiltersAndKeepsTheColourOnAnUnreadableForeground()
        {
            string path = Path.GetTempFileName();
            // "red" is not a hex colour, so the FG_COLOR line can't be read, while the
            // COLOR_FILTERS line is in the format the save test checks.
            File.WriteAllText(path, "FG_COLOR = red\r\nCOLOR_FILTERS = 51 01 23,FF0000,FFFF00\r\n");
            object foreground = Ui.Settings["ForegroundColor"];
            // Reads the form's private colorFilters window, so the test can check its filters
            // without opening it.
            ColorFilters window = (ColorFilters)typeof(MainForm).GetField("colorFilters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ui.Form);
            try
            {
                Ui.Run(() =>
                {
                    Ui.Settings["ForegroundColor"] = Color.Navy;
                    Call("loadWorkspaceFile", path);
                    Assert.Equal(Color.Navy, Ui.Settings["ForegroundColor"]);
                    // The lookup text "51 01 23 11 00,CAN1" starts with the loaded pattern, so it
                    // gets the loaded red and yellow pair.
                    Assert.Equal(new[] { Color.Red.ToArgb(), Color.Yellow.ToArgb() }, window.GetColors("51 01 23 11 00,CAN1").Select(c => c.ToArgb()).ToArray());
                });
            }
            finally
            {
                Ui.Run(() =>
                {
                    // Restores the foreground, applies it to the form and empties the saved
                    // filters. LoadSettings then reloads the window from them, so the loaded
                    // filter does not colour later tests.
                    Ui.Settings["ForegroundColor"] = foreground;
                    Ui.Form.ApplyForegroundColorChange();
                    Ui.Settings["ColorFilters"] = "";
                    window.LoadSettings();
                });
                File.Delete(path);
                // The workspace load reconnects: wait until both devices are open again.
                Stopwatch watch = Stopwatch.StartNew();
                while (Ui.Run(() => !Ui.Form.Connected || ((ToolStripDropDownButton)Ui.Find<StatusStrip>(Ui.Form).Items["STATUSBAR_RxDevices"]).DropDownItems.Count < 2) && watch.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(50);
                }
                Thread.Sleep(300);
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("red")]
        [InlineData("12345G")]
        public void ColorFromHexStringGivesEmptyOnUnreadableText(string text)
        {
            // The cases are: empty text; "red", which is not hex; and "12345G", which has six
            // characters but a non-hex G. All three must give Color.Empty rather than throw.
            Assert.Equal(Color.Empty, ColorFilters.ColorFromHexString(text));
        }
    }
}
