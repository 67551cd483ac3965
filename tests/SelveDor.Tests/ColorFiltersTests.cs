using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    public class ColorFiltersTests
    {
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

                // Two rows as the receive path adds them, then one refresh of the grid.
                Ui.Form.ClearDisplay();
                Ui.Form.MessageListInstance.Add("1", "COM1", "Rx", "CAN", "0", "0", "51 01 23 12 34", "", "", "");
                Ui.Form.MessageListInstance.Add("2", "COM1", "Rx", "CAN", "0", "0", "51 02 23 12 34", "", "", "");
                typeof(MainForm).GetField("dirty", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ui.Form, true);
                Call("setRowTimer_Tick", null, EventArgs.Empty);
                DataGridViewCellStyle[] styles = Enumerable.Range(0, 3).Select(r => Ui.Form.MessageView.Rows[r].DefaultCellStyle).ToArray();
                Assert.Equal(new[] { Color.Red.ToArgb(), Color.Yellow.ToArgb() }, new[] { styles[0].ForeColor.ToArgb(), styles[0].BackColor.ToArgb() });
                // The other row is coloured as a padding row is.
                Assert.Equal(styles[2].ForeColor, styles[1].ForeColor);
                Assert.Equal(styles[2].BackColor, styles[1].BackColor);
                Assert.NotEqual(Color.Yellow.ToArgb(), styles[1].BackColor.ToArgb());

                // A double-click on the other row offers its message, without the timestamp bytes.
                Call("messageView_CellDoubleClick", Ui.Form.MessageView, new DataGridViewCellEventArgs(6, 1));
                Assert.True(window.Visible);
                Assert.Equal("51 02 23", patternBox.Text);

                Call("saveWorkspaceFile", path);
                Assert.Contains("COLOR_FILTERS = 51 01 23,FF0000,FFFF00", File.ReadAllLines(path));

                window.Controls.OfType<Button>().First(b => b.Text == "Remove").PerformClick();
                window.Close();
                Ui.Form.ClearDisplay();
            });
            File.Delete(path);
        }

        [Theory]
        [InlineData("")]
        [InlineData("red")]
        [InlineData("12345G")]
        public void ColorFromHexStringGivesEmptyOnUnreadableText(string text)
        {
            Assert.Equal(Color.Empty, ColorFilters.ColorFromHexString(text));
        }
    }
}
