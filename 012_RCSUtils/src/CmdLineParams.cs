/*
 * Parses the RCSutils command line and then carries out the requested certificate or
 * namespace-permission operation, all inside the CmdLineParams constructor. LoadFlag walks the
 * arguments once and hands each top-level switch to a Get*Args helper. Each helper moves a shared
 * position index past the values it consumes and fills the shared fields (_operation, RCSUser,
 * CertInput, WMINamespace and the log settings). Only when parsing ends in Success does
 * VaildateAndExecuteArgs run: it applies the log settings first, then the certificate step, then
 * the permission step, and each step lets the other's operations pass. Certificate work goes
 * through the RCS WMI provider or CertificateInstall, and for a Network Service target it
 * re-launches the same command line as a scheduled job. The final ReturnStatus and any detail text
 * are read back through Status and Message.
 */
using System;
using System.Security;
using System.Management;
using System.Text;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using RCSUtils;
using TaskScheduler;
using System.Xml;
using Impersonate = RCSUtils.Impersonate;
using System.Threading;
using SylaVex.Utils;

namespace RCSUtils
{
    /// <summary>
    /// All work happens in the constructor, so a caller reads the outcome afterwards from Status,
    /// Message, Log, Logfile, User, Cert and WmiNameSpace.
    /// </summary>
    public class CmdLineParams
    {
        /// <summary>
        /// General help, printed through PrintUsage for CMD.None: for an empty command line, for
        /// "/?" where a switch is expected, and for switches that have no help of their own.
        /// LoadFlag also writes it directly for "examples".
        /// </summary>
        public const string UsageGeneral = "\r\nGeneral Syntax:\r\n" +
                                        "\r\n            " +
                                        "RCSutils.exe " +
                                        "{/Certificate | /Permissions} [/Log]" +
                                        "\r\n\r\nParameters: /Certificate" +
                                        "\r\n            /Permissions" +
                                        "\r\n            /Log" +
                                        "\r\n\r\nFor specific syntax, type the parameter followed by “/?”.";
        /// <summary>
        /// Help for /Certificate, printed when a certificate subcommand is followed by "/?" within
        /// the next two tokens, or when /RCSUser parsing returns Usage.
        /// </summary>
        public const string UsageCert = "\r\nParameter: /Certificate" +
                                        "\r\n\r\nDescription: Performs operations on certificates used by the RCS for" +
                                        "\r\n             remote configuration and mutual TLS" +
                                        "\r\n\r\nSyntax: /Certificate {{Add <filename> " +
                                        "[<file password>]} | " +
                                        "\r\n                      {Remove <certificateID> } " +
                                        "|" +
                                        "\r\n                      {View } | " +
                                        "\r\n                      {Validate <certificateID>}}" +
                                        "\r\n                     [/RCSuser <username> <password>]" +
                                        "\r\n\r\nValues:" +
                                        "\r\nAdd: Installs the supplied certificate into the" +
                                        " personal certificate store of" +
                                        "\r\n     the user running the RCS (RCSServer.exe)" +
                                        "\r\nRemove: Removes a certificate from the personal " +
                                        "certificate store of the" +
                                        "\r\n        specified user account" +
                                        "\r\nView: Gets general information about all the " +
                                        "certificates in personal" +
                                        "\r\n      certificate store of the specified user account" +
                                        "\r\n" +
                                        "\r\nValidate: Checks if the certificate is valid and can" +
                                        " be used by the RCS" +
                                        "\r\n<filename>: The full path to the certificate file" +
                                        " in PFX format" +
                                        "\r\n<file password>: The password to decrypt the" +
                                        " certificate file" +
                                        " (only necessary" +
                                        "\r\n                 if the certificate file is encrypted)" +
                                        "\r\n<certificateID>: The unique ID hash of the " +
                                        "certificate. You can get this ID by " +
                                        "\r\n                 using the View option and looking at" +
                                        " the Thumbprint value " +
                                        "\r\n                 returned in the output." +
                                        "\r\n/RCSUser <username> <password>:" +
                                        "\r\n Only relevant when removing or viewing a certificate." +
                                        "\r\n Defines the user account (and thus the personal " +
                                        "certificate store) for which" +
                                        "\r\n the specified action will occur. If a user account" +
                                        " is not supplied, then by" +
                                        "\r\n default the action will occur for the user account" +
                                        " that is currently running" +
                                        "\r\n the utility." +
                                        "\r\n\r\nExamples:" +
                                        "\r\n\r\n#1 Installing a certificate:" +
                                        "\r\n   RCSutils.exe /Certificate Add c:\\certificate.pfx P@ssw0rd" +
                                        "\r\n\r\n#2 Viewing certificates " +
                                        "installed in the certificate store of a" +
                                        "\r\n   user account named “MyServiceUser”:" +
                                        "\r\n   RCSutils.exe /Certificate View /RCSUser MyServiceUser P@ssw0rd" +
                                        "\r\n\r\n#3 Viewing certificates installed in the certificate store of the" +
                                        "\r\n   Network Service user account:" +
                                        "\r\n   RCSutils.exe /Certificate View /RCSUser NetworkService" +
                                        "\r\n    /Log File c:\\logfile.txt" +
                                        "\r\n\r\n#4 Validating a certificate: " +
                                        "\r\n    RCSutils.exe /Certificate Validate 7C4656C3061F7F4C0D67B319A855F60EBC11FC44" +
                                        "\r\n     /Log File c:\\logfile.txt" +
                                        "\r\n\r\n#5 Removing a certificate from the certificate store of a user account" +
                                        "\r\n   named “MyServiceUser”:" +
                                        "\r\n   RCSutils.exe /Certificate Remove 7C4656C3061F7F4C0D67B319A855F60EBC11FC44" +
                                        "\r\n    /RCSUser MyServiceUser P@ssw0rd" +
                                        "\r\n\r\n#6 Removing a certificate from the certificate store of the" +
                                        "\r\n   Network Service user account:" +
                                        "\r\n   RCSutils.exe /Certificate Remove 7C4656C3061F7F4C0D67B319A855F60EBC11FC44" +
                                        "\r\n    /RCSUser NetworkService /Log File c:\\logfile.txt";

        /// <summary>
        /// Help for /Permissions, printed by GetPermissionsArgs on Usage and by GetNamespace when
        /// "/?" follows /RCSNamespace.
        /// </summary>
        public const string UsagePermissions = "\r\nParameter:  /Permissions" +
                                            "\r\n\r\nDescription: Performs operations on the users and " +
                                            "namespace permissions used" +
                                            "\r\n             to restrict/grant access to the RCS" +
                                            "\r\n " +
                                            "\r\nSyntax: /Permissions Add <username>" +
                                            "\r\n        [/RCSNamespace <namespace> [<namespace>…]]" +
                                            "\r\n             " +
                                            "\r\nValues:" +
                                            "\r\n" +
                                            "\r\n Add: Adds the supplied user or user group to the " +
                                            "specified RCS namespace and " +
                                            "\r\n      gives them full permissions on the namespace" +
                                            "\r\n" +
                                            "\r\n <username>: The name of the user or user group" +
                                            "\r\n /RCSnamepsace {namespace}: Defines the namespace(s) to" +
                                            " which the requested" +
                                            "\r\n  action applies. If not supplied, the default is “RCS”" +
                                            ". Valid values:" +
                                            "\r\n   All: All the RCS namespaces" +
                                            "\r\n   RCS: Intel_RCS namespace. Necessary for users who " +
                                            "need to do operations on " +
                                            "\r\n        Intel AMT systems using the RCS. For example, " +
                                            "the user account" +
                                            "\r\n        running the Configurator (ACUConfig.exe)" +
                                            "\r\n   Systems: Intel_RCS_Systems namespace. Necessary for " +
                                            "users who need to use " +
                                            "\r\n            the monitoring options of RCS (in database " +
                                            "mode). " +
                                            "\r\n   Editor: Intel_RCS_Editor namespace. Necessary for " +
                                            "users who need to connect " +
                                            "\r\n           to the RCS to define profiles or settings in " +
                                            "the RCS." +
                                            "\r\n   DMP: Intel_RCS_Master_Password namespace. Necessary " +
                                            "for users who need to " +
                                            "\r\n        use the RCS to calculate or get the Digest Master" +
                                            " Password (DMP)for an" +
                                            "\r\n        Intel AMT system. (Only relevant if you are " +
                                            "using the DMP option.)" +
                                            "\r\n" +
                                            "\r\n" +
                                            "\r\nExamples:" +
                                            "\r\n" +
                                            "\r\n#1 Adding a user named “MyUser” to the Intel_RCS namespace:" +
                                            "\r\n   RCSutils.exe /Permissions Add MyUser" +
                                            "\r\n" +
                                            "\r\n#2 Adding a user named “MyUser” to the Intel_RCS_Editor and " +
                                            "Intel_RCS_Systems " +
                                            "\r\n   namespaces:" +
                                            "\r\n   RCSutils.exe /Permissions Add MyUser /RCSnamespace " +
                                            "Systems Editor";

