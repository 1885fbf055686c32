using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace PermissionsUtils
{
    /// <summary>
    /// The security descriptors of the service's WMI namespaces, read and written through each
    /// namespace's __SystemSecurity class, and their SDDL form. The methods return 0 on success, else
    /// the error's code with its text in error.
    /// </summary>
    public static class PermissionsUtils
    {
        [Flags]
        public enum WMINameSpace
        {
            WMINameSpaceNone = 0x00,
            WMINameSpaceClient = 0x01,
            WMINameSpaceMonitoring = 0x02,
            WMINameSpaceEdit = 0x04,
            WMINameSpaceDMP = 0x08,
            WMINameSpaceAll = WMINameSpaceClient | WMINameSpaceMonitoring | WMINameSpaceEdit | WMINameSpaceDMP
        }

        private static readonly Dictionary<WMINameSpace, string> NameSpaces = new Dictionary<WMINameSpace, string>
        {
            { WMINameSpace.WMINameSpaceClient, @"root\Intel_RCS" },
            { WMINameSpace.WMINameSpaceMonitoring, @"root\Intel_RCS_Systems" },
            { WMINameSpace.WMINameSpaceEdit, @"root\Intel_RCS_Editor" },
            { WMINameSpace.WMINameSpaceDMP, @"root\Intel_RCS_Master_Password" }
        };

        /// <summary>
        /// What the namespaces get when no descriptor is given: full control for the administrators
        /// and for the service's account (Network Service), inherited by the namespaces below.
        /// </summary>
        private const string DefaultSDDL = "O:BAG:BAD:(A;CI;CCDCLCSWRPWPRCWD;;;BA)(A;CI;CCDCLCSWRPWPRCWD;;;NS)";

        /// <summary>
        /// WMI's rights on a namespace: enable account, execute methods, full and partial write,
        /// provider write, remote enable, read security, edit security.
        /// </summary>
        private const int FullControl = 0x6003F;

        /// <summary>
        /// Gives the user or group full control of each namespace of the set.
        /// </summary>
        public static int AddRCSACLs(string user, WMINameSpace nameSpaces, out string error)
        {
            error = string.Empty;
            string sid;
            try
            {
                sid = ((SecurityIdentifier)new NTAccount(user).Translate(typeof(SecurityIdentifier))).Value;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return ex.HResult != 0 ? ex.HResult : 1;
            }

            foreach (string nameSpace in Selected(nameSpaces))
            {
                byte[] sd;
                int result = GetSD(nameSpace, out sd, out error);
                if (result != 0)
                    return result;
                string sddl;
                ConvertSDtoStringSD(sd, out sddl);
                RawSecurityDescriptor descriptor = new RawSecurityDescriptor(sddl);
                descriptor.DiscretionaryAcl.InsertAce(descriptor.DiscretionaryAcl.Count,
                    new CommonAce(AceFlags.ContainerInherit, AceQualifier.AccessAllowed, FullControl, new SecurityIdentifier(sid), false, null));
                ConvertStringSDtoSD(descriptor.GetSddlForm(AccessControlSections.All), out sd);
                result = SetSD(nameSpace, sd, out error);
                if (result != 0)
                    return result;
            }
            return 0;
        }

        /// <summary>
        /// Sets the descriptor, in SDDL, of all the service's namespaces; an empty one sets the default.
        /// </summary>
        public static int SetRCSACLs(string sddl, out string error)
        {
            error = string.Empty;
            byte[] sd;
            try
            {
                ConvertStringSDtoSD(string.IsNullOrEmpty(sddl) ? DefaultSDDL : sddl, out sd);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return ex.HResult != 0 ? ex.HResult : 1;
            }
            foreach (string nameSpace in Selected(WMINameSpace.WMINameSpaceAll))
            {
                int result = SetSD(nameSpace, sd, out error);
                if (result != 0)
                    return result;
            }
            return 0;
        }

        /// <summary>
        /// The descriptors of all the service's namespaces, one "namespace: SDDL" line each.
        /// </summary>
        public static int GetRCSACLs(out string result, out string error)
        {
            StringBuilder lines = new StringBuilder();
            result = string.Empty;
            error = string.Empty;
            foreach (string nameSpace in Selected(WMINameSpace.WMINameSpaceAll))
            {
                byte[] sd;
                int code = GetSD(nameSpace, out sd, out error);
                if (code != 0)
                    return code;
                string sddl;
                ConvertSDtoStringSD(sd, out sddl);
                lines.AppendLine(nameSpace + ": " + sddl);
            }
            result = lines.ToString();
            return 0;
        }

        public static void ConvertSDtoStringSD(byte[] sd, out string sddl)
        {
            sddl = new RawSecurityDescriptor(sd, 0).GetSddlForm(AccessControlSections.All);
        }

        public static void ConvertStringSDtoSD(string sddl, out byte[] sd)
        {
            RawSecurityDescriptor descriptor = new RawSecurityDescriptor(sddl);
            sd = new byte[descriptor.BinaryLength];
            descriptor.GetBinaryForm(sd, 0);
        }

        private static IEnumerable<string> Selected(WMINameSpace nameSpaces)
        {
            return NameSpaces.Where(n => (nameSpaces & n.Key) != 0).Select(n => n.Value);
        }

        private static int GetSD(string nameSpace, out byte[] sd, out string error)
        {
            sd = null;
            ManagementBaseObject output;
            int result = Invoke(nameSpace, "GetSD", null, out output, out error);
            if (result == 0)
                sd = (byte[])output["SD"];
            return result;
        }

        private static int SetSD(string nameSpace, byte[] sd, out string error)
        {
            ManagementBaseObject output;
            return Invoke(nameSpace, "SetSD", sd, out output, out error);
        }

        private static int Invoke(string nameSpace, string method, byte[] sd, out ManagementBaseObject output, out string error)
        {
            error = string.Empty;
            output = null;
            try
            {
                using (ManagementClass security = new ManagementClass(new ManagementScope(nameSpace), new ManagementPath("__SystemSecurity"), null))
                {
                    ManagementBaseObject input = null;
                    if (sd != null)
                    {
                        input = security.GetMethodParameters(method);
                        input["SD"] = sd;
                    }
                    output = security.InvokeMethod(method, input, null);
                    int result = Convert.ToInt32(output["ReturnValue"]);
                    if (result != 0)
                        error = nameSpace + ": " + method + " returned " + result;
                    return result;
                }
            }
            catch (ManagementException ex)
            {
                error = nameSpace + ": " + ex.Message;
                return (int)ex.ErrorCode;
            }
        }
    }
}
