using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Watch Window window. Its work is not written yet.
    /// </summary>
    public class WatchWindow : Form
    {
        public WatchWindow()
        {
            this.Text = "Watch Window";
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

        public void SetFoundData(string message) { throw new NotImplementedException(); }
    }
}
