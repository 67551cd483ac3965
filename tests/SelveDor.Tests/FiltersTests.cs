using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    /// <summary>
    /// The Filters window and the pattern matching that the display filter and the action
    /// filters (Triggered Logging, Message Recurrence Watch) rest on.
    /// </summary>
    public class FiltersTests
    {
        private static void Menu(string name)
        {
            Ui.Run(() => ((ToolStripMenuItem)Ui.Find<MenuStrip>(Ui.Form).Items["MENU_MESSAGE"]).DropDownItems[name].PerformClick());
        }

        private static Button Button(Control parent, string text)
        {
            return parent.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        /// <summary>
        /// Runs a on the UI thread without waiting for it, and returns the text of the message box
        /// it opens, once the box is closed and a has returned.
        /// </summary>
        private static string MessageBoxText(Action a)
        {
            Form[] before = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            IAsyncResult done = Ui.Form.BeginInvoke(a);
            Form box = null;
            for (int i = 0; i < 100 && box == null; i++)
            {
                Thread.Sleep(50);
                box = Ui.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.GetType().Name == "MessageBoxForm"));
            }
            string text = Ui.Run(() =>
            {
                box.Close();
                return (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
            });
            Ui.Form.EndInvoke(done);
            return text;
        }

        /// <summary>
        /// Opens Filters from the Message menu and types the pattern into a new row; the body
        /// gets the grid and the row; the row is removed and the window closed after.
        /// </summary>
        private static void WithPattern(string pattern, Action<DataGridView, int> body)
        {
            Menu("MENU_MESSAGE_filter");
            Filters filters = Ui.Form.FiltersInstance;
            DataGridView view = Ui.Run(() => Ui.Find<DataGridView>(filters));
            int row = Ui.Run(() =>
            {
                Button(filters, "Add Row").PerformClick();
                return view.RowCount - 1;
            });
            try
            {
                body(view, row);
            }
            finally
            {
                Ui.Run(() =>
                {
                    view.CurrentCell = view[0, row];
                    Button(filters, "Remove Row").PerformClick();
                    filters.Close();
                });
            }
        }

        [Theory]
        [InlineData("51 01 23 XX", "51 01 23 11 22", true)]
        [InlineData("510123XX", "50 01 23 11", false)]
        [InlineData("5X 01 2X", "59 01 23", true)]
        [InlineData("01010001 0000000x", "51 01 23", true)]
        [InlineData("01010001 0000001x", "51 01 23", false)]
        [InlineData("51 01 23 $", "51 01 23", true)]
        [InlineData("51 01 23$", "51 01 23 11", false)]
        [InlineData("51 01 23 11", "51 01 23", false)]
        public unsafe void FilterOnShowsOnlyFramesMatchingFromTheHeaderByte(string pattern, string frame, bool shown)
        {
            byte[] bytes = frame.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray();
            Filters filters = Ui.Form.FiltersInstance;
            WithPattern(pattern, (view, row) =>
            {
                CheckBox on = Ui.Run(() => Ui.Find<CheckBox>(filters));
                Ui.Run(() => view[0, row].Value = pattern);
                fixed (byte* p = bytes)
                {
                    Assert.True(filters.Include(p, (uint)bytes.Length));
                    Ui.Run(() => on.Checked = true);
                    try
                    {
                        Assert.Equal(shown, filters.Include(p, (uint)bytes.Length));
                        Assert.Equal("Filter: On", Ui.Run(() => Ui.Find<StatusStrip>(Ui.Form).Items["STATUSBAR_filters"].Text));
                    }
                    finally
                    {
                        Ui.Run(() => on.Checked = false);
                    }
                }
            });
        }

        [Fact]
        public void BadPatternIsRefused()
        {
            WithPattern("", (view, row) =>
            {
                string text = MessageBoxText(() => view[0, row].Value = "51 0G");
                Assert.StartsWith("The message is not a valid hex string", text);
                Assert.Contains("Wild cards", text);
                Assert.Equal("", Ui.Run(() => view[0, row].Value));
            });
        }
    }
}
