/*
 * Checks the main window as Ui starts it: its menu bar has File and Message, its title begins with
 * the expected text, and the View menu's toolbar item hides the toolbar but not the menu bar.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SelveDor.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithItsMenus()
        {
            string[] menus = Ui.Run(() => Ui.Find<MenuStrip>(Ui.Form).Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            Assert.Contains("&File", menus);
            Assert.Contains("&Message", menus);
            Assert.StartsWith("GalteMex Monitor 2", Ui.Run(() => Ui.Form.Text));
        }

        [Fact]
        public void TheToolbarLiesBelowTheMenuBarAndHidesAlone()
        {
            MenuStrip menu = Ui.Run(() => Ui.Find<MenuStrip>(Ui.Form));
            ToolStrip toolbar = Ui.Field<ToolStrip>(Ui.Form, "TSB");
            ToolStripMenuItem item = Ui.Field<ToolStripMenuItem>(Ui.Form, "MENU_VIEW_toolbar");
            // On screen, as the strips' Bounds are relative to their rows under Mono.
            Func<bool> below = () => toolbar.PointToScreen(Point.Empty).Y >= menu.PointToScreen(Point.Empty).Y + menu.Height;
            Assert.True(Ui.Run(below));
            try
            {
                Ui.Run(() => item.PerformClick());
                Assert.False(Ui.Run(() => toolbar.Visible));
                Assert.True(Ui.Run(() => menu.Visible));
            }
            finally
            {
                // Clicking the item again shows the toolbar once more, even after a failed assert,
                // so later tests find it as it was at start.
                Ui.Run(() => item.PerformClick());
            }
            // The toolbar, shown again, must also be back in its place below the menu bar.
            Assert.True(Ui.Run(() => toolbar.Visible && below()));
        }
    }
}
