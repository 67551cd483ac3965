using System;
using System.Reflection;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Help > About: the program's title, version, copyright and company, read from the
    /// assembly's attributes. The splash screen and the log headers read the same values.
    /// </summary>
    public class AboutBox : Form
    {
        private Label titleLabel;
        private Label versionLabel;
        private Label copyrightLabel;
        private Label companyLabel;
        private Button okButton;

        public AboutBox()
        {
            InitializeComponent();
            this.Text = String.Format("About {0}", AssemblyTitle);
            this.titleLabel.Text = AssemblyTitle;
            this.versionLabel.Text = String.Format("Version {0}", AssemblyVersion);
            this.copyrightLabel.Text = AssemblyCopyright;
            // A Label treats a single '&' as an underline marker for the next letter, so the
            // company name's ampersands are doubled to show as written.
            this.companyLabel.Text = AssemblyCompany.Replace("&", "&&");
        }

        private void InitializeComponent()
        {
            this.titleLabel = new Label();
            this.versionLabel = new Label();
            this.copyrightLabel = new Label();
            this.companyLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            this.titleLabel.Location = new System.Drawing.Point(12, 12);
            this.titleLabel.Size = new System.Drawing.Size(300, 20);
            this.versionLabel.Location = new System.Drawing.Point(12, 36);
            this.versionLabel.Size = new System.Drawing.Size(300, 20);
            this.copyrightLabel.Location = new System.Drawing.Point(12, 60);
            this.copyrightLabel.Size = new System.Drawing.Size(300, 20);
            this.companyLabel.Location = new System.Drawing.Point(12, 84);
            this.companyLabel.Size = new System.Drawing.Size(300, 20);
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(237, 112);
            this.okButton.Text = "OK";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(324, 147);
            this.Controls.AddRange(new Control[] { this.titleLabel, this.versionLabel, this.copyrightLabel, this.companyLabel, this.okButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Falls back to the assembly file's name without extension when there is no title
        /// attribute or its title is empty.
        /// </summary>
        public static string AssemblyTitle
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0 && ((AssemblyTitleAttribute)attributes[0]).Title != "")
                {
                    return ((AssemblyTitleAttribute)attributes[0]).Title;
                }
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string AssemblyVersion
        {
            // The four-part version number, for example 1.2.0.0.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public static string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // An assembly without the attribute gives an empty string, which leaves the label
                // blank.
                return attributes.Length == 0 ? "" : ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public static string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                return attributes.Length == 0 ? "" : ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
    }
}
