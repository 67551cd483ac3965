using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Color Filters window. Its work is not written yet.
    /// </summary>
    public class ColorFilters : Form
    {
        public ColorFilters()
        {
            this.Text = "Color Filters";
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        public string ColorFilterMsg;
        public Color[] GetColors(string row) { throw new NotImplementedException(); }
        public void UpdateSettings() { throw new NotImplementedException(); }
        public void LoadSettings() { throw new NotImplementedException(); }
        public static Color ColorFromHexString(string text) { throw new NotImplementedException(); }
        public static string ColorToHexString(Color color) { throw new NotImplementedException(); }
    }
}
