using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Filters window. Its work is not written yet.
    /// </summary>
    public class Filters : Form
    {
        public Filters()
        {
            this.Text = "Filters";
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

        public unsafe bool Include(byte* data, uint length) { throw new NotImplementedException(); }
        public unsafe void DoAction(byte* data, uint length, string deviceName, string raw, ulong relTimeStamp) { throw new NotImplementedException(); }
        public bool isFiltered() { throw new NotImplementedException(); }
        public void LoadFilterFile(string path) { throw new NotImplementedException(); }
        public uint NewFilter(string pattern, bool flag, FilterAction action) { throw new NotImplementedException(); }
        public void EndFilter(uint id) { throw new NotImplementedException(); }
    }
}
