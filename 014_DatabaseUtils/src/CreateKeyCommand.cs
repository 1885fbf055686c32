/*
 * Implements CreateStorageKey, the key-only part of CreateDB. It optionally points the shared
 * CertificateCreator at the KeyFileName given on the command line, creates the key and shows its
 * password. It fails with error code 130 when no password comes back.
 */
using System.Collections.Generic;
using System.Linq;
using CLIParser;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    public class CreateKeyCommand : DBCommand
    {
        private const string CMD_CREATE_STORAGE_ENC_KEY = "CreateStorageKey";

        private const string MakeCert_syntax =
              "CreateStorageKey [KeyFileName=<file name>]";

        /// <summary>
        /// KeyFileName is the only parameter and is optional, but if present it must carry a value.
        /// </summary>
        private static readonly List<CLIParameter> parameters = new List<CLIParameter>()
                                          {
                                              new CLIParameter { Description = Resources.cert_file_name_description,Mandatory =false, ValueRequired = true, Name = "KeyFileName"}
                                          };

        public CreateKeyCommand()
            : base(CMD_CREATE_STORAGE_ENC_KEY, Resources.makecert_description, MakeCert_syntax, parameters, false, false)
        {

        }

        private string GetPFXfileNameFromCLI()
        {
            // Reads the Value held by the KeyFileName entry in the static list, the same list
            // passed to the base constructor.
            return parameters.FirstOrDefault(x => x.Name == "KeyFileName").Value;
        }

        public override void RunAction(DBConnection connection)
        {
            if (!string.IsNullOrEmpty(GetPFXfileNameFromCLI()))
            {
                CertificateCreator.Instance.RCSStorageFileName = GetPFXfileNameFromCLI();
            }
            // A null or zero-length password is treated as key creation having failed, and nothing
            // is displayed.
            var certPassword = CertificateCreator.Instance.MakeCertAction();
            if (certPassword == null || certPassword.Length == 0)
            {
                Logging.LogError(Resources.Cannot_generate_encryption_key);
                throw new SCSException(130);
            }

            CertificateCreator.DisplayCertPassword(certPassword);

        }
    }
}
