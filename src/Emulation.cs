using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Emulation window. Its work is not written yet.
    /// </summary>
    public class Emulation : Form
    {
        public Emulation()
        {
            this.Text = "Emulation";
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

        public bool isEmulation() { throw new NotImplementedException(); }
        public void LoadEmulationFile(string path) { throw new NotImplementedException(); }
    }
}
