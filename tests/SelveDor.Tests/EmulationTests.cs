/*
 * Tests the emulation window from end to end. A rule row with a wildcard trigger and a reply is
 * typed into its grid and switched on, then checked against live frames through the FiltersTests
 * helpers. After that the test checks the log header, that nothing answers once the rule is off,
 * and that the rule file saves and loads back. The finally block removes every row, closes the
 * window and blanks the emulationFile setting, so later tests start with no rule left over.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    public class EmulationTests
    {
        [Fact]
        public void RuleAnswersMatchingFramesWhileOnAndIsSavedAndLoadedBack()
        {
            // Fixed names under the temp folder, so both files are deleted by name in the finally
            // block.
            string path = Path.Combine(Path.GetTempPath(), "EmulationTests.emu");
            string log = Path.Combine(Path.GetTempPath(), "EmulationTests.txt");
            FiltersTests.Ready();
            FiltersTests.Menu("MENU_MESSAGE_emulation");
            Emulation window = Ui.Form.EmulationInstance;
            DataGridView view = Ui.Run(() => Ui.Find<DataGridView>(window));
            CheckBox on = Ui.Run(() => Ui.Find<CheckBox>(window));
            try
            {
                Ui.Run(() =>
                {
                    FiltersTests.Control<Button>(window, "Add Row").PerformClick();
                    view[0, 0].Value = "510123XX";
                    view[1, 0].Value = "50045601 02";
                    on.Checked = true;
                });
                // The trigger was typed without spaces, and the grid shows it back as spaced byte
                // pairs.
                Assert.Equal("51 01 23 XX", Ui.Run(() => view[0, 0].Value));
                // Both devices receive the trigger, and each answer goes out on both Tx devices,
                // each copy reaching the other device.
                int from = Ui.Form.MessageListInstance.Count;
                FiltersTests.Received("51 04 56 01 02", "50 01 23 11");
                FiltersTests.WaitFor(() => FiltersTests.Since(from).Count(r => r.StartsWith("51 04 56 01 02")) == 4);
                // Checked again after the wait, so a count that never reaches four fails here.
                Assert.Equal(4, FiltersTests.Since(from).Count(r => r.StartsWith("51 04 56 01 02")));
                // Moved past the rows so far, so the check after switching off only looks at newer
                // rows.
                from = Ui.Form.MessageListInstance.Count;
                FiltersTests.Received("51 07 DF 22", "50 07 DF 22");

                Ui.Form.StartLogging(Logger.Logging.Raw);
                Ui.Form.StopLogging("", log);
                // A Raw log stopped straight after it starts still holds the header line that
                // records the emulation state.
                Assert.Contains("; Emulation Enabled: yes", File.ReadAllLines(log));

                Ui.Run(() => on.Checked = false);
                FiltersTests.Received("51 01 23 11", "50 01 23 11");
                // Gives any late reply time to arrive before the check that none came.
                Thread.Sleep(300);
                Assert.DoesNotContain(FiltersTests.Since(from), r => r.StartsWith("51 04 56"));

                FiltersTests.AnswerFileDialog(FiltersTests.Control<Button>(window, "Save..."), Ui.Field<FileDialog>(window, "saveEmulationFileDlg"), path);
                // Saved as one line per rule: trigger and reply, both spaced, joined by a comma.
                Assert.Equal(new[] { "51 01 23 XX,50 04 56 01 02" }, File.ReadAllLines(path));
                Ui.Run(() => FiltersTests.Control<Button>(window, "Remove Row").PerformClick());
                FiltersTests.AnswerFileDialog(FiltersTests.Control<Button>(window, "Load..."), Ui.Field<FileDialog>(window, "loadEmulationFileDlg"), path);
                Assert.Equal(new object[] { "51 01 23 XX", "50 04 56 01 02" }, Ui.Run(() => view.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()));
            }
            finally
            {
                Ui.Run(() =>
                {
                    on.Checked = false;
                    // Removes rows one at a time until the grid is empty, whatever the test left
                    // behind.
                    while (view.RowCount > 0)
                    {
                        view.ClearSelection();
                        FiltersTests.Control<Button>(window, "Remove Row").PerformClick();
                    }
                    window.Close();
                });
                Ui.Settings["emulationFile"] = "";
                File.Delete(path);
                File.Delete(log);
            }
        }
    }
}
