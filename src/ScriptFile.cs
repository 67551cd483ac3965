using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Script File window. Its work is not written yet.
    /// </summary>
    public class ScriptFile : Form
    {
        public ScriptFile()
        {
            this.Text = "Script File";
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
    }
}
