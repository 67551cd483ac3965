/*
 * Lets a local TCP client drive the main window with text commands. Start opens a loopback
 * listener on the port typed in the box and hands it to a background thread. That thread accepts
 * one client at a time and reads it line by line, marshalling each line onto the main window's
 * thread. There RunCommand resolves the line by reflection and returns the reply the thread writes
 * back. Stop ends both loops by stopping the listener and closing the client that the reading
 * thread shares through a field.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Automation Server window. It listens on 127.0.0.1 for one client at a time. Each line the
    /// client sends is a command: a public method or property of the main window, or a path to
    /// one through its properties (e.g. PeriodicMessagesInstance.LoadPeriodicMsgFile), then a
    /// space and the arguments as text, separated by commas (the last one keeps any further
    /// commas). A property with an argument is set. Each command runs on the UI thread and gets
    /// one line back: "OK result" or "ERROR message".
    /// </summary>
    public class AutomationServer : Form
    {
        private TextBox portBox;
        private Button startButton;
        private Button stopButton;
        private Label stateLabel;
        private Label label1;
        private MainForm mainForm;
        private TcpListener listener;
        /// <summary>
        /// Set by the listener thread and closed by Stop on the UI thread to end the blocking read.
        /// </summary>
        private TcpClient client;

        public AutomationServer()
        {
            InitializeComponent();
            mainForm = MainForm.GetInstance();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.portBox = new System.Windows.Forms.TextBox();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.stateLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.Text = "Port:";
            // 
            // portBox
            // 
            this.portBox.Location = new System.Drawing.Point(50, 12);
            this.portBox.MaxLength = 5;
            this.portBox.Name = "portBox";
            this.portBox.Size = new System.Drawing.Size(60, 20);
            this.portBox.TabIndex = 0;
            this.portBox.Text = "8001";
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(120, 10);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 1;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Enabled = false;
            this.stopButton.Location = new System.Drawing.Point(201, 10);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 2;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // stateLabel
            // 
            this.stateLabel.Location = new System.Drawing.Point(12, 45);
            this.stateLabel.Name = "stateLabel";
            this.stateLabel.Size = new System.Drawing.Size(264, 13);
            this.stateLabel.Text = "Stopped";
            // 
            // AutomationServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 70);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.portBox);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.stateLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutomationServer";
            this.Text = "Automation Server";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            // A user close only hides the window, so a running listener and its connection outlive
            // it; only the owner's closing goes ahead.
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        public bool ClientConnected;
        /// <summary>
        /// If this is true when a command returns, RunCommand replies ERROR with
        /// DialogActionErrorStr instead of OK; it is cleared before each command and after it is
        /// reported.
        /// </summary>
        public bool DialogActionError;
        public string DialogActionErrorStr;

        private void startButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A port that is not a number, lies outside 0 to 65535 or is already in use throws
                // here or in Start; the message box reports it and the controls stay as they were.
                listener = new TcpListener(IPAddress.Loopback, Convert.ToInt32(portBox.Text));
                listener.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            startButton.Enabled = false;
            portBox.Enabled = false;
            stopButton.Enabled = true;
            stateLabel.Text = "Listening";
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start(listener);
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            // Stopping the listener ends the accept loop; closing the client ends its read.
            listener.Stop();
            if (client != null)
            {
                client.Close();
            }
            startButton.Enabled = true;
            portBox.Enabled = true;
            stopButton.Enabled = false;
            stateLabel.Text = "Stopped";
        }

        /// <summary>
        /// Serves one client after another until the listener is stopped.
        /// </summary>
        private void Listen(object listenerObject)
        {
            TcpListener tcpListener = (TcpListener)listenerObject;
            try
            {
                while (true)
                {
                    client = tcpListener.AcceptTcpClient();
                    SetState("Client connected", true);
                    try
                    {
                        StreamReader reader = new StreamReader(client.GetStream());
                        StreamWriter writer = new StreamWriter(client.GetStream());
                        writer.AutoFlush = true;
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string command = line;
                            // Invoke blocks this thread until the command has run on the main
                            // window's thread, so commands run one at a time, in order, and each
                            // reply is written before the next line is read.
                            writer.WriteLine((string)mainForm.Invoke(new Func<string>(() => RunCommand(command))));
                        }
                    }
                    catch (IOException)
                    {
                    }
                    finally
                    {
                        // After the client's stream ends or fails with an IOException, the
                        // connection is closed and the loop goes back to accepting.
                        client.Close();
                        SetState("Listening", false);
                    }
                }
            }
            // Stop ends the loop: AcceptTcpClient then throws one of these.
            catch (SocketException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void SetState(string state, bool connected)
        {
            ClientConnected = connected;
            mainForm.BeginInvoke(new MethodInvoker(() =>
            {
                // A late "Listening" update posted after Stop must not overwrite "Stopped", so the
                // label only changes while the server runs.
                if (stopButton.Enabled)
                {
                    stateLabel.Text = state;
                }
            }));
        }

        /// <summary>
        /// Runs one command line on the UI thread and returns the reply line.
        /// </summary>
        private string RunCommand(string line)
        {
            DialogActionError = false;
            try
            {
                // A line such as "X.Y 5,a,b" splits at its first space into the name "X.Y" and the
                // arguments "5,a,b". The name then splits at its dots, and every step but the last
                // is read as a property, starting at the main window.
                string[] words = line.Trim().Split(new char[] { ' ' }, 2);
                string args = words.Length > 1 ? words[1] : "";
                string[] path = words[0].Split('.');
                object target = mainForm;
                for (int i = 0; i < path.Length - 1; i++)
                {
                    PropertyInfo step = target.GetType().GetProperty(path[i]);
                    if (step == null)
                    {
                        throw new MissingMemberException(target.GetType().Name, path[i]);
                    }
                    target = step.GetValue(target, null);
                }
                string name = path[path.Length - 1];
                object result = null;
                PropertyInfo property = target.GetType().GetProperty(name);
                MethodInfo method = null;
                string[] values = null;
                foreach (MethodInfo m in target.GetType().GetMethods())
                {
                    int count = m.GetParameters().Length;
                    // The first method of that name in GetMethods order whose parameter count fits
                    // is chosen. No arguments need zero parameters; otherwise the text must split
                    // into exactly that many parts. For "5,a,b", a two-parameter method gets "5"
                    // and "a,b", while a four-parameter one gets only three parts and is passed
                    // over.
                    if (m.Name == name && method == null &&
                        (args == "" ? count == 0 : count > 0 && args.Split(new char[] { ',' }, count).Length == count))
                    {
                        method = m;
                        values = args == "" ? new string[0] : args.Split(new char[] { ',' }, count);
                    }
                }
                if (method != null)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    object[] arguments = new object[values.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Each text goes through the parameter type's converter under the
                        // invariant culture, so "1.5" always uses a decimal point; text it cannot
                        // convert throws and becomes an ERROR reply.
                        arguments[i] = TypeDescriptor.GetConverter(parameters[i].ParameterType).ConvertFromInvariantString(values[i]);
                    }
                    result = method.Invoke(target, arguments);
                }
                else if (property != null && args == "")
                {
                    // A method of the same name takes priority over a property; a property given
                    // no arguments is read, not set.
                    result = property.GetValue(target, null);
                }
                else if (property != null)
                {
                    property.SetValue(target, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(args), null);
                }
                else
                {
                    throw new MissingMemberException(target.GetType().Name, name);
                }
                if (DialogActionError)
                {
                    DialogActionError = false;
                    return "ERROR " + DialogActionErrorStr;
                }
                return result == null ? "OK" : "OK " + result;
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside method.Invoke arrive wrapped, so the innermost
                // exception's message is the one reported.
                return "ERROR " + ex.GetBaseException().Message;
            }
        }
    }
}
