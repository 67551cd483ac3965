using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Send Message window. Its work is not written yet.
    /// </summary>
    public class SendMessage : Form
    {
        public SendMessage()
        {
            this.Text = "Send Message";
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

        public string MessageComboText { get; set; }
        public void sendButton_Click(object sender, EventArgs e) { throw new NotImplementedException(); }
        public void LoadSettings() { throw new NotImplementedException(); }
    }
}
