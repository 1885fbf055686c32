/*
 * Wraps System.Management access to a remote WMI service that has an editor namespace and a
 * systems namespace, with one lazily created shared instance per namespace. The host name,
 * credentials and workgroup or remote-domain flags are static and shared by both instances; they
 * must be set before Login, which builds the namespace path, connects a ManagementScope, pings the
 * service and checks its version against this assembly's. Service method calls run on a worker
 * thread that is polled against a timeout. Exceptions go through HandleExcpetion, which turns them
 * into error text, can clear Connected and asks for one retry on a COM error with no message. Most
 * public calls report failure as null or false with an error string instead of throwing.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using ScsStrings.Properties;
using SylaVex.Common.WMIConstants;
using System.Threading;
using SylaVex.Utils;
using SylaVex.DatabaseObjects;

namespace SylaVex.Controls
{
    public class WMIManager
    {
        /// <summary>
        /// One instance per namespace, created on first use by the getters below; padlock makes
        /// that creation happen once even with concurrent callers.
        /// </summary>
        private static WMIManager m_EditorInstance;
        private static WMIManager m_ActivatorInstance;
        private static readonly object padlock = new object();
        /// <summary>
        /// Static, so both instances build their paths from the same host; a change takes effect at
        /// the next Namespace assignment or Login.
        /// </summary>
        private static string m_fqdn;
        private string m_fullpath;
        private static bool m_workgroup;
        private static bool m_remoteDomain;
        private WMINameSpaces m_namespace;
        /// <summary>
        /// Stays null until SetInternalParams runs during Login, and every class and object lookup
        /// is bound to it.
        /// </summary>
        private ManagementScope m_managementScope;
        private ConnectionOptions m_conn;
        private WMINameSpaces tempNS;

        private WMIManager()
        {
            try
            {
                // A new instance starts out connected, so EditorMe and SystemsMe hand it out until
                // a failure clears Connected.
                Connected = true;
            }
            catch (Exception)
            {
            }
        }

        #region Class definitions

        public enum WMIClasses { GENERAL, ACTIVATOR, PLATFORM, LOG, JOB, AMT_COLLECTION, PRIVILEGES, PROFILE_FUNC };

        public enum WMINameSpaces { EDITOR, AMT };

        public class WMIException : Exception
        {
            public WMIException(string message)
                : base(message)
            {
            }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Maps the enum to a WMI class name and binds a ManagementClass to the scope that Login
        /// connected.
        /// </summary>
        private ManagementClass GetManagementClassService(WMIClasses service)
        {
            string serviceName;
            switch (service)
            {
                case WMIClasses.ACTIVATOR:
                    serviceName = WMISCSStaticClassesConstants.BASIC_FUNCTIONS_CLASS;
                    break;
                case WMIClasses.GENERAL:
                    serviceName = WMISCSStaticClassesConstants.ADMIN_FUNCTIONS_CLASS;
                    break;
                case WMIClasses.PLATFORM:
                    serviceName = WMISCSStaticClassesConstants.PLATFORM_MOF_CLASS;
                    break;
                case WMIClasses.LOG:
                    serviceName = WMISCSStaticClassesConstants.OP_LOG_MOF_CLASS;
                    break;
                case WMIClasses.JOB:
                    serviceName = WMISCSStaticClassesConstants.JOB_MOF_CLASS;
                    break;
                // AMT_COLLECTION, PRIVILEGES and PROFILE_FUNC have no case of their own, so they
                // get the same class as ACTIVATOR.
                default:
                    serviceName = WMISCSStaticClassesConstants.BASIC_FUNCTIONS_CLASS;
                    break;
            }
            return new ManagementClass(m_managementScope, new ManagementPath(serviceName), null);
        }

        /// <summary>
        /// Builds the connection options (encrypted packets, impersonation) and connects the scope;
        /// Connect throws on failure, and Login catches that.
        /// </summary>
        private void SetInternalParams()
        {
            m_conn = new ConnectionOptions
            {
                Authentication = AuthenticationLevel.PacketPrivacy,
                Impersonation = ImpersonationLevel.Impersonate
            };

            if (m_workgroup)
            {
                m_conn.Username = Username;
                // ConnectionOptions takes a plain string, so the SecureString is converted here; a
                // workgroup host always gets explicit credentials.
                m_conn.Password = SecureStringUtil.SecureStr2String(Password);
            }
            else
            {

                if (m_remoteDomain)
                {
                    if (!Utils.Utils.ValidateIP(m_fqdn))
                    {
                        string uname;
                        string hostname;
                        ActiveDirectoryManager.getDomainFromFQDN(m_fqdn, out hostname, out uname);
                    }

                    // In a remote domain, explicit credentials are sent only when OtherCredentials
                    // is set; otherwise the caller's own identity is used.
                    if (OtherCredentials)
                    {
                        m_conn.Username = Username;
                        m_conn.Password = SecureStringUtil.SecureStr2String(Password);
                    }
                }
                else
                {
                    // In the local domain the scope gets null options, so it connects with default
                    // options, that is, as the current user.
                    m_conn = null;
                }

            }
            m_managementScope = new ManagementScope(m_fullpath, m_conn);
            m_managementScope.Connect();
        }

        /// <summary>
        /// Builds the WQL text by concatenation: obj "C", query "A=1" and sort "B" give SELECT_FROM
        /// + "C" + WHERE + "A=1" + ORDER_BY + "B", and an empty query or sort drops its clause.
        /// </summary>
        private string GetWMIString(string obj, string query, string sort)
        {
            string res = WMIConstants.SELECT_FROM + obj;
            if (!string.IsNullOrEmpty(query))
            {
                res += (WMIConstants.WHERE + query);
            }
            if (!string.IsNullOrEmpty(sort))
            {
                res += (WMIConstants.ORDER_BY + sort);
            }
            return res;
        }

        private ManagementObjectSearcher GetEnumerationInternal(string obj, string query, string sort, int timeoutInSeconds)
        {
            ManagementObjectSearcher res;
            // Workgroup and remote-domain searches must go through the credentialed scope; in the
            // local domain a bare path string is enough.
            if (m_workgroup || m_remoteDomain)
            {
                res = new ManagementObjectSearcher(m_managementScope, new ObjectQuery(GetWMIString(obj, query, sort)));
            }
            else
            {
                res = new ManagementObjectSearcher(m_fullpath, GetWMIString(obj, query, sort));
            }
            // The timeout is in whole seconds, so 30 gives a span of 0:00:30.
            res.Options.Timeout = new TimeSpan(0, 0, timeoutInSeconds);
            return res;
        }

        /// <summary>
        /// Asks the service to count rather than enumerating: the text "SELECT COUNT(*) FROM obj
        /// [WHERE filter]" is passed as the Query parameter of the service's GetElementCount
        /// method, with a 12-second limit.
        /// </summary>
        public bool GetCount(string obj, string SQLFilter, WMIClasses service, out uint count)
        {
            count = 0;
            string error = "";
            try
            {
                // If GetInParams fails it returns null, the assignment to inParams["Query"] then
                // throws, and the catch below returns false.
                ManagementBaseObject inParams = GetInParams(service, "GetElementCount");
                string query = "SELECT COUNT(*) FROM " + obj;

                if (!string.IsNullOrEmpty(SQLFilter))
                {
                    query += WMIConstants.WHERE + SQLFilter;
                }

                inParams["Query"] = query;

                // The call goes through SystemsMe, not this instance, so it runs in the systems
                // namespace and throws WMIException (caught below) when that instance is marked
                // disconnected.
                ManagementBaseObject ret = SystemsMe.InvokeMethod(service,
                                                                  "GetElementCount",
                                                                  inParams,
                                                                  12,
                                                                  out error);
                if (ret == null)
                {
                    return false;
                }
                // NumInstances arrives as a boxed int, so it must be unboxed as int before the
                // cast to uint; unboxing it straight to uint would throw.
                count = (uint)(int)ret["NumInstances"];
                return true;
            }
            catch (Exception e)
            {
                bool rerun;
                HandleExcpetion(e, ref error, out rerun);
                return false;
            }
        }

        /// <summary>
        /// Turns an exception into error text and tells the caller how to go on; it returns true
        /// only when the text parses as a provider XML error, when the status code is one of the
        /// two listed below, or when a COM error has an empty message (that last case also sets
        /// rerun). Type tests use exact GetType equality, so subclasses fall through to the generic
        /// message at the end.
        /// </summary>
        public bool HandleExcpetion(Exception ex, ref string error, out bool rerun)
        {
            rerun = false;

            if (ex == null)
            {
                return false;
            }
            if (ex.GetType() == typeof(ManagementException))
            {
                if (Utils.Utils.XMLErrToStringWithHex(ex.ToString(), out error))
                {
                    return true;
                }

                var me = ex as ManagementException;
                // A provider load failure is treated as a lost service, so Connected is cleared
                // and later EditorMe or SystemsMe calls throw.
                if (me != null && me.ErrorCode == ManagementStatus.ProviderLoadFailure)
                {
                    error = Localised.FAILED_TO_CONNECT;
                    Connected = false;
                    return false;
                }

                if (me != null && me.ErrorInformation != null)
                {
                    // handle error codes that are not real errors
                    uint statusCode = 0;
                    // Scanning the properties first avoids indexing a StatusCode that is absent or
                    // null; the cast then needs the value to be a boxed uint.
                    foreach (PropertyData prop in me.ErrorInformation.Properties)
                    {
                        if (prop.Name == "StatusCode" && prop.Value != null)
                        {
                            statusCode = (uint)me.ErrorInformation["StatusCode"];
                        }
                    }
                    // Any status other than these two, including a missing one left at 0, counts
                    // as a real error; the description is preferred over the exception text when
                    // there is one.
                    if (statusCode != 4000 && statusCode != 0xc0001c2b)
                    {
                        // Not one of the special WMI status codes.
                        string description = (string)me.ErrorInformation["Description"];
                        if (string.IsNullOrEmpty(description))
                        {
                            error = Utils.Utils.GetErrorMessage(ex);
                        }
                        else if (!Utils.Utils.XMLErrToStringWithHex(description, out error))
                        {
                            error = description;
                        }
                        return false;
                    }
                    return true;
                }
            }
            // Reached also by a ManagementException without ErrorInformation; only a COMException
            // with an empty message is marked for one retry.
            if (ex.GetType() == typeof(COMException) &&
                string.IsNullOrEmpty(ex.Message))
            {
                rerun = true;
                return true;
            }
            error = Utils.Utils.GetErrorMessage(ex);
            return false;
        }
        #endregion

        #region Manager Singleton

        /// <summary>
        /// Hands out the editor instance, creating it on first use; once Connected has been
        /// cleared, every later access throws WMIException.
        /// </summary>
        public static WMIManager EditorMe
        {
            get
            {
                lock (padlock)
                {
                    if (m_EditorInstance != null)
                    {
                        if (!m_EditorInstance.Connected)
                        {
                            throw new WMIException(Localised.LOST_CONNECTION_TO_SERVICE);
                        }
                        return m_EditorInstance;
                    }
                    // The Namespace setter builds the path from whatever FQDN is at this moment,
                    // and Login builds it again later.
                    m_EditorInstance = new WMIManager { Namespace = WMINameSpaces.EDITOR };
                    return m_EditorInstance;
                }
            }
        }

        /// <summary>
        /// Same instance as EditorMe but with no Connected check, so status and Login code can
        /// reach it after the connection was lost.
        /// </summary>
        public static WMIManager EditorMeForStatus
        {
            get
            {
                lock (padlock)
                {
                    if (m_EditorInstance != null)
                    {
                        return m_EditorInstance;
                    }
                    m_EditorInstance = new WMIManager { Namespace = WMINameSpaces.EDITOR };
                    return m_EditorInstance;
                }
            }
        }

        /// <summary>
        /// Systems counterpart of EditorMe, with the same rule of throwing once Connected is false.
        /// </summary>
        public static WMIManager SystemsMe
        {
            get
            {
                lock (padlock)
                {
                    if (m_ActivatorInstance != null)
                    {
                        if (!m_ActivatorInstance.Connected)
                        {
                            throw new WMIException(Localised.LOST_CONNECTION_TO_SERVICE);
                        }
                        return m_ActivatorInstance;
                    }
                    m_ActivatorInstance = new WMIManager { Namespace = WMINameSpaces.AMT };
                    return m_ActivatorInstance;
                }
            }
        }

        /// <summary>
        /// Systems counterpart of EditorMeForStatus, with no Connected check.
        /// </summary>
        public static WMIManager SystemsMeForStatus
        {
            get
            {
                lock (padlock)
                {
                    if (m_ActivatorInstance != null)
                    {
                        return m_ActivatorInstance;
                    }
                    m_ActivatorInstance = new WMIManager { Namespace = WMINameSpaces.AMT };
                    return m_ActivatorInstance;
                }
            }
        }
        #endregion

        #region Connection parameters
        public static string FQDN
        {
            get
            {
                return m_fqdn;
            }
            set
            {
                m_fqdn = value;
            }

        }

        public static string Username
        {
            get;
            set;
        }

        public static SecureString Password
        {
            get;
            set;
        }

        public static bool OtherCredentials
        {
            get;
            set;
        }

        /// <summary>
        /// Setting true also clears RemoteDomain (true &amp;&amp; !true = false), while setting
        /// false leaves RemoteDomain as it was, so the two flags are never both true.
        /// </summary>
        public static bool Workgroup
        {
            get
            {
                return m_workgroup;
            }
            set
            {
                m_workgroup = value;
                m_remoteDomain = m_remoteDomain && !value;
            }
        }

        /// <summary>
        /// Mirror of Workgroup: setting true clears Workgroup, and setting false leaves it
        /// unchanged.
        /// </summary>
        public static bool RemoteDomain
        {
            get
            {
                return m_remoteDomain;
            }
            set
            {
                m_remoteDomain = value;
                m_workgroup = m_workgroup && !value;
            }
        }
        #endregion

        public WMINameSpaces Namespace
        {
            get
            {
                return m_namespace;
            }
            set
            {
                m_namespace = value;
                // For host "srv" this gives \\srv\root\ followed by the editor or the systems
                // namespace name, chosen by the enum.
                m_fullpath = @"\\" + m_fqdn + @"\root\" + ((m_namespace == WMINameSpaces.EDITOR) ? "Intel_RCS_Editor" : "Intel_RCS_Systems");
                
            }
        }

        #region Invoke methods
        /// <summary>
        /// Returns the method's input-parameter object, or null on any failure; the error text is
        /// thrown away.
        /// </summary>
        public ManagementBaseObject GetInParams(WMIClasses service, string method)
        {
            try
            {
                return GetManagementClassService(service).GetMethodParameters(method);
            }
            catch (Exception e)
            {
                string error = string.Empty;
                bool rerun;
                HandleExcpetion(e, ref error, out rerun);
                return null;
            }
        }

        /// <summary>
        /// Has no error handling, so any failure from the scope or path reaches the caller as an
        /// exception.
        /// </summary>
        public ManagementClass GetObjectClass(string obj)
        {
            return new ManagementClass(m_managementScope, new ManagementPath(obj), null);
        }
        #endregion

        #region Invoke methods
        /// <summary>
        /// Runs on the worker thread; the object[] { service, method, inParams, error } is the only
        /// link back to the caller, and slots 2 and 3 are overwritten with the result and the error
        /// text.
        /// </summary>
        private void InvokeMethod(object obj)
        {
            bool rerun = false;
            WMIClasses service = (WMIClasses)((object[])obj)[0];
            string method = (string)((object[])obj)[1];
            ManagementBaseObject inParams = (ManagementBaseObject)((object[])obj)[2];
            string error = (string)((object[])obj)[3];

            ManagementBaseObject res;
            ManagementClass ClassObj = GetManagementClassService(service);
            try
            {
                res = ClassObj.InvokeMethod(method, inParams, null);
                Connected = true;
            }
            catch (Exception e)
            {

                HandleExcpetion(e, ref error, out rerun);
                res = null;
            }
            // A COM error with an empty message gets exactly one more attempt with the same class
            // and parameters.
            if (rerun)
            {
                try
                {
                    res = ClassObj.InvokeMethod(method, inParams, null);
                }
                catch (Exception e)
                {
                    HandleExcpetion(e, ref error, out rerun);
                    res = null;
                }
            }
            ((object[])obj)[2] = res;
            ((object[])obj)[3] = error;
        }

        /// <summary>
        /// Calls a specific method with a specific class with input parameters to get a BaseObject, that has the result. Or throws exception.
        /// </summary>
        /// <param name="service">From the WMIClasses enum</param>
        /// <param name="method">Method to call, like Run, OpenProfile</param>
        /// <param name="inParams">parameters of the method</param>
        /// <param name="timeoutInSeconds">how many seconds before it will time out</param>
        /// <param name="error">error string from th eprovider</param>
        /// <returns></returns>
        public ManagementBaseObject InvokeMethod(WMIClasses service, string method, ManagementBaseObject inParams, int timeoutInSeconds, out string error)
        {

            error = "";
            object[] parms = new object[4];
            parms[0] = service;
            parms[1] = method;
            parms[2] = inParams;
            parms[3] = error;
            // Polls every 20 ms with wall-clock time: with timeoutInSeconds 8 the loop gives up
            // after about 400 polls, sets the busy message, aborts the worker and waits up to 20
            // ms for it.
            DateTime Time1 = DateTime.Now;
            var newThread = new Thread(InvokeMethod);
            newThread.Start(parms);

            int sinceStart = 0;
            while (true)
            {
                if ((DateTime.Now - Time1).TotalSeconds >= timeoutInSeconds)
                {
                    error = Localised.Timed_out___The_Service_is_busy_right_now;
                    newThread.Abort();
                    newThread.Join(20);
                    return null;
                }
                if (!newThread.IsAlive)
                {
                    break;
                }
                Thread.Sleep(20);
                sinceStart++;
            }

            // Read only after the worker has finished, when slot 2 holds the result rather than
            // the input parameters.
            error = (string)parms[3];
            return (ManagementBaseObject)parms[2];
        }

  



        /// <summary>
        /// Uses the ForStatus getters, so it can run after a lost connection; succeeds if either
        /// namespace logs in, and error holds only the systems message because the second call
        /// overwrites the first.
        /// </summary>
        public static bool Login(out string error, out bool profiles, out bool amts)
        {
            profiles = EditorMeForStatus.Login(out error);
            amts = SystemsMeForStatus.Login(out error);
            return (amts || profiles);
        }

        public bool LoggedIn
        {
            get;
            private set;
        }

        /// <summary>
        /// Rebuilds the path so the current FQDN is used, connects, then pings and checks versions;
        /// a connect failure returns e.Message without changing LoggedIn.
        /// </summary>
        public bool Login(out string error)
        {
            DatabaseObjects.Version ver = null;
            bool ret;
            try
            {
                m_fullpath = @"\\" + m_fqdn + @"\root\" + ((m_namespace == WMINameSpaces.EDITOR) ? "Intel_RCS_Editor" : "Intel_RCS_Systems");
                SetInternalParams();
                ver = Common.Constants.getDLLVersion();
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }

            ret = Ping(out error);

            if (ret && ver != null)
            {
                // A reachable service whose version does not match still makes the login fail.
                ret = CompareVersion(out error, ver);
            }

            LoggedIn = ret;
            return ret;
        }

        /// <summary>
        /// Fetches the service version through the namespace's base class with an 8-second limit
        /// and compares it with the BUILD flag; a failed call is also reported as a version
        /// mismatch, replacing the invocation error.
        /// </summary>
        private bool CompareVersion(out string error, DatabaseObjects.Version verToCompare)
        {
            ManagementBaseObject ver = InvokeMethod((m_namespace == WMINameSpaces.EDITOR) ? WMIClasses.GENERAL : WMIClasses.ACTIVATOR, WMIServiceFuncs.GET_RCS_VERSION, null, 8, out error);
            if (ver == null)
            {
                error = Localised.RCS_version_does_not_match_Console_version_;
                return false;
            }

            string strVer = (string)ver["RCSVersion"];
            if (!verToCompare.CompareVersions(strVer, DatabaseObjects.Version.CompareFlags.BUILD))
            {
                error = Localised.RCS_version_does_not_match_Console_version_;
                return false;
            }
            return true;
        }

        public bool Ping(out string error)
        {
            string tmpError = "";
            Func<ManagementBaseObject> action = () => InvokeMethod((m_namespace == WMINameSpaces.EDITOR) ? WMIClasses.GENERAL : WMIClasses.ACTIVATOR, WMIServiceFuncs.CHECK_CONNECTION, null, 8, out tmpError);
            try
            {
                ManagementBaseObject ret = null;
                // Up to three attempts, with a 250 ms pause after each one, including the one that
                // succeeds; in the worst case that is 3 × (8 s + 0.25 s) ≈ 24.75 s.
                for (int i = 0; ret == null && i < 3; i++)
                {
                    ret = action();
                    Thread.Sleep(250);
                }

                error = tmpError;
                if (ret == null)
                {
                    Connected = false;
                    return false;
                }
                // ReturnValue must be a boxed uint for this unboxing cast; a nonzero value returns
                // false without changing Connected.
                if ((uint)ret["ReturnValue"] == 0)
                {
                    Connected = true;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                error = Utils.Utils.GetErrorMessage(e);
                Connected = false;
                return false;
            }

        }

        /// <summary>
        /// With create set, the write only creates a new instance, otherwise it only updates an
        /// existing one; a null obj returns false with an empty error.
        /// </summary>
        public bool Put(ManagementObject obj, bool create, out string error)
        {
            error = "";
            try
            {
                if (obj == null)
                {
                    return false;
                }

                var putOptions = new PutOptions
                {
                    Type = create ? PutType.CreateOnly : PutType.UpdateOnly
                };
                obj.Put(putOptions);
                Connected = true;
                return true;
            }
            catch (Exception e)
            {
                bool rerun;
                // Success here is HandleExcpetion's verdict, so an exception it treats as
                // non-fatal makes Put return true.
                return HandleExcpetion(e, ref error, out rerun);
            }
        }

        /// <summary>
        /// Calls synchronously on the given object, with no worker thread, timeout or retry; a null
        /// obj returns null with an empty error.
        /// </summary>
        public ManagementBaseObject InvokeMethod(ManagementObject obj, string funcName, ManagementBaseObject inParams, out string error)
        {
            error = "";
            try
            {
                if (obj == null)
                {
                    return null;
                }
                return obj.InvokeMethod(funcName, inParams, null);
            }
            catch (Exception e)
            {
                bool rerun;
                HandleExcpetion(e, ref error, out rerun);
                return null;
            }
        }
        #endregion

        #region Getters
        /// <summary>
        /// Null with count 0 means nothing matched (no error, Connected left alone); null with
        /// count -1 means the query failed and error says why.
        /// </summary>
        public ManagementObjectCollection GetEnumeration(string obj, out int count, string query, string sort, int timeoutInSeconds, out string error)
        {
            error = string.Empty;
            bool rerun = false;
            ManagementObjectCollection res;
            ManagementObjectSearcher managementObjectSearcher = GetEnumerationInternal(obj, query, sort, timeoutInSeconds);
            try
            {
                res = managementObjectSearcher.Get();
                count = res.Count;
                if (count < 1)
                {
                    return null;
                }
                Connected = true;
            }
            catch (Exception e)
            {
                HandleExcpetion(e, ref error, out rerun);
                res = null;
                count = -1;
            }
            if (rerun)
            {
                try
                {
                    // The retry builds a fresh searcher rather than reusing the one that failed.
                    managementObjectSearcher = GetEnumerationInternal(obj, query, sort, timeoutInSeconds);
                    res = managementObjectSearcher.Get();
                    count = res.Count;
                    if (count < 1)
                    {
                        return null;
                    }
                    Connected = true;
                }
                catch (Exception e)
                {
                    HandleExcpetion(e, ref error, out rerun);
                    res = null;
                    count = -1;
                }
            }
            return res;
        }

        /// <summary>
        /// Builds a keyed path, for example "\\srv\root\ns" + ":" + "Job" + ".InstanceID='7'";
        /// Get() loads the instance and throws if it does not exist.
        /// </summary>
        public ManagementObject GetObject(string obj, string InstanceID, out string error)
        {
            error = string.Empty;
            try
            {
                // The object is returned undisposed; the caller owns it.
                var mo = new ManagementObject(m_managementScope, new ManagementPath(m_fullpath + ":" + obj + ".InstanceID='" + InstanceID + "'"), null);
                mo.Get();
                Connected = true;
                return mo;
            }
            catch (Exception e)
            {
                bool rerun;
                HandleExcpetion(e, ref error, out rerun);
                return null;
            }
        }

        /// <summary>
        /// The query text is appended straight after the class name, so it must bring its own key
        /// syntax such as ".Name='x'"; every failure gives null with no error text.
        /// </summary>
        public ManagementObject GetObjectByQuery(string obj, string query)
        {
            try
            {
                var mo = new ManagementObject(m_managementScope, new ManagementPath(m_fullpath + ":" + obj + query), null);
                mo.Get();
                Connected = true;
                return mo;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// obj must be a complete relative path, class plus keys if it has any; failures give null
        /// with no error text.
        /// </summary>
        public ManagementObject GetObject(string obj)
        {
            try
            {
                var mo = new ManagementObject(m_managementScope, new ManagementPath(m_fullpath + ":" + obj), null);
                mo.Get();
                Connected = true;
                return mo;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Set by successful calls and cleared by a failed ping or a provider load failure;
        /// EditorMe and SystemsMe refuse to hand out an instance while it is false.
        /// </summary>
        public bool Connected
        {
            get;
            set;
        }

        public static bool InLogin
        {
            get;
            set;
        }
    }
}
