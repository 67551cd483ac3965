using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    /// <summary>
    /// The live jobs, run through MainForm against the stand-in engine that Ui starts.
    /// </summary>
    public class EngineTests
    {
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

        [Fact]
        public void ConnectsAtStartAndListsTheEngineDevices()
        {
            WaitFor(() => StatusItem("STATUSBAR_TxDevices").DropDownItems.Count > 0);
            Assert.True(Ui.Form.Connected);
            Assert.Equal("GalteMex Monitor 2 (Connected)", Ui.Run(() => Ui.Form.Text));
            Assert.Equal(new[] { "FTDI1", "COM3" }, DropDownTexts("STATUSBAR_TxDevices"));
            Assert.Equal(new[] { "FTDI1", "COM3" }, DropDownTexts("STATUSBAR_RxDevices"));
        }
    }
}
