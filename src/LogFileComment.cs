/*
 * A modal prompt: OK and Cancel set DialogResult themselves, Enter and Escape press them, and
 * Comment reads the box's text, possibly empty, once ShowDialog returns.
 */
using System;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Asked when single-file logging stops: the comment written into the log's footer. Cancel
    /// keeps logging running.
    /// </summary>
    public class LogFileComment : Form
    {
        private TextBox commentBox;
        private Button okButton;
        private Button cancelButton;

        public string Comment
        {
            get { return commentBox.Text; }
        }

        public LogFileComment()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.commentBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.commentBox.Location = new System.Drawing.Point(12, 12);
            this.commentBox.Multiline = true;
            this.commentBox.Name = "commentBox";
            this.commentBox.Size = new System.Drawing.Size(360, 80);
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(216, 100);
            this.okButton.Name = "okButton";
            this.okButton.Text = "OK";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 100);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 135);
            this.Controls.AddRange(new Control[] { this.commentBox, this.okButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Log File Comment";
            this.ResumeLayout(false);
        }
    }
}
