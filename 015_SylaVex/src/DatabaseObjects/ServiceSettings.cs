using System;
using System.IO.Pipes;
namespace SylaVex.DatabaseObjects
{
    /// <summary>
    /// Holds the limited service settings data relevant to the console
    /// </summary>
    public class ServiceSettings
    {
        /// <summary>
        /// Default connection port
        /// </summary>
        public const int DEFAULT_TCP_PORT = 9971;

        public string ServiceUserName { get; set; }

        /// <summary>
        /// Determines if the service is enabled
        /// </summary>
        public bool ListenerEnabled { get; set; }
        /// <summary>
        /// Determines the TCP listening port, if enabled
        /// </summary>
        public uint ListenerPort { get; set; }
        /// <summary>
        /// Determines the linking path of the client commands binry
        /// </summary>
        public string ListenerEXEPath { get; set; }
        /// <summary>
        /// Relates to the TCP time out after the connection has accepted
        /// </summary>
        public UInt16 TCPTimeout { get; set; }

        /// <summary>
        /// Determines if OTP is required during the connection
        /// </summary>
        public bool OTPRequired { get; set; }
        /// <summary>
        /// Determines if MasterPassword is enabled
        /// </summary>
        public bool MasterPasswordEnabled { get; set; }
        /// <summary>
        /// Determines if AMT object are stored during the connection
        /// </summary>
        public bool storesAMT { get; set; }

        /// <summary>
        /// Gets or sets the post configuration script.
        /// </summary>
        public string PostConfigScript { get; set; }

         /// <summary>
        /// Gets or sets the pre unconfigure script.
        /// </summary>
        public string PreUnconfigScript { get; set; }

         /// <summary>
        /// Gets or sets the post unconfigure script.
        /// </summary>
        public string PostUnconfigScript { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to unconfigure scripts on failure.
        /// </summary>
        public bool UnconfigureScriptOnFailure { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to authenticate scripts.
        /// </summary>
        public bool AuthenticateScripts { get; set; }

        /// <summary>
        /// Gets or sets the script timeout.
        /// </summary>
        public uint ScriptTimeout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to allow ConfigCA certificate mediation.
        /// </summary>
        public bool CAMediation { get; set; }

        /// <summary>
        /// Numeric and string settings keep their type defaults (0 and null); DEFAULT_TCP_PORT is
        /// not applied here.
        /// </summary>
        public ServiceSettings()
        {
            //CA mediation is by-default set to false
            CAMediation = false;
        }

        /// <summary>
        /// Serialised field order is fixed and must match FromString. MasterPasswordEnabled,
        /// CAMediation and ServiceUserName are not included, and a value containing ';' would shift
        /// every later field.
        /// </summary>
        public override string ToString()
        {
            return ListenerEnabled + ";" +
                ListenerPort + ";" +
                ListenerEXEPath + ";" +
                TCPTimeout + ";" +
                OTPRequired + ";" +
                storesAMT + ";" +
                PostConfigScript + ";" +
                PreUnconfigScript + ";" +
                PostUnconfigScript + ";" +
                UnconfigureScriptOnFailure + ";" +
                AuthenticateScripts + ";" +
                ScriptTimeout + ";" +
                "\n";
        }

        public void FromString(string line)
        {
            string[] strs = line.Split(';');
            // Lines with fewer than nine fields are ignored and leave every property unchanged.
            if (strs.Length < 9)
                return;
            // Booleans are compared with "True" exactly, so any other text, including "true",
            // reads as false.
            ListenerEnabled = strs[0] == true.ToString();
            // Convert throws on non-numeric or out-of-range text, and fields already assigned stay
            // changed.
            ListenerPort = Convert.ToUInt32(strs[1]);
            ListenerEXEPath = strs[2];
            TCPTimeout = Convert.ToUInt16(strs[3]);
            OTPRequired = strs[4] == true.ToString();
            storesAMT = strs[5] == true.ToString();
            PostConfigScript = strs[6];
            PreUnconfigScript = strs[7];
            PostUnconfigScript = strs[8];
            // The three script fields after the first nine are optional, so shorter lines leave
            // them as they were. ToString writes a trailing ';' and newline, so its output splits
            // into 13 parts.
            if (strs.Length < 12)
                return;
            UnconfigureScriptOnFailure = strs[9] == true.ToString();
            AuthenticateScripts = strs[10] == true.ToString();
            ScriptTimeout = Convert.ToUInt32(strs[11]);
        }
    }
}
