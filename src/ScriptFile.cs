/*
 * Runs a chosen Lua file through NLua on a background thread, with a fresh Lua state each time.
 * Run disables itself and enables Stop, and Stop sets a volatile flag that a Lua count hook polls.
 * After DoFile returns, or its LuaScriptException is printed, the thread posts the button reset
 * back to the UI thread.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using NLua;
using NLua.Exceptions;

namespace SelveDor
{
    /// <summary>
    /// Script File window. Runs a Lua script on a thread of its own. The script gets the main
    /// window as the global mainForm and can import the program's types with
    /// import('SelveDor', 'SelveDor'); what it prints and any Lua error go to the output box.
    /// </summary>
    public class ScriptFile : Form
    {
        private TextBox fileTextBox;
        private Button browseButton;
        private Button runButton;
        private Button stopButton;
        private TextBox outputTextBox;
        private OpenFileDialog openScriptFileDlg;

        private MainForm mainForm;
        private Thread scriptThread;
        /// <summary>
        /// Written on the UI thread and read by the hook on the script thread.
        /// </summary>
        private volatile bool stopping;

        public ScriptFile()
        {
            this.InitializeComponent();
            this.mainForm = MainForm.GetInstance();
        }

        private void InitializeComponent()
        {
            this.fileTextBox = new TextBox();
            this.browseButton = new Button();
            this.runButton = new Button();
            this.stopButton = new Button();
            this.outputTextBox = new TextBox();
            this.openScriptFileDlg = new OpenFileDialog();
            this.SuspendLayout();
            // 
            // fileTextBox
            // 
            this.fileTextBox.Location = new Point(12, 12);
            this.fileTextBox.Name = "fileTextBox";
            this.fileTextBox.Size = new Size(292, 20);
            this.fileTextBox.TabIndex = 0;
            // 
            // browseButton
            // 
            this.browseButton.Location = new Point(310, 10);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new Size(60, 24);
            this.browseButton.TabIndex = 1;
            this.browseButton.Text = "Browse";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new EventHandler(this.browseButton_Click);
            // 
            // runButton
            // 
            this.runButton.Location = new Point(376, 10);
            this.runButton.Name = "runButton";
            this.runButton.Size = new Size(45, 24);
            this.runButton.TabIndex = 2;
            this.runButton.Text = "Run";
            this.runButton.UseVisualStyleBackColor = true;
            this.runButton.Click += new EventHandler(this.runButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Enabled = false;
            this.stopButton.Location = new Point(427, 10);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new Size(45, 24);
            this.stopButton.TabIndex = 3;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new EventHandler(this.stopButton_Click);
            // 
            // outputTextBox
            // 
            this.outputTextBox.Location = new Point(12, 40);
            this.outputTextBox.Multiline = true;
            this.outputTextBox.Name = "outputTextBox";
            this.outputTextBox.ReadOnly = true;
            this.outputTextBox.ScrollBars = ScrollBars.Vertical;
            this.outputTextBox.Size = new Size(460, 217);
            this.outputTextBox.TabIndex = 4;
            // 
            // openScriptFileDlg
            // 
            this.openScriptFileDlg.Filter = "Lua scripts (*.lua)|*.lua|All files (*.*)|*.*";
            // 
            // ScriptFile
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(484, 269);
            this.Controls.Add(this.outputTextBox);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.runButton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.fileTextBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScriptFile";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Script File";
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Hiding leaves a running script going and keeps the window handle that its BeginInvoke
        /// calls need.
        /// </summary>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            if (this.openScriptFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                this.fileTextBox.Text = this.openScriptFileDlg.FileName;
            }
        }

        private void runButton_Click(object sender, EventArgs e)
        {
            this.outputTextBox.Clear();
            // Cleared before the thread starts, so a stop left over from the last run cannot end
            // the new one at its first hook.
            this.stopping = false;
            this.runButton.Enabled = false;
            this.stopButton.Enabled = true;
            // Read here on the UI thread and captured, since the script thread must not touch the
            // text box.
            string path = this.fileTextBox.Text;
            this.scriptThread = new Thread(() => this.RunScript(path));
            // A background thread does not keep the process alive after the main window closes.
            this.scriptThread.IsBackground = true;
            this.scriptThread.Start();
        }

        // The script sees the request at its next hook call, every 1000 Lua instructions.
        private void stopButton_Click(object sender, EventArgs e)
        {
            this.stopping = true;
        }

        private void RunScript(string path)
        {
            using (Lua lua = new Lua())
            {
                lua.LoadCLRPackage();
                lua["mainForm"] = this.mainForm;
                lua.RegisterFunction("print", this, new Action<object[]>(this.Print).Method);
                lua.RegisterFunction("stopping", this, new Func<bool>(this.Stopping).Method);
                // The hook is a Lua function, so its error unwinds only Lua frames.
                lua.DoString("debug.sethook(function() if stopping() then error('Script stopped', 0) end end, '', 1000)");
                try
                {
                    lua.DoFile(path);
                }
                catch (LuaScriptException ex)
                {
                    // A .NET exception thrown under the script keeps the script's line in Source.
                    this.Print(ex.Source + (ex.InnerException ?? ex).Message);
                }
            }
            this.BeginInvoke((MethodInvoker)delegate
            {
                this.runButton.Enabled = true;
                this.stopButton.Enabled = false;
            });
        }

        private bool Stopping()
        {
            return this.stopping;
        }

        private void Print(params object[] args)
        {
            string text = string.Join("\t", args) + Environment.NewLine;
            // BeginInvoke returns without waiting, so the script keeps running while lines are
            // appended on the UI thread in posting order.
            this.BeginInvoke((MethodInvoker)delegate { this.outputTextBox.AppendText(text); });
        }
    }
}
