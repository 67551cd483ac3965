/*
 * Lets the user watch for a message that has to keep recurring within a set timeout. Start checks
 * the inputs, registers a filter whose action only sets MessageReceived, and starts a timer whose
 * interval is the timeout. Each tick reads that flag and then clears it, so a match is needed in
 * every interval. A tick with no match ends the filter, stops the timer, shows the bad icon, beeps
 * and can send a timeout message to the transmit devices. Stop ends the run and enables the inputs
 * again.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace SelveDor
{
    public partial class MessageRecurrenceWatch : Form
    {
        private MainForm mainForm;
        private Timer recurrenceTimeout;
        /// <summary>
        /// Filter id returned by NewFilter on Start; the same id ends that filter on Stop or on a
        /// timeout.
        /// </summary>
        private uint id;
        /// <summary>
        /// Set by MessageRecurrenceWatchAction when the filter matches; cleared by every tick and
        /// by Stop.
        /// </summary>
        private bool messageReceived;
        /// <summary>
        /// Limits the timeout message to one send per run; Start clears it only when the timeout
        /// message is enabled.
        /// </summary>
        private bool sentTimeoutMessage;

        public bool MessageReceived
        {
            get { return messageReceived; }
            set { messageReceived = value; }
        }
        
        public MessageRecurrenceWatch()
        {
            InitializeComponent();
            InitializeMoreComponents();
            mainForm = MainForm.GetInstance();
            // The tick handler is attached once here, and Start only sets the interval and starts
            // the timer, so repeated runs do not add more handlers.
            recurrenceTimeout = new Timer();
            recurrenceTimeout.Tick += new EventHandler(recurrenceTimeout_Tick);
            Bitmap goodIcon = Properties.Resources.status_good;
            Bitmap badIcon = Properties.Resources.status_bad;
            goodIcon.MakeTransparent(Color.White);
            badIcon.MakeTransparent(Color.White);
            // The InitialImage and ErrorImage slots hold the good and bad icons, and later code
            // copies one of them into Image; the form opens showing the bad one.
            statusPictureBox.Image = badIcon;
            statusPictureBox.InitialImage = goodIcon;
            statusPictureBox.ErrorImage = badIcon;
            helpProvider.HelpNamespace = mainForm.HelpFilePath;
        }

        /// <summary>
        /// Hides instead of closing when the user closes it, so this form, its filter and its timer
        /// stay alive while the main window runs; a close by the owner, the system or the
        /// application's exit goes through.
        /// </summary>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
                mainForm.Focus();
            }
        }

        private void statusButton_Click(object sender, EventArgs e)
        {
            // The button text is also the run state: "Start" means idle and "Stop" means a watch
            // is running.
            if (statusButton.Text == "Start")
            {
                string recurrenceMessage = recurrenceMsgBox.Text;
                string messageTimeout = messageTimeoutBox.Text;
                int timeout = 0;
                bool messageWrong = false;
                string wrongMessage = "";

                if (string.IsNullOrEmpty(recurrenceMessage))
                {
                    messageWrong = true;
                    wrongMessage = "Please enter a message to watch for.";
                    recurrenceMsgBox.Focus();
                }
                else if (!MainForm.TryFormatHexBinString(recurrenceMessage, out recurrenceMessage))
                {
                    messageWrong = true;
                    // Unlike the timeout message's error further down, this error appends the
                    // WildCards resource text.
                    wrongMessage = Properties.Resources.BadHexString+Properties.Resources.WildCards;
                    recurrenceMsgBox.Focus();
                }
                else
                {
                    // The formatted text is written back so the box shows the exact pattern that
                    // will be filtered.
                    recurrenceMsgBox.Text = recurrenceMessage;
                    if (string.IsNullOrEmpty(messageTimeout))
                    {
                        messageWrong = true;
                        wrongMessage = "Please enter a timeout in milliseconds.";
                        messageTimeoutBox.Focus();
                    }
                    else if (!int.TryParse(messageTimeout, out timeout) || timeout <= 0)
                    {
                        // int.TryParse fails above int.MaxValue, so with ten digits allowed,
                        // 9999999999 ends up here as too long, as do 0 and negatives; 5000 passes
                        // and becomes a 5000 ms interval.
                        messageWrong = true;
                        wrongMessage = "Timeout negative, zero, or too long.";
                        messageTimeoutBox.Focus();
                    }
                    else if (timeoutMsgCheckBox.Checked)
                    {
                        sentTimeoutMessage = false;
                        string timeoutMessage = timeoutMsgBox.Text;
                        if (string.IsNullOrEmpty(timeoutMessage))
                        {
                            messageWrong = true;
                            wrongMessage = "Please enter a timeout message.";
                            timeoutMsgBox.Focus();
                        }
                        else if (!MainForm.TryFormatHexString(timeoutMessage, out timeoutMessage, false, false))
                        {
                            messageWrong = true;
                            wrongMessage = Properties.Resources.BadHexString;
                            timeoutMsgBox.Focus();
                        }
                        else
                        {
                            timeoutMsgBox.Text = timeoutMessage;
                        }
                    }
                }
                // Only one error is reported, because the checks stop at the first bad field, and
                // that field gets the focus.
                if (messageWrong)
                {
                    MessageBox.Show(this, wrongMessage, Properties.Resources.ErrorBoxTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    statusButton.Text = "Stop";
                    recurrenceMsgBox.Enabled = false;
                    messageTimeoutBox.Enabled = false;
                    timeoutMsgCheckBox.Enabled = false;
                    timeoutMsgBox.Enabled = false;
                    statusPictureBox.Image = statusPictureBox.InitialImage;
                    // The filter is created before the timer starts, so the first interval already
                    // counts matches.
                    id = mainForm.FiltersInstance.NewFilter(recurrenceMessage, false,
                        new MessageRecurrenceWatchAction());
                    recurrenceTimeout.Interval = timeout;
                    recurrenceTimeout.Start();
                }
            }
            else
            {
                // After a timeout the tick has already ended the filter and stopped the timer.
                if (recurrenceTimeout.Enabled)
                    mainForm.FiltersInstance.EndFilter(id);
                recurrenceTimeout.Stop();
                // Clearing the flag keeps a match left over from this run from counting in the
                // next one.
                messageReceived = false;
                statusButton.Text = "Start";
                recurrenceMsgBox.Enabled = true;
                messageTimeoutBox.Enabled = true;
                timeoutMsgCheckBox.Enabled = true;
                // The timeout message box follows the checkbox again, the same way the
                // CheckedChanged handler sets it.
                if (timeoutMsgCheckBox.Checked)
                {
                    timeoutMsgBox.Enabled = true;
                }
                statusPictureBox.Image = statusPictureBox.ErrorImage;
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void recurrenceTimeout_Tick(object sender, EventArgs e)
        {
            // A match at any point since the previous tick keeps the watch running. The flag is
            // cleared below in both cases, so each interval needs its own match.
            if (!messageReceived)
            {
                statusPictureBox.Image = statusPictureBox.ErrorImage;
                SystemSounds.Asterisk.Play();

                // After this the button still reads "Stop", so the inputs stay locked until the
                // user presses it.
                mainForm.FiltersInstance.EndFilter(id);
                recurrenceTimeout.Stop();
                if (timeoutMsgCheckBox.Checked && !sentTimeoutMessage)
                {
                    // Sends the text that Start wrote back after TryFormatHexString accepted it.
                    mainForm.SendDataToTxDevices(timeoutMsgBox.Text);
                    sentTimeoutMessage = true;
                }
            }
            messageReceived = false;
        }

        private void InitializeMoreComponents()
        {
            // The timeout box's key filter is MainForm's shared static handler.
            messageTimeoutBox.KeyPress += new KeyPressEventHandler(MainForm.NumberOnlyTextBox_KeyPress);
        }

        private void timeoutMsgCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only the enabled state changes, so the timeout message text is kept while the box is
            // unchecked.
            if (timeoutMsgCheckBox.Checked)
            {
                label3.Enabled = true;
                timeoutMsgBox.Enabled = true;
            }
            else
            {
                label3.Enabled = false;
                timeoutMsgBox.Enabled = false;
            }
        }
    }

    /// <summary>
    /// Filter action for the watch; it only flags a match and ignores the device name, the message
    /// and the timestamp.
    /// </summary>
    public class MessageRecurrenceWatchAction : FilterAction
    {

        public MessageRecurrenceWatchAction()
        {
            // mainForm is not declared in this class, so it comes from FilterAction.
            mainForm = MainForm.GetInstance();
        }

        public override void DoAction(string devicename, string message, ulong timestamp)
        {
            // The watch is reached through MainForm's MessageRecurrenceWatchInstance, not through
            // a reference held to the form that created the filter.
            mainForm.MessageRecurrenceWatchInstance.MessageReceived = true;
        }
    }
}
