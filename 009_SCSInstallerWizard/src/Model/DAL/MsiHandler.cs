using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Text;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Callers must hold unmanaged code permission; under full trust this demand always passes.
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    public class MsiHandler
    {
        /// <summary>
        /// ProcessMessage represent the type of the process current state
        /// </summary>
        public enum INSTALLMESSAGE
        {
            /// <summary>
            /// Message types sit in the top byte, so the callback's messageType can also carry
            /// button and icon flags in its lower bits. Compare after masking with 0xFF000000.
            /// </summary>
            INSTALLMESSAGE_FATALEXIT = 0x00000000,
            INSTALLMESSAGE_ERROR = 0x01000000,
            INSTALLMESSAGE_WARNING = 0x02000000,
            INSTALLMESSAGE_USER = 0x03000000,
            INSTALLMESSAGE_INFO = 0x04000000,
            INSTALLMESSAGE_FILESINUSE = 0x05000000,
            INSTALLMESSAGE_RESOLVESOURCE = 0x06000000,
            INSTALLMESSAGE_OUTOFDISKSPACE = 0x07000000,
            INSTALLMESSAGE_ACTIONSTART = 0x08000000,
            INSTALLMESSAGE_ACTIONDATA = 0x09000000,
            INSTALLMESSAGE_PROGRESS = 0x0A000000,
            INSTALLMESSAGE_COMMONDATA = 0x0B000000,
            INSTALLMESSAGE_INITIALIZE = 0x0C000000,
            INSTALLMESSAGE_TERMINATE = 0x0D000000,
            INSTALLMESSAGE_SHOWDIALOG = 0x0E000000
        }

        /// <summary>
        /// ProcessMessage represent the type of the process current state
        /// </summary>
        /// 
        [Flags]
        public enum INSTALLOGMODE
        {
            INSTALLLOGMODE_NONE = 0,
            /// <summary>
            /// Each log mode bit is 1 shifted by the message type's top byte. ERROR 0x01000000
            /// &gt;&gt; 24 = 1 gives 1 &lt;&lt; 1 = 2. FATALEXIT gives 1 &lt;&lt; 0 = 1, and
            /// SHOWDIALOG gives 1 &lt;&lt; 14 = 0x4000.
            /// </summary>
            INSTALLLOGMODE_FATALEXIT = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_FATALEXIT >> 24)),
            INSTALLLOGMODE_ERROR = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_ERROR >> 24)),
            INSTALLLOGMODE_WARNING = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_WARNING >> 24)),
            INSTALLLOGMODE_USER = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_USER >> 24)),
            INSTALLLOGMODE_INFO = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_INFO >> 24)),
            INSTALLLOGMODE_RESOLVESOURCE = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_RESOLVESOURCE >> 24)),
            INSTALLLOGMODE_OUTOFDISKSPACE = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_OUTOFDISKSPACE >> 24)),
            INSTALLLOGMODE_ACTIONSTART = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_ACTIONSTART >> 24)),
            INSTALLLOGMODE_ACTIONDATA = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_ACTIONDATA >> 24)),
            INSTALLLOGMODE_COMMONDATA = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_COMMONDATA >> 24)),
            /// <summary>
            /// Several names share a bit: PROPERTYDUMP and PROGRESS use bit 10, VERBOSE and
            /// INITIALIZE bit 12, EXTRADEBUG and TERMINATE bit 13, LOGONLYONERROR and SHOWDIALOG
            /// bit 14. The meaning depends on whether the value is used as a log mode or as a UI
            /// filter.
            /// </summary>
            INSTALLLOGMODE_PROPERTYDUMP = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS >> 24)),
            INSTALLLOGMODE_VERBOSE = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_INITIALIZE >> 24)),
            INSTALLLOGMODE_EXTRADEBUG = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_TERMINATE >> 24)),
            INSTALLLOGMODE_LOGONLYONERROR = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_SHOWDIALOG >> 24)),
            /// <summary>
            /// Bit 15 and bits 25 to 27 have no matching INSTALLMESSAGE value.
            /// </summary>
            INSTALLLOGMODE_LOGPERFORMANCE = (1 << 15),
            INSTALLLOGMODE_PROGRESS = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_PROGRESS >> 24)),
            INSTALLLOGMODE_INITIALIZE = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_INITIALIZE >> 24)),
            INSTALLLOGMODE_TERMINATE = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_TERMINATE >> 24)),
            INSTALLLOGMODE_SHOWDIALOG = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_SHOWDIALOG >> 24)),
            INSTALLLOGMODE_FILESINUSE = (1 << ((int)INSTALLMESSAGE.INSTALLMESSAGE_FILESINUSE >> 24)),
            INSTALLLOGMODE_RMFILESINUSE = (1 << 25),
            INSTALLLOGMODE_INSTALLSTART = (1 << 26),
            INSTALLLOGMODE_INSTALLEND = (1 << 27)
        }

        /// <summary>
        /// IUIMessageProc represnts the UI Callback function type.
        /// Its represents the process current state
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="messageType">Message type</param>
        /// <param name="message">Message</param>
        /// <returns></returns>
        internal delegate int INSTALLUI_HANDLER(IntPtr context, UInt32 messageType,
                                                [MarshalAs(UnmanagedType.LPStr)] string message);

        /// <summary>
        /// MSI uneder the windows API Errors
        /// </summary>
        public enum ErrorMsi
        {
            /// <summary>
            /// These are the Win32 error codes returned by the msi functions. Success (0) has no
            /// member, so a successful result is an unnamed enum value.
            /// </summary>
            ERROR_INVALID_DATA = 13,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_INSTALL_USEREXIT = 1602,
            ERROR_INSTALL_FAILURE = 1603,
            ERROR_INSTALL_SUSPEND = 1604,
            ERROR_UNKNOWN_PRODUCT = 1605,
            ERROR_UNKNOWN_FEATURE = 1606,
            ERROR_UNKNOWN_COMPONENT = 1607,
            ERROR_UNKNOWN_PROPERTY = 1608,
            ERROR_INVALID_HANDLE_STATE = 1609,
            ERROR_BAD_CONFIGURATION = 1610,
            ERROR_INDEX_ABSENT = 1611,
            ERROR_INSTALL_SOURCE_ABSENT = 1612,
            ERROR_PRODUCT_UNINSTALLED = 1614,
            ERROR_BAD_QUERY_SYNTAX = 1615,
            ERROR_INVALID_FIELD = 1616,

            /// <summary>
            /// The members are not in numeric order; 1624 appears further down.
            /// </summary>
            ERROR_INSTALL_SERVICE_FAILURE = 1601,
            ERROR_INSTALL_PACKAGE_VERSION = 1613,
            ERROR_INSTALL_ALREADY_RUNNING = 1618,
            ERROR_INSTALL_PACKAGE_OPEN_FAILED = 1619,
            ERROR_INSTALL_PACKAGE_INVALID = 1620,
            ERROR_INSTALL_UI_FAILURE = 1621,
            ERROR_INSTALL_LOG_FAILURE = 1622,
            ERROR_INSTALL_LANGUAGE_UNSUPPORTED = 1623,
            ERROR_INSTALL_PACKAGE_REJECTED = 1625,
            ERROR_FUNCTION_NOT_CALLED = 1626,
            ERROR_FUNCTION_FAILED = 1627,
            ERROR_INVALID_TABLE = 1628,
            ERROR_DATATYPE_MISMATCH = 1629,
            ERROR_UNSUPPORTED_TYPE = 1630,
            ERROR_CREATE_FAILED = 1631,
            ERROR_INSTALL_TEMP_UNWRITABLE = 1632,
            ERROR_INSTALL_PLATFORM_UNSUPPORTED = 1633,
            ERROR_INSTALL_NOTUSED = 1634,
            ERROR_INSTALL_TRANSFORM_FAILURE = 1624,
            ERROR_PATCH_PACKAGE_OPEN_FAILED = 1635,
            ERROR_PATCH_PACKAGE_INVALID = 1636,
            ERROR_PATCH_PACKAGE_UNSUPPORTED = 1637,
            ERROR_PRODUCT_VERSION = 1638,
            ERROR_INVALID_COMMAND_LINE = 1639,
            ERROR_INSTALL_REMOTE_DISALLOWED = 1640,
            /// <summary>
            /// 1641 reports success with a reboot already started, not a failure.
            /// </summary>
            ERROR_SUCCESS_REBOOT_INITIATED = 1641,
            ERROR_PATCH_TARGET_NOT_FOUND = 1642,
            ERROR_PATCH_PACKAGE_REJECTED = 1643,
            ERROR_INSTALL_TRANSFORM_REJECTED = 1644,
            ERROR_INSTALL_REMOTE_PROHIBITED = 1645,
            ERROR_PATCH_REMOVAL_UNSUPPORTED = 1646,
            ERROR_UNKNOWN_PATCH = 1647,
            ERROR_PATCH_NO_SEQUENCE = 1648,
            ERROR_PATCH_REMOVAL_DISALLOWED = 1649,
            ERROR_INVALID_PATCH_XML = 1650,
            ERROR_PATCH_MANAGED_ADVERTISED_PRODUCT = 1651,
            ERROR_INSTALL_SERVICE_SAFEBOOT = 1652,
            ERROR_ROLLBACK_DISABLED = 1653,
        }

        /// <summary>
        /// MsiInstallProduct this function is called in order to install specific product
        /// </summary>
        /// <param name="strProd">Product path</param>
        /// <param name="strCmdLine">Arguments</param>
        /// <returns>ErrorCodes</returns>
        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "MsiInstallProduct")]
        internal static extern ErrorMsi MsiInstallProduct(
    String strProd,
    String strCmdLine
    );

        /// <summary>
        /// MsiSetExternalUI the functio set Callback function
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="filter"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        [DllImport("msi.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "MsiSetExternalUI")]
        internal static extern INSTALLUI_HANDLER MsiSetExternalUI(
            [MarshalAs(UnmanagedType.FunctionPtr)] INSTALLUI_HANDLER handler,
            INSTALLOGMODE filter,
            IntPtr context);

        /// <summary>
        /// Values 0 to 5 are a single level, not bits. The flags 0x20, 0x40, 0x80 and 0x100 combine
        /// with one level, e.g. BASIC | PROGRESSONLY = 0x43.
        /// </summary>
        [Flags]
        public enum INSTALLUILEVEL
        {
            INSTALLUILEVEL_NOCHANGE = 0,
            INSTALLUILEVEL_DEFAULT = 1,
            INSTALLUILEVEL_NONE = 2,
            INSTALLUILEVEL_BASIC = 3,
            INSTALLUILEVEL_REDUCED = 4,
            INSTALLUILEVEL_FULL = 5,
            INSTALLUILEVEL_ENDDIALOG = 0x80,
            INSTALLUILEVEL_PROGRESSONLY = 0x40,
            INSTALLUILEVEL_HIDECANCEL = 0x20,
            INSTALLUILEVEL_SOURCERESONLY = 0x100,
        }

        /// <summary>
        /// Sets the installer's internal UI level
        /// </summary>
        /// <param name="level"></param>
        /// <param name="parentWindow"></param>
        /// <returns></returns>
        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "MsiSetInternalUI")]
        internal static extern INSTALLUILEVEL MsiSetInternalUI(INSTALLUILEVEL level, ref IntPtr parentWindow);

        /// <summary>
        /// APPEND keeps the existing log content. FLUSHEACHLINE writes every line at once, which is
        /// slower but keeps the log complete if the process ends abruptly.
        /// </summary>
        [Flags]
        public enum INSTALLLOGATTRIBUTES
        {
            INSTALLLOGATTRIBUTES_APPEND = 1,
            INSTALLLOGATTRIBUTES_FLUSHEACHLINE = 2
        }

        /// <summary>
        /// Represents the Callback funcrion for the logFile
        /// </summary>
        /// <param name="szLogFile">The log file path</param>
        /// <param name="dwLogMode">Log file flags</param>
        /// <param name="dwLogAttributes">Append or open new</param>
        /// <returns></returns>
        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern System.UInt32
                        MsiEnableLog([In] MsiHandler.INSTALLOGMODE dwLogMode, [In] String szLogFile, [In] MsiHandler.INSTALLLOGATTRIBUTES dwLogAttributes);

        /// <summary>
        /// INSTALLUI_HANDLER_RECORD  defining the features supported by the UIHandler Callback.
        /// This callback is passed the Record of a message, read its fiels to get what is currently 
        /// happening
        /// </summary>
        /// <param name="pvContext"></param>
        /// <param name="iMessageType"></param>
        /// <param name="MSIHANDLE"></param>
        /// <returns></returns>
        internal delegate Int32 INSTALLUI_HANDLER_RECORD(IntPtr pvContext, Int32 iMessageType, IntPtr MSIHANDLE);

        /// <summary>
        /// This function can be used by the installer user interface to determine the features 
        /// supported by the UIHandler Callback
        /// </summary>
        /// <param name="puiHandler"></param>
        /// <param name="dwMessageFilter"></param>
        /// <param name="pvContext"></param>
        /// <param name="ppuiPrevHandler"></param>
        /// <returns></returns>
        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern System.UInt32
                        MsiSetExternalUIRecord(INSTALLUI_HANDLER_RECORD puiHandler,
                                                INSTALLOGMODE dwMessageFilter, IntPtr pvContext,
                                               INSTALLUI_HANDLER_RECORD ppuiPrevHandler);

        /// <summary>
        /// This function returns the value for the given property, including the sequential properties and configuration.
        /// This function receives while install process is lanuched
        /// </summary>
        /// <param name="hInstall">Install handle</param>
        /// <param name="szName">Property name</param>
        /// <param name="szValueBuf">Property value</param>
        /// <param name="pchValueBuf">Property length</param>
        /// <returns></returns>
        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern System.Int32
                        MsiGetProperty(System.IntPtr hInstall,
                                       System.String szName,
                                       [Out] System.Text.StringBuilder szValueBuf,
                                       ref int pchValueBuf);

        /// <summary>
        /// The handle returned in hProduct stays open until it is passed to MsiCloseHandle.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern System.UInt32
                        MsiOpenPackageEx(String szPackagePath, uint dwOptions, out IntPtr hProduct);
        /// <summary>
        /// Returns 0 on success, otherwise a Win32 error code.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern System.UInt32
        MsiCloseHandle(IntPtr hProduct);

        /// <summary>
        /// len is in characters, excluding the terminator. A buffer that is too small yields
        /// ERROR_MORE_DATA (234), with len set to the needed size.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern Int32 MsiGetProductInfo(string product,
                   string property, [Out] StringBuilder valueBuf, ref Int32 len);
        /// <summary>
        /// Returns an install state, not an error code; negative values mean the state is unknown
        /// or the arguments are invalid.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern Int32 MsiQueryFeatureState(string product, string feature);

        /// <summary>
        /// uint-backed so that it matches the dwOptions parameter of MsiOpenPackageEx.
        /// </summary>
        public enum MsiOpenPackageFlags
            : uint
        {
            IgnoreMachineState = 1
        }
    }
}
