using System;
using System.Drawing;
using System.Windows.Forms;
using SelveDor.Properties;

namespace SelveDor
{
  /// <summary>
  /// Splash screen showing the product name, version, copyright and company.
  /// </summary>
  public class Splash : System.Windows.Forms.Form
  {
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label nameLable;
    private System.Windows.Forms.Label versionLabel;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label companyLabel;
    private System.Windows.Forms.Label copyrightLabel;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    public Splash()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      nameLable.Text = SelveDor.AboutBox.AssemblyTitle;
      versionLabel.Text = String.Format("Version {0}", SelveDor.AboutBox.AssemblyVersion);
      copyrightLabel.Text = SelveDor.AboutBox.AssemblyCopyright;
      // A single & in a Label's text marks a mnemonic and is not drawn, so each one is doubled to
      // show it literally.
      companyLabel.Text = SelveDor.AboutBox.AssemblyCompany.Replace("&", "&&");
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.nameLable = new System.Windows.Forms.Label();
      this.versionLabel = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.companyLabel = new System.Windows.Forms.Label();
      this.copyrightLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = global::SelveDor.Properties.Resources.Saint_2_Logo_Splash;
      this.pictureBox1.InitialImage = null;
      this.pictureBox1.Location = new System.Drawing.Point(40, 32);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(374, 117);
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      this.pictureBox1.WaitOnLoad = true;
      // 
      // nameLable
      // 
      this.nameLable.AutoSize = true;
      this.nameLable.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.nameLable.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(163)))), ((int)(((byte)(48)))));
      this.nameLable.Location = new System.Drawing.Point(65, 197);
      this.nameLable.Name = "nameLable";
      this.nameLable.Size = new System.Drawing.Size(316, 37);
      this.nameLable.TabIndex = 1;
      this.nameLable.Text = "GalteMex Monitor 2";
      // 
      // versionLabel
      // 
      this.versionLabel.AutoSize = true;
      this.versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.versionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(163)))), ((int)(((byte)(48)))));
      this.versionLabel.Location = new System.Drawing.Point(231, 234);
      this.versionLabel.Name = "versionLabel";
      this.versionLabel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
      this.versionLabel.Size = new System.Drawing.Size(136, 20);
      this.versionLabel.TabIndex = 2;
      this.versionLabel.Text = "Version 4.0.0.0";
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.Black;
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel1.Controls.Add(this.companyLabel);
      this.panel1.Controls.Add(this.copyrightLabel);
      this.panel1.Controls.Add(this.pictureBox1);
      this.panel1.Controls.Add(this.nameLable);
      this.panel1.Controls.Add(this.versionLabel);
      this.panel1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.panel1.Location = new System.Drawing.Point(13, 13);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(449, 343);
      this.panel1.TabIndex = 0;
      // 
      // companyLabel
      // 
      this.companyLabel.AutoSize = true;
      this.companyLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(163)))), ((int)(((byte)(48)))));
      this.companyLabel.Location = new System.Drawing.Point(386, 323);
      this.companyLabel.Name = "companyLabel";
      this.companyLabel.Size = new System.Drawing.Size(60, 13);
      this.companyLabel.TabIndex = 5;
      this.companyLabel.Text = "Bridelix E&&S";
      // 
      // copyrightLabel
      // 
      this.copyrightLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(163)))), ((int)(((byte)(48)))));
      this.copyrightLabel.Location = new System.Drawing.Point(328, 305);
      this.copyrightLabel.Name = "copyrightLabel";
      this.copyrightLabel.Size = new System.Drawing.Size(135, 18);
      this.copyrightLabel.TabIndex = 4;
      this.copyrightLabel.Text = "Copyright © 2008";
      // 
      // Splash
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Black;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.ClientSize = new System.Drawing.Size(471, 365);
      this.ControlBox = false;
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Splash";
      this.Padding = new System.Windows.Forms.Padding(10);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.TopMost = true;
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
