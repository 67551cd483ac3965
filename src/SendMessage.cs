using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelveDor.Properties;

namespace SelveDor
{
    /// <summary>
    /// Send Message window: sends one hex message to the Tx devices. The messages sent are kept,
    /// newest first, in Settings.SentMessages and offered again in the combo box. The instance is
    /// hidden rather than closed, so the R key can send the last text again.
    /// </summary>
    public class SendMessage : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.ComboBox messageCombo;
        private System.Windows.Forms.Label label1;
        private MainForm mainForm;

        public SendMessage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            mainForm = MainForm.GetInstance();

            LoadSettings();
            this.ActiveControl = messageCombo;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sendButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.messageCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // sendButton
            // 
            this.sendButton.Location = new System.Drawing.Point(172, 56);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(75, 23);
            this.sendButton.TabIndex = 1;
            this.sendButton.Text = "Send";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(253, 56);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // messageCombo
            // 
            this.messageCombo.FormattingEnabled = true;
            this.messageCombo.Location = new System.Drawing.Point(12, 27);
            this.messageCombo.Name = "messageCombo";
            this.messageCombo.Size = new System.Drawing.Size(316, 21);
            this.messageCombo.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Message (hex bytes):";
            // 
            // SendMessage
            // 
            this.AcceptButton = this.sendButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(340, 88);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.messageCombo);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.sendButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Send Message";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        void OnClose(object sender, FormClosingEventArgs e)
        {
            // Only a close by the owner really closes the window; any other close is cancelled and
            // turned into a hide so the same instance, and its text, can be shown again.
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
                mainForm.Focus();
            }
        }

        /// <summary>
        /// The text of the message box, set by the message file pane and read by the R key.
        /// </summary>
        public string MessageComboText
        {
            get { return messageCombo.Text; }
            set { messageCombo.Text = value; }
        }

        /// <summary>
        /// Sends the text as hex to the Tx devices and moves it to the front of the history. A text
        /// that is not even-length hex is refused.
        /// </summary>
        public void sendButton_Click(object sender, EventArgs e)
        {
            string message;
            if (!MainForm.TryFormatHexString(messageCombo.Text, out message, false, false))
            {
                MessageBox.Show(this, Resources.BadHexString, Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            mainForm.SendDataToTxDevices(message);

            List<string> history = new List<string>(Settings.Default.SentMessages.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            history.Remove(message);
            history.Insert(0, message);
            Settings.Default.SentMessages = String.Join(",", history.ToArray());
            LoadSettings();
            messageCombo.Text = message;
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void LoadSettings()
        {
            messageCombo.Items.Clear();
            // When the box is empty the newest message is preselected.
            if (!String.IsNullOrEmpty(Settings.Default.SentMessages))
            {
                messageCombo.Items.AddRange(Settings.Default.SentMessages.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                if (String.IsNullOrEmpty(messageCombo.Text))
                {
                    messageCombo.SelectedIndex = 0;
                }
            }
        }
    }
}
