/*
 * Drives the watch window with three rows: column 0 holds a hex pattern, column 1 the latest frame
 * it matched, and column 2 whether the watch is on. A row whose pattern isn't valid hex can't be
 * turned on. A matching frame updates a row while it's on, and a row turned off keeps its last
 * frame. The finally block empties the grid and closes the window, so later tests start without
 * rows.
 */
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    public class WatchWindowTests
    {
        [Fact]
        public void WatchesShowTheirLatestMatchingFrameAndStopWhenOff()
        {
            FiltersTests.Ready();
            FiltersTests.Menu("MENU_MESSAGE_watchWindow");
            WatchWindow window = Ui.Form.WatchWindowInstance;
            DataGridView view = Ui.Run(() => Ui.Find<DataGridView>(window));
            try
            {
                Ui.Run(() =>
                {
                    for (int i = 0; i < 3; i++)
                    {
                        FiltersTests.Control<Button>(window, "Add Row").PerformClick();
                    }
                    view[0, 0].Value = "510123XX";
                    view[0, 1].Value = "5X 07 DF";
                    view[0, 2].Value = "51 0G";
                    view[2, 0].Value = view[2, 1].Value = true;
                });
                string text = FiltersTests.MessageBoxText(() => view[2, 2].Value = true);
                Assert.StartsWith("The message is not a valid hex string", text);
                // The refused row's on cell stays false after the message box.
                Assert.False(Ui.Run(() => (bool)view[2, 2].Value));

                FiltersTests.Received("51 07 DF 22", "50 01 23 11", "50 07 DF 22");
                FiltersTests.WaitFor(() => ((string)view[1, 1].Value).StartsWith("51 07 DF 22"));
                Assert.StartsWith("51 01 23 11", Ui.Run(() => (string)view[1, 0].Value));
                // The pattern typed without spaces is shown spaced.
                Assert.Equal("51 01 23 XX", Ui.Run(() => view[0, 0].Value));

                Ui.Run(() => view[2, 1].Value = false);
                FiltersTests.Received("51 01 23 33", "50 07 DF 44", "50 01 23 33");
                FiltersTests.WaitFor(() => ((string)view[1, 0].Value).StartsWith("51 01 23 33"));
                // Row 1, turned off, still holds the frame it had before.
                Assert.StartsWith("51 07 DF 22", Ui.Run(() => (string)view[1, 1].Value));
            }
            finally
            {
                Ui.Run(() =>
                {
                    while (view.RowCount > 0)
                    {
                        view.ClearSelection();
                        FiltersTests.Control<Button>(window, "Remove Row").PerformClick();
                    }
                    window.Close();
                });
            }
        }
    }
}
