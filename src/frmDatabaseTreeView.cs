using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Database window. Its work is not written yet.
    /// </summary>
    public class frmDatabaseTreeView : Form
    {
        public frmDatabaseTreeView()
        {
            this.Text = "Database";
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

        public DatabaseManager databaseManager;
    }
}
