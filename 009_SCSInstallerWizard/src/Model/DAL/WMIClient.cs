using System;
using System.Management;
using System.Security;
using System.Threading;
using RalleNix.Utils;
using SCSInstallerWizard.Properties;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Represents the WMI client to use for the RCS WMI interface
    /// </summary>
    public class WMIClient : IWMIClient
    {
        #region Members

        // Server to connect to
        private readonly string _targetServer;
        // WMI namespace
        private readonly string _wmiNs;
        // Admin WMI class
        private const string AdminWmiClass = "RCS_Admin_RemoteConfigurationService";

        #endregion Members

        #region Public operations

        /// <summary>
        /// This client always targets the local machine.
        /// </summary>
        public WMIClient()
        {
            _targetServer = "localhost";
            _wmiNs = "Intel_RCS_Editor";
        }

        /// <summary>
        /// Get the encryption key
        /// </summary>
        /// <returns>The encrption key</returns>
        public SecureString GetEncryptionKey()
        {
            // Each call builds a fresh connection to the service.
            ManagementClass rcs = ConnectToRCS(AdminWmiClass);
            // Set up the object name and the method name.
            ManagementBaseObject returnValue = rcs.InvokeMethod(
                                                                "GetStorageSettings",
                                                                null,
                                                                null);
            // Check the value returned from the method.
            if (returnValue == null || ((uint)returnValue["ReturnValue"]) != 0)
            {
                // Raised when the method returns nothing or a nonzero ReturnValue. The uint cast
                // requires that property to be a uint32.
                throw new Exception(Resources.RCS_Return_Error);
            }
            // Read the storage key
            string base64key = returnValue["StorageKey"] as string;

            // A missing or non-string StorageKey leaves the key empty, which the check below
            // rejects.
            SecureString settings = new SecureString();
            if (base64key != null)
            {
                settings = SecureStringUtilities.ConvertToSecureString(base64key);
            }
            
            // Verify that a key was received
            if (settings.Length <= 0)
            {
                throw new Exception(Resources.No_out_params_received_from_RCS);
            }
            return settings;
        }

        /// <summary>
        /// Check the connection with RCS Service
        /// </summary>
        public bool CheckConnection()
        {
            ManagementClass rcs = ConnectToRCS(AdminWmiClass);
            // Set up the object name and the method name.
            ManagementBaseObject returnValue = null;
            // A retry happens only when the call returns null. A non-null result with a nonzero
            // ReturnValue ends the loop after that attempt, and exceptions from InvokeMethod are
            // not caught.
            int retrys = 3;
            while( returnValue == null && retrys > 0 )
            {
                returnValue = rcs.InvokeMethod("CheckConnection",null,null);
                // Check the value returned from the method.
                if ((returnValue != null) && (((uint)returnValue["ReturnValue"]) == 0))
                {
                    return true;
                }
                // The wait also follows the last attempt, so three null results take about 750 ms.
                Thread.Sleep(250);
                --retrys;
            }
            return false;
        }

        #endregion Public operations

        #region Service management

        /// <summary>
        /// Connect to the Intel(R) RCS service
        /// </summary>
        /// <param name="cls">The connection class name</param>
        /// <returns>The connection class</returns>
        private ManagementClass ConnectToRCS(string cls)
        {
            // Builds the path \\localhost\root\ followed by the namespace.
            string remoteNs = @"\\" + _targetServer + @"\root\" + _wmiNs;
            // PacketPrivacy signs and encrypts the WMI traffic, which carries the storage key.
            ConnectionOptions connection = new ConnectionOptions { Authentication = AuthenticationLevel.PacketPrivacy };
            var ms = new ManagementScope(remoteNs, connection);
            var mp = new ManagementPath(cls);
            // ManagementClass does not connect here; connection errors surface at the first
            // InvokeMethod.
            return new ManagementClass(ms, mp, null);
        }

        #endregion Service management
    }
}
