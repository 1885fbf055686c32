/*
 * Command-line tool that encrypts or decrypts a file with a password by calling
 * SylaVex.Utils.SCSEncryption and reports the result as a process exit code. Main first runs
 * ParseAndValidate, which fills the static fields with the mode, full paths and password. Only if
 * that returns Success does Main pass those fields to EncryptFile. Encryption prepends a fixed
 * marker to the file bytes before handing them to the library. Decryption strips that marker again
 * if it is present. Every path ends in PrintErrorToConsole, and the ReturnStatus value doubles as
 * the exit code.
 */
namespace SCSEncryption
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Security;
    using System.Security.Cryptography;
    using System.Text;
    using System.Runtime.InteropServices;
    using SylaVex.Utils;
    using static SylaVex.Utils.SCSEncryption;

    /// <summary>
    /// The encrypt entry class.
    /// </summary>
    internal class Program
    {
        #region CommadlineConstraintes
        ///////////////////////////////////////////////////
        /// arguments
        private const string CMDUsage = "/?";
        /// <summary>
        /// Verb and option constants are compared against arguments upper-cased with the invariant
        /// culture, so they must stay upper case for "Encrypt" or "/output" to match.
        /// </summary>
        private const string CMDEncryption = "ENCRYPT";
        private const string CMDDecryption = "DECRYPT";
        /// <summary>
        /// Only recognised trailing option; it must be followed by a value.
        /// </summary>
        private const string CMDoutput = "/OUTPUT";
        #endregion


        /// <summary>
        /// Shared state written by ParseAndValidate and read by Main when calling EncryptFile; both
        /// paths become full paths once validation succeeds.
        /// </summary>
        private static string _input = String.Empty;
        private static string _output = String.Empty;
        /// <summary>
        /// Stays null until the third argument is parsed, so EncryptFile treats a failed parse as a
        /// missing password.
        /// </summary>
        private static SecureString _password = null;
        /// <summary>
        /// Set from the verb: true for ENCRYPT, false for DECRYPT.
        /// </summary>
        private static bool _encrypt = false;

        /// <returns>The exit code of the command-line</returns>
        private static int Main(string[] args)
        {
            // Starts as Success so that an exception thrown before parsing finishes still exits
            // with code 0; the catch below does not change it.
            ReturnStatus returnStatus = ReturnStatus.Success;
            try
            {
                string parameter;
                returnStatus = ParseAndValidate(args, out parameter);
                // A Usage result prints help. It then skips the work because it is not Success,
                // but PrintErrorToConsole still reports "Success." and the exit code is 1.
                if (ReturnStatus.Usage == returnStatus)
                {
                    Usage();
                }

                // On success EncryptFile reuses the same out variable, so the printed message
                // describes the failing stage only.
                if ((int)ReturnStatus.Success == (int)returnStatus)
                {
                    returnStatus = EncryptFile(_input, _output, _password, _encrypt, out parameter);
                }

                Console.WriteLine("\nExit with status:");
                PrintErrorToConsole(returnStatus, parameter);
            }
            catch (Exception exp)
            {
                Console.WriteLine("Error was caught. {0}", exp.Message);
            }

            return (int)returnStatus;
        }

        #region Parsing Inputs

        /// <summary>
        /// This method will Check the validity of the input parameters
        /// </summary>
        /// <param name="args"> The arguments</param>
        /// <param name="message">The message to be returned in case of invalid parameters encountered.</param>
        /// <returns> The status of the operation </returns>
        private static ReturnStatus ParseAndValidate(string[] args, out string message)
        {
            message = string.Empty;
            try
            {
                if (args == null || args.Length < 1 || string.IsNullOrEmpty(args[0]))
                {
                    return ReturnStatus.Usage;
                }

                // "/?" anywhere in the line wins over everything else, even after a valid verb.
                foreach (string t in args)
                {
                    if (!string.IsNullOrEmpty(t) && t == CMDUsage)
                    {
                        return ReturnStatus.Usage;
                    }
                }
				
                string argString2 = args[0].ToUpper(CultureInfo.InvariantCulture);
				
                switch (argString2)
                {
                    case CMDEncryption:
                        _encrypt = true;
                        break;
                    case CMDDecryption:
                        _encrypt = false;
                        break;
                    default:
                        message = "ENCRYPT or DECRYPT";
                        return ReturnStatus.MissingMandatoryParam;
                }
                
 				// A value starting with "/" is taken as a switch rather than a path, so the input
 				// file cannot begin with a slash.
 				if (args.Length < 2 || string.IsNullOrEmpty(args[1]) || args[1].StartsWith("/"))
                {
                    message = "Input file path";
                    return ReturnStatus.MissingMandatoryParam;
                }
                
				_input = args[1];
				
                // The same slash rule applies to the password: a password starting with "/" is
                // reported as missing.
                if (args.Length < 3 || string.IsNullOrEmpty(args[2]) || args[2].StartsWith("/"))
                {
                    message = "Encryption password for the input file.";
                    return ReturnStatus.MissingMandatoryParam;
                }

				_password = SecureStringUtil.String2SecureStr(args[2]);
                // Default target is the input itself, giving in-place conversion. For example,
                // "Decrypt a.xml pw" with current folder C:\work sets both paths to C:\work\a.xml.
                _output = Path.GetFullPath(_input);
                
				// Remaining arguments are scanned from index 3. Repeated /Output options are
				// accepted and the last one wins.
				for (int i = 3; i < args.Length; i++)
                {
                    argString2 = args[i].ToUpper(CultureInfo.InvariantCulture);
					switch (argString2)
                    {
                        case CMDoutput:
                            // Pre-increment moves onto the option's value. "Encrypt a.xml pw
                            // /Output" ends here with MissingParam and "Output file" as the
                            // message.
                            if (++i >= args.Length || string.IsNullOrEmpty(args[i]))
                            {
                                message = "Output file";
                                return ReturnStatus.MissingParam;
                            }

                            _output = args[i];
                            break;
                        default:
                            // Any unrecognised extra argument is echoed back as the invalid
                            // parameter.
                            message = args[i];
                            return ReturnStatus.InvalidParam;
                    }
                }

                if (!string.IsNullOrEmpty(_input))
                {
                    // GetFullPath can throw on malformed paths; the outer catch turns that into
                    // UnknownError.
                    _input = Path.GetFullPath(_input);
                    // An empty file name means the path ends in a directory separator, so it names
                    // a folder rather than a file.
                    if (Path.GetFileName(_input) == "")
                    {
                        message = _input;
                        return ReturnStatus.InvalidInputFile;
                    }

                    if (File.Exists(_input))
                    {
                        // Write access is demanded only when converting in place, because then the
                        // input is also the output; otherwise read access is enough.
                        if (!FileHasPermissions(_input == _output, _input))
                        {
                            message = _input;
                            return ReturnStatus.InvalidFilePermissions;
                        }
                    }
                    else
                    {
                        message = _input;
                        return ReturnStatus.MissedInputFile;
                    }
                }

                // A separate output is checked only when it differs from the input string. A
                // relative /Output value is made absolute here, after the comparison.
                if (!string.IsNullOrEmpty(_output) && _input != _output)
                {
                    _output = Path.GetFullPath(_output);
                    if (Path.GetFileName(_output) == "")
                    {
                        message = _output;
                        return ReturnStatus.InvalidParam;
                    }

                    string outputFolder = Path.GetDirectoryName(_output);
                    // An existing output must be writable. A new output only needs an existing
                    // parent folder; otherwise InvalidInputFolder is returned.
                    if (File.Exists(_output))
                    {
                        if (!FileHasPermissions(true, _output))
                        {
                            message = _output;
                            return ReturnStatus.InvalidFilePermissions;
                        }
                    }
                    else if (outputFolder == null || !Directory.Exists(outputFolder))
                    {
                        message = _output;
                        return ReturnStatus.InvalidInputFolder;
                    }
                }
            }
            catch (Exception exp)
            {
                message = "Error caught, " + exp.Message;
                return ReturnStatus.UnknownError;
            }

            return ReturnStatus.Success;
        }
        #endregion

        #region Files Access Permissions
        /// <summary>
        /// Marker of 29 UTF-8 bytes prepended to the plaintext before encryption and removed after
        /// decryption when it is found at the start of the decrypted content.
        /// </summary>
        readonly static byte[] Xmlheader = System.Text.Encoding.UTF8.GetBytes("<!--This file is Encrypted-->");
        /// <summary>
        /// Performs the conversion for the mode in encrypt. It re-checks its inputs so it does not
        /// rely on ParseAndValidate. Results go back as a ReturnStatus with a detail string in
        /// message.
        /// </summary>
        private static ReturnStatus EncryptFile(string input, string output, SecureString password, bool encrypt, out string message)
        {
            ReturnStatus returnStatus = ReturnStatus.Success;

            // A missing or absent input file is reported as MissingMandatoryParam here, unlike
            // ParseAndValidate, which uses MissedInputFile.
            if (string.IsNullOrEmpty(input))
            {
                message = "Input file";
                return ReturnStatus.MissingMandatoryParam;
            }
            else if (!File.Exists(input))
            {
                message = input;
                return ReturnStatus.MissingMandatoryParam;
            }

            if (password == null || password.Length == 0)
            {
                message = "Input file password";
                return ReturnStatus.MissingMandatoryParam;
            }

            message = string.Empty;

            // An empty output means writing back over the input.
            if (string.IsNullOrEmpty(output))
            {
                output = input;
            }

            byte[] finalContent = null;
            try
            {
                if (encrypt)
                {
                    using (FileStream stream = File.OpenRead(input))
                    {
                        // Buffer size is the marker plus the whole file. For example, a 100-byte
                        // file gives 129 bytes: indices 0–28 hold the marker and 29–128 hold the
                        // file.
                        long fileSize = stream.Length + Xmlheader.Length;
                        // The condition holds only when the file has at least one byte. For an
                        // empty input, finalContent stays null when passed on.
                        if (Xmlheader.Length < fileSize)
                        {
                            finalContent = new byte[fileSize];
                            long i = 0;
                            for (; i < Xmlheader.Length; i++)
                            {
                                finalContent[i] = Xmlheader[i];
                            }

                            // Continues from where the marker copy stopped, reading one byte per
                            // slot from the file.
                            for (; i < fileSize; i++)
                            {
                                finalContent[i] = (byte)stream.ReadByte();
                            }
                        }
                    }

                    // Encryption and the write to output are delegated to the library. Its boolean
                    // result maps to Success or GeneralError, and its message is returned as is.
                    returnStatus = WriteText2EncryptFile(output, finalContent, password, out message) ? ReturnStatus.Success : ReturnStatus.GeneralError;
                }
                else
                {
                    // A null result from the library is reported as an invalid input file.
                    finalContent = ReadTextFromEncryptedFile(input, password);
                    if (finalContent == null)
                    {
                        message = input;
                        return ReturnStatus.InvalidInputFile;
                    }
                    long i= 0;
                    // After this loop, i is the offset where writing starts. It is 29 when the
                    // whole marker matches, so the marker is stripped. It drops to 0 on the first
                    // differing byte, so content without the marker is written unchanged.
                    for (i = 0; i < Xmlheader.Length && i < finalContent.Length; i++)
                    {
                        if (Xmlheader[i] != finalContent[i])
                        {
                            i = 0;
                            break;
                        }
                    }

                    // Shrinks an existing target to a few bytes first, because File.OpenWrite
                    // overwrites from the start without truncating. Without this, a shorter result
                    // would keep the old file's tail.
                    if (File.Exists(output))
                    {
                        //clear content
                        File.WriteAllText(output, "\0", Encoding.Unicode);
                    }

                    using (FileStream stream = File.OpenWrite(output))
                    {
                        long contentSize = finalContent.Length;
                        if (0 < contentSize)
                        {
                            // Writes byte by byte from offset i to the end of the decrypted
                            // content.
                            for (long j = i; j < contentSize; j++)
                            {
                                stream.WriteByte(finalContent[j]);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Failures while reading, decrypting or writing are reported as UnknownError with
                // the exception text.
                message = "Error caught, " + exp.Message;
                return ReturnStatus.UnknownError;
            }

            return returnStatus;
        }

        /// <summary>
        /// Print only Success and Errors
        /// </summary>
        /// <param name="error"> the code</param>
        /// <param name="parameter"> the reason code</param>
        public static void PrintErrorToConsole(ReturnStatus error, string parameter = "")
        {
            // Usage counts as success here, because the help has already been printed.
            // GeneralError and the default case add the detail text only when one was supplied.
            switch (error)
            {
                case ReturnStatus.Success:
                case ReturnStatus.Usage:
                    Console.WriteLine(@"Success. ");
                    break;
                case ReturnStatus.InvalidParam:
                    Console.WriteLine(@"Invalid parameter was found - " + parameter + ".");
                    break;
                case ReturnStatus.MissingMandatoryParam:
                    Console.WriteLine(@"Missing mandatory parameter - " + parameter + ".");
                    break;
                case ReturnStatus.MissingParam:
                    // Called with the name of the option whose value was missing, for example
                    // "Output file".
                    Console.WriteLine(@"Missing values when using " + parameter + @" parameter.");
                    break;
                case ReturnStatus.InvalidInputDuplicate:
                    Console.WriteLine(@"The parameters contain duplicate data - " + parameter + @".");
                    break;
                case ReturnStatus.InvalidInputUserName:
                    Console.WriteLine(@"Invalid user name - " + parameter + @".");
                    break;
                case ReturnStatus.InvalidInputUserPassword:
                    Console.WriteLine(@"Invalid user name password - " + parameter + @".");
                    break;
                case ReturnStatus.InvalidInputFolder:
                    Console.WriteLine(@"Invalid folder path - " + parameter + @".");
                    break;
                case ReturnStatus.InvalidInputFile:
                    Console.WriteLine(@"Invalid file - " + parameter + @".");
                    break;
                case ReturnStatus.MissedInputFile:
                    Console.WriteLine(@"Missed file name - " + parameter + @".");
                    break;
                case ReturnStatus.InvalidFilePermissions:
                    Console.WriteLine(@"Missing permissions to access the file - " + parameter + @".");
                    break;
                case ReturnStatus.InvalidInputCertificate:
                    Console.WriteLine(@"Invalid certificate - " + parameter + @".");
                    break;
                case ReturnStatus.FailedImpersonation:
                    Console.WriteLine(@"Failed to impersonate to the user - " + parameter + @".");
                    break;
                case ReturnStatus.FailedCreateX509Class:
                    Console.WriteLine(@"Failed to parse the certificate - " + parameter + @".");
                    break;
                case ReturnStatus.FailedOpenCertificateStore:
                    Console.WriteLine(@"Failed to access RCS user certificate store - " + parameter + @".");
                    break;
                case ReturnStatus.FailedAddingCertificateToStore:
                    Console.WriteLine(@"Failed to add the certificate to the RCS user certificate store - " + parameter + @".");
                    break;
                case ReturnStatus.FailedEnumarateCertificateInStore:
                    Console.WriteLine(@"Failed to enumerate the RCS user certificate store - " + parameter + @".");
                    break;
                case ReturnStatus.UnSupportedRequest:
                    Console.WriteLine(@"This option is not supported yet - " + parameter + @".");
                    break;
                case ReturnStatus.FailedAddUser:
                    Console.WriteLine(@"Failed to add the user to the RCS required namespace- " + parameter + @".");
                    break;
                case ReturnStatus.GeneralError:
                    Console.WriteLine(@"General error occurred. " + (string.IsNullOrEmpty(parameter) ? "" : parameter));
                    break;
                default:
                    Console.WriteLine(@"Unknown error occurred. " + (string.IsNullOrEmpty(parameter) ? "" : parameter));
                    break;
            }
        }
        #endregion

        #region Usage
        /// <summary>
        /// This method Display the usage for this utility.
        /// </summary>
        private static void Usage()
        {
            // The verb is matched case-insensitively and /Output after upper-casing, so the
            // mixed-case spellings shown in this help are accepted.
            Console.WriteLine(@"
SCSEncryption.exe

Description: Encrypts/Decrypts XML files using the same encryption method used
             by Intel(R) SCS components. Encrypted XML files can then be passed
             securely to the ACUConfig.exe component.

Syntax:      SCSEncryption.exe {Encrypt | Decrypt} <input_filename>
             <password> [/Output <output_filename>]

Values:

 Encrypt: Encrypts the XML file using the supplied password
 Decrypt: Decrypts the XML file using the supplied password

 <input_filename>: The full path to the XML file to encrypt/decrypt
 <password>: The password to use to encrypt/decrypt the XML file

 /Output <output_filename>: The full path of the output file in which to save
  the encrypted/decrypted data. To use this option, the user running the
  utility must have full permissions on the output file and the folder where
  it is located. By default, when this option is not used, the utility saves
  the data back into the original file supplied in input_filename.

Examples:

#1 Decrypting an XML profile:
   SCSEncryption.exe Decrypt c:\Profile.xml P@ssw0rd

#2 Decrypting an XML profile and saving it to a different file:
   SCSEncryption.exe Decrypt c:\Profile.xml P@ssw0rd /output c:\NewProfile.xml

#3 Encrypting the optional network settings XML file with a password:
   SCSEncryption.exe Encrypt c:\NetworkSettings.xml P@ssw0rd");
        }
#endregion

#region Files Access Permissions
        /// <summary>
        /// Check that there is permission to access the file
        /// </summary>
        /// <param name="write"> flag to determinate read or write access to the file</param>
        /// <param name="absolutePath"> the file path</param>
        /// <returns> TRUE if permitted</returns>
        /// <remarks>
        /// NOTE: The user running this application must have write/read permission on this file.
        /// </remarks>
        public static bool FileHasPermissions(bool write, string absolutePath)
        {
            // A file that does not exist counts as permitted, so existence is left to the caller.
            // ParseAndValidate calls this only for existing files.
            if (File.Exists(absolutePath) == false)
            {
                return true;
            }

            // First asks the code-access security system whether read or write permission is
            // granted. Then it proves real access by opening the file.
            if (SecurityManager.IsGranted(new System.Security.Permissions.FileIOPermission(write ? System.Security.Permissions.FileIOPermissionAccess.Write : System.Security.Permissions.FileIOPermissionAccess.Read, absolutePath)))
            {
                try
                {
                    if (write)
                    {
                        // Opening in append mode checks write access without changing the file's
                        // content. Any exception, such as a lock or an ACL denial, makes the
                        // result false.
                        using (new StreamWriter(absolutePath, true)) { };
                    }
                    else
                    {
                        // The second argument turns on encoding detection from a byte order mark;
                        // the stream is opened only to prove the file can be read.
                        using (new StreamReader(absolutePath, true)) { };
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
#endregion

        #region appendix
        /// <summary>
        ///     Enlist of return values that can be returned from ScsEncryption.exe
        /// </summary>
        public enum ReturnStatus
        {
            /// <summary> Success</summary>
            Success = 0,

            /// <summary> On usage section or command line interface.</summary>
            Usage = 1,

            /// <summary> Missing mandatory parameter. </summary>
            MissingMandatoryParam = 2,

            /// <summary> Missing parameters </summary>
            MissingParam = 3,

            /// <summary> Duplicate parameters found. </summary>
            InvalidInputDuplicate = 4,

            /// <summary> Bad username parameter. </summary>
            InvalidInputUserName = 5,

            /// <summary> Bad user password parameter. </summary>
            InvalidInputUserPassword = 6,

            /// <summary> The given folder path is bad </summary>
            InvalidInputFolder,

            /// <summary> The given file path is bad </summary>
            InvalidInputFile,

            /// <summary> Missed file </summary>
            MissedInputFile,

            /// <summary> Is missing permissions.</summary>
            InvalidFilePermissions,

            /// <summary> Given certificate is in bad format.</summary>
            InvalidInputCertificate,

            /// <summary>
            /// Implicit numbering continues from 6, so this value is exit code 12. It is returned
            /// for an unrecognised trailing argument or for an output path that ends in a
            /// separator.
            /// </summary>
            InvalidParam,

            /// <summary>  Failed to impersonate with the current user.</summary>
            FailedImpersonation,

            /// <summary> Failed to load certificate into X509 class</summary>
            FailedCreateX509Class,

            /// <summary> Failed to open RCS user certificate store.</summary>
            FailedOpenCertificateStore,

            /// <summary> Failed to add certificate into RCS certificate store. </summary>
            FailedAddingCertificateToStore,

            /// <summary> Failed to search for certificates in the RCS certificate store. </summary>
            FailedEnumarateCertificateInStore,

            /// <summary> Failed to add user in RCS namespace.</summary>
            FailedAddUser,

            /// <summary> Customizable exit code for general errors. </summary>
            GeneralError,

            /// <summary> This error should be returned if the command line requests an unsupported load mode. </summary>
            UnSupportedRequest,

            /// <summary> General Error.</summary>
            UnknownError
        };
        #endregion

    }
}
