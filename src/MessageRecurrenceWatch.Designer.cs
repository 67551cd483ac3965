namespace SelveDor
{
    partial class MessageRecurrenceWatch
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.recurrenceMsgBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.statusButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.statusPictureBox = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.messageTimeoutBox = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.timeoutMsgBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.timeoutMsgCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // recurrenceMsgBox
            // 
            this.recurrenceMsgBox.Location = new System.Drawing.Point(15, 28);
            this.recurrenceMsgBox.Multiline = true;
            this.recurrenceMsgBox.Name = "recurrenceMsgBox";
            this.recurrenceMsgBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.recurrenceMsgBox.Size = new System.Drawing.Size(265, 51);
            this.recurrenceMsgBox.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Recurrence Message:";
            // 
            // statusButton
            // 
            this.statusButton.Location = new System.Drawing.Point(68, 217);
            this.statusButton.Name = "statusButton";
            this.statusButton.Size = new System.Drawing.Size(75, 23);
            this.statusButton.TabIndex = 4;
            this.statusButton.Text = "Start";
            this.statusButton.UseVisualStyleBackColor = true;
            this.statusButton.Click += new System.EventHandler(this.statusButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(158, 217);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 5;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // statusPictureBox
            // 
            this.statusPictureBox.Location = new System.Drawing.Point(205, 93);
            this.statusPictureBox.Name = "statusPictureBox";
            this.statusPictureBox.Size = new System.Drawing.Size(48, 48);
            this.statusPictureBox.TabIndex = 4;
            this.statusPictureBox.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Message Timeout (ms)";
            // 
            // messageTimeoutBox
            // 
            this.messageTimeoutBox.Location = new System.Drawing.Point(15, 98);
            this.messageTimeoutBox.MaxLength = 10;
            this.messageTimeoutBox.Name = "messageTimeoutBox";
            this.messageTimeoutBox.Size = new System.Drawing.Size(91, 20);
            this.messageTimeoutBox.TabIndex = 1;
            // 
            // timeoutMsgBox
            // 
            this.timeoutMsgBox.Enabled = false;
            this.timeoutMsgBox.Location = new System.Drawing.Point(15, 160);
            this.timeoutMsgBox.Multiline = true;
            this.timeoutMsgBox.Name = "timeoutMsgBox";
            this.timeoutMsgBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.timeoutMsgBox.Size = new System.Drawing.Size(265, 51);
            this.timeoutMsgBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(12, 144);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(94, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Timeout Message:";
            // 
            // timeoutMsgCheckBox
            // 
            this.timeoutMsgCheckBox.AutoSize = true;
            this.timeoutMsgCheckBox.Location = new System.Drawing.Point(15, 124);
            this.timeoutMsgCheckBox.Name = "timeoutMsgCheckBox";
            this.timeoutMsgCheckBox.Size = new System.Drawing.Size(146, 17);
            this.timeoutMsgCheckBox.TabIndex = 2;
            this.timeoutMsgCheckBox.Text = "Enable Timeout Message";
            this.timeoutMsgCheckBox.UseVisualStyleBackColor = true;
            this.timeoutMsgCheckBox.CheckedChanged += new System.EventHandler(this.timeoutMsgCheckBox_CheckedChanged);
            // 
            // MessageRecurrenceWatch
            // 
            this.AcceptButton = this.statusButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(295, 249);
            this.Controls.Add(this.timeoutMsgCheckBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.timeoutMsgBox);
            this.Controls.Add(this.messageTimeoutBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.statusPictureBox);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.statusButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.recurrenceMsgBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "MessageRecurrenceWatch.html");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageRecurrenceWatch";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Message Recurrence Watch";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            ((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox recurrenceMsgBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button statusButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.PictureBox statusPictureBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox messageTimeoutBox;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.TextBox timeoutMsgBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox timeoutMsgCheckBox;
    }
}
