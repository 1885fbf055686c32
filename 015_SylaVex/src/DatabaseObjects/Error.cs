namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// The kinds of errors that Database keeps, one message each.
    /// </summary>
    public enum Error
    {
        DatabaseError,
        ModelError,
        Config,
        AD
    }
}
