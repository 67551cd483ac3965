using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Automation Server window. Its work is not written yet.
    /// </summary>
    public class AutomationServer : Form
    {
        public AutomationServer()
        {
            this.Text = "Automation Server";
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

        public bool ClientConnected;
        public bool DialogActionError;
        public string DialogActionErrorStr;
    }
}
