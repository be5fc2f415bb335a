/*
 * Builds a fixed-size modal dialog with a user name box and a masked password box. A caller can
 * prefill both with SetUsernamePassword and reads the typed values back through UserName and
 * Password once the dialog closes.
 */
using System.Drawing;
using System.Windows.Forms;
using DrateVex.LPS.Common.Config;

namespace DrateVex.LPS
{
    /// <summary>
    /// Asks for the account that the service runs under.
    /// </summary>
    public class CredentialsForm : Form
    {
        private readonly TextBox txtUserName = new TextBox { Left = 100, Top = 12, Width = 180 };
        private readonly TextBox txtPassword = new TextBox { Left = 100, Top = 42, Width = 180, UseSystemPasswordChar = true };

        public CredentialsForm()
        {
            // A button's DialogResult closes a modally shown form with that result. AcceptButton
            // and CancelButton tie Enter to OK and Escape to Cancel.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 124, Top = 76 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 205, Top = 76 };
            Text = AppInfo.Title + " - Service Account";
            ClientSize = new Size(295, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "User name:", Left = 12, Top = 15, AutoSize = true }, txtUserName,
                new Label { Text = "Password:", Left = 12, Top = 45, AutoSize = true }, txtPassword, ok, cancel
            });
        }

        /// <summary>
        /// Read from the text box on each call, so it gives whatever is typed at that moment.
        /// </summary>
        public string UserName => txtUserName.Text;

        public string Password => txtPassword.Text;

        public void SetUsernamePassword(string userName, string password)
        {
            txtUserName.Text = userName;
            txtPassword.Text = password;
        }
    }
}
