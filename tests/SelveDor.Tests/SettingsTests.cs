using System.Drawing;
using Xunit;

namespace SelveDor.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAtTheirDefaultsComeBackAfterASave()
        {
            // A loaded workspace leaves its colour as plain ARGB: the default is set again first.
            Ui.Run(() => { Ui.Settings["BackgroundColor"] = SystemColors.Window; Ui.Settings.Save(); Ui.Settings.Reload(); });
            Assert.Equal(Color.FromKnownColor(KnownColor.Window), (Color)Ui.Settings["BackgroundColor"]);
            Assert.Equal(Ui.Engine.Port.ToString(), (string)Ui.Settings["Port"]);
        }
    }
}
