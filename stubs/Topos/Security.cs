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
