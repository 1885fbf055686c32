/*
 * Loads certificate authorities and trusted root certificates from Active Directory into two
 * binding lists that the caller passes in. The single static method resets both lists and asks
 * ActiveDirectoryManager for the authorities and a set of candidate roots. It marks each authority
 * by whether it has templates, and keeps only the roots that pass SecurityUtils validation.
 */
using System;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;
using ScsStrings.Properties;
using SylaVex.Utils;
using System.ComponentModel;
using System.Security.Principal;
namespace SylaVex.Model
{
    public class CertificateTemplateTableModel
    {
        /// <summary>
        /// Both lists are passed by ref, so a null argument is replaced with a new list. A list
        /// that is not null is cleared and refilled in place, and its existing bindings stay
        /// attached.
        /// </summary>
        public static bool GetAllCAsAndTrustedRoots(ref BindingList<CertificateAuthority> certificateAuthorities,
            ref BindingList<DisplayCertificate> trustedroots)
        {
                        
            try
            {
                if (certificateAuthorities == null)
                {
                    certificateAuthorities = new BindingList<CertificateAuthority>();
                }
                else
                {
                        certificateAuthorities.Clear();
                }
                if (trustedroots == null)
                {
                    trustedroots = new BindingList<DisplayCertificate>();
                }
                else
                {
                    trustedroots.Clear();
                }

                BindingList<DisplayCertificate> trustedrootsCandidate = new BindingList<DisplayCertificate>();
                CertificateAuthority[] cas = ActiveDirectoryManager.GetCertificateAuthoritiesTemplatesAndTrustedRoots(ref trustedrootsCandidate);
                // With no authorities, the candidate roots are dropped too, and the method reports
                // success with both lists empty.
                if (cas == null || cas.Length == 0)
                {
                    return true;
                }

                //setting ca type in presentation logic to facilitate
                //easy assignability in various areas between presentation(PSK/PKI) and
                //database logic level.  
                foreach (CertificateAuthority theca in cas)
                {
                    if (theca.Templates == null || theca.Templates.Count == 0)
                    {
                        theca.Ca_type = CertificateAuthority.CAType.Standalone;
                    }
                    else
                    {
                        theca.Ca_type = CertificateAuthority.CAType.Enterprise;
                    }
                    certificateAuthorities.Add(theca);
                }
                //check if the roots are valid
                foreach (DisplayCertificate root in trustedrootsCandidate)
                {
                    // A root that throws during validation is skipped on its own, so one bad
                    // certificate does not stop the rest from being checked.
                    try
                    {
                        if (SecurityUtils.ValidateCertificate(root))
                        {
                            trustedroots.Add(root);
                        }
                    }
                    catch
                    { }
                }
            }
            catch (Exception ex)
            {
                // A failure after at least one authority was added still falls through to return
                // true with partial results. Only a failure with no authorities marks AD as
                // disconnected and records the error.
                if (certificateAuthorities == null || certificateAuthorities.Count == 0)
                {
                    ActiveDirectoryManager.ADConnected = false;

                    Database.Me.SetError(Error.AD, ex.Message);

                    return false;
                }
            }


                return true;
        }
    }
}
