// Stand-in for the host's connection description (Topos.TPDBConnection, Topos.DatabaseTypes).
// The host keeps login-less Access credentials in the registry; here there are none to add.
using Topos.DatabaseTypes;
using Topos.ToposExceptions;

namespace Topos.DatabaseTypes
{
    public enum ProviderType { DBOdbcMsAccess, ORACLE }
    public enum StorageType { DATABASE, FILE }
}

namespace Topos.TPDBConnection
{
    public enum SourceHandler { SpecifiedDBConnection, FILE }

    /// <summary>The database a session reads: who handles it, its provider and its file.</summary>
    public class DBConnection
    {
        public DBConnection(SourceHandler handler, ProviderType provType, string databaseFile)
        {
            ConnectionHandler = handler;
            ProvType = provType;
            DatabaseFile = databaseFile;
        }
        public SourceHandler ConnectionHandler { get; set; }
        public ProviderType ProvType { get; set; }
        public string DatabaseFile { get; set; }
    }

    public static class DBRegistry
    {
        /// <summary>Completes the connection from the registry: an Access file needs no login, so it only has to name its file.</summary>
        public static void InitDBConnFromRegistry(DBConnection dbCon)
        {
            if (string.IsNullOrEmpty(dbCon.DatabaseFile))
                throw new BSTierException("No database file is registered for this connection");
        }
    }
}
