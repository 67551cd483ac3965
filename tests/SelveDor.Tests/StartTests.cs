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
    }
}