        /// <summary>
        /// Help for /Log, printed when GetLogArgs returns Usage or when /Log is the last argument.
        /// </summary>
        public const string UsageLog = "\r\nParameter:  /Log" +
                                    "\r\n\r\nDescription: Defines where errors and other log messages " +
                                    "are recorded" +
                                    "\r\n" +
                                    "\r\nParameter Syntax: /Log {Console | File <file path> | Silent}" +
                                    "\r\n\r\nValues:"+
                                    "\r\n   Console: Show log messages on the console screen" +
                                    "\r\n   File <file path>: Saves the log messages in a file" +
                                    "\r\n   Silent: Do not record any log messages (console or log " +
                                    "file)" +
                                    "\r\n\r\nNote: The /Log parameter is only necessary if you want to " +
                                    "change" +
                                    "\r\n      the default (Console). You can also record log messages to " +
                                    "the" +
                                    "\r\n      Console and a file, like this: /Log Console File <file " +
                                    "path>.";

        /// <summary>
        /// Compared by plain string equality, so no case folding applies; it is recognised both
        /// where a switch is expected and among a switch's values.
        /// </summary>
        public const string CMDUsage = "/?";
        /// <summary>
        /// Compared with the first argument minus its first character and without lowercasing, so
        /// "/examples" or "-examples" match but "/Examples" does not.
        /// </summary>
        public const string CMDExamples = "examples";
        /// <summary>
        /// Switch names are compared after LoadFlag strips the leading "/" or "-" and lowercases
        /// them; subcommands and values are lowercased by the Get*Args helpers before comparison.
        /// </summary>
        public const string CMDRCSCertificate = "certificate";
        public const string CMDRCSPermissions = "permissions";
        public const string CMDAdd = "add";
        public const string CMDRemove = "remove";
        public const string CMDValidate = "validate";
        public const string CMDEnumerate = "view";
        public const string CMDRCSNamespaces = "rcsnamespace";
        public const string CMDRCSCerdentials = "rcsuser";
        /// <summary>
        /// Values accepted after /RCSNamespace; GetNamespace ORs the matching WMINameSpace flag
        /// into WMINamespace for each one given.
        /// </summary>
        public const string CMDAll = "all";
        /// <summary>
        /// Selects WMINameSpaceClient, the same flag LoadFlag assigns when /Permissions is given
        /// without /RCSNamespace.
        /// </summary>
        public const string CMDClient = "rcs";
        public const string CMDOperator = "systems";
        public const string CMDDMP = "dmp";
        public const string CMDEditor = "editor";
        public const string CMDLog = "log";
        /// <summary>
        /// Values accepted after /Log; GetLogArgs allows console and file together, but silent only
        /// on its own.
        /// </summary>
        public const string CMDLogConsole = "console";
        public const string CMDLogFile = "file";
        public const string CMDLogSilent = "silent";

        /// <summary>
        /// Each top-level switch owns one bit. LoadFlag ORs a bit in once the switch is seen, which
        /// lets it reject a repeated switch as InvalidInputDuplicate and reject forbidden pairs of
        /// switches after the loop.
        /// </summary>
        [Flags]
        enum CMD
        {
            None = 0x00,
            Log = 0x01,
            RCSCertificate = 0x02,
            RCSPermissions = 0x04,
            RCSNameSpace = 0x08,
            RCSCredentials = 0x10,
        };

        /// <summary>
        /// Although marked [Flags], the values are sequential rather than single bits
        /// (CertificateEnumerate equals CertificateAdd | CertificateRemove). The code only ever
        /// assigns one whole value to _operation and tests it with switch cases.
        /// </summary>
        [Flags]
        public enum Operation
        {
            NoOperation = 0x000,
            CertificateAdd = 0x001,
            CertificateRemove = 0x002,
            CertificateEnumerate = 0x003,
            CertificateValidate = 0x004,
            PermissionsAdd = 0x005,
            PermissionsRemove = 0x006,
            PermissionsEnumerate = 0x007,
            PermissionsValidate = 0x008,
        };

        /// <summary>
        /// The state is reset to defaults first (console logging on, no namespace, no operation)
        /// because the parsing helpers only change what the arguments mention. Any parse result
        /// other than Success, including Usage after help was printed, skips execution and becomes
        /// Status.
        /// </summary>
        public CmdLineParams(string[] cmdLineArgs)
        {
            // Both flags start as true. Without a /Log switch, messages go to the console and
            // PrintError is not muted.
            _log = _console = true;
            _status = ReturnStatus.Success;
            WMINamespace = PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceNone;
            _operation = Operation.NoOperation;
            _message = string.Empty;

            _status = LoadFlag(cmdLineArgs);
            if (_status != ReturnStatus.Success)
            {
                return;
            }
            // Reached only after a fully successful parse; the execution result replaces the parse
            // result in Status.
            _status = VaildateAndExecuteArgs();
        }

