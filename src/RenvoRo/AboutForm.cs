/*
 * Fills a fixed about dialog with the major version formatted into the version label's resource
 * text, the executing assembly's version and, only when hasAPI is true, the current user name.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace RenvoRo
{
    public partial class AboutForm : Form
    {
        public AboutForm(bool hasAPI)
        {
            InitializeComponent();

            labelVersion.Text = string.Format(labelVersion.Text, SelroLia.Application.Version.Major);
            textBuildInfo.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (hasAPI)
            {
                // Any failure while reading the user name is ignored, so the dialog still opens.
                try
                {
                    UpdateUser();
                }
                catch (Exception)
                {
                }
            }
        }

        private void UpdateUser()
        {
            textUser.Text = SelroLia.Application.Settings.User.UserName;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
