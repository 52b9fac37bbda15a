// Stand-in for the vendor's data tier interfaces (Topos.TPDataTier): the provider base and the
// ITopos accessors that ProviderDravonix hands out. The OleDb-bound parts live in stubs/DataTier.
using System;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Topos.TPDBConnection;

namespace Topos.TPDataTier
{
    public interface IRowFill { void FillRow(DataRow dataRow); }

    public interface ICFR21 { bool RestrictConnectionErrorMsg { set; } int Add(IRowFill rowFill); }

    public interface IUser
    {
        bool RestrictConnectionErrorMsg { set; }
        int Find(string userName);
        int Add(IRowFill rowFill);
        DataRow LoadUser(int userID);
    }

    public interface IJournal { bool RestrictConnectionErrorMsg { set; } }

    public interface IGenPurpose { bool RestrictConnectionErrorMsg { set; } void TestConnection(); }

    public interface ITopos
    {
        ICFR21 Get21CFR();
        IJournal GetJournal();
        IUser GetUser();
        IGenPurpose GetGenPurpose();
    }

    /// <summary>A database provider: the host connects it to the session's database.</summary>
    public abstract class Provider
    {
        public abstract void Connect(DBConnection dbCon);
        public abstract string ProviderTypeToString { get; }
        protected bool IsCriticalEncryption { get { return false; } }
        protected abstract byte[] Encrypt(string originalText);
        protected abstract string Decrypt(byte[] encrypted);
    }

    public static class DataTierUtils
    {
        /// <summary>Hash of the row's values other than the hash and key columns, as invariant text.</summary>
        public static byte[] HashRow(DataRow row, int hashIndex, int keyIndex)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                if (i == hashIndex || i == keyIndex) continue;
                object v = row[i];
                sb.Append(v is byte[] ? Convert.ToBase64String((byte[])v) : Convert.ToString(v, CultureInfo.InvariantCulture)).Append('|');
            }
            using (SHA1 sha = SHA1.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
        }
    }
}
