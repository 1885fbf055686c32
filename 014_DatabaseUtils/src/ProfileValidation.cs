/*
 * Checks imported profile records in a SQL Server database against count limits, ranges and format
 * rules, and records each problem as a log message with a severity. ValidateProfiles is the only
 * public entry point. It first reads certificate authorities and their certificate templates from
 * Active Directory into a static table, then loads the profiles. For each profile it resets the
 * per-profile state and runs either the 6.0 path or the older path, chosen by comparing the
 * version string. Every finding passes through ReportError, which writes the profile log, raises a
 * severity flag and keeps a copy of the offending row for each table. The validators share fields:
 * the current profile_id and profile_name, the loaded 802.1x table that the WiFi and EAC checks
 * read later, and the certificate-generation rows that ValidateCertGenProps counts.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using System.Security.Principal;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Text.RegularExpressions;

using System.IO;

using System.Globalization;
using SylaVex.Utils;
using SylaVex.Common;


namespace DatabaseUtils
{
	/// <summary>
	/// Class to validate imported Profiles
	/// </summary>
	public class ProfileValidation
	{
        #region Tables
		/// <summary>
		/// Table names are placed between brackets in the SQL text built by the validators, and are
		/// also the keys under which ReportError groups its copies of error rows.
		/// </summary>
		private const string TBL_PROFILES				= "csti_profiles";
		private const string TBL_CERT_GEN_PROPS			= "csti_cert_gen_props";
		private const string TBL_CERTS					= "csti_certificates";
		private const string TBL_SERIAL_NUMBERS			= "csti_serial_numbers";
		private const string TBL_CRL_URL		        = "csti_crlUrls";
		private const string TBL_TLS_OPTIONS			= "csti_tls_options";
		private const string TBL_CONFIGURATION			= "csti_configuration";
		private const string TBL_PROFILES_8021X			= "csti_profiles_8021x";
		private const string TBL_FQDN_CN				= "csti_fqdn_cn";
		private const string TBL_POWER_POLICIES			= "csti_power_policies";
		private const string TBL_WIRELESS_PROFILES		= "csti_wireless_profiles";
		private const string TBL_ACLS					= "csti_acls";
		private const string TBL_RA_POLICY				= "csti_ra_policies";
		private const string TBL_REALMS					= "csti_realms";
		private const string TBL_RA_MPS					= "csti_ra_mps";
		private const string TBL_ENV_DETECTION_SUFFIXES = "csti_env_detection_suffixes";

        #endregion Tables

        #region Columns
        // cert_gen_props
		private const string CA_TYPE					= "ca_type";
		private const string CERT_TEMPLATE				= "cert_template";
		private const string CA_NAME					= "ca_name";
		private const string CA_FQDN					= "ca_fqdn";
        // certificate
        private const string ISSUER                     = "issuer";
        private const string SUBJECT                    = "subject";
        private const string CERTIFICATE                = "certificate";
		// env_detection_suffixes
		private const string SUFFIX						= "suffix";
        // profile 8021X
		private const string PROTOCOL					= "protocol";
		private const string CLIENT_CERTIFICATE_ID		= "client_certificate_id";
		private const string SERVER_CERT_ID				= "server_cert_id";
		// mps
		private const string MPS_ADDRESS				= "mps_address";
		// ra policy
		private const string POLICY_NAME				= "policy_name";
		private const string USER_TRIGGER				= "user_trigger";
		private const string ALERT_TRIGGER				= "alert_trigger";
		private const string PERIODIC_TRIGGER			= "periodic_trigger";
		private const string POLICY_ID					= "policy_id";
		// acl
		private const string REALM_TYPE					= "realm_type";
		private const string USER_TYPE					= "user_type";
		private const string SID_LENGTH					= "sid_length";
		private const string SID						= "sid";
		private const string AD_DN_USER_GROUP			= "ad_dn_user_group";
		private const string USER_NAME					= "user_name";
		private const string PASSWORD					= "password";
		private const string ACCESS_PERMISSION_TYPE		= "access_permission_type";
		private const string ACL_ID						= "acl_id";
		// profile
		private const string PROFILE_NAME				= "profile_name";
		private const string SERVER_CERT_NAME_IS_FULL	= "server_cert_name_is_full";
		private const string SERVER_CERT_NAME			= "server_cert_name";
		// wireless profile
		private const string SSID						= "ssid";
		private const string WIRELESS_PROFILE_ID		= "wireless_profile_id";
		private const string AUTH_TYPE					= "authentication_type";
		private const string PASS_PHRASE				= "pass_phrase";
		private const string PROFILE_802_ID				= "profile_802_id";
		// power policies
		private const string ACTIVE_STATE_AC			= "active_state_ac";
		private const string WAKE_SLEEP_TIMER			= "wake_sleep_timer";
		// trusted fqdn
		private const string FQDN_CN					= "fqdn_cn";
		// tls options
		private const string LOCAL_TLS_AUTH				= "local_tls_authentication";
		private const string NETWORK_TLS_AUTH			= "network_tls_authentication";
		// nac params
		private const string NAC_ENABLED				= "nac_enabled";
		private const string EAC_HASH					= "eac_hash";
		private const string EAC_VENDOR					= "eac_vendor";
		private const string NAC_CERT					= "nac_cert";
		// crls
		private const string CRL_URL					= "crl_url";
		private const string SERIAL_NUMBER				= "serial_number";
		private const string SERIAL_NUMBER_LEN			= "serial_number_length";
		// kvm
		private const string KVM_ENABLED				= "kvm_enabled";
		private const string KVM_OPTIN_POLICY			= "kvm_optin_policy";
		private const string KVM_OPTIN_TIMEOUT			= "kvm_optin_timeout";
		private const string KVM_RANDOM_RFB_PASSWORD	= "kvm_random_rfb_password";
		private const string RFB_PASSWORD				= "rfb_password";
		// 6.0 profile columns
		private const string PROFILE_ID					= "profile_id";
		private const string ADMIN_USER_NAME			= "admin_user_name";
		private const string ADMIN_PASSWORD				= "admin_password";
		private const string WIFI_SYNC_ENABLED			= "wifi_sync_enabled";
		private const string USE_RANDOM_PASSWORD		= "use_random_password";
		private const string NEW_MEBX_PASSWORD			= "newMEBxPassword";
		private const string SET_8021X_PXE_TIMEOUT		= "set_8021x_pxe_timeout";
		private const string TLS_SERVER_CERT			= "tls_server_cert";
		private const string VLAN_MODE					= "vlan_mode";
		private const string VLAN_TAG					= "vlan_tag";
		private const string ENABLE_8021X_IN_S0			= "enable_8021x_in_s0";

		private const string  LDAP_ENTIRE_DIR_UPN_PREFFIX = "GC://";
		private const string  LDAP_LOCAL_UPN_PREFFIX = "LDAP://";
		private const string  AD_CA_PATH = "/CN=Enrollment Services,CN=Public Key Services,CN=Services,CN=Configuration,";
		private const string  AD_CA_CERTS_PATH = "/CN=Certificate Templates,CN=Public Key Services,CN=Services,CN=Configuration,";
		private const string  GENERAL_AD_SEARCH = "(objectClass=*)";
		private const string  CA_AD_SEARCH = "(objectClass=pKIEnrollmentService)";
		private const string  CA_AD_TEMPLATE_SEARCH = "(objectClass=pKICertificateTemplate)"; 
		private const string  CA_AD_GET_NAME = "Name";
		private const string  CA_AD_GET_SERVER_NAME = "dNSHostName";
		private const string  CA_AD_GET_TEMPLATES = "certificateTemplates";
		private const string  CA_AD_GET_TEMPLATES_USAGE = "pKIExtendedKeyUsage";
		private const string  CA_AD_GET_TEMPLATES_NAME_USAGE = "msPKI-Certificate-Name-Flag";
		private const string  CA_AD_GET_CERTIFICATE = "cACertificate";
		/// <summary>
		/// These are the standard server-authentication and client-authentication extended key
		/// usage OIDs. InitCertTemplates looks for them in a template's pKIExtendedKeyUsage values
		/// to set the Template usage flags.
		/// </summary>
		private const string  CA_AD_SERVER_USAGE = "1.3.6.1.5.5.7.3.1";
		private const string  CA_AD_CLIENT_USAGE = "1.3.6.1.5.5.7.3.2";

		/// <summary>
		/// Access permission types read from the ACL rows. ValidateAclParams accepts only 0 to 2.
		/// ValidateRealms checks realm compatibility only for the local and network values, so
		/// ANY_ACCESS skips that check.
		/// </summary>
		private const int LOCAL_ACCESS = 0;
		private const int NETWORK_ACCESS = 1;
		private const int ANY_ACCESS = 2;
		/// <summary>
		/// Tells ValidateCertTemplate which usage flag a template must carry. ClientAuth needs
		/// clientUsage, ServerAuth needs serverUsage, and AnyUsage needs neither.
		/// </summary>
		private enum TemplateType
		{
			ServerAuth,
			ClientAuth,
			AnyUsage
		}
#endregion

		/// <summary>
		/// Severity of the validation log.
		/// </summary>
		public enum SeverityLog
		{
			/// <summary>
			/// Each value sets its own has-flag in ReportError. Info, Warning and Error are used
			/// for ordinary findings; Critical is used only for the V-LAN rejection in
			/// ValidateProfile.
			/// </summary>
			Info,
			Warning,
			Error,
			Critical
		}

		#region Proctocol consts

		// Protocol's IDs
		private const int XProfileTLSType = 0;
		/// <summary>
		/// Protocol IDs run from the TLS constant above (0) to 6. ValidateProtocolParams reports
		/// any value outside that range. IDs 0, 4, 5 and 6 demand a client certificate, and ID 3
		/// (GTC) skips every certificate lookup.
		/// </summary>
		private const int XProfileTTLS_MSCHAPv2Type = 1;
		private const int XProfilePEAP_MSCHAPv2Type = 2;
		private const int XProfileEAP_GTCType = 3;
		private const int XProfileEAPFAST_MSCHAPv2Type = 4;
		private const int XProfileEAPFAST_GTCType = 5;
		private const int XProfileEAPFAST_TLSType = 6;

		#endregion Proctocol consts


		#region Fields

		/// <summary>
		/// Passed by ref to every SqlUtils call. All queries in this class run on this one
		/// connection.
		/// </summary>
		private DBConnection dbConn = null;
		private string dbVersion;
		/// <summary>
		/// Set only by ReportError. ValidateProfiles does not reset them between profiles, so after
		/// a run they describe every profile validated.
		/// </summary>
		private bool hasError;
		private bool hasWarning;
		private bool hasInfo;
		private bool hasCritical;
		/// <summary>
		/// Set at the start of ValidateProfile and Validate6Profile. Every query helper puts
		/// profile_id into its SQL text, so those helpers only give meaningful results after it is
		/// set.
		/// </summary>
		private string profile_id;
		private string profile_name;
		/// <summary>
		/// Filled from ProfilesLog once all profiles have been processed.
		/// </summary>
		private string logText;
		/// <summary>
		/// Maps a profile name to the validation messages that ProfilesLog collected for that
		/// profile.
		/// </summary>
		private Hashtable profileErrors;
		/// <summary>
		/// Loaded by Validate8021xProfiles or Validate8021x6Profiles.
		/// ValidateProtocolParams(string) and ValidateEacParams then read it, so the 802.1x step
		/// must run before the WiFi and EAC steps of the same profile.
		/// </summary>
		private DataTable dt8021xProfiles;
		/// <summary>
		/// Built lazily by AddCertificate while the certificate checks run. It is disposed after
		/// each profile, so ValidateCertGenProps counts only the current profile's certificate
		/// rows.
		/// </summary>
		private DataTable dtCertGenProps;
		private DataTable dtWifiProfiles;

		/// <summary>
		/// Static, so every instance shares it. The key is the CA's DNS host name, a backslash, and
		/// the CA name. It stays null when Active Directory gives no CAs, and then the template
		/// checks report an error instead of throwing.
		/// </summary>
		private static Hashtable certTemplates;
		/// <summary>
		/// Maps a table name to a DataTable of copied error rows. ValidateProfiles sets it to null
		/// before each profile.
		/// </summary>
		private Hashtable lstErrorTables;
		#endregion

		public bool HasCritical
		{
			get { return hasCritical; }
		}
		public bool HasError
		{
			get { return hasError; }
		}
		public bool HasWarning
		{
			get { return hasWarning; }
		}
		public bool HasInfo
		{
			get { return hasInfo; }
		}
		public string LogText
		{
			get { return logText; }
		}
		/// <summary>
		/// Null until ValidateProfiles runs; after that it exists even when no profiles table was
		/// loaded.
		/// </summary>
		public Hashtable ProfileErrors
		{
			get { return profileErrors; }
		}
		#region Ctor
		
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="dbConnection"></param>
		/// <param name="_dbVersion"></param>
		public ProfileValidation(DBConnection dbConnection, string _dbVersion)
		{
			// Only stores its arguments. Nothing is queried or validated until ValidateProfiles is
			// called.
			dbConn = dbConnection;
			dbVersion = _dbVersion;
		}
		#endregion

		#region Table oriented helper functions

		/// <summary>
		/// Checks if the table contains the row
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="dr"></param>
		/// <returns></returns>
		private static bool ContainsRow(DataTable dt, DataRow dr)
		{
			// An empty table returns false before the column-count check. The structure mismatch
			// can only throw once the table holds rows; AddCertificate's empty catch absorbs that
			// exception.
			if (dt.Rows.Count == 0)
				return false;

			// Trow an exception if they does not have the same table structure
			if (dr.ItemArray.Length != dt.Columns.Count)
				throw new ArgumentException("Different table definition");
				
			//  validate each row to check the same values
			foreach (DataRow drLoop in dt.Rows)
			{
				// Saftey in case the first is the one
				if (drLoop[0] == dr[0])
					return true;

				// A row that differs in any column is skipped and the next row is examined.
				bool same = true;
				// Values are compared as text, column by column. The integer 5 and the string "5"
				// count as equal, and so do DBNull.Value and an empty string, since both print as
				// "".
				for (int i = 0; i < drLoop.ItemArray.Length; i++)
				{
					// One does not have the same value so continue
					if (drLoop.ItemArray[i].ToString() != dr.ItemArray[i].ToString())
					{
						same = false;
						break;
					}
				}

				if (same)
					return true;
			}

			// No row matched in every column as text.
			return false;
		}

		/// <summary>
		/// CopiesTable struct
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="dr"></param>
		private static void CopyTableStruct(ref DataTable dt, DataRow dr)
		{
			// Copies only column names and types, with no keys or constraints. Duplicates are
			// therefore kept out of the copy only by the ContainsRow check in ReportError. The ref
			// parameter is never reassigned.
			foreach (DataColumn dc in dr.Table.Columns)
				dt.Columns.Add(new DataColumn(dc.ColumnName, dc.DataType));
		}


		/// <summary>
		/// Reports a validation erros into the logs
		/// </summary>
		/// <param name="dr"></param>
		/// <param name="table_name"></param>
		/// <param name="report"></param>
		private void ReportError(DataRow dr, string table_name, string report, SeverityLog severity)
		{	
			// The log entry is written before the null-row check, so calls without a row are still
			// logged and still raise a flag.
			ProfilesLog.WriteProfilesLog(profile_id, profile_name, report, severity);

			switch (severity)
			{
					case SeverityLog.Info:	
						hasInfo = true;
						break;
					case SeverityLog.Warning:
						hasWarning = true;
						break;
					case SeverityLog.Error:
						hasError = true;
						break;
					case SeverityLog.Critical:
						hasCritical = true;
						break;
			}

			
			// In case we don't pass an error row in
			if (dr == null)
				return;

			// Created lazily because ValidateProfiles sets it to null before each profile, which
			// keeps each profile's error rows separate.
			if (lstErrorTables == null)
				lstErrorTables = new Hashtable();

            DataTable dtCopy;

			// We need to copy the error row
			if (lstErrorTables.ContainsKey(table_name))
				dtCopy = (DataTable)lstErrorTables[table_name];
			else
			{
				// The first error row for a table name fixes the copy's columns. A later row under
				// the same name with a different column count makes ContainsRow throw
				// ArgumentException.
				dtCopy = new DataTable(table_name);

				// Init new copy
                lstErrorTables.Add(table_name, dtCopy);
                	
				// Copy table structure
				CopyTableStruct(ref dtCopy, dr);
			}

			// Copy row
			if (!ContainsRow(dtCopy, dr))
			{
				// Assigning ItemArray copies the values into a new row of the copy table, so the
				// source row's table is not changed.
				DataRow drCopy = dtCopy.NewRow();
				drCopy.ItemArray = dr.ItemArray;
				dtCopy.Rows.Add(drCopy);
			}

		}

		/// <summary>
		/// Writes one CSV per table name that collected error rows. Nothing is written when no row
		/// was reported since the last reset.
		/// </summary>
		private void WriteInvalidProfiles()
		{
			if (lstErrorTables == null)
				return;

            foreach (string key in lstErrorTables.Keys)
            {
                // Save all the invalid profiles
                Utilities.WriteToCsvFile(key, (DataTable)lstErrorTables[key]);
            }
		}
		#endregion
		
		#region Validations

		/// <summary>
		/// Get all profiles
		/// </summary>
		/// <param name="dtProfiles"></param>
		private void LoadProfilesTable(out DataTable dtProfiles)
		{
			// The query starts with a USE statement naming the configured database, so the
			// following SELECT runs against it whatever the connection's current database is.
			dtProfiles = null;

			string sqlQuery = "USE [" + dbConn.ConnParams.DBName + "];\n";
			string sqlQuery2 = "SELECT * FROM [dbo].[" + TBL_PROFILES + "]";

            // The version is compared as a string. For example, "5.3".CompareTo("6.0") is
            // negative, so the profile_id filter is added; "6.0" itself gets no filter.
            if (dbVersion.CompareTo("6.0") < 0)
                sqlQuery2 += "WHERE [profile_id] > 1"; // profiles with profile_id <= 1 are reserved for PP

			// Get results
			SqlUtils.LoadTable(ref dbConn, (sqlQuery + sqlQuery2), out dtProfiles);
		}

		private static string getDomain(string dom)
		{
			string dn = string.Empty;
			string LdapPath = LDAP_LOCAL_UPN_PREFFIX + dom;
			try
			{
				DirectoryEntry dirEntry = new DirectoryEntry(LdapPath);
				DirectorySearcher dirSearcher = new DirectorySearcher(dirEntry);
				dirSearcher.Filter = GENERAL_AD_SEARCH;
				
				SearchResult res = dirSearcher.FindOne();
				if (res == null)
					return null;

				// Assumes the result path has at least four '/'-separated parts. A shorter path
				// throws, and the catch below turns that into an empty string.
				dn = res.Path.Split('/')[3];
			}
			catch { }
			return dn;
		}

		/// <summary>
		/// Initiate the certificate templates. 
		/// This function sets for each CA its properties.
		/// </summary>
		private void InitCertTemplates()
		{
			// Walks every domain of the current forest. For each one it reads the
			// enrollment-service objects and the certificate-template objects from the
			// configuration partition, and turns them into CertificateAuthority objects with their
			// usable templates. Failures inside one domain are logged and the loop goes on to the
			// next domain. Failures of the forest enumeration itself are logged by the outer
			// catch, so no exception ever leaves this method.
			CertificateAuthority[] CAs = null;

			try
			{
				// Domains whose distinguished name cannot be resolved are skipped entirely.
				foreach (Domain domain in Forest.GetCurrentForest().Domains)
				{
					string dn = getDomain(domain.Name);

					if (!string.IsNullOrEmpty(dn))
					{
						try
						{
							string prefixPath = LDAP_LOCAL_UPN_PREFFIX + domain.Name;
							DirectoryEntry de = new DirectoryEntry(prefixPath + AD_CA_PATH + dn);
							DirectorySearcher CAsSearcher = new DirectorySearcher(de);
							CAsSearcher.Filter = CA_AD_SEARCH;
							CAsSearcher.PropertiesToLoad.Add(CA_AD_GET_NAME);
							CAsSearcher.PropertiesToLoad.Add(CA_AD_GET_SERVER_NAME);
							CAsSearcher.PropertiesToLoad.Add(CA_AD_GET_TEMPLATES);
							CAsSearcher.PropertiesToLoad.Add(Constants.CA_AD_GET_CERTIFICATE);
							SearchResultCollection resultCAsCol = CAsSearcher.FindAll();
							
							// This SCSException passes through the inner catch (which rethrows it)
							// but is logged by the outer catch, which ends the remaining domain
							// loop.
							if (resultCAsCol == null)
								throw new SCSException(SCSError.UNKNOWN_CERT_TEMPLATE);

							DirectoryEntry dir_entry = new DirectoryEntry(prefixPath + AD_CA_CERTS_PATH + dn);
							DirectorySearcher CAsCertSearcher = new DirectorySearcher(dir_entry);
							CAsCertSearcher.Filter = CA_AD_TEMPLATE_SEARCH;
							CAsCertSearcher.PropertiesToLoad.Add(CA_AD_GET_NAME);
							CAsCertSearcher.PropertiesToLoad.Add(CA_AD_GET_TEMPLATES_USAGE);
							CAsCertSearcher.PropertiesToLoad.Add(Constants.CA_AD_GET_TEMPLATE_VERSION);
							CAsCertSearcher.PropertiesToLoad.Add(CA_AD_GET_TEMPLATES_NAME_USAGE);
							SearchResultCollection resultCAsCertsCol = CAsCertSearcher.FindAll();
							
							if (resultCAsCertsCol == null)
								throw new SCSException(SCSError.UNKNOWN_CERT_TEMPLATE);

							// One array slot per enrollment-service result. The array replaces any
							// array built for an earlier domain.
							CAs = new CertificateAuthority[resultCAsCol.Count];
							int index = 0;

							foreach (SearchResult result in resultCAsCol)
							{
								CAs[index] = new CertificateAuthority();
								ResultPropertyValueCollection value = result.Properties[CA_AD_GET_NAME];
								CAs[index].Ca_name = value[0].ToString();
								value = result.Properties[CA_AD_GET_SERVER_NAME];
								CAs[index].Location = value[0].ToString();

								// Get CA's templates
								value = result.Properties[CA_AD_GET_TEMPLATES];

								// Template names come from the CA's certificateTemplates
								// attribute. They are sorted below, so each CA's Templates list is
								// in name order.
								string[] templatesArr = new string[value.Count];
								if (value != null)
								{
									for (int i = 0; i < value.Count; i++)
										templatesArr[i] = value[i].ToString();
								}
								Array.Sort(templatesArr);

								foreach (string template in templatesArr)
								{
									CertificateAuthority.Template t = new CertificateAuthority.Template(template);
									// Both flags start true, so a template name with no matching
									// template object is still added, with both usage flags false.
									bool Enroll = true;
									bool NotV1 = true;
									
									// Compare with enroll template list
									foreach (SearchResult resultCert in resultCAsCertsCol)
									{
										value = resultCert.Properties[CA_AD_GET_NAME];
										string resultStr = value[0].ToString();

										if (template == resultStr)
										{
											// Usage
											value = resultCert.Properties[CA_AD_GET_TEMPLATES_USAGE];

											// Contains compares the attribute values with the OID
											// strings, so a template may set clientUsage,
											// serverUsage, both or neither.
											if (value.Contains(CA_AD_CLIENT_USAGE))
												t.clientUsage = true;

											if (value.Contains(CA_AD_SERVER_USAGE))
												t.serverUsage = true;

											// Template Version
											value = resultCert.Properties[Constants.CA_AD_GET_TEMPLATE_VERSION];
											// The version value comes from the attribute named by
											// Constants.CA_AD_GET_TEMPLATE_VERSION. A value of 1
											// or 2 keeps the template; 3 or more sets NotV1 to
											// false and the template is dropped.
											NotV1 = (int)value[0] <= 2;

											// Name Flag
											value = resultCert.Properties[CA_AD_GET_TEMPLATES_NAME_USAGE];
											// Only the lowest bit of the name flag is tested. An
											// odd value such as 1 keeps Enroll true; an even value
											// such as 0 sets Enroll false and drops the template.
											if ((int)value[0] % 2 != 0)
												break;
											Enroll = false;
											break;
										}
									}

									if (Enroll && NotV1)
										CAs[index].Templates.Add(t);
								}
								index++;
							}
						}
						catch (SCSException)
						{
							throw;
						}
						catch (Exception e)
						{
							Logging.WriteErrorLog("Error in InitCertTemplates: " + e.Message);
						}

						// Set the CAs and templates in a hashtable
						if (CAs != null)
						{
							// A new hashtable is assigned on every pass where CAs has been set. A
							// key that already exists keeps the first CA added under it.
							certTemplates = new Hashtable();
							foreach (CertificateAuthority ca in CAs)
							{
								if (!certTemplates.ContainsKey(ca.Location + "\\" + ca.Ca_name))
									certTemplates.Add(ca.Location + "\\" + ca.Ca_name, ca); 
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Logging.WriteErrorLog("Error in InitCertTemplates: " + e.Message);
			}
		}

		/// <summary>
		/// Holds one certificate authority: its name, its DNS host name (Location) and the Template
		/// values that passed the filters in InitCertTemplates. CompareTo orders CAs by name.
		/// </summary>
		public class CertificateAuthority : System.IComparable
		{
			public enum CAType
			{
				Enterprise,
				Standalone
			}

			/// <summary>
			/// A value type. InitCertTemplates sets the usage flags on its local copy before adding
			/// it, because the ArrayList stores a boxed copy that later changes to the local would
			/// not reach.
			/// </summary>
			public struct Template
			{
				public string name;
				public bool serverUsage;
				public bool clientUsage;

				public Template(string str)
				{
					name = str;
					serverUsage = false;
					clientUsage = false;
				}

				public override string ToString()
				{
					return name;
				}
			}

			public CertificateAuthority()
			{
				Templates = new ArrayList();
			}

			public string Ca_name { get; set; }
			public string Location { get; set; }
			public ArrayList Templates { get; set; }
			public CAType Ca_type { get; set; }


			//this is the implementation of the IComparable interface. With this you can call Sort...
			public int CompareTo(object obj)
			{
				// Any object that is not a CertificateAuthority, including null, sorts before this
				// one, because the method returns 1.
				CertificateAuthority v = obj as CertificateAuthority;
				if (v == null) { return 1; }
				return Ca_name.CompareTo(v.Ca_name);
			}
		}


		#region Init

		/// <summary>
		/// Inits the certificates generation properties from ov 4.4 certificates list
		/// </summary>
		private void InitCertGenProps()
		{
			// Five columns without a declared type, so they are strings. Values copied in from
			// integer database columns are stored as their text.
			string[] tables = { "cert_id", CA_FQDN, CA_NAME, CA_TYPE, CERT_TEMPLATE };

			DataColumn[] columns = new DataColumn[tables.Length];

			dtCertGenProps = new DataTable("cert_gen_props");

			for (int i = 0; i < tables.Length; i++)
			{
				columns[i] = new DataColumn(tables[i]);
				dtCertGenProps.Columns.Add(columns[i]);
			}

			// Set key
			DataColumn[] col = { columns[0] };
			// With cert_id as the primary key, adding a second row with the same id throws
			// ConstraintException. AddCertificate's empty catch ignores it.
			dtCertGenProps.PrimaryKey = col;
		}

		/// <summary>
		/// Adds a certificate to the cert gen list
		/// </summary>
		/// <param name="drCert"></param>
		private void AddCertificate(DataRow drCert)
		{
			// Created on first use and disposed at the end of each profile in ValidateProfiles.
			if (dtCertGenProps == null)
				InitCertGenProps();

			try
			{
				// ContainsRow, the ItemArray copy and the primary key can each throw here. All of
				// these are swallowed, so a certificate that cannot be stored is silently skipped.
				if (!ContainsRow(dtCertGenProps, drCert))
				{
					DataRow drNew = dtCertGenProps.NewRow();
					drNew.ItemArray = drCert.ItemArray;
					dtCertGenProps.Rows.Add(drNew);
				}
			}
			catch
			{
				// So we ignore double added certificates
			}
		}
		#endregion

		#region Cert Validation

		/// <summary>
		/// Validates a certificate template. This function seraches the AD for the tamplate.
		/// </summary>
		/// <param name="cert_template"></param>
		/// <param name="ca_name"></param>
		/// <param name="ca_location"></param>
		private void ValidateCertTemplate(string cert_template, string ca_name, string ca_location, TemplateType type)
		{
			// Looks up the CA under its location, a backslash and its name, then asks whether any
			// template with the requested name carries the required usage. When certTemplates is
			// null it reports and returns without throwing. Otherwise a missing CA, a missing
			// template, a wrong usage or an exception during the lookup all end in
			// TEMPLATE_CHANGED, because bFound stays false.
			bool bFound = false;
			bool ClientAuth = false;
			bool ServerAuth = false;

			if (certTemplates == null)
			{
				ReportError(null, TBL_CERT_GEN_PROPS, "Cannot retrieve certificate templates. Certificate templates are part of the settings used in TLS, 802.1x, EAC and CIRA setups.", SeverityLog.Error);
				return;
			}

			try
			{
				ClientAuth = type == TemplateType.ClientAuth;
				ServerAuth = type == TemplateType.ServerAuth;
				
				if (certTemplates.ContainsKey(ca_location + "\\" + ca_name))
				{
					// Each implication (!ClientAuth || t.clientUsage) is true unless that usage is
					// required. For ClientAuth a template with clientUsage false fails; for
					// AnyUsage every template with a matching name passes.
					if (((CertificateAuthority)certTemplates[ca_location + "\\" + ca_name]).Templates.Cast<CertificateAuthority.Template>().Where(t => t.name == cert_template).Any(t => (!ClientAuth || t.clientUsage) && (!ServerAuth || t.serverUsage)))
						bFound = true;
				}
			}
			catch (Exception e)
			{
				Logging.WriteErrorLog("Error in ValidateCertTemplate: " + e.Message);
			}
				
			// This exception travels back through ValidateAndAddCert to its caller before
			// AddCertificate runs, so a rejected certificate is not added to dtCertGenProps.
			if (!bFound)
				throw new SCSException(SCSError.TEMPLATE_CHANGED);
		}

		/// <summary>
		/// Same check as ValidateCertTemplate, except that the given CA value is used directly as
		/// the hashtable key. It is found only when it already has the DNS-host-backslash-CA-name
		/// form used as the key.
		/// </summary>
		private void ValidateCert6Template(string cert_template, string ca_name,  TemplateType type)
		{
			bool bFound = false;
			bool ClientAuth = false;
			bool ServerAuth = false;

			if (certTemplates == null)
			{
				ReportError(null, TBL_CERT_GEN_PROPS, "Cannot retrieve certificate templates. Certificate templates are part of the settings used in TLS, 802.1x, EAC and CIRA setups.", SeverityLog.Error);
				return;
			}
			
			try
			{
				ClientAuth = type == TemplateType.ClientAuth;
				ServerAuth = type == TemplateType.ServerAuth;

				if (certTemplates.ContainsKey(ca_name))
				{
					if (((CertificateAuthority)certTemplates[ca_name]).Templates.Cast<CertificateAuthority.Template>().Where(t => t.name == cert_template).Any(t => (!ClientAuth || t.clientUsage) && (!ServerAuth || t.serverUsage)))
						bFound = true;
				}
			}
			catch (Exception e)
			{
				Logging.WriteErrorLog("Error in ValidateCertTemplate: " + e.Message);
			}

			if (!bFound)
				throw new SCSException(SCSError.TEMPLATE_CHANGED);
		}
		/// <summary>
		/// Validates certificate from the db among the existing certificate templates in ad
		/// </summary>
		/// <param name="clientCertId"></param>
		/// <param name="report"></param>
		private void ValidateAndAddCert(string clientCertId, ref string report, TemplateType tempType)
		{
			// The certificate id is written directly into the SQL text as a number. If there is no
			// row, the problem is returned through report instead of ReportError, and the caller
			// decides how to report it.
			DataTable dt = null;
			string sqlQuery = "SELECT * FROM [dbo].[" + TBL_CERT_GEN_PROPS + "] " +
							  " WHERE [cert_id] = " + clientCertId.ToString();

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);

			// Callers test report != "". Only this branch sets it, so a missing certificate row is
			// the only case the caller reports itself.
			if (dt == null || dt.Rows.Count == 0)
			{
				report = "The requested protocol requires a client certificate template.";
				return;
			}

			// A database NULL arrives as DBNull, so both null and DBNull are checked.
			if (dt.Rows[0][CA_TYPE] == null || dt.Rows[0].IsNull(CA_TYPE))
			{
				ReportError(dt.Rows[0], TBL_CERT_GEN_PROPS, "The Certificate Authority type (Enterprise or Standalone) is not defined for the specified certificate", SeverityLog.Error);
				return;
			}

			// Validate local CA:
			if (int.Parse(dt.Rows[0][CA_TYPE].ToString()) != (int)CertificateAuthority.CAType.Enterprise)
			{
				// Any CA type other than 0 reaches this branch, because Enterprise is the enum's
				// first member. A Standalone value of 1 is reported here, yet the row is still
				// added below and counts toward the certificate limit.
				ReportError(dt.Rows[0], TBL_CERT_GEN_PROPS, "The certificate must be from an Enterprise Certification Authority to validate it's tamplate", SeverityLog.Error);
			}
			else
			{
				// Validation
				ValidateCertTemplate(dt.Rows[0][CERT_TEMPLATE].ToString(), dt.Rows[0][CA_NAME].ToString(), dt.Rows[0][CA_FQDN].ToString(), tempType);
			}

			// Add generated certificate
			AddCertificate(dt.Rows[0]);
		}

		/// <summary>
		/// The 6.0 counterpart of ValidateAndAddCert. It reads the CA from the ca_target column and
		/// validates it through ValidateCert6Template. Its reporting and adding follow the same
		/// order.
		/// </summary>
		private void ValidateAndAdd6Cert(string clientCertId, ref string report, TemplateType tempType)
		{
			DataTable dt = null;
			string sqlQuery = "SELECT * FROM [dbo].[" + TBL_CERT_GEN_PROPS + "] " +
							  " WHERE [cert_id] = " + clientCertId.ToString();

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);

			if (dt == null || dt.Rows.Count == 0)
			{
				report = "The requested protocol requires a client certificate template.";
				return;
			}

			if (dt.Rows[0][CA_TYPE] == null)
			{
				ReportError(dt.Rows[0], TBL_CERT_GEN_PROPS, "The Certificate Authority type (Enterprise or Standalone) is not defined for the specified certificate", SeverityLog.Error);
				return;
			}

			// Validate local CA:
			if (int.Parse(dt.Rows[0][CA_TYPE].ToString()) != (int)CertificateAuthority.CAType.Enterprise)
			{
				ReportError(dt.Rows[0], TBL_CERT_GEN_PROPS, "The certificate must be from an Enterprise Certification Authority to validate it's tamplate", SeverityLog.Error);
			}
			else
			{
				// Validation 
				ValidateCert6Template(dt.Rows[0][CERT_TEMPLATE].ToString(), dt.Rows[0]["ca_target"].ToString(), tempType);
			}

			// Add generated certificate
			AddCertificate(dt.Rows[0]);
		}

		/// <summary>
		/// Validates a trusted root certificate
		/// </summary>
		/// <param name="drTrustedRootCert"></param>
		private void ValidateRootCert(DataRow drTrustedRootCert)
		{
			// Validate data
			
			// Name is subject
			string strIssuer = drTrustedRootCert[ISSUER].ToString();
			// The issuer and subject text columns are compared first, then the parsed certificate
			// itself. A row can therefore get the self-issued error twice; ContainsRow keeps the
			// copied error row from being stored twice.
			string strSubject = drTrustedRootCert[SUBJECT].ToString();

			if (strIssuer != strSubject)
				ReportError(drTrustedRootCert, TBL_CERTS, "A trusted root certificate must be issued by itself", SeverityLog.Error);

			if (drTrustedRootCert[CERTIFICATE] == null)
				ReportError(drTrustedRootCert, TBL_CERTS, "The certificate property is missing", SeverityLog.Error);

			// The stored bytes are parsed as an X.509 certificate, and its Issuer and Subject
			// distinguished names are compared. A certificate that is not self-issued is caught
			// even when the text columns agree.
			X509Certificate2 cert = new X509Certificate2((byte[])drTrustedRootCert[CERTIFICATE]);
			if (cert.Issuer != cert.Subject)
				ReportError(drTrustedRootCert, TBL_CERTS, "A trusted root certificate must be issued by itself", SeverityLog.Error);
		}
		#endregion

		#region Username and Password Validation
        /// <summary>
        /// Throws instead of returning false; every caller turns the exception into a ReportError.
        /// "abc" passes, "$abc" is rejected for its leading dollar sign, and "a&lt;b" is rejected
        /// for the angle bracket.
        /// </summary>
        private static void ValidateUserName(string userName)
        {
            if (userName.Length < 1 || userName.Length > 16)
                throw new SCSException(SCSError.USERNAME_LENGTH_INVALID);

            if (userName.StartsWith("$"))
                throw new SCSException(SCSError.INVALID_USERNAME_FORMAT);

            // The banned characters are the colon, the comma, both angle brackets, the ampersand
            // and the double quote.
            if (userName.IndexOfAny(":,<>&\"".ToCharArray()) >= 0)
                throw new SCSException(SCSError.INVALID_USERNAME_FORMAT);
        }

		/// <summary>
		/// Rejects the characters that Windows does not allow in file names. An empty name contains
		/// none of them and passes.
		/// </summary>
		private static void ValidateProfileName(string profileName)
		{
			if (profileName.IndexOfAny( "\\/:*?<>|\"".ToCharArray()) >= 0)
				throw new SCSException(SCSError.INVALID_PROFILE_NAME_FORMAT);
		}
		/// <summary>
		/// Fewer than 8 characters gives WEAK_SHARED_SECRET. Otherwise the regular expression needs
		/// at least one digit and at least one character outside A-Z, a-z and 0-9, anywhere in the
		/// string; letter case is not tested. For example, "abcdefg1!" passes and "abcdefgh1" fails
		/// with INVALID_SHARED_SECRET_FORMAT.
		/// </summary>
		private static void ValidateStrongPassword(SecureString password)
		{
			// The SecureString is turned back into a plain string for the regular expression. The
			// lookbehinds, tested at the end of the string, look back across the whole password
			// for a digit and for a non-alphanumeric character.
			if (password.Length < 8)
				throw new SCSException(SCSError.WEAK_SHARED_SECRET);

			//Password must have at least 1 digit and at least 1 non alpha-numeric character.
			if (!Regex.IsMatch(SecureStringUtil.SecureStr2String(password), @"^.{6,}(?<=\d.*)(?<=[^a-zA-Z0-9].*)$"))
				throw new SCSException(SCSError.INVALID_SHARED_SECRET_FORMAT);
		}
		#endregion
        
        #region FQDN Validation
		/// <summary>
		/// Char.IsLetterOrDigit accepts Unicode letters, so non-ASCII names get past this step. The
		/// regular expression at the end of ValidateFQDN then limits labels to ASCII.
		/// </summary>
		private static bool LegalHostnameChar(char c)
		{
			if (Char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '/' || c == '#')//an FQDN may also contain '/' or '#'
				return true;

			return false;
		}
		/// <summary>
		/// IPAddress.TryParse accepts IPv4 and IPv6 text. It also accepts short forms, so "12"
		/// parses as 0.0.0.12.
		/// </summary>
		private static bool ValidateIPAddress(string ipAddress)
		{
			if (string.IsNullOrEmpty(ipAddress))
				return false;

			IPAddress ipaddr;
			return IPAddress.TryParse(ipAddress, out ipaddr);
		}
		/// <summary>
		/// Checks if the given name is a valid ascii string rep'ing a
		/// dns name.
		/// </summary>
		/// <param name="address"></param>
		/// <returns></returns>
		private static bool ValidateFQDN(string address)
		{
			if (address != "")
			{
				bool hasDot = false;

				for (int i = 0; i < address.Length; i++)
				{
					char currentCharacter = address[i];

					// A dot in one of the last two positions fails. In "host.a" (length 6) the dot
					// is at index 4, and 4 >= 6 - 2 fails it, so the last label needs at least two
					// characters.
					if (currentCharacter == '.')
					{
						// Has min 1 dot in the address
						hasDot = true;
						// Last dot
						if (i >= address.Length - 2)
							return false;
					}

					// Is it a legal hostname character? only 128-32 are included
					// *.* also in the beginning so we check it in the else clause
					else if (LegalHostnameChar(currentCharacter) == false)
						return false;

					// only last case left for last character
					// Check for letter or digit or Dot
					else if (i == address.Length - 1)
					{
						// 0-9 or Domain cannot end with a number or a dot
						if ((currentCharacter >= '0' && currentCharacter <= '9') || currentCharacter == '.')				
							return false;						
					}
				}

				// No dot...
				if (!hasDot)
					return false;

				// Currently this method regards IP addresses as invalid names
				// so was added to overcome this
				return Regex.IsMatch(address, @"(?=^.{1,254}$)(^(?:(?!\d+\.|-)[a-zA-Z0-9_#/\-]{1,63}(?<!-)\.?)+(?:[a-zA-Z]{2,})$)");
			}
			// Error
			return false;
		}
		#endregion
		
        #region ACL Validation

        /// <summary>
        /// Realms accepted for local access: 3, 6, 9, 13 to 17, 19 and 21 to 23.
        /// </summary>
        private static bool IsLocalAclRealm(int realm)
        {
            //Local realms
            return
                (realm == 3) ||
                (realm == 6) ||
                (realm == 9) ||
                (realm > 12 && realm < 18) ||
                (realm == 19) ||
                (realm > 20 && realm < 24);
        }

        /// <summary>
        /// Realms accepted for network access: 2 to 8, 10 to 13, 18 to 21 and 23. Realm 2 is
        /// therefore network-only and realm 22 local-only.
        /// </summary>
        private static bool IsNetworkAclRealm(int realm)
        {
            //Network realms
            return
                (realm > 1 && realm < 9) ||
                (realm > 9 && realm < 14) ||
                (realm > 17 && realm < 22) ||
                (realm == 23);
        }

        /// <summary>
		/// Validates a digest user parameters
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		private void ValidateDigestUser(string userName, SecureString password)
		{
			// Empty or null gives INVALID_DIGEST_DATA before the length test, so userName is never
			// null when Length is read.
			if (string.IsNullOrEmpty(userName))
				throw new SCSException(SCSError.INVALID_DIGEST_DATA);

			if (userName.Length < 1 || userName.Length > 16)
				throw new SCSException(SCSError.USERNAME_LENGTH_INVALID);

			// "admin", "Admin" and "ADMIN" are all rejected, because the name is upper-cased with
			// the invariant culture.
			if (userName.ToUpper(CultureInfo.InvariantCulture) == "ADMIN")
				throw new SCSException(SCSError.INVALID_USERNAME_FORMAT);

			ValidateUserName(userName);
			
			ValidateStrongPassword(password);
		}
        #endregion

		#region 8021x Validation
		/// <summary>
		/// Validates 802.1X protocol parameters
		/// </summary>
		/// <param name="s8021xId"></param>
		private void ValidateProtocolParams(string s8021xId, out int protocol)
		{
			// Validate 8021x params
			protocol = -1;
			// Looks the id up in the 802.1x table loaded for the current profile. An unknown id
			// throws NO_8021X_PROFILES. ValidateProfile's outer catch turns that into
			// VALIDATION_ERROR, which ends this profile.
			DataRow[] dr = dt8021xProfiles.Select("[profile_8021x_id] = " + s8021xId);

			if (dr == null || dr.Length == 0)
				throw new SCSException(SCSError.NO_8021X_PROFILES);

			ValidateProtocolParams(dr[0], out protocol);
		}

		/// <summary>
		/// Validates 802.1X protocol parameters
		/// </summary>
		/// <param name="dr8021xProfile"></param>
		private void ValidateProtocolParams(DataRow dr8021xProfile, out int protocol)
		{
			// Validate 8021x params
			protocol = int.Parse(dr8021xProfile[PROTOCOL].ToString());

			// Make sure the correct protocol is set
			if (protocol < XProfileTLSType || protocol > XProfileEAPFAST_TLSType)
			{
				// The out value already holds the parsed protocol. A stored 7 is reported here and
				// returned to the caller as 7.
				ReportError(dr8021xProfile, TBL_PROFILES_8021X, "The protocol must be between 0 and 6", SeverityLog.Error);
				return;
			}

			// Protocols 0, 4, 5 and 6 demand a client certificate.
			if (protocol == XProfileTLSType || protocol == XProfileEAPFAST_MSCHAPv2Type || protocol == XProfileEAPFAST_GTCType || protocol == XProfileEAPFAST_TLSType)
			{
				if (dr8021xProfile[CLIENT_CERTIFICATE_ID] == null)
					ReportError(dr8021xProfile, TBL_PROFILES_8021X, "The requested protocol requires a client certificate template.", SeverityLog.Error);
			}
		
			// The cast unboxes the column, so it must hold an Int32. A zero id means no
			// certificate and skips the lookup.
			if (dr8021xProfile[CLIENT_CERTIFICATE_ID] != null && (int)dr8021xProfile[CLIENT_CERTIFICATE_ID] != 0)
			{
				string id = dr8021xProfile[CLIENT_CERTIFICATE_ID].ToString();

				string report = "";
				// GTC skips the certificate lookup. report then stays empty and nothing is
				// reported for the id.
				if (protocol != XProfileEAP_GTCType)
					ValidateAndAddCert(id, ref report, TemplateType.ClientAuth);

				if (report != "")
					ReportError(dr8021xProfile, TBL_PROFILES_8021X, report, SeverityLog.Error);								
			}
			
			// Every protocol except GTC needs a server certificate. It is read from
			// csti_certificates by certificate_id and checked as a self-issued root.
			if (protocol != XProfileEAP_GTCType)
			{
				// Validate server cert id
				if (dr8021xProfile[SERVER_CERT_ID] == null)
				{
					ReportError(dr8021xProfile, TBL_PROFILES_8021X, "Server certificate is required", SeverityLog.Error);
					return;
				}

				string sqlQuery = "SELECT * FROM [dbo].[" + TBL_CERTS + "] " +
								  "WHERE [certificate_id] = " + dr8021xProfile[SERVER_CERT_ID].ToString();
				DataTable dtt = null;
				SqlUtils.LoadTable(ref dbConn, sqlQuery, out dtt);

				if (dtt == null || dtt.Rows.Count == 0)
				{
					ReportError(dr8021xProfile, TBL_PROFILES_8021X, "Cannot find server certificate", SeverityLog.Error);
					return;
				}

				// Only the first matching certificate row is checked.
				ValidateRootCert(dtt.Rows[0]);
			}
		}
		
		/// <summary>
		/// The 6.0 counterpart. It finds the row the same way but checks only the client
		/// certificate.
		/// </summary>
		private void ValidateProtocol6Params(string s8021xId)
		{
			// Validate 8021x params
			DataRow[] dr = dt8021xProfiles.Select("[profile_8021x_id] = " + s8021xId);

			if (dr == null || dr.Length == 0)
				throw new SCSException(SCSError.NO_8021X_PROFILES);

			ValidateProtocol6Params(dr[0]);
	
		}

		/// <summary>
		/// Validates 802.1X protocol parameters
		/// </summary>
		/// <param name="dr8021xProfile"></param>
		private void ValidateProtocol6Params(DataRow dr8021xProfile)
		{
			// Validate 8021x params
			int protocol = int.Parse(dr8021xProfile[PROTOCOL].ToString());

			// The 6.0 schema stores the client certificate in client_cert_id. As in the older
			// path, zero means none and GTC skips the lookup.
			if (dr8021xProfile["client_cert_id"] != null && (int)dr8021xProfile["client_cert_id"] != 0)
			{
				string id = dr8021xProfile["client_cert_id"].ToString();

				string report = "";
				if (protocol != XProfileEAP_GTCType)
					ValidateAndAdd6Cert(id, ref report, TemplateType.ClientAuth);

				if (report != "")
					ReportError(dr8021xProfile, TBL_PROFILES_8021X, report, SeverityLog.Error);
			}
		}
		#endregion
		
		#region Env Detection Validation
		/// <summary>
		/// Validates the data held in the environment detection table.
		/// </summary>
		private void ValidateEnvDetectionParams()
		{
			// Get suffixes
			string sqlQuery = "SELECT [suffixes].[suffix] " +
					  "FROM [dbo].[" + TBL_ENV_DETECTION_SUFFIXES + "] AS [suffixes], " +
						   "[dbo].[csti_profile_env_detection_map] AS [env_map] " +
					  "WHERE [suffixes].[suffix_id] = [env_map].[suffix_id] " +
					  "AND [env_map].[profile_id] = " + profile_id;

			// One row per suffix mapped to the current profile. An empty result is signalled by
			// EmptyResultsException, which ValidateProfile reads as "no home domain".
			DataTable dt = null;
			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);

            try
            {
                // EmptyResultsException is rethrown untouched by the first catch below. Any other
                // exception becomes INVALID_PROFILE_DATA.
                if (dt == null || dt.Rows.Count <= 0)
                    throw new EmptyResultsException();

                // Only the sixth row is copied to the error table, as the one that goes over the
                // limit of five.
                if (dt.Rows.Count > 5)
                {
                    ReportError(dt.Rows[5], TBL_ENV_DETECTION_SUFFIXES, "The maximum number of allowed home domains is 5", SeverityLog.Error);
                }

                // Sorting brings equal suffixes next to each other, so each row is compared only
                // with the one after it. Rows reported from here on belong to the sorted copy, not
                // to the loaded table.
                dt.DefaultView.Sort = "[suffix] ASC";
                dt = dt.DefaultView.ToTable();

                // Stops one row short so that i + 1 is always valid. For the sorted rows a.com,
                // a.com, b.com, row 0 equals row 1 and is reported as a duplicate.
                for (int i = 0; i < dt.Rows.Count - 1; i++)
                {
                    DataRow dr = dt.Rows[i];
                    string suffix = dr[SUFFIX].ToString();

                    if (suffix.Length > 64)
                    {
                        ReportError(dr, TBL_ENV_DETECTION_SUFFIXES, "Invalid domain suffix length", SeverityLog.Error);
                    }

                    if (ValidateFQDN(suffix) == false)
                    {
                        ReportError(dr, TBL_ENV_DETECTION_SUFFIXES, "Invalid domain suffix", SeverityLog.Error);
                    }

                    if (suffix == dt.Rows[i + 1][SUFFIX].ToString())
                    {
                        ReportError(dr, TBL_ENV_DETECTION_SUFFIXES, "Duplicate domain suffix", SeverityLog.Error);
                    }
                }
                // Check last one!
                if (ValidateFQDN(dt.Rows[dt.Rows.Count - 1][SUFFIX].ToString()) == false)
                {
                    // The last row has no successor to compare with, so only its FQDN is checked
                    // here.
                    ReportError(dt.Rows[dt.Rows.Count - 1], TBL_ENV_DETECTION_SUFFIXES, "Invalid domain suffix", SeverityLog.Error);
                }
            }
            catch (EmptyResultsException)
            {
                // Let through unchanged so that ValidateProfile can tell "no suffixes" apart from
                // invalid data.
                throw;
            }
            catch (Exception e)
            {
                Logging.WriteErrorLog("ValidateEnvDetectionParams error: " + e.Message);
                // Any other failure is logged and wrapped in INVALID_PROFILE_DATA. ValidateProfile
                // wraps that again, which ends this profile's validation.
                throw new SCSException(SCSError.INVALID_PROFILE_DATA, e.Message, e, 0);
            }
		}
		#endregion

		#region MPS Validation

		/// <summary>
		/// Validates the MPS parameters.
		/// </summary>
		/// <param name="envDetectionExists"></param>
		/// <param name="dtMPS"></param>
		private void ValidateMpsParams(bool envDetectionExists, out DataTable dtMPS)
		{
			// We need to detect it at the moment I cannot do it easily so this is just error preventing
			string sqlQuery = "SELECT DISTINCT [mp].* FROM [dbo].[csti_profile_ra_policy_map] AS [pm], " +
							  "[dbo].[csti_ra_policy_mps_map] AS [mm], " +
							  "[dbo].[" + TBL_RA_MPS + "] AS mp " +
							  "WHERE [mm].[policy_id] = [pm].[policy_id] " +
							  "AND [mm].[mps_id] = [mp].[mps_id] "+
							  "AND [pm].[profile_id] = " + profile_id;
			// DISTINCT keeps an MPS that is shared by several of the profile's policies from being
			// counted twice.
			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dtMPS);

            try
            {
                // MPS servers need at least one home domain, so any MPS without one is an error,
                // copied with the first MPS row.
                if (envDetectionExists == false && dtMPS != null && dtMPS.Rows.Count > 0)
                    ReportError(dtMPS.Rows[0], TBL_RA_MPS, "In order to set Remote Access there must be a home domain in the domain list.", SeverityLog.Error);

                if (dtMPS.Rows.Count > 4)
                {
                    ReportError(dtMPS.Rows[0], TBL_RA_MPS, "The maximum of MPS servers  per profile is 4", SeverityLog.Error);
                }

                foreach (DataRow dr in dtMPS.Rows)
                {
                    string mpsAddress = dr[MPS_ADDRESS].ToString();

                    // An address passes if it is either a valid FQDN or a parseable IP address.
                    if ((ValidateFQDN(mpsAddress) == false) && (ValidateIPAddress(mpsAddress) == false))
                    {
                        ReportError(dr, TBL_RA_MPS, "MPS server address is not a valid FQDN or IP address", SeverityLog.Error);
                    }

                    if (dr[CLIENT_CERTIFICATE_ID] == null || string.IsNullOrEmpty(dr[CLIENT_CERTIFICATE_ID].ToString()))
                        ReportError(dr, TBL_RA_MPS, "The requested protocol requires a client certificate template.", SeverityLog.Error);

                    string id = dr[CLIENT_CERTIFICATE_ID].ToString();

                    string report = "";
                    // Each MPS certificate must come from a template with client-authentication
                    // usage. A TEMPLATE_CHANGED thrown here is wrapped below and ends the profile.
                    ValidateAndAddCert(id, ref report, TemplateType.ClientAuth);

                    if (report != "")
                        ReportError(dr, TBL_RA_MPS, report, SeverityLog.Error);
                }

                // Validate ra_policies
                sqlQuery = "SELECT [p].*" +
                           " FROM [dbo].[" + TBL_RA_POLICY + "] AS p, " +
                           " [dbo].[csti_profile_ra_policy_map] AS [pm] " +
                           "WHERE [p].[policy_id] = [pm].[policy_id] " +
                           " AND [pm].[profile_id] = " + profile_id;

                DataTable dtRA_Policy = null;
                // Policies mapped to the profile. At most 3 are allowed, and the fourth row is the
                // one copied to the error table.
                SqlUtils.LoadTable(ref dbConn, sqlQuery, out dtRA_Policy);
                if (dtRA_Policy != null && dtRA_Policy.Rows.Count > 0)
                {
                    if (dtRA_Policy.Rows.Count > 3)
                    {
                        ReportError(dtRA_Policy.Rows[3], TBL_RA_POLICY, "The maximum allowed CIRA policies for each CIRA profile is 3", SeverityLog.Error);
                    }

                    bool user_trigger_set = false;
                    bool alert_trigger_set = false;
                    bool periodic_trigger_set = false;

                    foreach (DataRow dr in dtRA_Policy.Rows)
                    {
                        // Trigger values are compared as upper-cased text, so "True" and "true"
                        // both count. If two policies both set the user trigger, the second one is
                        // reported.
                        if (dr[USER_TRIGGER].ToString().ToUpper(CultureInfo.InvariantCulture) == "TRUE")
                        {
                            if (user_trigger_set)
                            {
                                ReportError(dr, TBL_RA_POLICY, "Each trigger should appear only once", SeverityLog.Error);
                            }
                            else
                                user_trigger_set = true;
                        }

                        if (dr[ALERT_TRIGGER].ToString().ToUpper(CultureInfo.InvariantCulture) == "TRUE")
                        {
                            if (alert_trigger_set)
                            {
                                ReportError(dr, TBL_RA_POLICY, "Each trigger should appear only once", SeverityLog.Error);
                            }
                            else
                                alert_trigger_set = true;
                        }

                        if (dr[PERIODIC_TRIGGER].ToString().ToUpper(CultureInfo.InvariantCulture) == "TRUE")
                        {
                            if (periodic_trigger_set)
                            {
                                ReportError(dr, TBL_RA_POLICY, "Each trigger should appear only once", SeverityLog.Error);
                            }
                            else
                                periodic_trigger_set = true;
                        }
                        
                        // Validate nbrMpsServers
                        sqlQuery = "SELECT COUNT(1) " +
                                   "FROM [dbo].[csti_ra_policy_mps_map] " +
                                   "WHERE [policy_id] = " + dr[POLICY_ID].ToString();

                        int numOfMps = 0;
                        // Counts the MPS mappings of each policy on its own; 1 or 2 are accepted.
                        SqlUtils.ExecuteSQLGetInt(ref dbConn, sqlQuery, out numOfMps);

                        if (numOfMps == 0)
                            ReportError(dr, TBL_RA_POLICY, "There are no MPS servers for the specified CIRA policy", SeverityLog.Error);
                        else if (numOfMps > 2)
                            ReportError(dr, TBL_RA_POLICY, "The maximum allowed number of MPS servers for each CIRA policy is 2", SeverityLog.Error);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.WriteErrorLog("ValidateMpsParams error: " + e.Message);
                throw new SCSException(SCSError.INVALID_PROFILE_DATA, e.Message, e, 0);
            }
		}

		/// <summary>
		/// Validates the MPS parameters.
		/// </summary>
		private void ValidateMps6Params()
		{
			// We need to detect it at the moment I cannot do it easily so this is just error preventing
			DataTable dtMPS = null;
			// In the 6.0 schema MPS rows hang off the profile's profile_instance_id instead of a
			// policy map.
			string sqlQuery = "SELECT DISTINCT [mp].* FROM [dbo].[csti_mps] AS [mp], " +
							  "      [dbo].[csti_profiles] AS [p] " +
							  "WHERE [mp].[profile_instance_id] = [p].[profile_instance_id] " +
							  "AND [p].[profile_id] = " + profile_id;

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dtMPS);

			if (dtMPS == null || dtMPS.Rows.Count == 0)
				return;

            try
            {
                foreach (DataRow dr in dtMPS.Rows)
                {
                    // Local authentication GPS
                    if (dr["mps_authentication_type"] != null && !(dr["mps_authentication_type"].ToString() == "1"))
                    {
                        // Only rows whose authentication type is not the text "1" reach here. A
                        // DBNull type prints as "" and is therefore checked as well.
                        if (dr[CLIENT_CERTIFICATE_ID] == null || string.IsNullOrEmpty(dr[CLIENT_CERTIFICATE_ID].ToString()))
                            ReportError(dr, TBL_RA_MPS, "The requested protocol requires a client certificate template.", SeverityLog.Error);

                        string id = dr[CLIENT_CERTIFICATE_ID].ToString();

                        string report = "";
                        ValidateAndAdd6Cert(id, ref report, TemplateType.ClientAuth);

                        if (report != "")
                            ReportError(dr, TBL_RA_MPS, report, SeverityLog.Error);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.WriteErrorLog("ValidateMpsParams error: " + e.Message);
                throw new SCSException(SCSError.INVALID_PROFILE_DATA, e.Message, e, 0);
            }
		}
		#endregion

		#region Realms Validation

        /// <summary>
        /// Validate the realms existence and validaty for local AGENT and NETWORK ACL
        /// </summary>
        private void ValidateRealms(string aclId, int accessType)
        {
            // The ACL id is written directly into the SQL text. Only the realm_type column is
            // read.
            string sqlQuery = "SELECT [realm_type] FROM [dbo].[" + TBL_REALMS + "] WHERE [acl_id] = " + aclId;

            DataTable dt = null;
            SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);

            // With no realms there is no row to copy, so the message includes the ACL id and the
            // profile name instead.
            if (dt == null || dt.Rows.Count == 0)
            {
                ReportError(null, TBL_REALMS, "There is no realms for ACL " + aclId + " in profile '" + profile_name +
                                          "'", SeverityLog.Error);
                return;
            }

            ArrayList lisRealms = new ArrayList();
            // Validate
            foreach (DataRow dr in dt.Rows)
            {
                // int.Parse throws on a non-numeric realm. The exception leaves ValidateAclParams
                // and is wrapped by ValidateProfile.
                int realm = int.Parse(dr[REALM_TYPE].ToString());
                if (realm < 2 || realm > 23)
                    ReportError(dr, TBL_REALMS, "Invalid realm value", SeverityLog.Error);
                else
                {
                    // Example: a local ACL with realm 2 is reported, because 2 is network-only. An
                    // ACL with access type ANY_ACCESS is never checked for compatibility.
                    if (accessType == LOCAL_ACCESS && !IsLocalAclRealm(realm))
                    {
                        ReportError(dr, TBL_REALMS, "The specified realm is not compatible with the access type",
                                    SeverityLog.Error);
                    }
                    else if (accessType == NETWORK_ACCESS && !IsNetworkAclRealm(realm))
                    {
                        ReportError(dr, TBL_REALMS, "The specified realm is not compatible with the access type",
                                    SeverityLog.Error);
                    }

                    // ArrayList.Contains compares boxed integers by value, so a second 5 counts as
                    // a duplicate. Realms outside 2 to 23 never reach this list.
                    if (lisRealms.Contains(realm))
                    {
                        ReportError(dr, TBL_REALMS, "The specified realm already exists", SeverityLog.Error);
                    }

                    lisRealms.Add(realm);
                }
            }
        }
		#endregion
		
		#region Acl Validation

		private void ValidateAclParams(out DataTable dtACLs)
		{
			dtACLs = null;

			// Loads every ACL row of the profile. No rows means nothing to check, not an error.
			string sqlQuery = "SELECT * FROM [dbo].[" + TBL_ACLS + "] WHERE [profile_id] = " + profile_id;
			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dtACLs);

			if (dtACLs == null || dtACLs.Rows.Count == 0)
				return;

			int digestUserCount = 0;
			int networkUserCount = 0;
			// Counts distinct domains, not users; the fifth and later new domains are reported.
			int tempNetworkUserCount = 0;

			ArrayList digestUsers = new ArrayList();
			Hashtable networkUsers = new Hashtable();
			ArrayList networkSids = new ArrayList();

			foreach (DataRow dr in dtACLs.Rows)
			{
				string userType = dr[USER_TYPE].ToString();

                // User type "1" is a network (Kerberos) user, "0" a digest user, and any other
                // text is invalid.
                if (userType == "1")
				{
					// Network user
					networkUserCount++;
                    // The count goes up before the test, so the 33rd network user and every later
                    // one is reported.
                    if (networkUserCount > 32)
					{
                        ReportError(dr, TBL_ACLS, "The maximun number of allowed Kerberos users for a profile is 32", SeverityLog.Error);
					}

					// Validate sid length
					int sid_length = int.Parse(dr[SID_LENGTH].ToString());
					// A length of 30 fails because it is not a multiple of 4, 24 fails as too
					// short, and 28 passes.
					if (sid_length < 28 || sid_length > 1024 || sid_length % 4 != 0 )
						ReportError(dr, TBL_ACLS, "Invalid SID length", SeverityLog.Error);

					// Check duplicated sids
					byte[] new_sid = (byte[])dr[SID];

					// SIDs are compared byte by byte, so identical SID bytes count as duplicates.
					if (networkSids.Cast<byte[]>().Any(s => s.SequenceEqual(new_sid)))
					{
                        ReportError(dr, TBL_ACLS, "The specified user already exists", SeverityLog.Error);
					}
					else
					{
						networkSids.Add(new_sid);
					}

					// Validate domains
					string domain = (string)dr[AD_DN_USER_GROUP];
					try
					{
						// Keeps the part from the first "DC=" onward. For
						// "CN=Group,OU=Staff,DC=ad,DC=example" that is "DC=ad,DC=example". If
						// there is no "DC=", IndexOf gives -1, Substring throws, and the full
						// string is kept.
						domain = domain.Substring(domain.IndexOf("DC="));
					}
					catch
					{
						// In case is cannot cut the domain name out
					}

					// The keys of networkUsers are the distinct domain strings seen so far.
					if (!networkUsers.ContainsKey(domain))
					{
						tempNetworkUserCount++;
						if (tempNetworkUserCount > 4)
						{
                            ReportError(dr, TBL_ACLS, "ACL list contains users from more than 4 different domains.", SeverityLog.Error);
						}
						networkUsers.Add(domain, new_sid);
					}
				}
                else if (userType == "0")
				{
					// Digest user
					digestUserCount++;
                    // The eighth digest user and every later one is reported.
                    if (digestUserCount > 7)
					{
                        ReportError(dr, TBL_ACLS, "The maximum allowed digest users for a profile is 7", SeverityLog.Error);
					}

					// Validate Data
					string username = dr[USER_NAME].ToString();
					try
					{
						// Any rule that ValidateDigestUser breaks, including a password rule, is
						// reported with the same username message.
						ValidateDigestUser(username, SecureStringUtil.String2SecureStr(dr[PASSWORD].ToString()));
					}
					catch (SCSException)
					{
						ReportError(dr, TBL_ACLS, "Invalid username in ACL", SeverityLog.Error);
					}

					// Duplications
					if (digestUsers.Contains(username))
					{
						// The name is compared case-sensitively, so "Bob" and "bob" are both
						// accepted. A duplicate is still added to the list.
						ReportError(dr, TBL_ACLS, "The specified user already exists", SeverityLog.Error);
					}

					digestUsers.Add(username);
				}
				else
				{
					// Error
					ReportError(dr, TBL_ACLS, "Invalid user type", SeverityLog.Error);
				}

				// Validate acl type
				int accessType = int.Parse(dr[ACCESS_PERMISSION_TYPE].ToString());
                // Realms are still validated even when the access type is out of range. They are
                // then checked only for range and duplicates, because neither compatibility branch
                // matches.
                if (accessType < LOCAL_ACCESS || accessType > ANY_ACCESS)
					ReportError(dr, TBL_ACLS, "Invalid access type", SeverityLog.Error);

				// Validate realms table
				ValidateRealms(dr[ACL_ID].ToString(), accessType);
			}
		}
		#endregion

		#region Profile 8021x Validation
		
		private void Validate8021xProfiles()
		{
			// Combines the wired 802.1x setup referenced by the profile with those referenced by
			// the profile's wireless profiles. UNION removes a setup that is used both ways.
			string sqlQuery = "SELECT DISTINCT [px].* FROM [dbo].[" + TBL_PROFILES_8021X + "] AS [px], " +
							  "[dbo].[" + TBL_PROFILES + "] AS [p] " +
							  "WHERE [p].[profile_8021x_wired_Id] = [px].[profile_8021x_id] " +
							  "AND [p].[profile_id] = " + profile_id +
							  " UNION SELECT DISTINCT [px].* FROM [dbo].[" + TBL_PROFILES_8021X + "] AS [px], " +
							  "[dbo].[" + TBL_WIRELESS_PROFILES + "] AS [wp], " +
							  " [dbo].[csti_wireless_profile_map] AS [wm] " +
							  "WHERE [wp].[profile_802_id] = [px].[profile_8021x_id] " +
							  " AND [wm].[wireless_profile_id] = [wp].[wireless_profile_id] " +
							  " AND [wm].[profile_id] = " + profile_id;

			// The previous profile's table is dropped, so the WiFi and EAC checks never see stale
			// 802.1x rows.
			if (dt8021xProfiles != null)
			{
				dt8021xProfiles.Dispose();
				dt8021xProfiles = null;
			}

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt8021xProfiles);

			if (dt8021xProfiles == null || dt8021xProfiles.Rows.Count == 0)
				return;
			
			// The 17th row is the one copied to the error table.
			if (dt8021xProfiles.Rows.Count > 16)
			{
				ReportError(dt8021xProfiles.Rows[16], TBL_PROFILES_8021X, "The maximum allowed number of 802.1x profiles for each profile is 16", SeverityLog.Error);
			}

            ArrayList profileNames = new ArrayList();
			// Go over each profile for validation
			foreach (DataRow dr in dt8021xProfiles.Rows)
			{
				// Validate parameters

				// Validate profile name
				string s8021xProfileName = null;
				// A name that breaks the file-name rules is only a warning. Empty names are not
				// tracked for duplicates.
				if (dr[PROFILE_NAME] != null && dr[PROFILE_NAME].ToString() != string.Empty)
				{
					s8021xProfileName = dr[PROFILE_NAME].ToString();
					try
					{
						ValidateProfileName(s8021xProfileName);
					}
					catch (SCSException)
					{
						ReportError(dr, TBL_PROFILES_8021X, "Invalid profile name", SeverityLog.Warning);
					}
				}

				// Validate server name
				if (dr[SERVER_CERT_NAME_IS_FULL] != null && bool.Parse(dr[SERVER_CERT_NAME_IS_FULL].ToString()))
				{
					// Validate byte length
					if (dr[SERVER_CERT_NAME] == null)
					{
                        ReportError(dr, TBL_PROFILES_8021X, "Server certificate name is required", SeverityLog.Error);
					}
					else
					{
						string server_cert_name = dr[SERVER_CERT_NAME].ToString();

						// A name of 0 or more than 256 characters is an error, except for GTC
						// setups.
						if (server_cert_name.Length < 1 || server_cert_name.Length > 256)
						{
                            if ((int)dr[PROTOCOL] != XProfileEAP_GTCType)
							    ReportError(dr, TBL_PROFILES_8021X, "Invalid length of server certificate name", SeverityLog.Error);
						}

						// Validate FQDN
						if ((int)dr[PROTOCOL] != XProfileEAP_GTCType)
							ValidateFQDN(server_cert_name);
					}
				}

				// Validate protocol parameters
				int protocol;
				// Protocol and certificate checks for this setup. Its certificate rows feed the
				// per-profile certificate count.
				ValidateProtocolParams(dr, out protocol);
                
				// Validate profile names
				if (s8021xProfileName != null)
				{
					// Names are compared case-sensitively. Like other duplicates, the second setup
					// with a name is the one reported.
					if (profileNames.Contains(s8021xProfileName))
					{
						ReportError(dr, TBL_PROFILES_8021X, "Profile name already exists", SeverityLog.Error);
					}

					// Insert new profile name to list
					profileNames.Add(s8021xProfileName);
				}
			}
		}

		private void Validate8021x6Profiles()
		{
			// In the 6.0 schema, 802.1x setups hang off the profile's profile_instance_id.
			string sqlQuery = "SELECT DISTINCT [px].* FROM [dbo].[csti_profiles_8021x] AS [px], " +
							  "     [dbo].[csti_profiles] AS [p] " +
							  "WHERE [px].[profile_instance_id] = [p].[profile_instance_id] " +
							  "AND [p].[profile_id] = " + profile_id;

			if (dt8021xProfiles != null)
			{
				dt8021xProfiles.Dispose();
				dt8021xProfiles = null;
			}

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt8021xProfiles);

			if (dt8021xProfiles == null || dt8021xProfiles.Rows.Count == 0)
				return;

			// Go over each profile for validation
			foreach (DataRow dr in dt8021xProfiles.Rows)
				ValidateProtocol6Params(dr);
		}
		#endregion

		#region WiFi Validation
		
		private void ValidateWifiProfiles()
		{
			// Wireless profiles mapped to the current profile. The map table also holds each
			// profile's priority, which is read for each row below.
			string sqlQuery = "SELECT [pw].* FROM [dbo].[" + TBL_WIRELESS_PROFILES + "] AS [pw], " +
									"[dbo].[csti_wireless_profile_map] AS [pm] " +
									"WHERE [pm].[wireless_profile_id] = [pw].[wireless_profile_id]" +
									" AND [pm].[profile_id] = " + profile_id;

			// Dropped so that rows of a previous profile are never validated again.
			if (dtWifiProfiles != null)
			{
				dtWifiProfiles.Dispose();
				dtWifiProfiles = null;
			}

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dtWifiProfiles);

			if (dtWifiProfiles == null || dtWifiProfiles.Rows.Count == 0)
				return;
			
			// The 17th WiFi profile is the one copied to the error table.
			if (dtWifiProfiles.Rows.Count > 16)
			{
				ReportError(dtWifiProfiles.Rows[16], TBL_WIRELESS_PROFILES, "The maximum allowed number of WiFi profiles for each profile is 16", SeverityLog.Error);
			}

			// Names are mandatory now
			ArrayList profileNames = new ArrayList();
			ArrayList priorities = new ArrayList();

			// Validate each
			string wifiProfileName;
			foreach (DataRow dr in dtWifiProfiles.Rows)
			{
				// Must have a profile name
				if (dr[PROFILE_NAME] != null)
				{
					wifiProfileName = dr[PROFILE_NAME].ToString();
					// Validate name
					try
					{
						ValidateProfileName(wifiProfileName);
					}
					catch (SCSException)
					{
						ReportError(dr, TBL_WIRELESS_PROFILES, "Invalid profile name", SeverityLog.Error);
					}

					// Validate duplication
					if (profileNames.Contains(wifiProfileName))
					{
						ReportError(dr, TBL_WIRELESS_PROFILES, "Profile name already exists", SeverityLog.Error);
					}
					profileNames.Add(wifiProfileName);
				}
				else
				{
					// Error Profile name is missing
					ReportError(dr, TBL_WIRELESS_PROFILES, "Profile name is missing", SeverityLog.Info);
				}

				// Validate SSID
				if (dr[SSID] != null && dr[SSID].ToString().Length > 32)
				{
					ReportError(dr, TBL_WIRELESS_PROFILES, "Invalid SSID length", SeverityLog.Warning);
				}

				// Validate priority
				int priority;
				// The priority lives in the map row for this profile and wireless profile pair,
				// not in the wireless profile itself.
				string sqlQuery2 = "SELECT [priority] FROM [dbo].[csti_wireless_profile_map] " +
									"WHERE [profile_id] = " + profile_id +
									" AND [wireless_profile_id] = " + dr[WIRELESS_PROFILE_ID].ToString();

				try
				{
					// Priorities must lie between 0 and 255 and differ from each other. Two
					// profiles with priority 10 report the second one.
					SqlUtils.ExecuteSQLGetInt(ref dbConn, sqlQuery2, out priority);

					if ((priority < 0) || (priority > 255))
					{
						ReportError(dr, TBL_WIRELESS_PROFILES, "Priority has to be between 0 and 255", SeverityLog.Error);
					}

					// Duplicated keys
					if (priorities.Contains(priority))
					{
						ReportError(dr, TBL_WIRELESS_PROFILES, "Priority already exists", SeverityLog.Error);
					}

					priorities.Add(priority);
				}
				catch (UnexpectedQueryResultException)
				{
					// This exception propagates out of the method. Other SCSExceptions from the
					// priority query are ignored, and that profile's priority is then not
					// recorded.
					throw;
				}
				catch (SCSException)
				{
					// Validation error ignore
				}

				// Validate Authentication Type
				int authType = int.Parse(dr[AUTH_TYPE].ToString());
				// Authentication type 0 needs a passphrase of 8 to 63 characters; a 7-character
				// passphrase is reported.
				if (authType == 0) // pass phrase
				{
					// Validate pass phrase length
					string passPhrase = dr[PASS_PHRASE].ToString();
					if (passPhrase.Length < 8 || passPhrase.Length > 63)
						ReportError(dr, TBL_WIRELESS_PROFILES, "Invalid passphrase length", SeverityLog.Error);
				}
				else if (authType == 1) // 8021x
				{
					int protocol;
					// Relies on dt8021xProfiles having been loaded for this profile. An id not
					// found there throws NO_8021X_PROFILES, which ends the profile.
					ValidateProtocolParams(dr[PROFILE_802_ID].ToString(), out protocol);
					if (protocol == XProfileEAP_GTCType)
					{
						ReportError(dr, TBL_WIRELESS_PROFILES, "802.1x setup used for authentication in WiFi must not use EAP (GTC) protocol.", SeverityLog.Error);
					}
				}
			}
		}

		private void ValidateWifi6Profiles()
		{
			// The 6.0 schema links wireless profiles through profile_instance_id.
			string sqlQuery = "SELECT [pw].* FROM [dbo].[csti_wireless_profiles] AS [pw], " +
							  "      [dbo].[csti_profiles] AS [p] " +
							  "WHERE [pw].[profile_instance_id] = [p].[profile_instance_id] " +
							  "AND [p].[profile_id] = " + profile_id;

			if (dtWifiProfiles != null)
			{
				dtWifiProfiles.Dispose();
				dtWifiProfiles = null;
			}

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dtWifiProfiles);

			if (dtWifiProfiles == null || dtWifiProfiles.Rows.Count == 0)
				return;

			// Validate each
			foreach (DataRow dr in dtWifiProfiles.Rows)
			{
				// Only 802.1x wireless profiles are checked in the 6.0 path; other authentication
				// types have no checks.
				if (int.Parse(dr[AUTH_TYPE].ToString()) == 2) // 8021x in 6.0 is 2
				{
					ValidateProtocol6Params(dr[PROFILE_802_ID].ToString());
				}
			}
		}
		#endregion

		#region Power Settings Validation

		private void ValidatePowerSettings()
		{
			// Exactly one power policy row per profile is expected.
			string sqlQuery = "SELECT * FROM [dbo].[" + TBL_POWER_POLICIES + "] WHERE [profile_id] = " + profile_id;
			DataTable dtPP = null;
			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dtPP);

			if (dtPP == null || dtPP.Rows.Count == 0)
			{
				ReportError(null, TBL_POWER_POLICIES, "Power policies properties are missing", SeverityLog.Error);
				return;
			}
			
			// This scheme assumes power management support
			// Can write only one record

			if (dtPP.Rows.Count > 1)
			{
				// The second row is copied as the extra one; validation then goes on with the
				// first row only.
				ReportError(dtPP.Rows[1], TBL_POWER_POLICIES, "Too much power policies properties", SeverityLog.Error);
			}

			// Validate values
			string activeState = dtPP.Rows[0][ACTIVE_STATE_AC].ToString();
			// int.Parse throws on a non-numeric timer. ValidateProfile wraps the exception and
			// ends the profile.
			int sleepTimeout = int.Parse(dtPP.Rows[0][WAKE_SLEEP_TIMER].ToString());
			// Accepted timers are 0 to 65535. When active_state_ac is the text "0" the timer must
			// also be 0, so state "0" with timer 30 is reported.
			if (sleepTimeout < 0 || sleepTimeout > 65535 || (activeState == "0" && sleepTimeout != 0))
			{
				ReportError(dtPP.Rows[0], TBL_POWER_POLICIES, string.Format("The Idle Timeout {0} is invalid. Timeout must be between 0 and 65535 minutes and must be 0 when the chosen power state is S0.", sleepTimeout), SeverityLog.Error);
			}
		}
		#endregion

		#region Trusted Fqdn Validation

		private void ValidateTrustedFqdns()
		{
			// Trusted FQDNs are optional: no rows simply skips the loop.
			string sqlQuery = "SELECT [fqdn_cn] FROM [dbo].[" + TBL_FQDN_CN + "] WHERE [profile_id] = " + profile_id;

			DataTable dt = null;
			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);

			if (dt == null)
				return;

			// The fifth row is the one copied to the error table.
			if (dt.Rows.Count > 4)
			{
				ReportError(dt.Rows[4], TBL_FQDN_CN, "A maximum of 4 trusted domains can be selected.", SeverityLog.Error);
			}

			ArrayList fqdns = new ArrayList();
			foreach (DataRow dr in dt.Rows)
			{
				// Validate Length
				string fqdn = dr[FQDN_CN].ToString();
				
				// Length, format and duplicate checks are independent, so one value can produce up
				// to three reports.
				if (fqdn.Length < 1 || fqdn.Length > 64)
				{
					ReportError(dr, TBL_FQDN_CN, "Invalid length of trusted FQDN domain name", SeverityLog.Error);
				}

				// Validate data
				if (ValidateFQDN(fqdn) == false)
				{
					ReportError(dr, TBL_FQDN_CN, "Invalid FQDN domain name", SeverityLog.Error);
				}

				// Validate Duplication
				if (fqdns.Contains(fqdn))
				{
					ReportError(dr, TBL_FQDN_CN, "Duplicate trusted FQDN domain name", SeverityLog.Error);
				}

				// Insert name to the list
				fqdns.Add(fqdn);
			}
		}
		#endregion

		#region Trusted Root Certificates Validation

		private void ValidateTrustedRootCerts(out  bool rootCertExist)
		{
			rootCertExist = false;

			DataTable dt;
			// Root certificates mapped to the profile. The out flag tells ValidateProfile whether
			// mutual TLS has a root to rely on.
			string sqlQuery = "SELECT [rc].* FROM [dbo].[" + TBL_CERTS + "] AS rc, " +
							"[dbo].[csti_profile_root_cert_map] AS cm " +
							"WHERE [cm].[cert_id] = [rc].[certificate_id]" +
							" AND [cm].[profile_id] = " + profile_id;

			// Get all certificates
			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);

			// Profile must have minimum 1 CA - Valdiate only with Mutual TLS
			if (dt == null || dt.Rows.Count == 0)
			{
				return;
			}

			// Set before any check, so an invalid root certificate still counts as present for the
			// mutual-TLS test.
			rootCertExist = true;

			// Validate more then 4 CA
			if (dt.Rows.Count > 4)
			{
				ReportError(dt.Rows[4], TBL_CERTS, "Profile contains more than 4 unique Trusted Root Certificates. Trusted Root Certificates are part of the settings used in TLS (Mutual) and 802.1x setups.", SeverityLog.Error);
			}

			// Validate diffeernt CA
			ArrayList certs = new ArrayList();
			// Each row is checked as a self-issued root, and its raw certificate bytes are
			// compared with every earlier row. Identical bytes under different ids count as
			// duplicates.
			foreach (DataRow dr in dt.Rows)
			{
				// Validate root cert
				ValidateRootCert(dr);

				// Validate duplications
				if (certs.Cast<DataRow>().Any(c => ((byte[])c[CERTIFICATE]).SequenceEqual((byte[])dr[CERTIFICATE])))
				{
					ReportError(dr, TBL_CERTS, "Certificate already exists", SeverityLog.Error);
				}

				certs.Add(dr);
			}
		}
		#endregion

		#region TLS Options Validation
		private void ValidateTlsOptions(out bool hasServerTls, out bool hasMutualTls)
		{
			// Values mean 0 for none, 1 for server TLS and 2 for mutual TLS. No options row leaves
			// both flags false.
			hasServerTls = hasMutualTls = false;

			DataTable dt = null;
			string sqlQuery = "SELECT [" + LOCAL_TLS_AUTH + "], [" + NETWORK_TLS_AUTH + "] " + 
							"FROM [dbo].[" + TBL_TLS_OPTIONS + "] " + 
							"WHERE [profile_id] = " + profile_id;

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);

            if (dt == null || dt.Rows.Count == 0)
			{
				return;
			}

			// More than one options row is reported on the first row, and only the first row is
			// used.
			if (dt.Rows.Count > 1)
			{
				ReportError(dt.Rows[0], TBL_TLS_OPTIONS, "Too much TLS options", SeverityLog.Error);
			}

			int localAuth = int.Parse(dt.Rows[0][LOCAL_TLS_AUTH].ToString());
			if (localAuth < 0 || localAuth > 2)
			{
				ReportError(dt.Rows[0], TBL_TLS_OPTIONS, string.Format("The parameter {0} is out of range. The value must be between {1} and {2}. The current value is {3}.", 
					LOCAL_TLS_AUTH, 0, 2,localAuth), SeverityLog.Warning);
			}

			int networkAuth = int.Parse(dt.Rows[0][NETWORK_TLS_AUTH].ToString());
			if (networkAuth < 0 || networkAuth > 2)
			{
				ReportError(dt.Rows[0], TBL_TLS_OPTIONS, string.Format("The parameter {0} is out of range. The value must be between {1} and {2}. The current value is {3}.", 
					NETWORK_TLS_AUTH, 0, 2,networkAuth), SeverityLog.Warning);
			}
			
			// 0 - none, 1 - server TLS, 2 - mutual TLS
			if ((localAuth == 0 && networkAuth != 0) || (networkAuth == 0 && localAuth != 0))
			{
				// Local and network must both be 0 or both be non-zero. Local 1 with network 0 is
				// an error; local 1 with network 2 is accepted.
				ReportError(dt.Rows[0], TBL_TLS_OPTIONS, "The TLS authentication settings are invalid. If TLS is enabled (disabled) for network access, it must be enabled (disabled) for local access as well.", SeverityLog.Error);
			}

			// Local 1 with network 2 sets both flags.
			if (localAuth == 1 || networkAuth == 1)
				hasServerTls = true;

			if (localAuth == 2 || networkAuth == 2)
				hasMutualTls = true;
		}
		/// <summary>
		/// The 6.0 schema keeps the TLS columns on the profile row. Any value of 1 or 2 on either
		/// side means a server certificate is needed.
		/// </summary>
		private void ValidateTls6Options(out bool hasServerTls)
		{
			hasServerTls = false;

			DataTable dt = null;
			string sqlQuery = "SELECT [" + LOCAL_TLS_AUTH + "], [" + NETWORK_TLS_AUTH + "] " + 
							"FROM [dbo].[csti_profiles] " + 
							"WHERE [profile_id] = " + profile_id;

			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);

			if (dt == null || dt.Rows.Count == 0)
			{
				return;
			}

			int localAuth = int.Parse(dt.Rows[0][LOCAL_TLS_AUTH].ToString());
			int networkAuth = int.Parse(dt.Rows[0][NETWORK_TLS_AUTH].ToString());
			
			if (localAuth == 1 || networkAuth == 1 || localAuth == 2 || networkAuth == 2)
				hasServerTls = true;
		}
		#endregion

		#region NAC Parameters Validation
		private void ValidateEacParams(DataRow drProfile)
		{
			// Exceptions thrown in this method, including parse failures, are logged and
			// swallowed. EAC problems never end the profile's validation.
			try
			{
				// Nac validation
				if (drProfile[NAC_ENABLED] == null || !bool.Parse(drProfile[NAC_ENABLED].ToString()))
				{
					return;
				}

				// NAC HASH
				int nacHash = int.Parse(drProfile[EAC_HASH].ToString());
				// Hash type and vendor must each be between 1 and 3.
				if ((nacHash < 1) || (nacHash > 3))
				{
					ReportError(drProfile, TBL_PROFILES, "Invalid EAC hash type", SeverityLog.Error);
				}

				// EAC vendor
				int eacVendor = int.Parse(drProfile[EAC_VENDOR].ToString());
				if ((eacVendor < 1) || (eacVendor > 3))
				{
					ReportError(drProfile, TBL_PROFILES, "Invalid EAC vendor", SeverityLog.Error);
				}

				// cert
				if (drProfile[NAC_CERT] == null)
				{
					ReportError(drProfile, TBL_PROFILES, "EAC configuration data is invalid. Select a Certificate Template for server EAC.", SeverityLog.Error);
					return;
				}

				string cert_id = drProfile[NAC_CERT].ToString();
				string report = "";
				// Any usage is accepted for the EAC certificate template. A TEMPLATE_CHANGED from
				// the lookup becomes a ReportError here instead of propagating.
				try
				{
					ValidateAndAddCert(cert_id, ref report, TemplateType.AnyUsage);
				}
				catch (SCSException)
				{
					ReportError(drProfile, TBL_PROFILES, "EAC configuration data is invalid. Select a Certificate Template for server EAC.", SeverityLog.Error);
				}
				finally
				{
					// Runs whether the lookup returned or threw, so a missing certificate row is
					// still reported.
					if (report != "")
					{
						ReportError(drProfile, TBL_PROFILES, "The requested protocol requires a client certificate template.", SeverityLog.Error);
					}
				}

				// Vendor 2 needs an EAP-FAST protocol, vendors 1 and 3 PEAP or EAP-FAST, which serves
				// both; a flag still true after the loop means no suitable protocol was found.
				bool fast = eacVendor == 2;
				bool peap = eacVendor == 1 || eacVendor == 3;
				
				//  8021x must be set
				if (dt8021xProfiles == null || dt8021xProfiles.Rows.Count == 0)
				{
					ReportError(drProfile, TBL_PROFILES, "In order to set EAC there must be a 802.1x profile with FAST or PEAP protocol, for wired or wireless connections.", SeverityLog.Error);
				}
				
				int protocol;
				// check protocols
				foreach (DataRow dr in dt8021xProfiles.Rows)
				{
					// Example: vendor 1 with a setup of protocol 2 clears peap, and nothing is
					// reported. Vendor 2 with only protocol 2 leaves fast true, so it is reported.
					// Any EAP-FAST protocol (4, 5 or 6) clears both flags and ends the loop.
					protocol = int.Parse(dr[PROTOCOL].ToString());

					// Check if fast
				    if (protocol == XProfileEAPFAST_MSCHAPv2Type ||
				        protocol == XProfileEAPFAST_GTCType ||
				        protocol == XProfileEAPFAST_TLSType)
					{
						fast = false;
						peap = false;
						break;
					}

					//Check if one is PEAP
					if (protocol == XProfilePEAP_MSCHAPv2Type)
						peap = false;
				}

				if (peap || fast)
				{
					ReportError(drProfile, TBL_PROFILES, "In order to set EAC there must be a 802.1x profile with FAST or PEAP protocol, for wired or wireless connections.", SeverityLog.Error);
				}

			}
			catch (Exception e)
			{
				Logging.WriteErrorLog("Error in ValidateEacParams: " + e.Message);
			}
		}

		private void ValidateEac6Params(DataRow drProfile)
		{
			// Exceptions, including a TEMPLATE_CHANGED from the certificate lookup, are only
			// logged here. Such a template problem produces no ReportError.
			try
			{
				// Nac validation
				if (drProfile["enable_eac"] == null || !bool.Parse(drProfile["enable_eac"].ToString()))
				{
					return;
				}

				// cert
				if (drProfile["nac_cert_id"] == null)
				{
					ReportError(drProfile, TBL_PROFILES, "EAC configuration data is invalid. Select a Certificate Template for server EAC.", SeverityLog.Error);
					return;
				}

				string cert_id = drProfile["nac_cert_id"].ToString();
				string report = "";
				try
				{
					// The finally block still reports a missing certificate row before any
					// exception reaches the catch.
					ValidateAndAdd6Cert(cert_id, ref report, TemplateType.AnyUsage);
				}
				finally
				{
					if (report != "")
					{
						ReportError(drProfile, TBL_PROFILES, "The requested protocol requires a client certificate template.", SeverityLog.Error);
					}
				}
				

			}
			catch (Exception e)
			{
				Logging.WriteErrorLog("Error in ValidateEacParams: " + e.Message);
			}
		}

		#endregion

		#region Cert Gen Properties Validation

		private void ValidateCertGenProps()
		{
			// Null means no certificate check added anything for this profile, so there is nothing
			// to count.
			if (dtCertGenProps == null)
				return;
            
			// At most three distinct certificate-generation rows are allowed per profile; the
			// fourth row is the one copied. This check must run after every step that calls
			// AddCertificate.
			if (dtCertGenProps.Rows.Count > 3)
			{
				ReportError(dtCertGenProps.Rows[3], TBL_CERT_GEN_PROPS, "The value of the following settings is limited to 3 different combinations per profile: " +
																		"1. Certificate Authority. " +
																		"2. Certificate Template. " +
																		"3. Common Names (CN) in certificate subject name. " +
																		"Currently the profile contains more than 3 such combinations. To correct this, check the value of these settings in the following areas of the profile: " +
																		"1. Management Presence Servers used for Remote Access " +
																		"2. Transport Layer Security (TLS) " +
																		"3. 802.1x Setups " +
																		"4. End-Point Access Control (EAC)", SeverityLog.Error);
			}

			try
			{
				int first_cert_cn;
				// Reads a global configuration value, not a per-profile one. It is checked again
				// for every profile.
				SqlUtils.ExecuteSQLGetInt(ref dbConn, "SELECT [configuration_value] FROM [dbo].["+ TBL_CONFIGURATION + "] WHERE [configuration_name] = 'first_cert_cn'", out first_cert_cn);

				// Accepted values are 0 to 7. If the query throws SCSException, the value is
				// reported as missing.
				if (first_cert_cn < 0 || first_cert_cn > 7)
				{
					ReportError(null, TBL_CONFIGURATION, string.Format("The parameter {0} is out of range. The value must be between {1} and {2}. The current value is {3}.", 
						"'first_cert_cn'" , 0, 7, first_cert_cn), SeverityLog.Error);
				}
			}
			catch (SCSException)
			{
				ReportError(null, TBL_CONFIGURATION, "The parameter first certificate CN is missing", SeverityLog.Error);
			}
		}

		#endregion


		#region Crls Validation
		private void ValidateCrls()
		{
			// One row per serial number: each serial is joined to its CRL URL and the URL to the
			// profile's CRL. A URL with several serials appears several times.
			string sqlQuery = "SELECT [cu].[crl_url], [sn].[serial_number], [sn].[serial_number_length] " +
							  "FROM [dbo].[csti_crls] AS [cr], " +
							  "[dbo].[" + TBL_CRL_URL + "] AS [cu], " +
							  "[dbo].[" + TBL_SERIAL_NUMBERS + "] AS [sn] " +
							  "WHERE [cr].[profile_id] = " + profile_id + 
							  " AND [cu].[crl_id] = [cr].[crl_id] " +
							  "AND [sn].[crlUrl_id] = [cu].[crlUrl_id]";

			DataTable dt = null;
			// Get all crls
			SqlUtils.LoadTable(ref dbConn, sqlQuery, out dt);
			// Optional validation - does not identify no crl
			if (dt == null || dt.Rows.Count == 0)
			{
				return;
			}

            try
            {
                // The sum of the serial-number text lengths over all rows. Three serials of 400
                // characters give 1200, so the over-1000 error is reported once, without a row.
                uint totalLen = 0;
                
                // Validate each url
                ArrayList crlUrls = new ArrayList();

                string sn;

                foreach (DataRow dr in dt.Rows)
                {
                    string url = dr[CRL_URL].ToString();

                    // Validate length
                    if (url.Length < 1 || url.Length > 256)
                        ReportError(dr, TBL_CRL_URL, "Invalid length of CRL URL", SeverityLog.Error);

                    // Validate serial number
                    sn = dr[SERIAL_NUMBER].ToString();
                    int crlLength = sn.Length;
                    // The serial text must be 1 to 6000 characters long, and the stored length
                    // column must not exceed 6000.
                    if (crlLength < 1 || crlLength > 6000 || int.Parse(dr[SERIAL_NUMBER_LEN].ToString()) > 6000)
                        ReportError(dr, TBL_SERIAL_NUMBERS, "Invalid length of CRL URL serial number", SeverityLog.Error);

                    totalLen += (uint)crlLength;

                    // Validate duplicated
                    if (crlUrls.Contains(sn))
                    {
                        ReportError(dr, TBL_CRL_URL, "Duplicate CRL URLs", SeverityLog.Error);
                    }
                    
                    // Add url
                    crlUrls.Add(url);

                }

                // For us it does not make any sense that the total will be greater then a 1000 since
                // We should identify it as an invalid/fake certificate
                if (totalLen > 1000)
                {
                    // No single row is responsible for the total, so no row is copied.
                    ReportError(null, TBL_SERIAL_NUMBERS, "CRLs data size exceeded the maximum length (1000)", SeverityLog.Error);
                }
            }
            catch (Exception e)
			{
				Logging.WriteErrorLog("Error in ValidateCrls: " + e.Message);
			}
		}
		#endregion

		#region Kvm Validation
		private void ValidateKvmSettings(DataRow drProfile)
		{
			// Kvm is supported from version 5.3
			if (dbVersion.CompareTo("5.3") < 0)
				return;

			// The checks stop early when KVM is off or opt-in is off. Any exception, including a
			// failed bool or int parse, becomes VALIDATION_ERROR, which ends the profile.
			try
			{
				// Local server disabled - do not validate the kvm parameters
				if (!bool.Parse(drProfile[KVM_ENABLED].ToString()))
				{
					return;
				}

				// Opt-in disabled no need for further validation
				if (!bool.Parse(drProfile[KVM_OPTIN_POLICY].ToString()))
				{
					return;
				}

				// Validate range of opt-in
				if (drProfile[KVM_OPTIN_TIMEOUT] != null)
				{
					// The accepted opt-in timeout is 10 to 4095.
					int optinTimeout = int.Parse(drProfile[KVM_OPTIN_TIMEOUT].ToString());
					if (optinTimeout < 10 || optinTimeout > 4095)
					{
						ReportError(drProfile, TBL_PROFILES, "kvm_optin_timeout: parameter is out of range", SeverityLog.Error);
					}
				}
				else
				{
					ReportError(drProfile, TBL_PROFILES, "KVM optin timeout parameter is missing", SeverityLog.Error);
				}

				// Password
				if (drProfile[KVM_RANDOM_RFB_PASSWORD] == null)
					return;

					// Disabled lets check the password
				if (!bool.Parse(drProfile[KVM_RANDOM_RFB_PASSWORD].ToString()))
				{
					// Check password
					try
					{
						// The RFB password is checked only when the random-password flag is false.
						ValidateStrongPassword(SecureStringUtil.String2SecureStr(drProfile[RFB_PASSWORD].ToString()));
					}
					catch (SCSException)
					{
                        ReportError(drProfile, TBL_PROFILES, "Password must be at least 8 characters long, must have at least 1 digit, at least 1 non alpha-numeric character and both lower-case and upper-case Latin letters.", SeverityLog.Error);
					}
				}
			}
			catch (Exception e)
			{
				Logging.WriteErrorLog("Error in ValidateKvmSettings: " + e.Message);
				// Reports already made in this method stay in the log; this exception only stops
				// the remaining checks for the profile.
				throw new SCSException(SCSError.VALIDATION_ERROR);
			}
		}
		#endregion
		#endregion

		#region Profile Validation

		/// <summary>
		/// Validates anything that has to do with the profile
		/// </summary>
		private void ValidateProfile(DataRow drProfile)
		{
			// Runs the older-schema checks in an order that matters. Environment detection comes
			// before MPS, which needs its result. 802.1x comes before WiFi and EAC, which read
			// dt8021xProfiles. Root certificates come before the mutual-TLS test. The
			// certificate-limit check runs after every certificate lookup. Any exception becomes
			// VALIDATION_ERROR, and ValidateProfiles logs it and moves on to the next profile.
			try
			{
				// Set first, because every query helper below uses these fields in its SQL or its
				// messages.
				profile_id = drProfile[PROFILE_ID].ToString();
				profile_name = drProfile[PROFILE_NAME].ToString();

				if (string.IsNullOrEmpty(profile_name))
				{
					ReportError(drProfile, TBL_PROFILES, "Profile Name field can not be empty", SeverityLog.Warning);
				}
				
				// Validate admin username
                string adminUser = drProfile[ADMIN_USER_NAME].ToString();
				try
				{
					ValidateUserName(adminUser);
				}
				catch (SCSException)
				{
					ReportError(drProfile, TBL_PROFILES, "The username is invalid. The username must contain up to 16 7-bit ASCII characters, in the range of 33-126, excluding ':', ',', '<', '>', '&', and '\"' characters. The username can not be \"admin\" or begin with \"$\".", SeverityLog.Error);
				}

				// From v5.3 there is support for configuration server

				if (dbVersion.CompareTo("5.3") >= 0)
				{
					// Read only for versions "5.3" and later, compared as strings. Values 0 and 3
					// are accepted; anything else is a warning.
					switch (int.Parse(drProfile[WIFI_SYNC_ENABLED].ToString()))
					{
						case 0:
						case 3:
						break;

					default:
							// Validate
							ReportError(drProfile, TBL_PROFILES, "Wifi synchronization mode ‘synchronize master profile’ used in Profile ‘Production with TLS’  is invalid. The supported values are ‘never synchronize’ and ‘synchronize all’", SeverityLog.Warning);
						break;
					}
				}

				// Validate admin password
				if (drProfile[USE_RANDOM_PASSWORD].ToString() == "0")
				{
					// The admin password is checked only when use_random_password is the text "0".
					try
					{
						ValidateStrongPassword(SecureStringUtil.String2SecureStr(drProfile[ADMIN_PASSWORD].ToString()));
					}
					catch (SCSException)
					{

						ReportError(drProfile, TBL_PROFILES, "Admin password: Password must be at least 8 characters long, must have at least 1 digit, at least 1 non alpha-numeric character and both lower-case and upper-case Latin letters.", SeverityLog.Error);
					}
				}

				// Validate mebx password
				try
				{
					// The MEBx password is always checked, whatever the random-password setting.
					ValidateStrongPassword(SecureStringUtil.String2SecureStr(drProfile[NEW_MEBX_PASSWORD].ToString()));
				}
				catch (SCSException)
				{

                    ReportError(drProfile, TBL_PROFILES, "MEBx password: Password must be at least 8 characters long, must have at least 1 digit, at least 1 non alpha-numeric character and both lower-case and upper-case Latin letters.", SeverityLog.Error);
				}
				
				bool envDetectionExists = true;
				// Validate environment detection
				try
				{
					// An empty suffix list is not an error by itself; the flag only affects the
					// MPS check that follows.
					ValidateEnvDetectionParams();
				}
				catch (EmptyResultsException)
				{
					envDetectionExists = false;
				}

                // Validate mps servers
                DataTable dtMps;

				// A SCSException from the MPS checks is not caught here, so it ends this profile
				// through the outer catch.
				ValidateMpsParams(envDetectionExists, out dtMps);
				
				// Validate acl
				DataTable dtAcl;

				ValidateAclParams(out dtAcl);

				// Validate 8021x profiles
				Validate8021xProfiles();
				
				// Validate Pxe timeout
				int pxeTimeout = int.Parse(drProfile[SET_8021X_PXE_TIMEOUT].ToString());
				// PXE timeout must be 0 to 86400.
				if ((pxeTimeout < 0) || (pxeTimeout > 86400))
				{
					ReportError(drProfile, TBL_PROFILES, "PXE timeout: parameter is out of range (allowed range: 0-86400)", SeverityLog.Error);
				}
				
				// Validate Wifi profile
				ValidateWifiProfiles();

				// Validate Power settings
				ValidatePowerSettings();

				// Validate trusted domains
				ValidateTrustedFqdns();
                
				// Validate certificates
				bool hasRootCert;
				ValidateTrustedRootCerts(out hasRootCert);
                
				// Validate Optional Tls
				bool hasServerTls;
				bool hasMutualTls;
				ValidateTlsOptions(out hasServerTls, out hasMutualTls);

                // Server or mutual TLS needs a server-authentication certificate template from the
                // tls_server_cert column.
                if (hasServerTls || hasMutualTls)
                {
					string report = "";
					try
					{
						// A TEMPLATE_CHANGED from this lookup still passes through the finally
						// block and then ends the profile through the outer catch.
						ValidateAndAddCert(drProfile[TLS_SERVER_CERT].ToString(), ref report, TemplateType.ServerAuth);
                        
					}
					finally
					{
						if (report != "")
						{
							ReportError(drProfile, TBL_PROFILES, "TLS configuration data is invalid. Select a certificate template for server TLS.", SeverityLog.Error);
						}
					}
				}
                
				// Validate Mutual TLS with trusted root cert                
				if (hasMutualTls && !hasRootCert)
				{
					// Mutual TLS needs at least one trusted root certificate mapped to the
					// profile.
					ReportError(drProfile, TBL_PROFILES, "TLS configuration data is invalid. Select a trusted root certificate for mutual TLS.", SeverityLog.Error);
				}
                
				// Validate Nac Paramaters
				ValidateEacParams(drProfile);

				// validate cert gen properties
				ValidateCertGenProps();
                
				// Validate Crls
				ValidateCrls();

				// Validate Kvm settings
				ValidateKvmSettings(drProfile);

				// The cast unboxes the column, so it must hold a Boolean. An enabled V-LAN is
				// reported as Critical, and the exception ends this profile's validation.
				if (drProfile[VLAN_MODE] != null && (bool)drProfile[VLAN_MODE])
				{
					ReportError(drProfile, TBL_PROFILES, "V-LAN is not supported anymore. Profiles contain V-LAN enabled property will not be migrated. ", SeverityLog.Critical);
					throw new SCSException(SCSError.VLAN_NOT_SUPPORTED);
				}
			}
			catch (Exception e)
			{
				Logging.WriteErrorLog("ValidateProfile error: " + e.Message);
				throw new SCSException(SCSError.VALIDATION_ERROR, e.Message, e, 0);
			}
		}

		private void Validate6Profile(DataRow drProfile)
		{
			try
			{
				// The 6.0 path runs only MPS, 802.1x, WiFi, TLS and EAC checks. 802.1x comes
				// before WiFi so that dt8021xProfiles is current.
				profile_id = drProfile[PROFILE_ID].ToString();
				profile_name = drProfile[PROFILE_NAME].ToString();

				// Validate mps servers
				ValidateMps6Params();

				// Validate 8021x profiles
				Validate8021x6Profiles();

				// Validate Wifi profile
				ValidateWifi6Profiles();

				// Validate Optional Tls
				bool hasServerTls;
				// In the 6.0 path, server TLS alone decides whether a server certificate is
				// needed; mutual TLS is not tested separately.
				ValidateTls6Options(out hasServerTls);

				if (hasServerTls)
				{
					string report = "";
					try
					{
						// The 6.0 schema keeps the TLS certificate in tls_cert_id.
						ValidateAndAdd6Cert(drProfile["tls_cert_id"].ToString(), ref report, TemplateType.ServerAuth);

					}
					finally
					{
						if (report != "")
						{
							ReportError(drProfile, TBL_PROFILES, "TLS configuration data is invalid. Select a certificate template for server TLS.", SeverityLog.Error);
						}
					}
				}

				// Validate Nac Paramaters
				ValidateEac6Params(drProfile);
			}
			catch (Exception e)
			{
				Logging.WriteErrorLog("ValidateProfile error: " + e.Message);
				throw new SCSException(SCSError.VALIDATION_ERROR, e.Message, e, 0);
			}
		}


		/// <summary>
		/// Validates all profiles
		/// </summary>
		public void ValidateProfiles()
		{
			// Init cert templates
			InitCertTemplates();

			// Get profiles
			DataTable dtProfiles;
			// InitCertTemplates has already filled the static certTemplates by this point, once
			// for all profiles.
			LoadProfilesTable(out dtProfiles);

			// Created before the null check, so ProfileErrors is empty rather than null when no
			// profiles table was loaded.
			profileErrors = new Hashtable();
			if (dtProfiles == null)
				return;

            foreach (DataRow dr in dtProfiles.Rows)
            {
                // Cleared for each profile so that GetProfileValidationMsgs returns only this
                // profile's messages. The error-row copies start fresh for the same reason.
                ProfilesLog.ClearErrors();
                lstErrorTables = null;
                try
                {
                    // The version is compared as a string: "6.0" takes the 6.0 path and "5.3" the
                    // older one.
                    if (dbVersion.CompareTo("6.0") >= 0)
                    {
                        Validate6Profile(dr);
                    }
                    else
                    {
                        // Validate
                        ValidateProfile(dr);
                    }
                }
                catch (SCSException)
                {
                    // Names the profile by the first column of its row. Validation then continues
                    // with the next profile.
                    Logging.WriteErrorLog("Errors occurred during validation of profile '" + dr[0].ToString() + "'");
                }

                // Dispose field in case it leaks
                if (dtCertGenProps != null)
                {
                    // Disposing the table resets the certificate limit for the next profile,
                    // because AddCertificate then builds a new one.
                    dtCertGenProps.Dispose();
                    dtCertGenProps = null;
                }

                // The key is the profile name; a later profile with the same name replaces the
                // earlier entry instead of stopping the loop.
                profileErrors[profile_name] = ProfilesLog.GetProfileValidationMsgs();
            }
            // Read once at the end, after all profiles have written their log entries.
            logText = ProfilesLog.GetProfilesLogText();
		}

		#endregion
	}
}