        //Add File Specific Utilities
        public static bool FileHasPermissions(bool write, string absolutePath)
        {
            // A path that does not exist yet counts as accessible. VaildateAndExecuteLogArgs only
            // calls this for existing files and checks the parent folder of new ones itself.
            if (!File.Exists(absolutePath))
            {
                return true;
            }
            // The code-access permission is checked first, then real access is proven by opening
            // the file. Write mode uses a StreamWriter in append mode so existing content is not
            // truncated; read mode uses a StreamReader. Any exception while opening, such as a
            // lock or an ACL denial, yields false.
            if (SecurityManager.IsGranted(
                new FileIOPermission(write ? FileIOPermissionAccess.Write : FileIOPermissionAccess.Read, absolutePath)))
            {
                try
                {
                    if (write)
                    {
                        using (new StreamWriter(absolutePath, true)){
                            return true;
                        }
                    }
                    using (new StreamReader(absolutePath,true)){
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Maps a switch name, without its leading character, to the CMD that picks the help text.
        /// Only certificate, permissions and log have their own text, so every other name maps to
        /// None and gets the general help.
        /// </summary>
        private static CMD StrArgToCMD(string arg)
        {
            switch (arg.ToLower())
            {
                case CMDRCSPermissions:
                    return CMD.RCSPermissions;
                case CMDRCSCertificate:
                    return CMD.RCSCertificate;
                case CMDLog:
                    return CMD.Log;
                default:
                    return CMD.None;
            }
        }
        /// <summary>
        /// Called with pos on /RCSNamespace. It consumes every following token up to the next one
        /// that begins with "/", ORing one WMINameSpace flag into WMINamespace per token. It leaves
        /// pos on the last consumed token so the loop increment in LoadFlag moves past it. For
        /// "/RCSNamespace Systems Editor" the result is WMINameSpaceMonitoring | WMINameSpaceEdit.
        /// </summary>
        private ReturnStatus GetNamespace(string[] args, ref int pos)
        {
            ReturnStatus ret = ReturnStatus.Success;
            // No value at all, or a following switch other than "/?", is reported as MissingParam.
            // "/?" is let through so the loop can print the permissions help.
            if ((pos + 1 >= args.Length) || (args[pos + 1].StartsWith("/") && (args[pos + 1] != CMDUsage)))
            {
                _message = "RCSNamespace arguments";
                PrintErrorToConsole(ReturnStatus.MissingParam, _message);
                return ReturnStatus.MissingParam;
            }
            do
            {
                // Lowercased with the current culture, unlike the invariant lowering LoadFlag
                // applies to switch names.
                switch (args[++pos].ToLower())
                {
                    // Usage and invalid values set ret but do not leave the loop. Because "/?"
                    // starts with "/", the loop condition stops right after it. Flags from valid
                    // values that were already ORed in stay set.
                    case CMDUsage:
                        PrintUsage(CMD.RCSPermissions);
                        ret = ReturnStatus.Usage;
                        break;
                    case CMDAll:
                        WMINamespace |= PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceAll;
                        break;
                    case CMDClient:
                        WMINamespace |= PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceClient;
                        break;
                    case CMDOperator:
                        WMINamespace |= PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceMonitoring;
                        break;
                    case CMDEditor:
                        WMINamespace |= PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceEdit;
                        break;
                    case CMDDMP:
                        WMINamespace |= PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceDMP;
                        break;
                    // An unknown value is reported, but the remaining values are still read, so
                    // the method returns the last error status it saw.
                    default:
                        PrintErrorToConsole(ReturnStatus.InvalidParam, _message = args[pos]); 
                        ret = ReturnStatus.InvalidParam;
                        break;
                }
            } while ((pos + 1 < args.Length) && !args[pos + 1].StartsWith("/"));

            return ret;
        }
        /// <summary>
        /// Reads a user name and an optional password after pos into connParam. The Credentials
        /// object is created on first use, so LoadFlag and GetPermissionsArgs fill the same
        /// RCSUser. With no token after pos, or a following switch other than "/?", it returns
        /// Success without consuming anything and leaves connParam unchanged.
        /// </summary>
        private ReturnStatus GetAuthArgs(string[] args, ref int pos, ref Impersonate.Credentials connParam)
        {
            ReturnStatus ret = ReturnStatus.Success;
            if ((pos + 1 >= args.Length) || (args[pos + 1].StartsWith("/") && (args[pos + 1] != CMDUsage)))
            {
                return ret;
            }

            // A "/?" in either of the next two positions, as in "/RCSUser /?" or "/RCSUser name
            // /?", returns Usage; the caller prints the help.
            if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage)
                || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
            {
                ret = ReturnStatus.Usage;
            }
            else if ((pos + 1 >= args.Length) || args[pos + 1].StartsWith("/"))
            {
                PrintErrorToConsole(ReturnStatus.MissingParam, _message = "Credentials arguments");
                ret = ReturnStatus.MissingParam;
            }
            else
            {
                if (connParam == null)
                    connParam = new Impersonate.Credentials();

                // The user name is stored before the password test because
                // CheckNetworkServiceAccount inspects this Credentials object.
                connParam.UserName = args[++pos];
                // A password is taken only when the next token exists, is not empty, does not
                // start with "/", and the account is not recognised as Network Service. It is then
                // stored as a SecureString; otherwise UserNamePassword is null. If the account is
                // recognised, a token after it stays unconsumed, and LoadFlag rejects that token
                // as InvalidParam because it starts with neither "/" nor "-".
                connParam.UserNamePassword =
                    ((pos + 1 < args.Length) && !String.IsNullOrEmpty(args[pos + 1]) && (args[pos + 1][0] != '/') && !Impersonate.CheckNetworkServiceAccount(connParam)) ?
                    SecureStringUtil.String2SecureStr(args[++pos]) : null;
            }

            return ret;
        }
        /// <summary>
        /// Called with pos on /Log. It reads Console, File &lt;path&gt; and Silent values up to the
        /// next switch, and applies them to _console, _log and Logfile only after all have been
        /// read, so a rejected /Log leaves the defaults untouched. Usage is returned without
        /// printing; LoadFlag prints the /Log help.
        /// </summary>
        private ReturnStatus GetLogArgs(string[] args, ref int pos)
        {
            bool consoleFlag = false, logfileFlag = false, silentFlag = false;
            string logfileNameArg = "";
            if ((pos + 1 >= args.Length) || (args[pos + 1].StartsWith("/") && (args[pos + 1] != CMDUsage)))
            {
                PrintErrorToConsole(ReturnStatus.MissingParam, _message = "Log arguments");
                return ReturnStatus.MissingParam;
            }
            do
            {
                switch (args[++pos].ToLower())
                {
                    case CMDUsage:
                        return ReturnStatus.Usage;
                    case CMDLogConsole:
                        // Console may not repeat or follow Silent, File has the same rule, and
                        // Silent must be the only value. So "/Log Silent Console" and "/Log File x
                        // Silent" both fail with InvalidParam.
                        if (consoleFlag || silentFlag)
                        {
                            PrintErrorToConsole(ReturnStatus.InvalidParam, _message = args[pos]);
                            return ReturnStatus.InvalidParam;
                        }
                        consoleFlag = true;
                        break;
                    case CMDLogFile:
                        if (logfileFlag || silentFlag)
                        {
                            PrintErrorToConsole(ReturnStatus.InvalidParam, _message = args[pos]);
                            return ReturnStatus.InvalidParam;
                        }
                        logfileFlag = true;
                        // The file name is the next token unless that token is a switch. "/Log
                        // File /?" returns Usage, and "/Log File /Certificate ..." fails as
                        // MissedInputFile.
                        if ((pos + 1 < args.Length) && !args[pos + 1].StartsWith("/"))
                        {
                            logfileNameArg = args[++pos];
                            break;
                        }
                        if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage))
                        {
                            return ReturnStatus.Usage;
                        }
                        PrintErrorToConsole(ReturnStatus.MissedInputFile, _message = args[pos]);
                        return ReturnStatus.MissedInputFile;

                    case CMDLogSilent:
                        if (silentFlag || consoleFlag || logfileFlag)
                        {
                            PrintErrorToConsole(ReturnStatus.InvalidParam, _message = args[pos]);
                            return ReturnStatus.InvalidParam;
                        }
                        silentFlag = true;
                        break;
                    default:
                        PrintErrorToConsole(ReturnStatus.InvalidParam, _message = args[pos]);
                        return ReturnStatus.InvalidParam;
                }
            } while ((pos + 1 < args.Length) && !args[pos + 1].StartsWith("/") && (args[pos + 1] != CMDUsage));
            // Catches a file name given as an empty-string argument, which passes the "does not
            // start with /" test but leaves logfileNameArg empty.
            if (logfileFlag && string.IsNullOrEmpty(logfileNameArg))
            {
                PrintErrorToConsole(ReturnStatus.MissedInputFile, _message = "Log file name");
                return ReturnStatus.MissedInputFile;
            }
            // Naming any value without Console turns console output off. "/Log File c:\log.txt"
            // gives _console false and _log true; "/Log Console File c:\log.txt" keeps both true;
            // "/Log Silent" clears both, which mutes PrintError.
            if (!consoleFlag)
            {
                _console = false;
            }
            if (logfileFlag)
            {
                _log = true;
                Logfile = logfileNameArg;
            }
            if (silentFlag)
            {
                _log = false;
            }

            return ReturnStatus.Success;
        }
        /// <summary>
        /// Unlike the other helpers, this one runs with pos already on the file name. The file name
        /// is stored as given, and the next token, if it is not a switch, becomes the PFX password
        /// as a SecureString; pos ends on the last token used.
        /// </summary>
        private ReturnStatus GetCertificateFileArgs(string[] args, ref int pos, ref CertificateInstall.Certificate certFile)
        {
            // This repeats the caller's "/?" test, now counted from the file name, so "Add
            // c:\cert.pfx pwd /?" is also answered with Usage. GetCertificateArgs does the
            // printing.
            if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage)
                   || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
            {
                return ReturnStatus.Usage;
            }
            if (pos >= args.Length || args[pos].StartsWith("/"))
            {
                PrintErrorToConsole(ReturnStatus.MissingParam, _message = "Certificate File arguments");
                return ReturnStatus.MissingParam;
            }
            if (certFile == null)
            {
                certFile = new CertificateInstall.Certificate();
            }
            certFile.FileName = args[pos];
            certFile.FilePassword = 
                                       ((pos + 1 < args.Length) && !args[pos + 1].StartsWith("/")) ?
                                        SecureStringUtil.String2SecureStr(args[++pos]) : null;
            return ReturnStatus.Success;
        }
        /// <summary>
        /// Called with pos on /Certificate. It advances to the subcommand, records the matching
        /// Operation and, for Add, Remove and Validate, consumes the required value. Remove and
        /// Validate keep that value as CertInput.Thumbprint, while Add hands file and password to
        /// GetCertificateFileArgs. A Usage result prints the certificate help once, at the end.
        /// </summary>
        private ReturnStatus GetCertificateArgs(string[] args, ref int pos)
        {
            ReturnStatus ret = ReturnStatus.Success;

            // The pre-increment moves pos onto the subcommand, which must exist and may be "/?"
            // but no other switch.
            if ((++pos >= args.Length) || (args[pos].StartsWith("/") && (args[pos] != CMDUsage)))
            {
                PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSCertificate arguments");
                return ReturnStatus.MissingMandatoryParam;
            }

            // Created here, so CertInput is non-null after any /Certificate parse that gets past
            // the check above, including View.
            if (CertInput == null)
                CertInput = new CertificateInstall.Certificate();

            switch (args[pos].ToLower())
            {
                case CMDUsage:
                    ret = ReturnStatus.Usage;
                    break;
                case CMDAdd:
                    // _operation is set before the help and value checks, but it only matters when
                    // the whole parse returns Success.
                    _operation = Operation.CertificateAdd;
                    if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage)
                       || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
                    {
                        ret = ReturnStatus.Usage;
                        break;

                    }
                    // Moves onto the file name, which GetCertificateFileArgs then reads at that
                    // same position.
                    if ((++pos >= args.Length) || args[pos].StartsWith("/"))
                    {
                        PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSCertificate Add arguments");
                        ret = ReturnStatus.MissingMandatoryParam;
                        break;
                    }

                    ret = GetCertificateFileArgs(args, ref pos, ref CertInput);

                    break;
                case CMDRemove:
                    _operation = Operation.CertificateRemove;
                    if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage)
                      || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
                    {
                        ret = ReturnStatus.Usage;
                        break;

                    }
                    if ((++pos >= args.Length) || args[pos].StartsWith("/"))
                    {
                        PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSCertificate Remove arguments");
                        ret = ReturnStatus.MissingMandatoryParam;
                        break;
                    }
                    
