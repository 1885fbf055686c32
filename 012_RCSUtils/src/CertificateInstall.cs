/*
 * Installs, removes, validates and lists X.509 certificates in Windows certificate stores, and
 * grants a user read access to a certificate file. RemoveCertificate, ValidateCertificate and
 * EnumerateStore follow one pattern: optionally impersonate the given credentials, open the
 * current user's personal (My) store, act on it, then close the store and revert impersonation in
 * a finally block, returning a CmdLineParams.ReturnStatus with details appended to outputString.
 * Thumbprints are compared only after both sides pass through RemoveSpacesAndToLower.
 * ValidateCertificateAndChain checks dates, private key and chain, and calls ValidateCertificate
 * to derive purpose flags from the enhanced key usage extension. InstallRootAndIntermediate writes
 * to local machine stores and does not impersonate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.IO;
using System.Security.AccessControl;
using System.Security;
using System.Text;
using PermissionsUtils;
using SylaVex.Utils;
using System.Security.Permissions;

namespace RCSUtils
{
    public static class CertificateInstall
    {
        /// <summary>
        /// Standard X.509 extension OIDs: enhanced key usage here, basic constraints on the next
        /// line. They are used as keys into X509Certificate2.Extensions, which returns null when
        /// the certificate lacks that extension.
        /// </summary>
        public const string KEY_USAGE_EXT_OID = "2.5.29.37"; //NO LOC
        public const string BASIC_CONSTRAINTS_EXT_OID = "2.5.29.19"; //NO LOC
        /// <summary>
        /// Standard enhanced key usage values for TLS server and client authentication.
        /// ValidateCertificate matches them exactly against each usage OID string.
        /// </summary>
        public const string SERVER_OID = "1.3.6.1.5.5.7.3.1"; //NO LOC
        public const string CLEINT_OID = "1.3.6.1.5.5.7.3.2"; //NO LOC
        /// <summary>
        /// Vendor-specific usage OIDs. ValidateCertificate sets the pki and mtls flags when a
        /// certificate lists them.
        /// </summary>
        public const string PKI_OID = "2.16.840.1.113741.1.2.3"; //NO LOC
        public const string MTLS_REMOTE_OID = "2.16.840.1.113741.1.2.1"; //NO LOC
        /// <summary>
        /// Lowercase subject OU text used as a fallback marker for the pki flag. The second
        /// constant is the whole RDN with its spaces removed, so a match needs both the "ou="
        /// prefix and this exact text.
        /// </summary>
        public const string PKI_SUBJECT_OU = "intel(r) client setup certificate"; //NO LOC
        public const string PKI_SUBJECT_OU_NO_SPACES = "ou=intel(r)clientsetupcertificate"; //NO LOC

        /// <summary>
        /// Ceritificate Info structure
        /// </summary>
        public class Certificate
        {

            /// <summary>
            /// Constructor
            /// </summary>
            public Certificate()
            {
                // Defaults are empty rather than null, so callers can read FileName and Thumbprint
                // and pass FilePassword to SecureStringUtil without null checks.
                FileName = "";
                Thumbprint = "";
                FilePassword = new SecureString();               
            }

            /// <summary>
            /// Pointer to the Certificate's file name 
            /// </summary>
            public string FileName { get; set; }

            /// <summary>
            /// Pointer to the Certificate Thumbprint
            /// </summary>
            public string Thumbprint { get; set; }

            /// <summary>
            /// Pointer to the Certificate Password
            /// </summary>
            public SecureString FilePassword { get; set; }
        }

        /// <summary>
        /// Retrieve the SID from the given user
        /// </summary>
        /// <param name="cred">The credentials of the user to find SID for</param>
        /// <returns>The username's SID, or an empty string on failure</returns>
        public static string RetriveSID(ref Impersonate.Credentials cred)
        {
           
            string SIDToReturn;
            
            try
            { 
                // Resolves the account name to a SID through Windows. An unknown name or an
                // unreachable domain throws, which lands in the catch below.
                var f = new NTAccount(cred.UserName);
                var s = (SecurityIdentifier)f.Translate(typeof(SecurityIdentifier));
                // The SID is written back into cred as well as returned, which is why cred is
                // passed by ref; on failure cred.Sid is left untouched.
                cred.Sid = SIDToReturn = s.ToString();
                return SIDToReturn;
            }
            catch (Exception rn)
            {
                // Any failure becomes an empty string, so callers test the result or cred.Sid with
                // string.IsNullOrEmpty instead of catching exceptions.
                return string.Empty;
            }
            
        }

        /// <summary>
        /// Adds an allow entry for the user's SID to the DACL of certificate.FileName and returns
        /// true on success. A null cred means the current user; every failure, including a SID that
        /// cannot be resolved, returns false.
        /// </summary>
        public static bool AddFileReadPermission(Certificate certificate, Impersonate.Credentials cred)
        {

            if(certificate == null) return false;

            if (cred == null)
            {
                // A replacement Credentials object is built only from the current user name, so
                // its Sid starts empty and is filled in by RetriveSID below.
                cred = new Impersonate.Credentials() {UserName = Impersonate.GetCurrentUser()};
            }

            try
            {
                // An existing Sid is reused; only an empty one triggers the account-to-SID lookup.
                if (string.IsNullOrEmpty(cred.Sid))
                {
                    RetriveSID(ref cred);
                }
                if (string.IsNullOrEmpty(cred.Sid))
                {
                    return false;
                }

                // GetAccessControl with a path reads the owner, group and access sections, so the
                // SDDL made from it ends with the DACL.
                var fileSecurity = File.GetAccessControl(certificate.FileName);
                var securityDescriptorBinaryForm = fileSecurity.GetSecurityDescriptorBinaryForm();

                string sddlString;
                // Round trips through the SDDL text form so a new ACE can be added by string
                // concatenation instead of building an access rule object.
                PermissionsUtils.PermissionsUtils.ConvertSDtoStringSD(securityDescriptorBinaryForm, out sddlString);

                // "A" in SDDL is an access-allowed ACE. Because the DACL is the last section, the
                // appended entry becomes the last ACE of the discretionary list, e.g.
                // "...D:(A;;FA;;;SY)" gains "(A;;0x1200a9;;;S-1-5-21-...)".
                sddlString = sddlString + $"(A;;0x1200a9;;;{cred.Sid})";
                PermissionsUtils.PermissionsUtils.ConvertStringSDtoSD(sddlString, out securityDescriptorBinaryForm);

                fileSecurity.SetSecurityDescriptorBinaryForm(securityDescriptorBinaryForm);

                // Writing back to the file is what applies the change; updating fileSecurity alone
                // changes nothing on disk.
                File.SetAccessControl(certificate.FileName, fileSecurity);

            }
            catch (Exception e)
            {
                // Covers a missing file, access denied on read or write, and SDDL conversion
                // errors alike; the caller gets no detail.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Helper class used to open and close stores.
        /// </summary>
        private class DisposableStore : IDisposable
        {
            /// <summary>
            /// Wraps an X509Store so a using block opens it read-write on construction and closes
            /// it on dispose, even when an exception escapes.
            /// </summary>
            public X509Store Store { get; private set; }
            public DisposableStore(X509Store _store)
            {
                Store = _store;
                // Opening read-write can throw, for example without admin rights on a LocalMachine
                // store; the exception then escapes the constructor and Dispose is not called.
                Store.Open(OpenFlags.ReadWrite);
            }
            public void Dispose()
            {
                Store.Close();
            }
        }

        /// <summary>
        /// Import list of certificate to the certificate store.
        /// Root and CA certificates go to the local machine stores.
        /// </summary>
        /// <param name="certificate">Certificate item</param>
        /// <returns>The return status of the function</returns>
        public static CmdLineParams.ReturnStatus InstallRootAndIntermediate(Certificate certificate)
        {
            // Imports every certificate in the file, such as all entries of a PFX. Import errors
            // like a wrong password are not caught here and reach the caller.
            X509Certificate2Collection collection = new X509Certificate2Collection();
            // UserKeySet, Exportable and PersistKeySet keep any private keys in the current user's
            // key container, exportable and still present after the objects are released.
            collection.Import(certificate.FileName, SecureStringUtil.SecureStr2StringOrNull(certificate.FilePassword),
                    X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

            // The stores are nested, so the CA store is closed before the root store. Both are
            // opened before any certificate is examined.
            using (var rootStore = new DisposableStore(new X509Store(StoreName.Root, StoreLocation.LocalMachine)))
            {
                using (var certificateAuthorityStore = new DisposableStore(new X509Store(StoreName.CertificateAuthority, StoreLocation.LocalMachine)))
                {
                    foreach (X509Certificate2 item in collection)
                    {
                        // A certificate whose decoded issuer equals its decoded subject is treated
                        // as a root. This is a name comparison only; the signature is not checked.
                        if (item.IssuerName.Decode(X500DistinguishedNameFlags.None) == item.SubjectName.Decode(X500DistinguishedNameFlags.None))
                        {
                            //Root certificate
                            rootStore.Store.Add(item);
                        }
                        else
                        {

                            // Non-root certificates go to the intermediate store only if basic
                            // constraints mark them as a CA. End-entity certificates and those
                            // without the extension are skipped, so importing a leaf-only file
                            // adds nothing.
                            X509BasicConstraintsExtension ext = (X509BasicConstraintsExtension)item.Extensions[BASIC_CONSTRAINTS_EXT_OID];
                            if (ext != null && ext.CertificateAuthority)
                                certificateAuthorityStore.Store.Add(item);
                        }
                    }
                }

            }

            // Success is returned whenever no exception occurred, even if no certificate qualified
            // for either store.
            return CmdLineParams.ReturnStatus.Success;
        }

        /// <summary>
        /// Remove a certificate the given impersonate user store
        /// </summary>
        /// <param name="certificateThumbprint">The thumbprint of the Certificate to remove</param>
        /// <param name="cred">The user to impersonate</param>
        /// <returns>The return status of the function, 0 on success error code other wise</returns>
        public static CmdLineParams.ReturnStatus RemoveCertificate(string certificateThumbprint, Impersonate.Credentials cred, out string outputString)
        {
            // outputString collects messages from impersonation and failures; each later message
            // is prefixed with a newline.
            outputString = "";

            if (string.IsNullOrEmpty(certificateThumbprint))
            {
                return CmdLineParams.ReturnStatus.MissingMandatoryParam;
            }

            X509Store store = null;
            Impersonate impersonate = null;
            try
            {
                // Normalises the user input so "AB 12 CD" and "ab12cd" match the same stored
                // thumbprint.
                certificateThumbprint = RemoveSpacesAndToLower(certificateThumbprint);

                // Without credentials the store of the identity already running the process is
                // used.
                if (cred != null)
                {
                    impersonate = new Impersonate(cred);
                    CmdLineParams.ReturnStatus status;
                    // System and network service credentials take the ToNetworkService path; any
                    // other account uses ToDifferentUser. A non-success status is returned as is,
                    // and the finally block still reverts.
                    if (Impersonate.CheckSystemAccount(cred) ||
                           Impersonate.CheckNetworkServiceAccount(cred))
                    {
                        status = impersonate.ToNetworkService(out outputString);
                    }
                    else
                    {
                        status = impersonate.ToDifferentUser(out outputString);
                    }
                    if (status != CmdLineParams.ReturnStatus.Success)
                    {
                        return status;
                    }

                }

                // Logged after impersonation so GetCurrentUser names the account whose store is
                // about to be opened.
                Logging.WriteErrorLog(string.Format("Removing {0} Certificate from the user {1} certificate store",
                        certificateThumbprint, Impersonate.GetCurrentUser()));

                try
                {  
                    // StoreLocation.CurrentUser resolves to the impersonated user's personal
                    // store, not the process owner's.
                    store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                }
                catch (Exception e)
                {
                    outputString += "\n" + string.Format("Failed create the X509Store object with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedCreateX509Class;
                }

                try
                {
                    // ReadWrite is needed because Remove changes the store.
                    store.Open(OpenFlags.ReadWrite);
                }
                catch (Exception e)
                {
                    outputString += "\n" + string.Format("Failed opening the certificate store with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedOpenCertificateStore;
                }

                try
                {
                    bool found = false;
                    X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        X509Certificate2 cert = enumerator.Current;
                        // Stored thumbprints are normalised the same way as the argument before
                        // the ordinal comparison, so case and spaces do not matter.
                        if (!string.IsNullOrEmpty(cert.Thumbprint) &&
                                RemoveSpacesAndToLower(cert.Thumbprint).CompareTo(certificateThumbprint) == 0)
                        {
                            // Only the first match is removed; the loop stops at break.
                            store.Remove(cert);
                            found = true;
                            break;
                        }
                    }

                    // A missing certificate is logged but not reported as an error; the method
                    // still returns Success.
                    if (!found)
                    {
                        Logging.WriteErrorLog(string.Format("Couldn't find {0} Certificate in the user {1} certificate store",
                                certificateThumbprint, Impersonate.GetCurrentUser()));
                    }
                }
                catch (Exception e)
                {
                    outputString += "\n" + string.Format("Failed removing the certificate from the user certificate store with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedRemovingCertificateInStore;
                }

            }
            catch (Exception e)
            {
                outputString += "\n" + string.Format("Request failed with unknown error - {0}", e.Message);
                return CmdLineParams.ReturnStatus.UnknownError;
            }
            finally
            {
                
                // The finally block runs on every early return inside the try, so the store is
                // closed and impersonation reverted on all paths.
                if (store != null)
                {
                    store.Close();
                }

                // RevertToSelf runs even when the impersonation call itself returned a failure
                // status.
                if (impersonate != null)
                {
                    impersonate.RevertToSelf();
                }
            }

            // Reached when the certificate was removed or was not found.
            return CmdLineParams.ReturnStatus.Success;
        }

        /// <summary>
        /// Validate a certificate the given impersonate user store
        /// </summary>
        /// <param name="certificateThumbprint">The thumbprint of the Certificate to validate</param>
        /// <param name="cred">The user to impersonate</param>
        /// <returns>The return status of the function, 0 on success error code other wise</returns>
        public static CmdLineParams.ReturnStatus ValidateCertificate(string certificateThumbprint, Impersonate.Credentials cred, out string outputString)
        {
            // Checks one certificate in the user's personal store, failing on the first of:
            // expired or not yet valid, no private key, no self-issued certificate in the built
            // chain. A passing certificate produces a chain report in the log, not in
            // outputString.
            outputString = "";

            if (string.IsNullOrEmpty(certificateThumbprint))
            {
                return CmdLineParams.ReturnStatus.MissingMandatoryParam;
            }

            X509Store store = null;
            Impersonate impersonate = null;
            try
            {
                // Same normalisation as in RemoveCertificate, so spaces and case in the argument
                // do not affect the match.
                certificateThumbprint = RemoveSpacesAndToLower(certificateThumbprint);

                // Impersonation and store opening mirror RemoveCertificate, with the same status
                // codes for each failure.
                if (cred != null)
                {
                    impersonate = new Impersonate(cred);
                    CmdLineParams.ReturnStatus status;
                    if (Impersonate.CheckSystemAccount(cred) ||
                           Impersonate.CheckNetworkServiceAccount(cred))
                    {
                        status = impersonate.ToNetworkService(out outputString);
                    }
                    else
                    {
                        status = impersonate.ToDifferentUser(out outputString);
                    }
                    if (status != CmdLineParams.ReturnStatus.Success)
                    {
                        return status;
                    }

                }

                Logging.WriteErrorLog(string.Format("Validating {0} Certificate in the user {1} certificate store",
                        certificateThumbprint, Impersonate.GetCurrentUser()));

                try
                {
                    store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                }
                catch (Exception e)
                {
                    outputString += "\n" + string.Format("Failed create the X509Store object with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedCreateX509Class;
                }

                try
                {
                    store.Open(OpenFlags.ReadWrite);
                }
                catch (Exception e)
                {
                    outputString += "\n" + string.Format("Failed opening the certificate store with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedOpenCertificateStore;
                }

                try
                {
                    bool found = false;
                    X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        X509Certificate2 cert = enumerator.Current;
                        if (!string.IsNullOrEmpty(cert.Thumbprint) &&
                                RemoveSpacesAndToLower(cert.Thumbprint).CompareTo(certificateThumbprint) == 0)
                        {
                            found = true;

                            // The purpose flags and hasRoot start false because the callee passes
                            // them by ref and only ever sets them to true.
                            bool pki = false;
                            bool server = false;
                            bool client = false;
                            bool mtls = false;

                            bool expirered = true;
                            bool hasKey = false;
                            bool hasRoot = false;
                            bool validChain = false;

                            bool keyExported = false;

                            X509Chain chain;
                            // Fills in chain and every flag for this certificate; see
                            // ValidateCertificateAndChain for how each value is derived.
                            ValidateCertificateAndChain(cert, out chain, ref pki, ref server, ref mtls, ref client, out expirered, out hasKey, out validChain, ref hasRoot, ref keyExported);
                            
                            var strbldr = new StringBuilder();
                            // The checks run in order, so a certificate that is both expired and
                            // keyless reports only the expiry.
                            if (expirered)
                            {
                                outputString += "\n" + string.Format("Certificate Expired or not yet valid. ({0}-{1}) \n", cert.NotBefore, cert.NotAfter);
                                return CmdLineParams.ReturnStatus.FailedValidatingCertificate;
                            }
                            
                            if (!hasKey)
                            {
                                outputString += "\n" + "Certificate private key is missing, make sure you ADD the certificate from a .PFX certificate file. \n";
                                return CmdLineParams.ReturnStatus.FailedValidatingCertificate;
                            }

                            // hasRoot means some chain element is self-issued; a chain that stops
                            // at an intermediate fails here.
                            if (!hasRoot)
                            {
                                outputString += "\n" + "Failed to build the full certificate chain up to a root certificate, make sure you ADD the certificate from a .PFX certificate file with all the certificates in the certificate path. \n";
                                return CmdLineParams.ReturnStatus.FailedValidatingCertificate;
                            }

                            // An invalid chain, such as one with a revocation status that could
                            // not be checked, is reported as a warning, not a failure.
                            if (chain.ChainElements.Count > 0)
                            {
                                if (!validChain)
                                {
                                    strbldr.Append("\n" + "While building the certificate chain some errors were found(not all errors will cause Intel(r) AMT to reject the certificate). \n");
                                }

                                strbldr.Append("The certificate path found contains:" + "\n");
                                
                                X509ChainElementEnumerator chainEnumerator = chain.ChainElements.GetEnumerator();
                                while (chainEnumerator.MoveNext())
                                {
                                    X509ChainElement current = chainEnumerator.Current;

                                    // Each chain element from the leaf towards the root is listed
                                    // with subject, thumbprint and any status codes with their
                                    // descriptions.
                                    strbldr.Append(string.Format(" - Certificate subject {0}, Thumbprint {1}, ", current.Certificate.Subject, current.Certificate.Thumbprint));
                                    
                                    if (current.ChainElementStatus.Length > 0)
                                    {
                                        strbldr.Append("Certificate verification status- ");
                                        for (int ef = 0; ef < current.ChainElementStatus.Length; ++ef)
                                        {
                                            strbldr.Append(string.Format("({0}) {1}, {2} ", ef, current.ChainElementStatus[ef].Status, current.ChainElementStatus[ef].StatusInformation));
                                        }
                                    }
                                    
                                    strbldr.Append(Environment.NewLine);
                                }

                                // Mutual TLS suitability needs both the client usage and the mtls
                                // usage OIDs; remote PKI needs both the server usage and the pki
                                // flag. The key export note appears only when the key could not be
                                // exported.
                                strbldr.Append(string.Format("The certificate {0} valid for Intel(r) RCS Mutual TLS(HTTPS) connection and {1} valid for Intel(r) RCS remote PKI(ZTC) connection{2}\n",
                                    (client && mtls) ? "is" : "is not", (server && pki) ? "is" : "is not", keyExported ? " " : "(The private key isn't exportable) "));
                            }

                            // The report is written to the log; outputString stays empty on
                            // success.
                            Logging.WriteErrorLog(strbldr.ToString());

                            break;
                        }
                    }

                    // Unlike RemoveCertificate, a missing certificate here is a failure with
                    // CertificateNotFound.
                    if (!found)
                    {
                        outputString += "\n" + string.Format("Couldn't find {0} Certificate in the user {1} certificate store",
                                certificateThumbprint, Impersonate.GetCurrentUser());
                        return CmdLineParams.ReturnStatus.CertificateNotFound;
                    }
                }
                catch (Exception e)
                {
                    // Covers exceptions thrown while enumerating the store or validating the
                    // matched certificate.
                    outputString += "\n" + string.Format("Failed removing the certificate from the user certificate store with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedRemovingCertificateInStore;
                }

            }
            catch (Exception e)
            {
                outputString += "\n" + string.Format("Request failed with unknown error - {0}", e.Message);
                return CmdLineParams.ReturnStatus.UnknownError;
            }
            finally
            {
                
                if (store != null)
                {
                    store.Close();
                }

                if (impersonate != null)
                {
                    impersonate.RevertToSelf();
                }
            }

            // Returned when the matching certificate passed the date, key and root checks.
            return CmdLineParams.ReturnStatus.Success;
        }

        public static void ValidateCertificateAndChain(X509Certificate2 item, out X509Chain chain, ref bool hasPKI, ref bool hasServer, ref bool hasMTLS, ref bool hasClient, out bool isExpiered, out bool hasKey, out bool isValidChain, ref bool hasRoot, ref bool keyExported)
        {
            // false selects the current user context for chain building, which under impersonation
            // is the impersonated user.
            chain = new X509Chain(false);
            DateTime now = DateTime.Now;
            // NotBefore and NotAfter are local times, matching DateTime.Now. A certificate whose
            // NotAfter was yesterday gives isExpiered true.
            isExpiered = now < item.NotBefore || item.NotAfter < now;

            try
            {
                // Build returns false when the chain has errors yet still fills ChainElements, so
                // the root search below works on partial chains too. An exception is also treated
                // as invalid.
                isValidChain = chain.Build(item);
            }
            catch (Exception e)
            {
                isValidChain = false;
            }
            
            X509ChainElementEnumerator chainEnumerator = chain.ChainElements.GetEnumerator();
            while (chainEnumerator.MoveNext())
            {
                X509ChainElement current = chainEnumerator.Current;
                // Sets hasRoot when any element, not just the last, has matching issuer and
                // subject names; hasRoot is never reset, so the caller must pass false.
                if (current.Certificate.IssuerName.Decode(X500DistinguishedNameFlags.None) == current.Certificate.SubjectName.Decode(X500DistinguishedNameFlags.None))
                {
                    hasRoot = true;
                }
            }

            // hasKey only says a private key is associated; whether it can be exported is tested
            // separately below.
            hasKey = item.HasPrivateKey;
            
            // Adds the purpose flags from the usage extension and subject; these are ref and only
            // turned on.
            ValidateCertificate(item, ref hasPKI, ref hasServer, ref hasMTLS, ref hasClient);

            try
            {
                // Exporting with private parameters succeeds only for an exportable key. On any
                // exception, such as a missing or non-exportable key, keyExported keeps the
                // caller's value.
                var pv = SecureStringUtil.String2SecureStr(item.PrivateKey.ToXmlString(true));
                keyExported = pv != null && pv.Length > 0;
            }
            catch (Exception e)
            {
                
            }
            
        }

        /// <summary>
        /// Removes the space character only and lower-cases with invariant culture, e.g. "AB 12 cD"
        /// becomes "ab12cd". Tabs and other whitespace are kept, and a null argument throws, so
        /// callers check for empty first.
        /// </summary>
        public static string RemoveSpacesAndToLower(string hash)
        {
            var stringBuilder = new StringBuilder();
            foreach (var c in hash)
            {
                if (' ' == c)
                    continue;

                stringBuilder.Append(c);
            }

            return stringBuilder.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// List the current impersonate user certificate in his certificate store
        /// </summary>
        /// <param name="cred">The user to impersonate</param>
        /// <returns>The return status of the function, 0 on success error code other wise</returns>
        public static CmdLineParams.ReturnStatus EnumerateStore(Impersonate.Credentials cred, out string outputString)
        {
            // Lists every certificate in the personal store of the current or impersonated user
            // with key, expiry and purpose details appended to outputString. Chain and date checks
            // are not performed here.
            outputString = "";

            X509Store store = null;
            Impersonate impersonate = null;
            try
            {
                // Impersonation, store creation and opening mirror RemoveCertificate, with the
                // same status codes on failure.
                if (cred != null)
                {
                    impersonate = new Impersonate(cred);
                    CmdLineParams.ReturnStatus status;
                    if (Impersonate.CheckSystemAccount(cred) ||
                           Impersonate.CheckNetworkServiceAccount(cred))
                    {
                        status = impersonate.ToNetworkService(out outputString);
                    }
                    else
                    {
                        status = impersonate.ToDifferentUser(out outputString);
                    }
                    if (status != CmdLineParams.ReturnStatus.Success)
                    {
                        return status;
                    }

                }

                Logging.WriteErrorLog(string.Format("Getting the certificates from the user {0} personal Certificate store",
                        Impersonate.GetCurrentUser()));

                try
                {
                    store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                }
                catch (Exception e)
                {
                    outputString += "\n" + string.Format("Failed create the X509Store object with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedCreateX509Class;
                }

                try
                {
                    store.Open(OpenFlags.ReadWrite);
                }
                catch (Exception e)
                {
                    outputString += "\n" + string.Format("Failed opening the certificate store with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedOpenCertificateStore;
                }

                try
                {
                    // An empty store still returns Success, with an explanatory line in
                    // outputString.
                    if (store.Certificates.Count == 0)
                    {
                        //Give user an all clear
                        outputString += string.Format("\nNo certificates found in the store.\n");
                    }
                    else
                    {
                        outputString += string.Format("\nThe {0} certificate(s) found in the store:\n", store.Certificates.Count);

                        X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            X509Certificate2 ite = enumerator.Current;

                            // Flags are reset for each certificate because ValidateCertificate
                            // only sets them to true.
                            bool pki = false;
                            bool server = false;
                            bool client = false;
                            bool mtls = false;

                            ValidateCertificate(ite, ref pki, ref server, ref mtls, ref client);

                            // The PKI and Mutual TLS columns use the same flag pairs as the chain
                            // report in ValidateCertificate.
                            outputString += ("Certificate Subject: " + ite.Subject + " - Thumbprint: " + ite.Thumbprint
                                                            +", Contains private key: " + (ite.HasPrivateKey? "Yes" : "No")
                                                            + ", Valid until: " + ite.NotAfter.ToString()
                                                            + ", PKI Configuration(ZTC): " + (pki && server ? "True" : "False")
                                                            + ", Mutual TLS: " + (mtls && client ? "True" : "False") + "\n");
                        }
                    }

                }
                catch (Exception e)
                {
                    outputString += "\n" + string.Format("Failed getting the certificates from the user certificate store with error - {0}", e.Message);
                    return CmdLineParams.ReturnStatus.FailedEnumarateCertificateInStore;
                }

            }
            catch (Exception e)
            {
                outputString += "\n" + string.Format("Request failed with unknown error - {0}", e.Message);
                return CmdLineParams.ReturnStatus.UnknownError;
            }
            finally
            {

                if (store != null)
                {
                    store.Close();
                }

                if (impersonate != null)
                {
                    impersonate.RevertToSelf();
                }
            }

            return CmdLineParams.ReturnStatus.Success;
        }

        /// <summary>
        /// Sets pki, server, mtls and client to true for the matching usages found and never clears
        /// any, so results add to the caller's initial values. Every exception is swallowed,
        /// leaving the flags as set so far.
        /// </summary>
        public static void ValidateCertificate(X509Certificate2 item, ref bool pki, ref bool server, ref bool mtls, ref bool client)
        {

            try
            {

                // With no enhanced key usage extension the indexer gives null and the property
                // access throws into the empty catch, so no flag is set and the subject fallback
                // below is also skipped.
                OidEnumerator enumerator = ((X509EnhancedKeyUsageExtension)item.Extensions[KEY_USAGE_EXT_OID]).EnhancedKeyUsages.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string value = enumerator.Current.Value;
                    // Values are compared by exact OID string; unknown usages fall through the
                    // switch unchanged.
                    switch (value)
                    {
                        case SERVER_OID:
                            {
                                server = true;
                                break;
                            }

                        case CLEINT_OID:
                            {
                                client = true;
                                break;
                            }

                        case PKI_OID:
                            {
                                pki = true;
                                break;
                            }

                        case MTLS_REMOTE_OID:
                            {
                                mtls = true;
                                break;
                            }
                    }
                }

                if (!pki)
                {
                    //this validation is required since for some reason some ATM certificates have their OIDs inside the Subject's OU
                    if (item.SubjectName.Name != null)
                    {
                        // Splits the lowercased subject on commas into RDN components such as
                        // "cn=x" and "ou=...".
                        foreach (string subjectcomps in item.SubjectName.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture).Split(','))
                        {
                            // EndsWith is a quick filter; the space-free comparison below then
                            // demands the exact "ou=" component. A "cn=" component ending with the
                            // same text passes this test but fails that one.
                            if (!pki && subjectcomps.Trim().EndsWith(PKI_SUBJECT_OU))
                            {
                                string output = string.Empty;
                                foreach (char ch in subjectcomps)
                                {
                                    if (' ' == ch)
                                        continue;

                                    output += ch.ToString();
                                }

                                // Spaces inside the component are removed before comparing, so the
                                // OU matches however its words are spaced; |= keeps an earlier
                                // true.
                                pki |= output.CompareTo(PKI_SUBJECT_OU_NO_SPACES) == 0;
                            }
                        }
                    }
                }

            }
            catch
            {
            }
        }

    }
}
