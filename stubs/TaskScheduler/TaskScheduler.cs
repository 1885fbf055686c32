// Stand-in: declarations of the Windows Task Scheduler 2.0 COM interfaces (taskschd.dll's type
// library) as COM interop, for RCSUtils' rerun under the Network Service account. Outside code of
// Windows. The dual interfaces keep their members' order up to the last that RCSUtils calls; the
// members before those are declared only to hold their places.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TaskScheduler
{
    public enum _TASK_COMPATIBILITY { TASK_COMPATIBILITY_AT = 0, TASK_COMPATIBILITY_V1 = 1, TASK_COMPATIBILITY_V2 = 2 }

    public enum _TASK_TRIGGER_TYPE2 { TASK_TRIGGER_EVENT = 0, TASK_TRIGGER_TIME = 1 }

    public enum _TASK_ACTION_TYPE { TASK_ACTION_EXEC = 0 }

    public enum _TASK_CREATION { TASK_CREATE = 2, TASK_UPDATE = 4, TASK_CREATE_OR_UPDATE = 6 }

    public enum _TASK_LOGON_TYPE { TASK_LOGON_NONE = 0, TASK_LOGON_PASSWORD = 1, TASK_LOGON_S4U = 2, TASK_LOGON_INTERACTIVE_TOKEN = 3, TASK_LOGON_GROUP = 4, TASK_LOGON_SERVICE_ACCOUNT = 5 }

    [ComImport, Guid("2FABA4C7-4DA9-4013-9697-20CC3FD40F85"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITaskService
    {
        ITaskFolder GetFolder([MarshalAs(UnmanagedType.BStr)] string path);
        object GetRunningTasks(int flags);
        ITaskDefinition NewTask(uint flags);
        void Connect(object serverName, object user, object domain, object password);
        bool Connected { get; }
    }

    [ComImport, Guid("0F87369F-A4E5-4CFC-BD3E-73E6154572DD"), ClassInterface(ClassInterfaceType.None)]
    public class TaskSchedulerClass : ITaskService
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern ITaskFolder GetFolder([MarshalAs(UnmanagedType.BStr)] string path);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern object GetRunningTasks(int flags);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern ITaskDefinition NewTask(uint flags);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Connect(object serverName, object user, object domain, object password);

        public virtual extern bool Connected
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    [ComImport, Guid("F5BC8FC5-536D-4F77-B852-FBC1356FDEB6"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITaskDefinition
    {
        IRegistrationInfo RegistrationInfo { get; set; }
        ITriggerCollection Triggers { get; set; }
        ITaskSettings Settings { get; set; }
        string Data { get; set; }
        object Principal { get; set; }
        IActionCollection Actions { get; set; }
    }

    [ComImport, Guid("416D8B73-CB41-4EA1-805C-9BE9A5AC4A74"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRegistrationInfo
    {
        string Description { get; set; }
        string Author { get; set; }
        string Version { get; set; }
        string Date { get; set; }
    }

    [ComImport, Guid("8FD4711D-2D02-4C8C-87E3-EFF699DE127E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITaskSettings
    {
        bool AllowDemandStart { get; set; }
        string RestartInterval { get; set; }
        int RestartCount { get; set; }
        int MultipleInstances { get; set; }
        bool StopIfGoingOnBatteries { get; set; }
        bool DisallowStartIfOnBatteries { get; set; }
        bool AllowHardTerminate { get; set; }
        bool StartWhenAvailable { get; set; }
        string XmlText { get; set; }
        bool RunOnlyIfNetworkAvailable { get; set; }
        string ExecutionTimeLimit { get; set; }
        bool Enabled { get; set; }
        string DeleteExpiredTaskAfter { get; set; }
        int Priority { get; set; }
        _TASK_COMPATIBILITY Compatibility { get; set; }
    }

    [ComImport, Guid("85DF5081-1B24-4F32-878A-D9D14DF4CB77"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITriggerCollection
    {
        int Count { get; }
        ITrigger this[int index] { get; }
        object _NewEnum { get; }
        ITrigger Create(_TASK_TRIGGER_TYPE2 type);
    }

    [ComImport, Guid("09941815-EA89-4B5B-89E0-2A773801FAC3"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITrigger
    {
        _TASK_TRIGGER_TYPE2 Type { get; }
        string Id { get; set; }
    }

    [ComImport, Guid("B45747E0-EBA7-4276-9F29-85C5BB300006"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITimeTrigger
    {
        _TASK_TRIGGER_TYPE2 Type { get; }
        string Id { get; set; }
        object Repetition { get; set; }
        string ExecutionTimeLimit { get; set; }
        string StartBoundary { get; set; }
        string EndBoundary { get; set; }
    }

    [ComImport, Guid("02820E19-7B98-4ED2-B2E8-FDCCCEFF619B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IActionCollection
    {
        int Count { get; }
        IAction this[int index] { get; }
        object _NewEnum { get; }
        string XmlText { get; set; }
        IAction Create(_TASK_ACTION_TYPE type);
    }

    [ComImport, Guid("BAE54997-48B1-4CBE-9965-D6BE263EBEA4"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAction
    {
        string Id { get; set; }
    }

    [ComImport, Guid("4C3D624D-FD6B-49A3-B9B7-09CB3CD3F047"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IExecAction
    {
        string Id { get; set; }
        _TASK_ACTION_TYPE Type { get; }
        string Path { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
    }

    [ComImport, Guid("8CFAC062-A080-4C15-9A88-AA7C2AF80DFC"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITaskFolder
    {
        string Name { get; }
        string Path { get; }
        ITaskFolder GetFolder(string path);
        object GetFolders(int flags);
        ITaskFolder CreateFolder(string subFolderName, object sddl);
        void DeleteFolder(string subFolderName, int flags);
        IRegisteredTask GetTask(string path);
        object GetTasks(int flags);
        void DeleteTask(string name, int flags);
        IRegisteredTask RegisterTask(string path, string xmlText, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
    }

    [ComImport, Guid("9C86F320-DEE3-4DD1-B972-A303F26B061E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRegisteredTask
    {
        string Name { get; }
        string Path { get; }
        int State { get; }
        bool Enabled { get; set; }
        object Run(object parameters);
        object RunEx(object parameters, int flags, int sessionId, string user);
        object GetInstances(int flags);
        DateTime LastRunTime { get; }
        int LastTaskResult { get; }
    }
}
