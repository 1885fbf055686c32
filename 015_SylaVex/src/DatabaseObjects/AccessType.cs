namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// Where an ACL entry may access the firmware from; stored in the profile as its number.
    /// </summary>
    public enum AccessType
    {
        ACCESS_LOCAL = 0,
        ACCESS_REMOTE = 1,
        ACCESS_BOTH = 2
    }
}
