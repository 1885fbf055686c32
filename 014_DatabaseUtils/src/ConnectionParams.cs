namespace DatabaseUtils
{
    /// <summary>
    /// What DBConnection connects with: the server, the database, the database version to record, and
    /// the credentials of the login that runs the command.
    /// </summary>
    public class ConnectionParams
    {
        public string serverName;
        public string DBName;
        public string dbVersion;
        public Credentials credentials = new Credentials();
    }
}
