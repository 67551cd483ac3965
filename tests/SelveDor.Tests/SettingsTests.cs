using System.Drawing;
using Xunit;

namespace SelveDor.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsAtTheirDefaultsComeBackAfterASave()
        {
            Ui.Run(() => { Ui.Settings.Save(); Ui.Settings.Reload(); });
            Assert.Equal(Color.FromKnownColor(KnownColor.Window), (Color)Ui.Settings["BackgroundColor"]);
            Assert.Equal(Ui.Engine.Port.ToString(), (string)Ui.Settings["Port"]);
        }
    }
}
