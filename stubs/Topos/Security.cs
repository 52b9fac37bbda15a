// Stand-in for the vendor's 21 CFR security types (Topos.Security).
using System;
using System.Windows.Forms;

namespace Topos.Security
{
    public class User
    {
        public User(bool initialize) { }
        public string Username { get; set; }
        public string FullName { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public bool Active { get; set; }
        public bool CFRCompliantUser { get; set; }
        public bool Initialized { get; set; }
    }

    /// <summary>Ids of the rows of the _21CFRReasons table.</summary>
    public enum CFR21Reason { ChangeRecord = 1 }

    /// <summary>A 21 CFR signature by a user, stamped now.</summary>
    public class CFR21
    {
        public CFR21(bool initialize, User user)
        {
            UserName = user.Username;
            Datestamp = DateTime.Now;
            Description = "";
        }
        public string UserName { get; private set; }
        public DateTime Datestamp { get; private set; }
        public CFR21Reason Reason { get; set; }
        public string Description { get; set; }
    }
}

namespace Topos.Security
{
    /// <summary>
    /// Stand-in for the vendor's 21 CFR signing dialog: shows the signing user and takes the
    /// signature's comments. The host's sign-in service is not rebuilt, so no password is asked.
    /// </summary>
    public class CFR21SignDlg : Form
    {
        public CFR21SignDlg(CFR21 cfr21, int attempts, bool readOnly)
        {
            Text = "21 CFR Signature";
            ClientSize = new System.Drawing.Size(360, 150);
            Label lblUser = new Label { Text = "Signed by: " + cfr21.UserName };
            lblUser.SetBounds(12, 12, 336, 20);
            TextBox txtComments = new TextBox { Name = "txtComments", Multiline = true, Text = cfr21.Description };
            txtComments.SetBounds(12, 36, 336, 70);
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            btnOK.SetBounds(192, 114, 75, 26);
            btnOK.Click += delegate { cfr21.Description = txtComments.Text; };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnCancel.SetBounds(273, 114, 75, 26);
            Controls.AddRange(new Control[] { lblUser, txtComments, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
