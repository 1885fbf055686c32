// Stand-in for System.Management (WMI), which doesn't exist here: the types and members that the
// project calls, over the in-memory provider of Provider.cs. Not the framework's assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
    public enum AuthenticationLevel { Default = 0, None = 1, Connect = 2, Call = 3, Packet = 4, PacketIntegrity = 5, PacketPrivacy = 6, Unchanged = -1 }

    public enum ImpersonationLevel { Default = 0, Anonymous = 1, Identify = 2, Impersonate = 3, Delegate = 4 }

    public enum PutType { None = 0, UpdateOnly = 1, CreateOnly = 2, UpdateOrCreate = 3 }

    public enum ManagementStatus
    {
        NoError = 0,
        Failed = unchecked((int)0x80041001),
        NotFound = unchecked((int)0x80041002),
        AccessDenied = unchecked((int)0x80041003),
        ProviderFailure = unchecked((int)0x80041004),
        TypeMismatch = unchecked((int)0x80041005),
        InvalidParameter = unchecked((int)0x80041008),
        NotSupported = unchecked((int)0x8004100C),
        InvalidNamespace = unchecked((int)0x8004100E),
        InvalidClass = unchecked((int)0x80041010),
        ProviderLoadFailure = unchecked((int)0x80041013),
        InvalidQuery = unchecked((int)0x80041017),
        AlreadyExists = unchecked((int)0x80041019),
        InvalidMethod = unchecked((int)0x8004102E)
    }

    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class ObjectGetOptions
    {
    }

    public class EnumerationOptions
    {
        public TimeSpan Timeout { get; set; }
    }

    public class InvokeMethodOptions
    {
    }

    public class PutOptions
    {
        public PutType Type { get; set; }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; set; }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
            ErrorCode = ManagementStatus.Failed;
        }

        internal ManagementException(ManagementStatus status, string message, ManagementBaseObject information = null) : base(message)
        {
            ErrorCode = status;
            ErrorInformation = information;
        }

        public ManagementStatus ErrorCode { get; private set; }

        public ManagementBaseObject ErrorInformation { get; private set; }
    }

    /// <summary>
    /// "\\host\root\namespace:Class.Key='value',Key2='value'", or parts of it.
    /// </summary>
    public class ManagementPath
    {
        public ManagementPath()
        {
        }

        public ManagementPath(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        internal string NamespacePart
        {
            get
            {
                int colon = Path == null ? -1 : Path.IndexOf(':');
                if (colon >= 0)
                    return Path.Substring(0, colon);
                return Path != null && Path.Contains("\\") ? Path : null;
            }
        }

        internal string ObjectPart
        {
            get
            {
                if (Path == null)
                    return null;
                int colon = Path.IndexOf(':');
                if (colon >= 0)
                    return Path.Substring(colon + 1);
                return Path.Contains("\\") ? null : Path;
            }
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public class ManagementScope
    {
        public ManagementScope()
        {
        }

        public ManagementScope(string path) : this(path, null)
        {
        }

        public ManagementScope(string path, ConnectionOptions options)
        {
            Path = new ManagementPath(path);
            Options = options ?? new ConnectionOptions();
        }

        public ManagementPath Path { get; set; }

        public ConnectionOptions Options { get; set; }

        public void Connect()
        {
            Provider.Namespace(Path == null ? null : Path.Path);
        }
    }

    public class PropertyData
    {
        private readonly ManagementBaseObject owner;

        internal PropertyData(ManagementBaseObject owner, string name)
        {
            this.owner = owner;
            Name = name;
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return owner[Name]; }
            set { owner[Name] = value; }
        }
    }

    public class PropertyDataCollection : IEnumerable
    {
        private readonly ManagementBaseObject owner;

        internal PropertyDataCollection(ManagementBaseObject owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return owner.Values.Count; }
        }

        public PropertyData this[string name]
        {
            get
            {
                object value = owner[name];
                return new PropertyData(owner, name);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return owner.Values.Keys.Select(name => new PropertyData(owner, name)).ToList().GetEnumerator();
        }
    }

    /// <summary>
    /// An object's properties, typed by its class: setting a property converts the value to the
    /// property's type, and a property that the class doesn't have is not found.
    /// </summary>
    public class ManagementBaseObject : IDisposable
    {
        internal ClassDef Class;
        internal Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementBaseObject()
        {
        }

        internal ManagementBaseObject(ClassDef classDef, IDictionary<string, string> types)
        {
            Class = classDef;
            foreach (string name in types.Keys)
                Values[name] = null;
            Types = types;
        }

        internal IDictionary<string, string> Types;

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
            set { SetPropertyValue(propertyName, value); }
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }

        public object GetPropertyValue(string propertyName)
        {
            object value;
            // an object made from a path loads itself when its properties are first read
            ManagementObject unloaded = Class == null ? this as ManagementObject : null;
            if (unloaded != null && unloaded.Path != null)
                unloaded.Get();
            if (!Values.TryGetValue(propertyName, out value))
                throw new ManagementException(ManagementStatus.NotFound, "Not found ");
            return value;
        }

        public void SetPropertyValue(string propertyName, object value)
        {
            // a class object holds values of its class's properties, as a class from WMI does
            ManagementClass classObject = Types == null ? this as ManagementClass : null;
            if (classObject != null && classObject.Path != null)
            {
                ManagementObject instance = classObject.CreateInstance();
                Class = instance.Class;
                Types = instance.Types;
                Values = instance.Values;
            }
            string type;
            if (Types == null || !Types.TryGetValue(propertyName, out type))
                throw new ManagementException(ManagementStatus.NotFound, "Not found ");
            Values[propertyName] = Provider.Convert(type, value);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private ManagementScope scope;
        private ManagementPath path;

        public ManagementObject()
        {
        }

        public ManagementObject(string path) : this(null, new ManagementPath(path), null)
        {
        }

        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            this.scope = scope;
            this.path = path;
        }

        internal ManagementObject(ManagementScope scope, ClassDef classDef) : base(classDef, classDef.Properties)
        {
            this.scope = scope;
        }

        public ManagementScope Scope
        {
            get { return scope; }
            set { scope = value; }
        }

        public ManagementPath Path
        {
            get { return path; }
            set { path = value; }
        }

        internal string NamespacePath
        {
            get
            {
                if (path != null && path.NamespacePart != null)
                    return path.NamespacePart;
                return scope == null || scope.Path == null ? null : scope.Path.Path;
            }
        }

        /// <summary>
        /// Loads the object that Path names.
        /// </summary>
        public void Get()
        {
            Provider.Load(this);
        }

        public ManagementPath Put()
        {
            return Put(new PutOptions { Type = PutType.UpdateOrCreate });
        }

        public ManagementPath Put(PutOptions options)
        {
            return Provider.Put(this, options == null ? PutType.UpdateOrCreate : options.Type);
        }

        public void Delete()
        {
            Provider.Delete(this);
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return Provider.MethodParameters(this, methodName);
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            return Provider.Invoke(this, methodName, inParameters);
        }

        /// <summary>
        /// The method's input parameters given in their order; returns its ReturnValue.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            ManagementBaseObject inParameters = Provider.MethodParameters(this, methodName);
            if (args != null && inParameters != null)
            {
                List<string> names = inParameters.Types.Keys.ToList();
                for (int i = 0; i < args.Length && i < names.Count; i++)
                    inParameters[names[i]] = args[i];
            }
            ManagementBaseObject result = Provider.Invoke(this, methodName, inParameters);
            return result == null ? null : result.Values.ContainsKey("ReturnValue") ? result["ReturnValue"] : null;
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path) : base(null, new ManagementPath(path), null)
        {
        }

        public ManagementClass(string scope, string path, ObjectGetOptions options) : base(new ManagementScope(scope), new ManagementPath(path), options)
        {
        }

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options) : base(scope, path, options)
        {
        }

        public ManagementObject CreateInstance()
        {
            return Provider.NewInstance(this);
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public int Count
        {
            get { return objects.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string scopePath;
        private readonly string query;

        public ManagementObjectSearcher(string queryString) : this(@"\\.\root\cimv2", queryString)
        {
        }

        public ManagementObjectSearcher(string scope, string queryString)
        {
            scopePath = scope;
            query = queryString;
            Options = new EnumerationOptions();
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            scopePath = scope == null || scope.Path == null ? null : scope.Path.Path;
            this.query = query == null ? null : query.QueryString;
            Options = new EnumerationOptions();
        }

        public EnumerationOptions Options { get; set; }

        public ManagementObjectCollection Get()
        {
            return Provider.Query(scopePath, query);
        }
    }
}
