// Stand-in: declarations of the Windows directory object picker (objsel.h) and of the OLE data
// object that it returns, as COM interop for ADPicker. Outside code of Windows; only the members
// that the project calls are declared.
using System;
using System.Runtime.InteropServices;

namespace ActiveDirectory.ObjectBrowser
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DSOP_INIT_INFO
    {
        public uint cbSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzTargetComputer;
        public uint cDsScopeInfos;
        public IntPtr aDsScopeInfos;
        public uint flOptions;
        public uint cAttributesToFetch;
        public IntPtr apwzAttributeNames;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DSOP_UPLEVEL_FILTER_FLAGS
    {
        public uint flBothModes;
        public uint flMixedModeOnly;
        public uint flNativeModeOnly;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DSOP_FILTER_FLAGS
    {
        public DSOP_UPLEVEL_FILTER_FLAGS Uplevel;
        public uint flDownlevel;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DSOP_SCOPE_INIT_INFO
    {
        public uint cbSize;
        public uint flType;
        public uint flScope;
        public DSOP_FILTER_FLAGS FilterFlags;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzDcName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzADsPath;
        public uint hr;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DS_SELECTION
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzADsPath;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzClass;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzUPN;
        public IntPtr pvarFetchedAttributes;
        public uint flScopeType;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FORMATETC
    {
        public int cfFormat;
        public IntPtr ptd;
        public uint dwAspect;
        public int lindex;
        public uint tymed;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct STGMEDIUM
    {
        public uint tymed;
        public IntPtr hGlobal;
        [MarshalAs(UnmanagedType.IUnknown)]
        public object pUnkForRelease;
    }

    /// <summary>IDataObject, as far as GetData, its first method.</summary>
    [ComImport, Guid("0000010e-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface DataTransfer
    {
        void GetData(ref FORMATETC pformatetcIn, ref STGMEDIUM pmedium);
    }

    /// <summary>IDsObjectPicker.</summary>
    [ComImport, Guid("0c87e64e-3b7a-11d2-b9e0-00c04fd8dbf7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ObjectPickerPickerInterface
    {
        [PreserveSig]
        int Initialize(ref DSOP_INIT_INFO pInitInfo);

        [PreserveSig]
        int InvokeDialog(IntPtr hwndParent, out DataTransfer lpDataObject);
    }

    /// <summary>The DsObjectPicker COM class.</summary>
    [ComImport, Guid("17d6ccd8-3b7b-11d2-b9e0-00c04fd8dbf7")]
    public class ADObjectPickerDialog
    {
    }
}
