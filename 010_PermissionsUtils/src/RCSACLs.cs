/*
 * Implements IACLs by calling the static PermissionsUtils methods, mapping a nonzero status code
 * to its error text and a zero status to an empty string.
 */
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Management;

namespace PermissionsUtils
{
    public class RCSACLs : IACLs
    {
        public string SetRCSACLs() 
        {
            string errorResult;
            // Passes an empty string as the first argument; only a nonzero return yields
            // errorResult.
            if(PermissionsUtils.SetRCSACLs("", out errorResult) != 0)
                return errorResult;
            return "";
        }

        public string GetRCSACLs() 
        {
            string result;
            string errorResult;
            if(PermissionsUtils.GetRCSACLs(out result, out errorResult) != 0)
                return errorResult;
            return "";
        }
        
    }
}