                    // The thumbprint is kept exactly as typed and is passed later to
                    // CertificateInstall.RemoveCertificate.
                    CertInput.Thumbprint = args[pos];

                    break;
                case CMDEnumerate:
                    _operation = Operation.CertificateEnumerate;
                    // View takes no value. A token after it that is not a switch is left for
                    // LoadFlag, which rejects it as InvalidParam, as in "/Certificate View foo".
                    if (((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage))
                      || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
                    {
                        //capture "/certificate view /?"
                        ret = ReturnStatus.Usage;
                        break;
                    }
                    
                    break;
                case CMDValidate:
                    _operation = Operation.CertificateValidate;
                    if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage)
                    || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
                    {
                        ret = ReturnStatus.Usage;
                        break;

                    }
                    if ((++pos >= args.Length) || args[pos].StartsWith("/"))
                    {
                        PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSCertificate Validate arguments");
                        ret = ReturnStatus.MissingMandatoryParam;
                        break;
                    }
                    
                    CertInput.Thumbprint = args[pos];
                    break;
                default:
                    PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSCertificate command argument");
                    ret = ReturnStatus.InvalidParam; 
                    break;
            }

            if (ret == ReturnStatus.Usage)
            {
                PrintUsage(CMD.RCSCertificate);
            }

