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
        [Fact]
        public void FilterColoursMatchingRowsAndIsSavedInTheWorkspace()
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

                // Padding rows (null) get the colours of the settings.
                Color[] settings = window.GetColors(null);
                Assert.Equal(new[] { Color.Red.ToArgb(), Color.Yellow.ToArgb() }, window.GetColors("51 01 23 12 34,2").Select(c => c.ToArgb()));
                Assert.Equal(settings, window.GetColors("51 02 23 12 34,2"));

                typeof(MainForm).GetMethod("saveWorkspaceFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Form, new object[] { path });
                Assert.Contains("COLOR_FILTERS = 51 01 23,FF0000,FFFF00", File.ReadAllLines(path));

                window.Controls.OfType<Button>().First(b => b.Text == "Remove").PerformClick();
                Assert.Equal(settings, window.GetColors("51 01 23 12 34,2"));
                window.Close();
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
