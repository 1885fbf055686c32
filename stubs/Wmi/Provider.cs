// Stand-in for WMI and the configuration service behind it (a server that commands other
// machines, not rebuilt here): a provider that keeps the service's objects in memory while the
// process runs, in root\Intel_RCS_Editor and root\Intel_RCS_Systems on any host name, with
// root\cimv2's Win32_Service RCSServer and __SystemSecurity for the service's namespaces (also
// root\Intel_RCS and root\Intel_RCS_Master_Password, which hold nothing else here). The
// managed systems are loaded, if given, from the XML file that SCS_WMI_SYSTEMS names.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace System.Management
{
    internal delegate void MethodHandler(Dictionary<string, object> instance, ManagementBaseObject inParams, ManagementBaseObject outParams);

    internal class MethodDef
    {
        public Dictionary<string, string> In = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Out = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "ReturnValue", "uint32" } };
        public MethodHandler Handler;
    }

    internal class ClassDef
    {
        public string Name;
        public string[] Namespaces;
        public string[] Keys = new string[0];
        public Dictionary<string, string> Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, MethodDef> Methods = new Dictionary<string, MethodDef>(StringComparer.OrdinalIgnoreCase);
        public List<Dictionary<string, object>> Instances = new List<Dictionary<string, object>>();
        public int NextId = 1;

        public ClassDef Props(string type, params string[] names)
        {
            foreach (string name in names)
                Properties[name] = type;
            return this;
        }

        public MethodDef Method(string name, MethodHandler handler, params string[] inParams)
        {
            MethodDef method = new MethodDef { Handler = handler };
            for (int i = 0; i < inParams.Length; i += 2)
                method.In[inParams[i]] = inParams[i + 1];
            Methods[name] = method;
            return method;
        }
    }

    internal static class Provider
    {
        private const string Editor = @"root\intel_rcs_editor";
        private const string Systems = @"root\intel_rcs_systems";
        private const string Cimv2 = @"root\cimv2";
        private const string Client = @"root\intel_rcs";
        private const string MasterPassword = @"root\intel_rcs_master_password";
        private const string PlaceholderId = "4294967295";

        private static readonly object Lock = new object();
        private static readonly Dictionary<string, ClassDef> Classes = new Dictionary<string, ClassDef>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, byte[]> SecurityDescriptors = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, object> ServiceSettings = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, object> StorageSettings = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private static string masterPassword;
        private static string invokeNamespace;

        static Provider()
        {
            Define();
            string file = Environment.GetEnvironmentVariable("SCS_WMI_SYSTEMS");
            if (!string.IsNullOrEmpty(file))
                LoadSystems(file);
        }

        #region Errors and values

        private static ManagementException Error(ManagementStatus status, string text)
        {
            return new ManagementException(status, text);
        }

        /// <summary>
        /// What the service raises for a failed call: ProviderFailure, with its XML error in Description.
        /// </summary>
        private static ManagementException ServiceError(uint code, string message)
        {
            ClassDef errorClass = new ClassDef { Name = "__ExtendedStatus" }.Props("string", "Description").Props("uint32", "StatusCode");
            ManagementBaseObject info = new ManagementBaseObject(errorClass, errorClass.Properties);
            info["StatusCode"] = code;
            info["Description"] = string.Format(CultureInfo.InvariantCulture, "<RCSError><ErrorCode>0x{0:X8}</ErrorCode><Message>{1}</Message></RCSError>",
                code, System.Security.SecurityElement.Escape(message));
            return new ManagementException(ManagementStatus.ProviderFailure, "Provider failure ", info);
        }

        internal static object Convert(string type, object value)
        {
            if (value == null)
                return null;
            if (value is Enum)
                value = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
            try
            {
                switch (type)
                {
                    case "uint32": return System.Convert.ToUInt32(value, CultureInfo.InvariantCulture);
                    case "sint32": return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    case "uint16": return System.Convert.ToUInt16(value, CultureInfo.InvariantCulture);
                    case "boolean": return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                    case "string": return System.Convert.ToString(value, CultureInfo.InvariantCulture);
                    case "guid": return value is Guid ? value : new Guid(value.ToString());
                    case "uint8[]": return (byte[])value;
                    default: return value;
                }
            }
            catch (Exception ex)
            {
                if (ex is ManagementException)
                    throw;
                throw Error(ManagementStatus.TypeMismatch, "Type mismatch ");
            }
        }

        #endregion

        #region Paths

        internal static string Namespace(string path)
        {
            if (string.IsNullOrEmpty(path))
                return Cimv2;
            string lower = path.Replace('/', '\\').ToLowerInvariant();
            int root = lower.IndexOf(@"root\", StringComparison.Ordinal);
            string ns = root < 0 ? lower.TrimStart('\\') : lower.Substring(root);
            if (ns != Editor && ns != Systems && ns != Cimv2 && ns != Client && ns != MasterPassword)
                throw Error(ManagementStatus.InvalidNamespace, "Invalid namespace ");
            return ns;
        }

        private static ClassDef ClassOf(string ns, string className)
        {
            ClassDef classDef;
            if (className == null || !Classes.TryGetValue(className, out classDef) || !classDef.Namespaces.Contains(ns))
                throw Error(ManagementStatus.InvalidClass, "Invalid class ");
            return classDef;
        }

        /// <summary>
        /// "Class.Key='v',Key2=\"w\"": the class and its key values.
        /// </summary>
        private static string ParseObject(string objectPart, Dictionary<string, string> keys)
        {
            int dot = objectPart.IndexOf('.');
            if (dot < 0)
                return objectPart.Trim();
            string rest = objectPart.Substring(dot + 1);
            int i = 0;
            while (i < rest.Length)
            {
                int eq = rest.IndexOf('=', i);
                if (eq < 0)
                    break;
                string name = rest.Substring(i, eq - i).Trim();
                i = eq + 1;
                string value;
                if (i < rest.Length && (rest[i] == '\'' || rest[i] == '"'))
                {
                    char quote = rest[i];
                    int end = rest.IndexOf(quote, i + 1);
                    value = rest.Substring(i + 1, end - i - 1);
                    i = end + 1;
                }
                else
                {
                    int end = rest.IndexOf(',', i);
                    if (end < 0) end = rest.Length;
                    value = rest.Substring(i, end - i);
                    i = end;
                }
                keys[name] = value.Replace("\\\\", "\\");
                while (i < rest.Length && (rest[i] == ',' || rest[i] == ' ')) i++;
            }
            return objectPart.Substring(0, dot).Trim();
        }

        /// <summary>
        /// The namespace, class and key values of the object that a path names.
        /// </summary>
        private static ClassDef Resolve(ManagementObject mo, out string ns, out Dictionary<string, string> keys)
        {
            ns = Namespace(mo.NamespacePath);
            keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return ClassOf(ns, ParseObject(mo.Path.ObjectPart ?? string.Empty, keys));
        }

        private static Dictionary<string, object> Existing(ClassDef classDef, Dictionary<string, string> keys)
        {
            Dictionary<string, object> instance = Find(classDef, keys);
            if (instance == null)
                throw Error(ManagementStatus.NotFound, "Not found ");
            return instance;
        }

        private static Dictionary<string, object> Find(ClassDef classDef, Dictionary<string, string> keys)
        {
            return classDef.Instances.FirstOrDefault(instance => keys.Count > 0 && keys.All(k =>
                string.Equals(System.Convert.ToString(instance[k.Key], CultureInfo.InvariantCulture), k.Value, StringComparison.OrdinalIgnoreCase)));
        }

        private static string PathOf(string ns, ClassDef classDef, Dictionary<string, object> instance)
        {
            return @"\\.\" + ns + ":" + classDef.Name + "." + string.Join(",", classDef.Keys.Select(k =>
                k + "=\"" + System.Convert.ToString(instance[k], CultureInfo.InvariantCulture) + "\""));
        }

        private static ManagementObject Wrap(string ns, ClassDef classDef, Dictionary<string, object> instance)
        {
            ManagementObject mo = new ManagementObject(null, classDef);
            foreach (KeyValuePair<string, object> value in instance)
                mo.Values[value.Key] = value.Value is byte[] ? ((byte[])value.Value).Clone() : value.Value;
            mo.Path = new ManagementPath(PathOf(ns, classDef, instance));
            return mo;
        }

        #endregion

        #region Objects

        internal static void Load(ManagementObject mo)
        {
            lock (Lock)
            {
                string ns;
                Dictionary<string, string> keys;
                ClassDef classDef = Resolve(mo, out ns, out keys);
                Dictionary<string, object> instance = Existing(classDef, keys);
                ManagementObject loaded = Wrap(ns, classDef, instance);
                mo.Class = classDef;
                mo.Types = classDef.Properties;
                mo.Values = loaded.Values;
                mo.Path = loaded.Path;
            }
        }

        internal static ManagementObject NewInstance(ManagementClass mc)
        {
            lock (Lock)
            {
                string ns = Namespace(mc.NamespacePath);
                ClassDef classDef = ClassOf(ns, mc.Path.ObjectPart);
                if (classDef.Instances == null)
                    throw Error(ManagementStatus.NotSupported, "Not supported ");
                ManagementObject mo = new ManagementObject(mc.Scope, classDef);
                mo.Path = new ManagementPath(@"\\.\" + ns + ":" + classDef.Name);
                return mo;
            }
        }

        internal static ManagementPath Put(ManagementObject mo, PutType type)
        {
            lock (Lock)
            {
                if (mo.Class == null)
                    throw Error(ManagementStatus.InvalidClass, "Invalid class ");
                string ns = Namespace(mo.NamespacePath);
                ClassDef classDef = ClassOf(ns, mo.Class.Name);
                Dictionary<string, object> values = new Dictionary<string, object>(mo.Values, StringComparer.OrdinalIgnoreCase);
                if (classDef.Keys.Length == 1 && classDef.Keys[0] == "InstanceID"
                    && (values["InstanceID"] == null || (string)values["InstanceID"] == PlaceholderId || (string)values["InstanceID"] == int.MaxValue.ToString(CultureInfo.InvariantCulture)))
                {
                    if (type == PutType.UpdateOnly)
                        throw Error(ManagementStatus.NotFound, "Not found ");
                    values["InstanceID"] = (classDef.NextId++).ToString(CultureInfo.InvariantCulture);
                }
                Dictionary<string, string> keys = classDef.Keys.ToDictionary(k => k, k => System.Convert.ToString(values[k], CultureInfo.InvariantCulture), StringComparer.OrdinalIgnoreCase);
                Dictionary<string, object> existing = Find(classDef, keys);
                if (existing != null && type == PutType.CreateOnly)
                    throw Error(ManagementStatus.AlreadyExists, "Already exists ");
                if (existing == null && type == PutType.UpdateOnly)
                    throw Error(ManagementStatus.NotFound, "Not found ");
                if (existing != null)
                    classDef.Instances.Remove(existing);
                classDef.Instances.Add(values);
                if (classDef.Name == "RCS_Job" && existing == null && System.Convert.ToUInt32(values["State"] ?? 0u) == JobLoading)
                    PrepareJob(values);
                mo.Values["InstanceID".Equals(classDef.Keys.FirstOrDefault()) ? "InstanceID" : classDef.Keys.First()] = values[classDef.Keys.First()];
                mo.Path = new ManagementPath(PathOf(ns, classDef, values));
                return mo.Path;
            }
        }

        internal static void Delete(ManagementObject mo)
        {
            lock (Lock)
            {
                string ns;
                Dictionary<string, string> keys;
                ClassDef classDef = Resolve(mo, out ns, out keys);
                Dictionary<string, object> instance = Existing(classDef, keys);
                classDef.Instances.Remove(instance);
                if (classDef.Name == "RCS_Job")
                    Classes["RCS_JobItem"].Instances.RemoveAll(item => (string)item["JobID"] == (string)instance["InstanceID"]);
            }
        }

        internal static ManagementBaseObject MethodParameters(ManagementObject mo, string methodName)
        {
            lock (Lock)
            {
                MethodDef method = MethodOf(mo, methodName);
                return new ManagementBaseObject(null, method.In);
            }
        }

        private static MethodDef MethodOf(ManagementObject mo, string methodName)
        {
            string ns;
            Dictionary<string, string> keys;
            ClassDef classDef = Resolve(mo, out ns, out keys);
            MethodDef method;
            if (!classDef.Methods.TryGetValue(methodName, out method))
                throw Error(ManagementStatus.InvalidMethod, "Invalid method ");
            return method;
        }

        internal static ManagementBaseObject Invoke(ManagementObject mo, string methodName, ManagementBaseObject inParams)
        {
            lock (Lock)
            {
                string ns;
                Dictionary<string, string> keys;
                ClassDef classDef = Resolve(mo, out ns, out keys);
                MethodDef method = MethodOf(mo, methodName);
                Dictionary<string, object> instance = null;
                if (keys.Count > 0)
                {
                    instance = Existing(classDef, keys);
                }
                ManagementBaseObject args = new ManagementBaseObject(null, method.In);
                if (inParams != null)
                {
                    foreach (KeyValuePair<string, object> value in inParams.Values)
                        args[value.Key] = value.Value;
                }
                ManagementBaseObject outParams = new ManagementBaseObject(null, method.Out);
                outParams["ReturnValue"] = 0u;
                invokeNamespace = ns;
                method.Handler(instance, args, outParams);
                return outParams;
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// WQL "SELECT * FROM Class [WHERE ...] [ORDER BY property [ASC|DESC]]".
        /// </summary>
        internal static ManagementObjectCollection Query(string scopePath, string wql)
        {
            lock (Lock)
            {
                string ns = Namespace(scopePath);
                Wql query = new Wql(wql);
                ClassDef classDef = ClassOf(ns, query.ClassName);
                List<Dictionary<string, object>> rows = Select(classDef, query);
                return new ManagementObjectCollection(rows.Select(row => Wrap(ns, classDef, row)).ToList());
            }
        }

        private static List<Dictionary<string, object>> Select(ClassDef classDef, Wql query)
        {
            List<Dictionary<string, object>> rows = classDef.Instances.Where(row => query.Matches(row, classDef)).ToList();
            if (query.OrderBy != null)
            {
                if (!classDef.Properties.ContainsKey(query.OrderBy))
                    throw Error(ManagementStatus.InvalidQuery, "Invalid query ");
                rows.Sort((a, b) => Wql.Compare(a[query.OrderBy], b[query.OrderBy]));
                if (query.Descending)
                    rows.Reverse();
            }
            return rows;
        }

        private static int Count(string wql)
        {
            Wql query = new Wql(wql);
            ClassDef classDef;
            if (!Classes.TryGetValue(query.ClassName, out classDef))
                throw Error(ManagementStatus.InvalidClass, "Invalid class ");
            return Select(classDef, query).Count;
        }

        #endregion

        #region The service's classes

        private static ClassDef Add(string name, string[] namespaces, params string[] keys)
        {
            ClassDef classDef = new ClassDef { Name = name, Namespaces = namespaces, Keys = keys };
            Classes[name] = classDef;
            return classDef;
        }

        private static string Version
        {
            get
            {
                var attribute = (AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(typeof(Provider).Assembly, typeof(AssemblyInformationalVersionAttribute));
                return attribute == null ? "0.0.0.0" : attribute.InformationalVersion.Split('+')[0];
            }
        }

        private static void Define()
        {
            string[] rcs = { Editor, Systems };

            Add("RCS_Profile", rcs, "InstanceID").Props("string", "InstanceID", "ElementName", "ProfileDescription", "SolutionGUID", "SolutionName", "Text");
            Add("RCS_PSKCredential", rcs, "PID").Props("string", "PID", "PPS", "CurrentMEbxPWD", "NewMEbxPWD");
            Add("RCS_AMTFilter", rcs, "InstanceID").Props("string", "InstanceID", "ElementName", "FilterDefinition");
            Add("RCS_Solution", rcs, "InstanceID").Props("string", "InstanceID", "ElementName").Props("guid", "Guid");
            Add("RCS_SolutionDiscovery", rcs, "SystemUUID", "SolutionName", "DataType")
                .Props("string", "SystemUUID", "SolutionName", "ComponentID", "SolutionUUID", "LastUpdateTime", "Data", "DataType");
            Add("RCS_JobItem", rcs, "JobID", "UUID").Props("string", "InstanceID", "UUID", "AMTInstanceID", "AMTFqdn", "JobID").Props("uint32", "State");

            ClassDef amt = Add("RCS_AMT", rcs, "Name")
                .Props("string", "amtID", "Name", "AMTVersion", "ProfileID", "ADOU", "AMTFqdn", "AMTIPv4", "AMTIPv6", "pskID", "ConfigurationTime",
                    "LastConnectionTime", "NewADOU", "NewAMTFqdn", "NewAMTIPv4", "NewAMTIPv6", "LastRCSDiscovery", "RCSDiscoveryInfo",
                    "LastAuxMachineInfo", "AuxMachineInfo", "AMTPassword", "NewAMTPassword", "certsExpiryDate", "MebxPassword", "RfbPassword",
                    "AdObjPassword", "Otp")
                .Props("uint32", "AMTSku", "adObjType", "ConfigurationStatus", "ConnectionStatus", "errorStatus", "ManagedState", "HostMismatch", "ConnectionType")
                .Props("boolean", "CryptoEnabled");
            CountMethod(amt);

            ClassDef log = Add("RCS_AMTOperationLog", rcs, "InstanceID")
                .Props("string", "InstanceID", "Description", "serverName", "logTime", "AMTUUID", "AMTFqdn", "AMTIP")
                .Props("uint32", "Severity", "operationType", "operationResult")
                .Props("boolean", "startOperation");
            CountMethod(log);

            ClassDef job = Add("RCS_Job", rcs, "InstanceID")
                .Props("string", "InstanceID", "ElementName", "Query", "FilterName", "Description", "NextStartTime", "LastStartTime", "OperationParameters")
                .Props("uint32", "OperationType", "StartType", "RecInterval", "State")
                .Props("boolean", "Recurrent");
            CountMethod(job);
            job.Method("Start", (i, a, o) => StartJob(JobOf(a)), "JobID", "string");
            job.Method("Abort", (i, a, o) => AbortJob(JobOf(a)), "JobID", "string");
            job.Method("Delete", (i, a, o) =>
            {
                Dictionary<string, object> target = JobOf(a);
                job.Instances.Remove(target);
                Classes["RCS_JobItem"].Instances.RemoveAll(item => (string)item["JobID"] == (string)target["InstanceID"]);
            }, "JobID", "string");
            MethodDef viewState = job.Method("ViewState", (i, a, o) =>
            {
                Dictionary<string, object> target = JobOf(a);
                List<uint> states = Classes["RCS_JobItem"].Instances.Where(item => (string)item["JobID"] == (string)target["InstanceID"]).Select(item => (uint)item["State"]).ToList();
                o["AllSystemsCount"] = (uint)states.Count;
                o["InProgressCount"] = (uint)states.Count(s => s == JobItemInProgress);
                o["AbortCount"] = (uint)states.Count(s => s == JobItemAborted);
                o["SuccessCount"] = (uint)states.Count(s => s == 2);
                o["InRetryCount"] = (uint)states.Count(s => s == 3);
                o["FailCount"] = (uint)states.Count(s => s == 4);
                o["SuccessWarningCount"] = (uint)states.Count(s => s == 6);
            }, "JobID", "string");
            foreach (string counter in new[] { "AllSystemsCount", "SuccessCount", "FailCount", "InProgressCount", "InRetryCount", "AbortCount", "SuccessWarningCount" })
                viewState.Out[counter] = "uint32";

            ClassDef admin = Add("RCS_Admin_RemoteConfigurationService", new[] { Editor, Systems });
            ClassDef systems = Add("RCS_Systems_RemoteConfigurationService", new[] { Systems });
            admin.Instances = systems.Instances = null;
            foreach (ClassDef service in new[] { admin, systems })
            {
                service.Method("CheckConnection", (i, a, o) => { });
                service.Method("GetRCSVersion", (i, a, o) => o["RCSVersion"] = Version).Out["RCSVersion"] = "string";
                CountMethod(service);
            }

            string[] settingNames = { "BareMetalListenerEnabled", "boolean", "BareMetalListenerPort", "uint32", "BareMetalExePath", "string", "OTPRequired", "boolean",
                "TCPTimeout", "uint16", "RCSCapabilities", "uint32", "FileToRunPostConfig", "string", "FileToRunPreUnconfig", "string",
                "FileToRunPostUnconfig", "string", "UnconfigureOnScriptFailure", "boolean", "AuthenticateFilesToRun", "boolean",
                "FileToRunTimeout", "uint32", "MediationCA", "boolean" };
            MethodDef getSettings = admin.Method("GetRCSServiceSettings", (i, a, o) => CopyInto(ServiceSettings, o));
            admin.Method("SetRCSServiceSettings", (i, a, o) => CopyFrom(a, ServiceSettings), settingNames);
            string[] storageNames = { "DatabaseServer", "string", "DatabaseName", "string", "WindowsAuthentication", "boolean", "SQLUserName", "string", "SQLPassword", "string", "StorageKey", "string" };
            MethodDef getStorage = admin.Method("GetStorageSettings", (i, a, o) => CopyInto(StorageSettings, o));
            admin.Method("SetStorageSettings", (i, a, o) => CopyFrom(a, StorageSettings), storageNames);
            for (int n = 0; n < settingNames.Length; n += 2)
            {
                getSettings.Out[settingNames[n]] = settingNames[n + 1];
                ServiceSettings[settingNames[n]] = Convert(settingNames[n + 1], settingNames[n + 1] == "string" ? (object)string.Empty : 0);
            }
            ServiceSettings["BareMetalListenerPort"] = 9971u;
            ServiceSettings["RCSCapabilities"] = 3u;
            for (int n = 0; n < storageNames.Length; n += 2)
            {
                getStorage.Out[storageNames[n]] = storageNames[n + 1];
                StorageSettings[storageNames[n]] = storageNames[n + 1] == "boolean" ? (object)false : null;
            }
            // the database that the installer gave the service
            StorageSettings["DatabaseServer"] = "localhost";
            StorageSettings["DatabaseName"] = "RCSDB";
            StorageSettings["WindowsAuthentication"] = true;
            admin.Method("IsMasterPasswordExist", (i, a, o) => o["IsExist"] = masterPassword != null).Out["IsExist"] = "boolean";
            admin.Method("SetActiveMasterPassword", (i, a, o) =>
            {
                if (string.IsNullOrEmpty((string)a["NewMasterPassword"]))
                    throw ServiceError(0xC0000BB8u, "The master password is empty.");
                masterPassword = (string)a["NewMasterPassword"];
            }, "NewMasterPassword", "string");
            admin.Method("ImportPSKCredentialList", (i, a, o) => ImportKeys(a["ImportedPSKCredentialsList"] as object[], o), "ImportedPSKCredentialsList", "object[]");
            admin.Method("CreatePSKCredentialList", (i, a, o) => CreateKeys(a), "CurrentMEbxPWD", "string", "GenRandomMebxPWD", "boolean", "NewMEbxPWD", "string", "NumInstances", "uint32");
            admin.Method("AddCertificate", (i, a, o) =>
            {
                byte[] pfx;
                try
                {
                    pfx = System.Convert.FromBase64String((string)a["Certificate"] ?? string.Empty);
                }
                catch (FormatException ex)
                {
                    throw ServiceError(0xC0000BC0u, "The certificate is not valid: " + ex.Message);
                }
                if (!IsPkcs12(pfx))
                    throw ServiceError(0xC0000BC0u, "The certificate is not valid: it is not a PKCS#12 file.");
                InstallCertificate(pfx);
            }, "Certificate", "string");

            MethodDef password = admin.Method("GetConfiguredPassword", (i, a, o) => o["Password"] = SystemOf(a)["AMTPassword"], "UUID", "string", "AMTFQDN", "string", "AMTIP", "string");
            password.Out["Password"] = "string";
            MethodDef discover = systems.Method("DiscoverSystem", (i, a, o) =>
            {
                Dictionary<string, object> system = SystemOf(a);
                system["LastRCSDiscovery"] = DateTime.UtcNow.ToString("yyyyMMddHHmmss.000000+000", CultureInfo.InvariantCulture);
                o["xmlDiscovery"] = system["RCSDiscoveryInfo"];
            }, "UUID", "string", "AMTFQDN", "string", "AMTIP", "string", "AdminPassword", "string");
            discover.Out["xmlDiscovery"] = "string";
            admin.Method("MoveToManaged", (i, a, o) => SystemOf(a)["ManagedState"] = 1u, "UUID", "string");

            ClassDef service32 = Add("Win32_Service", new[] { Cimv2 }, "Name").Props("string", "Name", "State", "StartMode");
            service32.Instances.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "Name", "RCSServer" }, { "State", "Running" }, { "StartMode", "Auto" } });
            service32.Method("ChangeStartMode", (i, a, o) => i["StartMode"] = a["StartMode"], "StartMode", "string");
            service32.Method("StopService", (i, a, o) => i["State"] = "Stopped");

            ClassDef security = Add("__SystemSecurity", new[] { Editor, Systems, Cimv2, Client, MasterPassword });
            security.Instances = null;
            security.Method("GetSD", (i, a, o) => o["SD"] = SecurityDescriptorOf(a)).Out["SD"] = "uint8[]";
            security.Method("SetSD", (i, a, o) =>
            {
                byte[] sd = (byte[])a["SD"];
                new RawSecurityDescriptor(sd, 0);
                SecurityDescriptors[invokeNamespace] = sd;
            }, "SD", "uint8[]");
        }

        /// <summary>
        /// A PKCS#12 file (PFX): a DER SEQUENCE that starts with the version INTEGER 3.
        /// </summary>
        private static bool IsPkcs12(byte[] data)
        {
            if (data.Length < 5 || data[0] != 0x30)
                return false;
            int offset = 2;
            if ((data[1] & 0x80) != 0)
                offset += data[1] & 0x7F;
            return offset + 3 <= data.Length && data[offset] == 0x02 && data[offset + 1] == 0x01 && data[offset + 2] == 0x03;
        }

        /// <summary>
        /// The service puts the certificate, with its private key, into the personal store of the
        /// user it runs as. Mono keeps a stored certificate's key apart, in a key container named
        /// after the certificate (the hex digest of its to-be-signed part), and attaches it again
        /// when the store is read; Mono can't read the unprotected PFX itself, BouncyCastle does.
        /// </summary>
        private static void InstallCertificate(byte[] pfx)
        {
            // Mono writes a key's numbers at their fixed width, some with a leading zero byte,
            // which BouncyCastle's strict reading of DER integers refuses.
            Environment.SetEnvironmentVariable("Org.BouncyCastle.Asn1.AllowUnsafeInteger", "true");
            Pkcs12Store pkcs12 = new Pkcs12StoreBuilder().Build();
            pkcs12.Load(new MemoryStream(pfx), new char[0]);
            string alias = pkcs12.Aliases.Cast<string>().First(pkcs12.IsKeyEntry);
            Org.BouncyCastle.X509.X509Certificate certificate = pkcs12.GetCertificate(alias).Certificate;
            string signature = certificate.SigAlgName;
            byte[] digest = DigestUtilities.CalculateDigest(signature.Substring(0, signature.IndexOf("with", StringComparison.OrdinalIgnoreCase)), certificate.GetTbsCertificate());
            RSACryptoServiceProvider key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = BitConverter.ToString(digest).Replace("-", string.Empty) });
            key.PersistKeyInCsp = true;
            key.ImportParameters(DotNetUtilities.ToRSAParameters((RsaPrivateCrtKeyParameters)pkcs12.GetKey(alias).Key));
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(new X509Certificate2(certificate.GetEncoded()));
            store.Close();
        }

        private static void CountMethod(ClassDef classDef)
        {
            classDef.Method("GetElementCount", (i, a, o) => o["NumInstances"] = Count((string)a["Query"]), "Query", "string").Out["NumInstances"] = "sint32";
        }

        private static void CopyInto(Dictionary<string, object> from, ManagementBaseObject to)
        {
            foreach (KeyValuePair<string, object> value in from)
                to[value.Key] = value.Value;
        }

        private static void CopyFrom(ManagementBaseObject from, Dictionary<string, object> to)
        {
            foreach (KeyValuePair<string, object> value in from.Values)
                to[value.Key] = value.Value;
        }

        private static Dictionary<string, object> SystemOf(ManagementBaseObject args)
        {
            Dictionary<string, object> system = Classes["RCS_AMT"].Instances.FirstOrDefault(s => string.Equals((string)s["Name"], (string)args["UUID"], StringComparison.OrdinalIgnoreCase));
            if (system == null)
                throw ServiceError(0xC0000BB9u, "The system " + args["UUID"] + " is not known to the service.");
            return system;
        }

        #endregion

        #region Jobs, keys and security

        private const uint JobLoading = 0;
        private const uint JobScheduled = 6;
        private const uint JobIdle = 7;
        private const uint JobManual = 0;
        private const uint JobItemNotRun = 0;
        private const uint JobInProgress = 2;
        private const uint JobAborted = 5;
        private const uint JobItemInProgress = 1;
        private const uint JobItemAborted = 5;

        private static Dictionary<string, object> JobOf(ManagementBaseObject args)
        {
            Dictionary<string, object> job = Classes["RCS_Job"].Instances.FirstOrDefault(j => (string)j["InstanceID"] == (string)args["JobID"]);
            if (job == null)
                throw ServiceError(0xC0000BBAu, "The job " + args["JobID"] + " does not exist.");
            return job;
        }

        /// <summary>
        /// The service prepares a new job: its items are the systems of its query, not run yet, and
        /// it waits to be started (manual) or for its time (scheduled).
        /// </summary>
        private static void PrepareJob(Dictionary<string, object> job)
        {
            AddJobItems(job, JobItemNotRun);
            job["State"] = System.Convert.ToUInt32(job["StartType"] ?? 0u) == JobManual ? JobIdle : JobScheduled;
        }

        /// <summary>
        /// A job runs its operation on the systems that its query selects: each gets a job item that
        /// stays in progress, since no system here answers.
        /// </summary>
        private static void StartJob(Dictionary<string, object> job)
        {
            AddJobItems(job, JobItemInProgress);
            job["State"] = JobInProgress;
            job["LastStartTime"] = DateTime.UtcNow.ToString("yyyyMMddHHmmss.000000+000", CultureInfo.InvariantCulture);
        }

        private static void AddJobItems(Dictionary<string, object> job, uint state)
        {
            string filter = (string)job["Query"];
            Wql query = new Wql("SELECT * FROM RCS_AMT" + (string.IsNullOrEmpty(filter) ? string.Empty : " WHERE " + filter));
            ClassDef items = Classes["RCS_JobItem"];
            items.Instances.RemoveAll(item => (string)item["JobID"] == (string)job["InstanceID"]);
            foreach (Dictionary<string, object> system in Select(Classes["RCS_AMT"], query))
            {
                items.Instances.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    { "InstanceID", (items.NextId++).ToString(CultureInfo.InvariantCulture) },
                    { "UUID", system["Name"] },
                    { "AMTInstanceID", system["amtID"] },
                    { "AMTFqdn", system["AMTFqdn"] },
                    { "JobID", job["InstanceID"] },
                    { "State", state }
                });
            }
        }

        private static void AbortJob(Dictionary<string, object> job)
        {
            foreach (Dictionary<string, object> item in Classes["RCS_JobItem"].Instances.Where(item => (string)item["JobID"] == (string)job["InstanceID"]))
                item["State"] = JobItemAborted;
            job["State"] = JobAborted;
        }

        /// <summary>
        /// Keys whose PID is already known are refused: 0 all taken, 0xC0000BBF some, 0xC0000BBD none.
        /// </summary>
        private static void ImportKeys(object[] keys, ManagementBaseObject outParams)
        {
            if (keys == null || keys.Length == 0)
                throw ServiceError(0xC0000BBEu, "No keys were sent.");
            ClassDef psk = Classes["RCS_PSKCredential"];
            int taken = 0;
            foreach (ManagementBaseObject key in keys.OfType<ManagementBaseObject>())
            {
                string pid = (string)key["PID"];
                if (string.IsNullOrEmpty(pid) || psk.Instances.Any(k => (string)k["PID"] == pid))
                    continue;
                psk.Instances.Add(new Dictionary<string, object>(key.Values, StringComparer.OrdinalIgnoreCase));
                taken++;
            }
            outParams["ReturnValue"] = taken == keys.Length ? 0u : taken > 0 ? 0xC0000BBFu : 0xC0000BBDu;
        }

        private static void CreateKeys(ManagementBaseObject args)
        {
            uint count = (uint)(args["NumInstances"] ?? 0u);
            Random random = new Random();
            const string alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            Func<int, string> text = length => new string(Enumerable.Range(0, length).Select(n => alphabet[random.Next(alphabet.Length)]).ToArray());
            for (uint n = 0; n < count; n++)
            {
                Classes["RCS_PSKCredential"].Instances.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    { "PID", text(4) + "-" + text(4) },
                    { "PPS", string.Join("-", Enumerable.Range(0, 8).Select(g => text(4))) },
                    { "CurrentMEbxPWD", args["CurrentMEbxPWD"] },
                    { "NewMEbxPWD", (bool)(args["GenRandomMebxPWD"] ?? false) ? text(8) + "a!" : args["NewMEbxPWD"] }
                });
            }
        }

        /// <summary>
        /// The security descriptor of the namespace that __SystemSecurity was reached in; at first,
        /// full control for the administrators and the local system.
        /// </summary>
        private static byte[] SecurityDescriptorOf(ManagementBaseObject args)
        {
            string ns = invokeNamespace;
            byte[] sd;
            if (!SecurityDescriptors.TryGetValue(ns, out sd))
            {
                RawSecurityDescriptor initial = new RawSecurityDescriptor("O:BAG:BAD:(A;CI;CCDCLCSWRPWPRCWD;;;BA)(A;CI;CCDCLCSWRPWPRCWD;;;SY)");
                sd = new byte[initial.BinaryLength];
                initial.GetBinaryForm(sd, 0);
                SecurityDescriptors[ns] = sd;
            }
            return (byte[])sd.Clone();
        }

        #endregion

        #region Systems file

        /// <summary>
        /// &lt;Systems&gt; with one element a managed system (RCS_AMT) or what hangs on one
        /// (RCS_AMTOperationLog, RCS_SolutionDiscovery), its properties as attributes.
        /// </summary>
        private static void LoadSystems(string file)
        {
            XmlDocument document = new XmlDocument { XmlResolver = null };
            document.Load(file);
            foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                ClassDef classDef;
                if (!Classes.TryGetValue(element.Name, out classDef) || classDef.Instances == null || !classDef.Namespaces.Contains(Systems))
                    throw new XmlException("Unknown class in the systems file: " + element.Name);
                Dictionary<string, object> instance = classDef.Properties.Keys.ToDictionary(p => p, p => (object)null, StringComparer.OrdinalIgnoreCase);
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    string type;
                    if (!classDef.Properties.TryGetValue(attribute.Name, out type))
                        throw new XmlException("Unknown property in the systems file: " + element.Name + "." + attribute.Name);
                    instance[attribute.Name] = Convert(type, attribute.Value);
                }
                if (classDef.Keys.Length == 1 && classDef.Keys[0] == "InstanceID" && instance["InstanceID"] == null)
                    instance["InstanceID"] = (classDef.NextId++).ToString(CultureInfo.InvariantCulture);
                classDef.Instances.Add(instance);
            }
        }

        #endregion
    }
}