            return ret;
        }
        /// <summary>
        /// Called with pos on /Permissions. It follows the same pattern as GetCertificateArgs but
        /// stores the user or group name in RCSUser.UserName. RCSUser is created before the
        /// subcommand is examined, so every path past the first check leaves it non-null;
        /// VaildateAndExecutePermissionArgs reads User.UserName later.
        /// </summary>
        private ReturnStatus GetPermissionsArgs(string[] args, ref int pos)
        {
            ReturnStatus ret = ReturnStatus.Success;

            if ((++pos >= args.Length) || (args[pos].StartsWith("/") && (args[pos] != CMDUsage)))
            {
                PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSPermissions arguments");
                return ReturnStatus.MissingMandatoryParam;
            }

            if (RCSUser == null)
                RCSUser = new Impersonate.Credentials();

            switch (args[pos].ToLower())
            {
                case CMDUsage:
                    ret = ReturnStatus.Usage;
                    break;
                case CMDAdd:
                    // Add is the only permissions operation that VaildateAndExecutePermissionArgs
                    // carries out. Remove, View and Validate parse here but end in
                    // UnSupportedRequest.
                    _operation = Operation.PermissionsAdd;
                    if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage)
                        || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
                    {
                        ret = ReturnStatus.Usage;
                        break;

                    }
                    if ((++pos >= args.Length) || args[pos].StartsWith("/"))
                    {
                        PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSPermissions Add arguments");
                        ret = ReturnStatus.MissingMandatoryParam;
                        break;
                    }
                    RCSUser.UserName= args[pos];

                    break;
                case CMDRemove:
                    _operation = Operation.PermissionsRemove;
                    if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage)
                        || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
                    {
                        ret = ReturnStatus.Usage;
                        break;

                    }
                    if ((++pos >= args.Length) || args[pos].StartsWith("/"))
                    {
                        PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSPermissions Remove arguments");
                        ret = ReturnStatus.MissingMandatoryParam;
                        break;
                    }

                    RCSUser.UserName = args[pos];

                    break;
                case CMDEnumerate:

                    _operation = Operation.PermissionsEnumerate;
                    if (((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage))
                        || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
                    {
                        //capture "permission view /?"
                        ret = ReturnStatus.Usage;
                        break;
                    }

                    break;
                case CMDValidate:
                    _operation = Operation.PermissionsValidate;
                    if ((pos + 1 < args.Length) && (args[pos + 1] == CMDUsage)
                        || ((pos + 2 < args.Length) && (args[pos + 2] == CMDUsage)))
                    {
                        ret = ReturnStatus.Usage;
                        break;

                    }
                    // Validate consumes one value and then hands that position to GetAuthArgs,
                    // which reads the tokens after it as a user name and optional password into
                    // RCSUser.
                    if ((++pos >= args.Length) || args[pos].StartsWith("/"))
                    {
                        PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSPermissions Validate arguments");
                        ret = ReturnStatus.MissingMandatoryParam;
                        break;
                    }
                    ret = GetAuthArgs(args, ref pos, ref RCSUser);

                    break;
                default:
                    PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "RCSPermissions command argument");
                    ret = ReturnStatus.MissingMandatoryParam; 
                    break;
            }

            if (ret == ReturnStatus.Usage)
            {
                PrintUsage(CMD.RCSPermissions);
            }

            return ret;
        }
        /// <summary>
        /// Does nothing when logging is off after /Log Silent. Otherwise it calls
        /// Logging.InitConsoleLog(false) and then PrintError, and the parsing helpers report their
        /// errors through this method.
        /// </summary>
        public void PrintErrorToConsole(ReturnStatus error, string parameter = "")
        {
            if (!_log)
            {
                return;
            }
            Logging.InitConsoleLog(false);
            PrintError(error, parameter);
        }
        /// <summary>
        /// Turns a ReturnStatus into one line written with Logging.WriteErrorLog, where parameter
        /// names the offending argument or detail. Success and Usage share the "Success." text.
        /// Statuses without a case of their own, such as UnknownError, reach the default line,
        /// which appends parameter only when it is not empty.
        /// </summary>
        public void PrintError(ReturnStatus error, string parameter = "")
        {
            if (!_log)
            {
                return;
            }
            switch (error)
            {
                case ReturnStatus.Success:
                case ReturnStatus.Usage:
                    Logging.WriteErrorLog("Success. ");
                    break;
                case ReturnStatus.InvalidParam:
                    Logging.WriteErrorLog("Invalid parameter was found - " + parameter + ".");
                    break;
                case ReturnStatus.MissingMandatoryParam:
                    Logging.WriteErrorLog("Missing mandatory parameter - " + parameter + ".");
                    break;
                case ReturnStatus.MissingParam:
                    Logging.WriteErrorLog("Missing values when using " + parameter + " parameter.");
                    break;
                case ReturnStatus.InvalidInputDuplicate:
                    Logging.WriteErrorLog("The parameters contain duplicate data - " + parameter + ".");
                    break;
                case ReturnStatus.InvalidInputUserName:
                    Logging.WriteErrorLog("Invalid user name - " + parameter + ".");
                    break;
                case ReturnStatus.InvalidInputUserPassword:
                    Logging.WriteErrorLog("Invalid user name password - " + parameter + ".");
                    break;
                case ReturnStatus.InvalidInputFolder:
                    Logging.WriteErrorLog("Invalid folder path - " + parameter + ".");
                    break;
                case ReturnStatus.InvalidInputFile:
                    Logging.WriteErrorLog("Invalid file - " + parameter + ".");
                    break;
                case ReturnStatus.MissedInputFile:
                    Logging.WriteErrorLog("Missed file name - " + parameter + ".");
                    break;
                case ReturnStatus.InvalidFilePermissions:
                    Logging.WriteErrorLog("Missing permissions to access the file - " + parameter + ".");
                    break;
                case ReturnStatus.InvalidInputCertificate:
                    Logging.WriteErrorLog("Invalid certificate received- " + parameter + ".");
                    break;
                case ReturnStatus.InvalidCertificate:
                    Logging.WriteErrorLog("Invalid certificate - " + parameter + ".");
                    break;
                case ReturnStatus.FailedImpersonation:
                    Logging.WriteErrorLog("Failed to impersonate to the user - " + parameter + ".");
                    break;
                case ReturnStatus.FailedCreateX509Class:
                    Logging.WriteErrorLog("Failed to parse the certificate - " + parameter + ".");
                    break;
                case ReturnStatus.FailedOpenCertificateStore:
                    Logging.WriteErrorLog("Failed to access user certificate store - " + parameter + ".");
                    break;
                case ReturnStatus.FailedAddingCertificateToStore:
                    Logging.WriteErrorLog("Failed to add the certificate to the user certificate store - " + parameter + ".");
                    break;
                case ReturnStatus.FailedEnumarateCertificateInStore:
                    Logging.WriteErrorLog("Failed to get certificates from the user certificate store - " + parameter + ".");
                    break;
                case ReturnStatus.FailedValidatingCertificate:
                    Logging.WriteErrorLog("Failed to validate the certificate from the user certificate store - " + parameter + ".");
                    break;
                case ReturnStatus.FailedRemovingCertificateInStore:
                    Logging.WriteErrorLog("Failed to remove the certificate from the user certificate store - " + parameter + ".");
                    break;
                case ReturnStatus.UnSupportedRequest:
                    Logging.WriteErrorLog("This option is not supported yet - " + parameter + ".");
                    break;
                case ReturnStatus.FailedAddUser:
                    Logging.WriteErrorLog("Failed to add the user to the RCS required namespace- " + parameter + ".");
                    break;
                case ReturnStatus.CertificateNotFound:
                    Logging.WriteErrorLog("Certificate not found - " + parameter + ".");
                    break;
                default:
                    Logging.WriteErrorLog("Unknown error occurred. " + (String.IsNullOrEmpty(parameter) ? "" : parameter));
                    break;
            }
        }
        /// <summary>
        /// Static, so it ignores _log and prints help even under /Log Silent. Any CMD value other
        /// than None, RCSCertificate, RCSPermissions or Log prints nothing.
        /// </summary>
        private static void PrintUsage(CMD type)
        {
            Logging.InitConsoleLog(false);
            switch (type)
            {
                case CMD.None:
                    Logging.WriteErrorLog(UsageGeneral);
                    break;
                case CMD.RCSCertificate:
                    Logging.WriteErrorLog(UsageCert);
                    break;
                case CMD.RCSPermissions:
                    Logging.WriteErrorLog(UsagePermissions);
                    break;
                case CMD.Log:
                    Logging.WriteErrorLog(UsageLog);
                    break;
            }
        }
        /// <summary>
        /// Makes one pass over the arguments. Each top-level token must start with "/" or "-" and
        /// have at least one token after it, and its handler moves i to the last token it consumed
        /// so the loop's i++ lands on the next switch. Any error returns at once, except the pair
        /// checks after the loop. For example, "/Certificate Remove &lt;thumbprint&gt; /RCSUser
        /// MyUser pwd" sets RCSCertificate and RCSCredentials and returns Success.
        /// </summary>
        private ReturnStatus LoadFlag(string[] args)
        {
            CMD flags = CMD.None;
            ReturnStatus ret = ReturnStatus.Success;

            if (args.Length == 0)
            {
                PrintErrorToConsole(ReturnStatus.MissingMandatoryParam, _message = "CLI arguments");
                PrintUsage(CMD.None);
                return ReturnStatus.MissingMandatoryParam;
            }
            // Substring(1) drops the leading "/" or "-". "examples" writes the general usage after
            // Logging.InitConsoleLog(true) and stops with Usage.
            if (args[0].Substring(1) == CMDExamples)
            {
                Logging.InitConsoleLog(true);
                Logging.WriteErrorLog(UsageGeneral);
                return ReturnStatus.Usage;
            }
            if (args[0] == CMDUsage)
            {
                PrintUsage(CMD.None);
                return ReturnStatus.Usage;
            }
            for (int i = 0; i < args.Length; i++)
            {
                // A "/?" where a switch is expected prints the general help and returns Usage,
                // even if earlier switches were already parsed. "/Log Console /?" ends here
                // because GetLogArgs stops just before the "/?".
                if (args[i] == CMDUsage)
                {
                    PrintUsage(CMD.None);
                    ret = ReturnStatus.Usage;
                    return ret;
                }
                // A bare value where a switch should be is an InvalidParam, including a value that
                // a handler left unconsumed.
                if (!args[i].StartsWith("/") && !args[i].StartsWith("-"))
                {
                    PrintErrorToConsole(ReturnStatus.InvalidParam, _message = args[i]);
                    ret = ReturnStatus.InvalidParam;
                    PrintUsage(CMD.None);
                    return ret;
                }
                // A switch as the last token has no values, so it fails with MissingParam. The
                // help for that switch is printed through StrArgToCMD, or the general help when it
                // has none.
                if ((i + 1) == args.Length)
                {
                    PrintErrorToConsole(ReturnStatus.MissingParam, _message = args[i]);
                    PrintUsage(StrArgToCMD(args[i].Substring(1)));
                    ret = ReturnStatus.MissingParam;
                    return ret;
                }
                string lower = args[i].Substring(1);

                // Invariant lowering keeps switch matching independent of the current culture.
                switch (lower.ToLower(System.Globalization.CultureInfo.InvariantCulture))
                {
                case CMDRCSCertificate:
                    if ((flags & CMD.RCSCertificate) == CMD.RCSCertificate)
                    {
                        PrintErrorToConsole(ReturnStatus.InvalidInputDuplicate, _message = lower);
                        return ReturnStatus.InvalidInputDuplicate;
                    }
                    flags |= CMD.RCSCertificate;
                    // The handler receives i by reference and leaves it on the last token it used.
                    if ((ret = GetCertificateArgs(args, ref i)) != ReturnStatus.Success)
                    {
                        return ret;
                    }
                    break;
                case CMDLog:
                    if ((flags & CMD.Log) == CMD.Log)
                    {
                        PrintErrorToConsole(ReturnStatus.InvalidInputDuplicate, _message = lower);
                        return ReturnStatus.InvalidInputDuplicate;
                    }
                    flags |= CMD.Log;
                    if((ret = GetLogArgs(args, ref i)) != ReturnStatus.Success)
                    {
                        if (ret == ReturnStatus.Usage)
                        {
                            PrintUsage(CMD.Log);
                        }
                        return ret;
                    }
                    break;
                case CMDRCSPermissions:
                    if ((flags & CMD.RCSPermissions) == CMD.RCSPermissions)
                    {
                        PrintErrorToConsole(ReturnStatus.InvalidInputDuplicate, _message = lower);
                        return ReturnStatus.InvalidInputDuplicate;
                    }
                    flags |= CMD.RCSPermissions;
                    if ((ret = GetPermissionsArgs(args, ref i)) != ReturnStatus.Success)
                    {
                        return ret;
                    }
                    break;
                // The namespace and credentials bits are set only after their handlers succeed,
                // while the other three bits are set before the handler runs. Either way, any
                // handler failure returns at once.
                case CMDRCSNamespaces:
                    if ((flags & CMD.RCSNameSpace) == CMD.RCSNameSpace)
                    {
                        PrintErrorToConsole(ReturnStatus.InvalidInputDuplicate, _message = lower);
                        return ReturnStatus.InvalidInputDuplicate;
                    }
                    else if ((ret = GetNamespace(args, ref i)) != ReturnStatus.Success)
                    {
                        return ret;
                    }
                    flags |= CMD.RCSNameSpace;
                    break;
                case CMDRCSCerdentials:
                    if ((flags & CMD.RCSCredentials) == CMD.RCSCredentials)
                    {
                        PrintErrorToConsole(ReturnStatus.InvalidInputDuplicate, _message = lower);
                        return ReturnStatus.InvalidInputDuplicate;
                    }
                    // A Usage result from /RCSUser prints the certificate help, which is the page
                    // that documents /RCSUser.
                    if ((ret = GetAuthArgs(args, ref i, ref this.RCSUser)) != ReturnStatus.Success)
                    {
                        if (ret == ReturnStatus.Usage)
                        {
                            PrintUsage(CMD.RCSCertificate);
                        }
                        return ret;
                    }
                    flags |= CMD.RCSCredentials;
                    break;
                default:
                    PrintErrorToConsole(ReturnStatus.InvalidParam, _message = lower);
                    return ReturnStatus.InvalidParam;
                }
            }
            if (flags == CMD.None)
            {
                PrintErrorToConsole(ReturnStatus.InvalidParam, _message = CMDUsage);
                ret = ReturnStatus.InvalidParam;
            }

            // /Permissions without /RCSNamespace defaults to the Client namespace, the value the
            // /Permissions help names as its default.
            if ((flags & CMD.RCSPermissions) != CMD.None)
            {
                if (WmiNameSpace == PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceNone)
                {
                    WMINamespace = PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceClient;
                }
            }
            /* Invalid Parameters Use*/
            if ((flags & (CMD.RCSCertificate | CMD.RCSPermissions)) == (CMD.RCSCertificate | CMD.RCSPermissions))
            {
                // The forbidden pairs are /Certificate with /Permissions, /RCSNamespace with
                // /RCSUser or /Certificate, and /Permissions with /RCSUser. These checks do not
                // return early, so two violations print two errors and ret keeps the last one.
                PrintErrorToConsole(ReturnStatus.InvalidParam, _message = CMDRCSCertificate);
                ret = ReturnStatus.InvalidParam;
            }
            if (((flags & (CMD.RCSNameSpace | CMD.RCSCredentials)) == (CMD.RCSNameSpace | CMD.RCSCredentials)) || 
               ((flags & (CMD.RCSCertificate | CMD.RCSNameSpace)) == (CMD.RCSCertificate | CMD.RCSNameSpace)))
            {
                PrintErrorToConsole(ReturnStatus.InvalidParam, _message = CMDRCSNamespaces);
                ret = ReturnStatus.InvalidParam;
            }
            if ((flags & (CMD.RCSPermissions | CMD.RCSCredentials)) == (CMD.RCSPermissions | CMD.RCSCredentials))
            {
                PrintErrorToConsole(ReturnStatus.InvalidParam, _message = CMDRCSCerdentials);
                ret = ReturnStatus.InvalidParam;
            }
           
            return ret;
        }

        /// <summary>
        /// Applies the settings that GetLogArgs collected. It runs first among the execution steps
        /// so that later errors reach the chosen outputs. Under /Log Silent it closes the log file;
        /// otherwise a Logfile path is resolved against the current directory, checked, and opened
        /// through Logging.InitErrorLog.
        /// </summary>
        private ReturnStatus VaildateAndExecuteLogArgs()
        {
            // Passes _log && _console to Logging.InitConsoleLog to say whether console output
            // stays on.
            Logging.InitConsoleLog(true, _log && _console);
            if (!_log)
            {
                Logging.CloseLogFile();
            }
            else
            {
                if (_console)
                {
                    Logging.InitConsoleLog(true);
                }
                if (!string.IsNullOrEmpty(Logfile))
                {
                    // Relative names become absolute here, so Logfile reports the full path
                    // afterwards. Path.GetFullPath throws for a malformed path, and this method
                    // does not catch that exception.
                    Logfile = Path.GetFullPath(Logfile);
                    // An empty file name means the path ends in a directory separator, as in
                    // "c:\logs\".
                    if (Path.GetFileName(Logfile) == "")
                    {
                        PrintErrorToConsole(ReturnStatus.InvalidInputFile, _message = Logfile);
                        return ReturnStatus.InvalidInputFile;
                    }
                    string LogFileDir = Path.GetDirectoryName(Logfile);
                    // An existing file must be openable for appending. A new file only needs an
                    // existing parent folder, because FileHasPermissions reports true for a
                    // missing file anyway.
                    if (File.Exists(Logfile))
                    {
                        if (!FileHasPermissions(true, Logfile))
                        {
                            PrintErrorToConsole(ReturnStatus.InvalidFilePermissions, _message = Logfile);
                            return ReturnStatus.InvalidFilePermissions;
                        }
                    }
                    else if (LogFileDir == null || !Directory.Exists(LogFileDir))
                    {
                        PrintErrorToConsole(ReturnStatus.InvalidInputFolder, _message = Logfile);
                        return ReturnStatus.InvalidInputFolder;
                    }
                    // A false result means Logging could not open the file, which is reported as
                    // InvalidInputFile.
                    if (!Logging.InitErrorLog(Logfile, true))
                    {
                        PrintErrorToConsole(ReturnStatus.InvalidInputFile, _message = Logfile);
                        return ReturnStatus.InvalidInputFile;
                    }
                }
            }
            return ReturnStatus.Success;
        }
        /// <summary>
        /// Runs after every successful parse. Permission operations have no case in the switch and
        /// pass through as Success, so VaildateAndExecutePermissionArgs can handle them. An
        /// exception thrown outside the Add branch's own handler is reported as UnknownError, with
        /// its text in Message.
        /// </summary>
        private ReturnStatus VaildateAndExecuteCertificateArgs()
        {
            string CurrentUser = string.Empty;
            try
            {
                // The identity of the running process decides whether a Network Service request
                // has to be re-launched.
                CurrentUser = Impersonate.GetCurrentUser();
                if (String.IsNullOrEmpty(CurrentUser))
                {
                    PrintErrorToConsole(ReturnStatus.UnknownError, _message = "Failed to get user identity from OS. ");
                    return ReturnStatus.UnknownError;
                }

                switch (_operation)
                {
                    // Installs through the RCS WMI provider, then returns the status of
                    // CertificateInstall.InstallRootAndIntermediate. A failure in
                    // RCS_AddCertificate arrives as an exception; its text goes to Message and
                    // FailedAddingCertificateToStore is returned without printing.
                    case Operation.CertificateAdd:
                        CertificateInstall.AddFileReadPermission(CertInput, User);

                        try
                        {
                            RCS_AddCertificate();
                            return CertificateInstall.InstallRootAndIntermediate(CertInput);
                        }
                        catch (Exception ex)
                        {
                            this._message = ex.Message;
                            return ReturnStatus.FailedAddingCertificateToStore;
                        }
             
                    case Operation.CertificateEnumerate:
                        // When the target account is Network Service and this process runs as
                        // neither Network Service nor SYSTEM, the same command line is re-run as a
                        // scheduled job. The Task Scheduler copy is registered as SYSTEM, so it
                        // passes this test and works on the store directly instead of scheduling
                        // again.
                        if (Impersonate.CheckNetworkServiceAccount(User) &&
                             !Impersonate.CheckNetworkServiceAccount(CurrentUser) &&
                             !Impersonate.CheckSystemAccount(CurrentUser))
                        {
                            return RunToolAsServiceUser();
                        }

                        // On success the helper's output text is logged and Message is cleared. On
                        // failure the helper's text stays in Message.
                        if (CertificateInstall.EnumerateStore(RCSUser, out _message) != ReturnStatus.Success)
                        {
                            return ReturnStatus.FailedEnumarateCertificateInStore;
                        }
                        Logging.WriteErrorLog("Enumerating the user certificate store succeeded. " + _message);
                        _message = string.Empty;
                        break;
                    case Operation.CertificateRemove:
                        if (Impersonate.CheckNetworkServiceAccount(User) &&
                                !Impersonate.CheckNetworkServiceAccount(CurrentUser) &&
                                !Impersonate.CheckSystemAccount(CurrentUser))
                        {
                            return RunToolAsServiceUser();
                        }

                        if (CertificateInstall.RemoveCertificate(CertInput.Thumbprint,RCSUser,out this._message) != ReturnStatus.Success)
                        {
                            return ReturnStatus.FailedRemovingCertificateInStore;
                        }
                        Logging.WriteErrorLog("Removing the certificate from the user certificate store succeeded. " + _message);
                        _message = string.Empty;
                        break;
                    case Operation.CertificateValidate:
                        if (Impersonate.CheckNetworkServiceAccount(User) &&
                                !Impersonate.CheckNetworkServiceAccount(CurrentUser) &&
                                !Impersonate.CheckSystemAccount(CurrentUser))
                        {
                            return RunToolAsServiceUser();
                        }

                        if (CertificateInstall.ValidateCertificate(CertInput.Thumbprint, RCSUser, out this._message) != ReturnStatus.Success)
                        {
                            return ReturnStatus.FailedValidatingCertificate;
                        }
                        Logging.WriteErrorLog("Verifying the certificate from the user certificate store succeeded. " + _message);
                        _message = string.Empty;
                        break;
                    // Reached when only /Log or /RCSUser was given, as in "/Log Console". Parsing
                    // succeeds but nothing runs, and the result is MissingMandatoryParam with no
                    // message printed.
                    case Operation.NoOperation:
                        return ReturnStatus.MissingMandatoryParam;
                }
            }
            catch (Exception ex)
            {
                PrintErrorToConsole(ReturnStatus.UnknownError, _message = ex.Message);
                return ReturnStatus.UnknownError;
            }
            return ReturnStatus.Success;
        }
        /// <summary>
        /// Loads the PFX file with its password, re-exports it as PFX, and passes the Base64 text
        /// to the AddCertificate method of RCS_Admin_RemoteConfigurationService in the
        /// Root\Intel_RCS_Editor WMI namespace. A ReturnValue of 0 maps to Success and any other
        /// integer to FailedAddingCertificateToStore. Other failures leave the method as exceptions
        /// carrying a readable message.
        /// </summary>
        private ReturnStatus RCS_AddCertificate()
        {
            string methodUsed = "AddCertificate";
            try
            {
                // UserKeySet places the private key in the current user's key store, PersistKeySet
                // keeps it after the object is released, and Exportable lets Export write the
                // private key into the PFX.
                string certString = Convert.ToBase64String(new X509Certificate2(CertInput.FileName, CertInput.FilePassword,
                                    X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet)
                                    .Export(X509ContentType.Pfx));

                // The scope has no server part, so the class is bound on the local machine.
                ManagementClass managementClass = new ManagementClass(@"Root\Intel_RCS_Editor", "RCS_Admin_RemoteConfigurationService", new ObjectGetOptions());
                ManagementBaseObject par = managementClass.GetMethodParameters(methodUsed);
                par["Certificate"] = certString;
                ManagementBaseObject output = managementClass.InvokeMethod(methodUsed, par, null);
                Logging.WriteErrorLog("Adding the Certificate succeeded. " + _message);
                _message = string.Empty;

                Int32 retVal;
                // ReturnValue is read as text and then parsed, so any integer type from the
                // provider is accepted. A non-numeric value raises a ManagementException, which
                // the handler below then processes.
                if (!Int32.TryParse(output["ReturnValue"].ToString(), out retVal))
                {
                    throw new ManagementException("Invalid return value type: " + output["ReturnValue"].GetType());                    
                }
                if (retVal == 0) return ReturnStatus.Success;
                return ReturnStatus.FailedAddingCertificateToStore;
            }
            catch (CryptographicException cryptoEx)
            {
                // Matches the text Windows reports for a wrong PFX password and replaces it with a
                // short message, which VaildateAndExecuteCertificateArgs puts into Message.
                if (cryptoEx.Message.Contains("network password"))
                {
                    throw new Exception("Invalid password specified");
                }
                else
                {
                    throw cryptoEx;
                }
            }
            catch (ManagementException mgEx)
            {
                switch (mgEx.ErrorCode)
                {
                    // On a provider failure the error's Description is parsed as XML, and the text
                    // of its first Message element is reported. XmlResolver is null, so no
                    // external resources are fetched during parsing.
                    case ManagementStatus.ProviderFailure:
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(mgEx.ErrorInformation["Description"].ToString());
                        string remoteServiceEx = xmlDoc.SelectSingleNode("//Message").InnerText;
                        throw new Exception("Error in RCS (" + mgEx.ErrorCode + ":" + remoteServiceEx + ")");
                    // Any other WMI error code is reported as a failure to reach the RCS, with the
                    // code appended.
                    default:
                        throw new Exception("Error adding the certificate - failed to contact RCS. "
                            + "Please make sure RCS is running on this computer and you have administrator access to it ("
                            + mgEx.ErrorCode + ")");
                }
            }
        }
        /// <summary>
        /// Re-runs this executable with the same arguments as a scheduled job. It tries a one-time
        /// Task Scheduler task first, and falls back to at.exe if the scheduler cannot be connected
        /// or throws. The log file is closed while the copy runs, so that process can write to it,
        /// and reopened afterwards. The copy's own output never reaches this console.
        /// </summary>
        protected ReturnStatus RunToolAsServiceUser()
        {
            try
            {
                CertificateInstall.Certificate certFile = new CertificateInstall.Certificate();
                // The executable path is the part of Environment.CommandLine before its first
                // space, with quotes removed. A space always exists because this runs only when
                // arguments were given. User is then granted read access to that file through
                // CertificateInstall.AddFileReadPermission.
                certFile.FileName = Environment.CommandLine.Substring(0, Environment.CommandLine.IndexOf(' ')).Trim('"');
                CertificateInstall.AddFileReadPermission(certFile, User);

                TaskSchedulerClass scheduler = new TaskSchedulerClass();
                // Null arguments connect to the local Task Scheduler with the current credentials.
                // If the connection is not made, the code goes on to the at.exe route.
                scheduler.Connect(null, null, null, null);

                if (scheduler.Connected)
                {
                    int retryCounter;
                    ITaskDefinition task = scheduler.NewTask(0);
                    task.RegistrationInfo.Author = "SCSUtilsCLI.exe";
                    task.RegistrationInfo.Date = System.DateTime.Now.ToString("s");
                    task.RegistrationInfo.Description = "One time task to run as the Network Service account to install RCS certificate";
                    task.Settings.Compatibility = _TASK_COMPATIBILITY.TASK_COMPATIBILITY_V1;

                    ITimeTrigger trigger = (ITimeTrigger)task.Triggers.Create(_TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME);
                    trigger.Id = "Time" + System.DateTime.Now.ToString("s");
                    // The trigger starts and ends at the current time, written in the sortable "s"
                    // format. The loop below also starts the task explicitly with Run.
                    trigger.EndBoundary = trigger.StartBoundary = System.DateTime.Now.ToString("s");

                    IExecAction execAction = (IExecAction)task.Actions.Create(_TASK_ACTION_TYPE.TASK_ACTION_EXEC);
                    execAction.Id = "ActionSCSUtilsCLI.exe";
                    execAction.Path = Environment.CommandLine.Substring(0, Environment.CommandLine.IndexOf(' ')).Trim('"');
                    // Arguments are everything after the first space, so the copy repeats exactly
                    // the same request, including any /Log File path.
                    execAction.Arguments = Environment.CommandLine.Substring(Environment.CommandLine.IndexOf(' ')).Trim(' ');
                    execAction.WorkingDirectory = Environment.CurrentDirectory;

                    ITaskFolder rootFolder = scheduler.GetFolder("\\");
                    // Registered, or replaced if present, under the fixed name Temporary_SCSUtils,
                    // as NT AUTHORITY\SYSTEM with service-account logon, so no password is passed.
                    IRegisteredTask regTask = rootFolder.RegisterTaskDefinition(
                        "Temporary_SCSUtils", task,
                        System.Convert.ToInt32(_TASK_CREATION.TASK_CREATE_OR_UPDATE),
                        "NT AUTHORITY\\SYSTEM", null,
                        _TASK_LOGON_TYPE.TASK_LOGON_SERVICE_ACCOUNT,
                        "");

                    Logging.WriteErrorLog("Waiting for the task scheduler to run the requested task using the Network Service account (can take up to 60 seconds).");

                    //close the opened log file because we are about to run the same exe, and the log file cant be shared
                    Logging.CloseLogFile();

                    // After an initial 2 s, while LastTaskResult is not 0, the task is run up to 3
                    // times. Each run is checked every 4 s, up to 6 times (i counts 0 to 5), and
                    // the waiting stops early once the result is 0. The longest wait is therefore
                    // 2 + 3 × 24 = 74 seconds.
                    retryCounter = 0;
                    Thread.Sleep(2000);
                    while (regTask.LastTaskResult != 0 && retryCounter++ < 3)
                    {
                        regTask.Run(null);
                        int i = 0;
                        do
                        {
                            System.Threading.Thread.Sleep(4000);
                            if (regTask.LastTaskResult == 0)
                            {
                                break;
                            }
                        } while (i++ < 5);
                    }

                    //reinit the log file so that anything logged after will be new messages
                    Logging.InitErrorLog(null, false);
                    Logging.WriteConsoleLog("Results of tasks run using the Network Service account cannot be shown on the Console. If the /Log File parameter was supplied, the results are recorded in the log file. Some failures are only recorded in the Windows Event Log.");

                    // The temporary task is deleted, and Success is returned whatever
                    // LastTaskResult last showed.
                    rootFolder.DeleteTask("Temporary_SCSUtils", 0);
                    return ReturnStatus.Success;
                }
            }
            catch (Exception ex)
            {
                // A scheduler failure is not final. The log is reopened, the exception text is
                // kept in Message, and the at.exe route below is tried.
                Logging.InitErrorLog(null, false);
                this._message = ex.Message;
            }
            try
            {
                using (Process procNS = new Process())
                {
                    procNS.StartInfo.UseShellExecute = false;
                    procNS.StartInfo.RedirectStandardOutput = true;
                    procNS.StartInfo.CreateNoWindow = false;
                    procNS.StartInfo.FileName = "at.exe";
                    // at.exe receives the next minute in 24-hour HH:mm form, then /interactive,
                    // then the current directory joined with the executable path and the original
                    // arguments.
                    procNS.StartInfo.Arguments = DateTime.Now.AddMinutes(1).ToString("HH:mm").Trim('Z') + " /interactive " +
                        Environment.CurrentDirectory + "\\" +
                        Environment.CommandLine.Substring(0, Environment.CommandLine.IndexOf(' ')).Trim('"') + " " +
                        Environment.CommandLine.Substring(Environment.CommandLine.IndexOf(' ')).Trim(' ');

                    Logging.WriteErrorLog("Waiting for the task scheduler to run the requested task using the Network Service account (can take up to 60 seconds).");

                    //close the opened log file because we are about to run the same exe, and the log file cant be shared
                    Logging.CloseLogFile();

                    procNS.Start();
                    string txtoutput = procNS.StandardOutput.ReadToEnd();
                    // The output is read to the end before WaitForExit, so a full
                    // redirected-output buffer cannot block the wait.
                    procNS.WaitForExit();

                    // The text after the first '=' in at.exe's output is taken as the job
                    // identifier. If no '=' appears, the job counts as not scheduled and
                    // FailedImpersonation is returned.
                    string[] split = txtoutput.Split('=');
                    if (split.Length > 1)
                    {
                        // Waits a full minute so that the job, scheduled for the next minute, has
                        // started before it is deleted with "<id> /DELETE /YES". The same Process
                        // object is reused, and at.exe's reply to the delete is left in Message.
                        System.Threading.Thread.Sleep(60000);
                        procNS.StartInfo.Arguments = split[1].Replace("\r\n", " ") + " /DELETE /YES";
                        procNS.Start();
                        _message = procNS.StandardOutput.ReadToEnd();
                        procNS.WaitForExit();

                        //reinit the log file so that anything logged after will be new messages
                        Logging.InitErrorLog(null, false);
                        return ReturnStatus.Success;
                    }
                    else
                    {
                        //reinit the log file so that anything logged after will be new messages
                        Logging.InitErrorLog(null, false);
                        Logging.WriteConsoleLog("Results of tasks run using the Network Service account cannot be shown on the Console. If the /Log File parameter was supplied, the results are recorded in the log file. Some failures are only recorded in the Windows Event Log.");
                        return ReturnStatus.FailedImpersonation;
                    }
                }
            }
            catch(Exception ex)
            {
                this._message = ex.Message;
                Logging.InitErrorLog(null, false);
                return ReturnStatus.FailedImpersonation;
            }
        }
        /// <summary>
        /// Only PermissionsAdd does any work. It calls PermissionsUtils.AddRCSACLs with the parsed
        /// user and namespaces, and a non-zero result becomes FailedAddUser with Message set to
        /// code(detail). Certificate operations have no case here and fall through as Success.
        /// </summary>
        private ReturnStatus VaildateAndExecutePermissionArgs()
        {
            try
            {
                switch (_operation)
                {
                    case Operation.PermissionsAdd:
                        // User is non-null here because GetPermissionsArgs creates RCSUser before
                        // setting _operation.
                        int retValue = PermissionsUtils.PermissionsUtils.AddRCSACLs(this.User.UserName, this.WmiNameSpace, out _message);
                        if (retValue != 0)
                        {
                            PrintErrorToConsole(ReturnStatus.FailedAddUser, _message = retValue + "(" + _message + ")");
                            return ReturnStatus.FailedAddUser;
                        }
                        break;
                    case Operation.PermissionsEnumerate:
                        // View, Remove and Validate parse successfully but are refused here with
                        // UnSupportedRequest.
                        PrintErrorToConsole(ReturnStatus.UnSupportedRequest, _message = "RCSPermissions View");
                        return ReturnStatus.UnSupportedRequest;
                    case Operation.PermissionsRemove:
                        PrintErrorToConsole(ReturnStatus.UnSupportedRequest, _message = "RCSPermissions Remove");
                        return ReturnStatus.UnSupportedRequest;
                    case Operation.PermissionsValidate:
                        PrintErrorToConsole(ReturnStatus.UnSupportedRequest, _message = "RCSPermissions Validate");
                        return ReturnStatus.UnSupportedRequest;
                    case Operation.NoOperation:
                        return ReturnStatus.MissingMandatoryParam;
                }
            }
            catch (Exception ex)
            {
                PrintErrorToConsole(ReturnStatus.UnknownError, _message = ex.Message);
                return ReturnStatus.UnknownError;
            }
            return ReturnStatus.Success;
        }
         
        /// <summary>
        /// Log settings are applied first so errors from the later steps reach the chosen outputs.
        /// Then the certificate step and the permission step run, each returning Success for the
        /// other's operations, and the sequence stops at the first failure.
        /// </summary>
        private ReturnStatus VaildateAndExecuteArgs()
        {
            ReturnStatus ret;
            if ((ret = VaildateAndExecuteLogArgs()) != ReturnStatus.Success)
            {
                return ret;
            }
            if ((ret = VaildateAndExecuteCertificateArgs()) != ReturnStatus.Success)
            {
                return ret;
            }
            if ((ret = VaildateAndExecutePermissionArgs()) != ReturnStatus.Success)
            {
                return ret;
            }
            return ReturnStatus.Success;
        }

        /// <summary>
        /// Usage counts as a result other than Success, so any help output in the constructor stops
        /// the run before execution.
        /// </summary>
        public enum ReturnStatus
        {
            Success = 0,
            Usage = 1,
            MissingMandatoryParam = 2,
            MissingParam = 3,
            InvalidInputDuplicate = 4,
            InvalidInputUserName = 5,
            InvalidInputUserPassword = 6,
            InvalidInputFolder = 7,
            InvalidInputFile = 8,
            MissedInputFile = 9,
            InvalidFilePermissions = 10,
            InvalidInputCertificate = 11,
            InvalidParam = 12,
            FailedImpersonation = 13,
            FailedCreateX509Class = 14,
            FailedOpenCertificateStore = 15,
            FailedAddingCertificateToStore = 16,
            FailedEnumarateCertificateInStore = 17,
            FailedAddUser = 18,
            UnSupportedRequest = 19,
            UnknownError = 20,
            FailedRemovingCertificateInStore = 21,
            InvalidCertificate = 22,
            CertificateNotFound = 23,
            FailedValidatingCertificate = 24
        };
        /// <summary>
        /// False only after /Log Silent; PrintError and PrintErrorToConsole then write nothing.
        /// </summary>
        private bool _log;
        /// <summary>
        /// Cleared when /Log lists values that do not include Console.
        /// </summary>
        private bool _console;
        /// <summary>
        /// Shared by GetAuthArgs and GetPermissionsArgs and created by whichever runs first. It
        /// stays null when neither runs, as with "/Certificate Add file.pfx".
        /// </summary>
        protected Impersonate.Credentials RCSUser;
        /// <summary>
        /// Created by GetCertificateArgs. FileName and FilePassword are set for Add; Thumbprint is
        /// set for Remove and Validate.
        /// </summary>
        protected CertificateInstall.Certificate CertInput;
        /// <summary>
        /// Built up with |= by GetNamespace; LoadFlag sets it to WMINameSpaceClient when
        /// /Permissions ran without /RCSNamespace.
        /// </summary>
        protected PermissionsUtils.PermissionsUtils.WMINameSpace WMINamespace;
        /// <summary>
        /// Assigned only in the constructor: first the parse result, then the execution result when
        /// parsing succeeded.
        /// </summary>
        private readonly ReturnStatus _status;
        /// <summary>
        /// Holds the last reported argument or error detail, and also receives output text from
        /// CertificateInstall and at.exe. The successful certificate branches clear it again.
        /// </summary>
        private string _message;
        /// <summary>
        /// Set by the certificate and permissions parsers and read by both execution steps to
        /// decide what to run.
        /// </summary>
        private Operation _operation;

        /// <summary>
        /// Null until /Log File is parsed. VaildateAndExecuteLogArgs then replaces the typed path
        /// with the full path.
        /// </summary>
        public string Logfile
        {
            get;
            private set;
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }

        public ReturnStatus Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Returns RCSUser, which may be null.
        /// </summary>
        public Impersonate.Credentials User
        {
            get { return RCSUser; }
        }

        public CertificateInstall.Certificate Cert
        {
            get { return CertInput; }
        }

        public PermissionsUtils.PermissionsUtils.WMINameSpace WmiNameSpace
        {
            get { return WMINamespace; }
        }

        /// <summary>
        /// Builds a readable list for a WMINameSpace value. If every bit of WMINameSpaceAll is set,
        /// it returns "All namespaces" on its own. Otherwise each flag that is set adds its label
        /// in the fixed order RCS, Systems, Editor, DMP, separated by ", ". For example, Monitoring
        /// and Edit give "Systems(Intel_RCS_System), Editor(Intel_RCS_Editor)" when they do not
        /// cover WMINameSpaceAll.
        /// </summary>
        public static string GetWmiNameSpace(PermissionsUtils.PermissionsUtils.WMINameSpace wmiNameSpaces)
        {
            StringBuilder nameSpaces = new StringBuilder();

            if ((wmiNameSpaces & PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceAll) == PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceAll)
            {
                nameSpaces.Append("All namespaces");
                return nameSpaces.ToString();
            }
            if ((wmiNameSpaces & PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceClient) != 0)
            {
                nameSpaces.Append("RCS(Intel_RCS)");
            }
            if ((wmiNameSpaces & PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceMonitoring) != 0)
            {
                if (nameSpaces.Length > 0) nameSpaces.Append(", ");
                nameSpaces.Append("Systems(Intel_RCS_System)");
            }
            if ((wmiNameSpaces & PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceEdit) != 0)
            {
                if (nameSpaces.Length > 0) nameSpaces.Append(", ");
                nameSpaces.Append("Editor(Intel_RCS_Editor)");
            }
            if ((wmiNameSpaces & PermissionsUtils.PermissionsUtils.WMINameSpace.WMINameSpaceDMP) != 0)
            {
                if (nameSpaces.Length > 0) nameSpaces.Append(", ");
                nameSpaces.Append("DMP(Intel_RCS_Master_Password)");
            }

            return nameSpaces.ToString();
        }
        /// <summary>
        /// False after /Log Silent, when nothing is logged.
        /// </summary>
        public bool Log
        {
            get
            {
                return _log;
            }
        }
    };
}
