/*
 * Defines an interface with a set and a get operation, each returning a string.
 */
namespace PermissionsUtils
{
    public interface IACLs
    {
        string SetRCSACLs();

        string GetRCSACLs ();

    }
}
