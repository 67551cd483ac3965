/*
 * Lets the user pick a definition file and then load it into, or clear it from, the decoder held
 * by the MainForm instance. An .xml file is loaded directly. A .cmd file is first converted by
 * Converter into a temp file, which is moved to an .xml beside the source, or to a path the user
 * picks, and then loaded. Closing hides the form instead of disposing it, so the same instance can
 * be shown again with its text intact.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace SelveDor
{
  /// <summary>
  /// Dialog for loading or clearing the message definition file.
  /// </summary>
  public class DefinitionFile : System.Windows.Forms.Form
  {
    private System.Windows.Forms.TextBox defFileBox;
    private System.Windows.Forms.Button defFileBrowseBtn;
    private System.Windows.Forms.Button loadDefBtn;
    private System.Windows.Forms.Button clearDefBtn;
    private System.Windows.Forms.Button closeBtn;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.HelpProvider helpProvider;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private MainForm mainForm;
    private SaveFileDialog saveFileDialog;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.defFileBox = new System.Windows.Forms.TextBox();
      this.defFileBrowseBtn = new System.Windows.Forms.Button();
      this.loadDefBtn = new System.Windows.Forms.Button();
      this.clearDefBtn = new System.Windows.Forms.Button();
      this.closeBtn = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // defFileBox
      // 
      this.defFileBox.Location = new System.Drawing.Point(6, 19);
      this.defFileBox.Name = "defFileBox";
      this.defFileBox.Size = new System.Drawing.Size(260, 20);
      this.defFileBox.TabIndex = 0;
      // 
      // defFileBrowseBtn
      // 
      this.defFileBrowseBtn.Location = new System.Drawing.Point(272, 17);
      this.defFileBrowseBtn.Name = "defFileBrowseBtn";
      this.defFileBrowseBtn.Size = new System.Drawing.Size(24, 23);
      this.defFileBrowseBtn.TabIndex = 1;
      this.defFileBrowseBtn.Text = "...";
      this.defFileBrowseBtn.UseVisualStyleBackColor = true;
      this.defFileBrowseBtn.Click += new System.EventHandler(this.defFileBrowseBtn_Click);
      // 
      // loadDefBtn
      // 
      this.loadDefBtn.Location = new System.Drawing.Point(33, 52);
      this.loadDefBtn.Name = "loadDefBtn";
      this.loadDefBtn.Size = new System.Drawing.Size(75, 23);
      this.loadDefBtn.TabIndex = 2;
      this.loadDefBtn.Text = "Load Def";
      this.loadDefBtn.UseVisualStyleBackColor = true;
      this.loadDefBtn.Click += new System.EventHandler(this.loadDefBtn_Click);
      // 
      // clearDefBtn
      // 
      this.clearDefBtn.Location = new System.Drawing.Point(114, 52);
      this.clearDefBtn.Name = "clearDefBtn";
      this.clearDefBtn.Size = new System.Drawing.Size(75, 23);
      this.clearDefBtn.TabIndex = 3;
      this.clearDefBtn.Text = "Clear Def";
      this.clearDefBtn.UseVisualStyleBackColor = true;
      this.clearDefBtn.Click += new System.EventHandler(this.clearDefBtn_Click);
      // 
      // closeBtn
      // 
      this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.closeBtn.Location = new System.Drawing.Point(195, 52);
      this.closeBtn.Name = "closeBtn";
      this.closeBtn.Size = new System.Drawing.Size(75, 23);
      this.closeBtn.TabIndex = 4;
      this.closeBtn.Text = "Close";
      this.closeBtn.UseVisualStyleBackColor = true;
      this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.closeBtn);
      this.groupBox1.Controls.Add(this.clearDefBtn);
      this.groupBox1.Controls.Add(this.loadDefBtn);
      this.groupBox1.Controls.Add(this.defFileBrowseBtn);
      this.groupBox1.Controls.Add(this.defFileBox);
      this.groupBox1.Location = new System.Drawing.Point(12, 12);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(302, 81);
      this.groupBox1.TabIndex = 5;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Definition File";
      // 
      // openFileDialog
      // 
      this.openFileDialog.DefaultExt = "xml";
      this.openFileDialog.Filter = "Definition Files (*.xml)|*.xml|Command Files (*.cmd)|*.cmd";
      this.openFileDialog.RestoreDirectory = true;
      this.openFileDialog.Title = "Select a definition file...";
      // 
      // saveFileDialog
      // 
      this.saveFileDialog.DefaultExt = "xml";
      this.saveFileDialog.Filter = "Definition Files (*.xml)|*.xml";
      this.saveFileDialog.Title = "Save a defintion file...";
      // 
      // DefinitionFile
      // 
      this.AcceptButton = this.loadDefBtn;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.closeBtn;
      this.ClientSize = new System.Drawing.Size(327, 105);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.helpProvider.SetHelpKeyword(this, "DefinitionFile.html");
      this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DefinitionFile";
      this.helpProvider.SetShowHelp(this, true);
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Load Definition File";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    public DefinitionFile()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // The main window is fetched once here and reused for its help path and for every decoder
      // call below.
      mainForm = MainForm.GetInstance();
      helpProvider.HelpNamespace = mainForm.HelpFilePath;
    }

    /// <summary>
    /// Any close except the owner closing is cancelled and turned into a hide. The Close button,
    /// the Escape key and the title bar therefore all keep the instance alive and return focus to
    /// the main form.
    /// </summary>
    private void OnClose(object sender, FormClosingEventArgs e)
    {
      if (e.CloseReason != CloseReason.FormOwnerClosing)
      {
        e.Cancel = true;
        this.Hide();
        this.mainForm.Focus();
      }
    }

    private void closeBtn_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void defFileBrowseBtn_Click(object sender, EventArgs e)
    {
      // The dialog result is not checked; an empty FileName marks a cancel. Resetting FileName
      // afterwards keeps a later cancel from reusing the old name.
      this.openFileDialog.ShowDialog(this);

      if (!string.IsNullOrEmpty(this.openFileDialog.FileName))
      {
        this.defFileBox.Text = openFileDialog.FileName;
      }

      openFileDialog.FileName = "";
    }

    private void loadDefBtn_Click(object sender, EventArgs e)
    {
      // Set once a .cmd is converted, so a failure below deletes the temp file.
      string newFileName = null;
      try
      {
        // A path without an extension gives an empty string here, so neither branch runs and the
        // dialog closes without loading anything; any other extension does the same.
        string extension = Path.GetExtension(this.defFileBox.Text);

        if (extension.ToLower() == ".xml")
        {
          mainForm.DecoderInstance.ClearDefinitions();
          mainForm.DecoderInstance.LoadDefinitions(this.defFileBox.Text);
        }

        else if (extension.ToLower() == ".cmd")
        {
          Converter convert = new Converter();
          newFileName = Path.GetTempFileName();
          // For example, a source of defs\bus.cmd gives defs\bus.xml as the target.
          string xmlFileName = Path.Combine(Path.GetDirectoryName(this.defFileBox.Text), Path.GetFileNameWithoutExtension(this.defFileBox.Text) + ".xml");

          if (!convert.beginConversion(this.defFileBox.Text, newFileName))
          {
            File.Delete(newFileName);
            MessageBox.Show(this, "Bad cmd file.  Error trying to convert file.\nLine:" + convert.LineCounter + ", " + convert.ErrorString, Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
          }

          if (File.Exists(xmlFileName))
          {
            DialogResult result = MessageBox.Show(this, "File " + xmlFileName + " already exists.  \nDo you want to replace it?", "Load Definition File", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
              File.Delete(xmlFileName);
            }

            else if (result == DialogResult.No)
            {
              // Choosing No offers a save dialog; cancelling it drops the converted temp file and
              // leaves this dialog open.
              if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
              {
                File.Delete(newFileName);
                return;
              }

              xmlFileName = saveFileDialog.FileName;
              // The chosen target is removed first because File.Move throws when the destination
              // exists.
              File.Delete(xmlFileName);
            }
          }

          File.Move(newFileName, xmlFileName);

          mainForm.DecoderInstance.ClearDefinitions();
          mainForm.DecoderInstance.LoadDefinitions(xmlFileName);
        }

      }

      catch (Exception ex)
      {
        // newFileName is set only on the .cmd path, so a temp file is removed only when one was
        // made; File.Delete does not throw for a file already moved away.
        if (newFileName != null)
          File.Delete(newFileName);
        MessageBox.Show(this, "Error trying to load definition file: " + ex.Message, Properties.Resources.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      this.Close();
    }

    private void clearDefBtn_Click(object sender, EventArgs e)
    {
      mainForm.DecoderInstance.ClearDefinitions();
      this.defFileBox.Text = "";
    }
  }
}
