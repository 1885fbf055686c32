namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// The kinds of collections that the service keeps.
    /// </summary>
    public enum CollectionType
    {
        PLATFORM
    }
}
