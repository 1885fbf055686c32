/*
 * Shows the native directory object picker over a parent window and turns what the user chose into
 * an ADObject array. GetPickerInterface builds two scope descriptors in initScope and copies them
 * into one unmanaged block. It passes that block's address inside the structure from InitADData
 * and initializes the dialog with it. After the dialog returns, GetADobjectsFromDialog locks the
 * returned global memory and reads a count followed by that many DS_SELECTION records, mapping
 * each through CreateADObjectFromSelection.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;

namespace ActiveDirectory.ObjectBrowser
{
    public class ADPicker
    {
        /// <summary>
        /// Returns null with cancelled set when the dialog gives no data object or a count of zero.
        /// Any exception also returns null but leaves cancelled false, so the flag is the only way
        /// to tell failure from cancellation.
        /// </summary>
        public ADObject[] DisplayPicker(IntPtr parent, out bool cancelled)
        {
            cancelled = false;
            try
            {
                DataTransfer raw;
                ObjectPickerPickerInterface oPicker = GetPickerInterface();
                oPicker.InvokeDialog(parent, out raw);

                ADObject[] returnValue = GetADobjectsFromDialog(raw);
                if (returnValue == null)
                    cancelled = true;
                return returnValue;
            }
            catch
            {
                return null;
            }
        }

        private ObjectPickerPickerInterface GetPickerInterface()
        {
            DSOP_SCOPE_INIT_INFO[] scopeInitInfo = initScope();
            //
            // marshal scopes to a native array
            //
            IntPtr refScopeInitInfo = Marshal.AllocHGlobal((Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)) * 2));
            // The two structures are written back to back, the second at an offset of one
            // marshalled structure size, forming the contiguous array that InitADData declares
            // with a count of 2.
            Marshal.StructureToPtr(scopeInitInfo[0], refScopeInitInfo, false);
            Marshal.StructureToPtr(scopeInitInfo[1],
                                   (IntPtr)((long)refScopeInitInfo + Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO))),
                                   false);

            //
            // init the init info structure 
            //
            DSOP_INIT_INFO InitInfo = InitADData(refScopeInitInfo);
            // Create a picker dialog

            ObjectPickerPickerInterface oPicker = (ObjectPickerPickerInterface)new ADObjectPickerDialog();
            // The init structure carries only a pointer to that unmanaged scope array, so the
            // block must still hold both scopes when the picker reads it here.
            oPicker.Initialize(ref InitInfo);
            return oPicker;
        }

        /// <summary>
        /// Names no target computer and declares two scopes at the given pointer. It sets only the
        /// DC-check skip option, leaving multiselect unset, and asks for no extra attributes;
        /// cbSize comes from the marshalled size of the structure.
        /// </summary>
        private static DSOP_INIT_INFO InitADData(IntPtr refScopeInitInfo)
        {
            DSOP_INIT_INFO InitInfo = new DSOP_INIT_INFO();
            InitInfo.cbSize = (UInt32)Marshal.SizeOf(InitInfo);
            InitInfo.pwzTargetComputer = null;
            InitInfo.cDsScopeInfos = 2;
            InitInfo.aDsScopeInfos = refScopeInitInfo;
            InitInfo.flOptions = DSOP_INIT_INFO_FLAGS.DSOP_FLAG_SKIP_TARGET_COMPUTER_DC_CHECK;
            InitInfo.cAttributesToFetch = 0;
            InitInfo.apwzAttributeNames = IntPtr.Zero;
            return InitInfo;
        }

        private static DSOP_SCOPE_INIT_INFO[] initScope()
        {
            DSOP_SCOPE_INIT_INFO[] scopeInitInfo = new DSOP_SCOPE_INIT_INFO[2];

            // Convert.ToUInt32 with base 16 parses the text as hexadecimal, so 3FE gives 1022; the
            // other flag values are written in decimal and passed unchanged.
            scopeInitInfo[0].flType = Convert.ToUInt32("3FE", 16);
            InitSimilar(scopeInitInfo, 0);

            scopeInitInfo[0].flScope = 194;
            scopeInitInfo[0].FilterFlags.Uplevel.flBothModes = 1011;
            scopeInitInfo[0].FilterFlags.flDownlevel = 2147614720;

            scopeInitInfo[1].flType = 4;
            scopeInitInfo[1].flScope = 2;
            scopeInitInfo[1].FilterFlags.Uplevel.flBothModes = (UInt32)Convert.ToUInt32("3FF", 16);
            scopeInitInfo[1].FilterFlags.flDownlevel = 2147614759;
            InitSimilar(scopeInitInfo, 1);
            return scopeInitInfo;
        }

        /// <summary>
        /// cbSize must be the marshalled structure size, the same size GetPickerInterface uses as
        /// the offset of the second scope.
        /// </summary>
        private static void InitSimilar(DSOP_SCOPE_INIT_INFO[] scopeInitInfo, int index)
        {
            scopeInitInfo[index].cbSize = (uint)Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO));
            scopeInitInfo[index].pwzADsPath = null;
            scopeInitInfo[index].pwzDcName = null;
            scopeInitInfo[index].hr = 0;
        }

        private ADObject[] GetADobjectsFromDialog(DataTransfer dataObj)
        {
            if (dataObj == null)
            {
                return null;
            }
            ADObject[] returnValue = null;
            STGMEDIUM stg = new STGMEDIUM();
            // A tymed of 1, matching GetETCObj, asks for the data in an HGLOBAL, which is what the
            // GlobalLock below expects.
            stg.tymed = 1;
            stg.hGlobal = IntPtr.Zero;
            stg.pUnkForRelease = null;
            FORMATETC etc = GetETCObj();

            dataObj.GetData(ref etc, ref stg);
            IntPtr strptr;
            strptr = WinLocks.GlobalLock(stg.hGlobal);
            try
            {
                IntPtr currentStrPtr = strptr;
                int i;
                // The block begins with a 32-bit item count; zero or a negative count leaves the
                // result null, which DisplayPicker reports as cancelled.
                i = Marshal.ReadInt32(currentStrPtr);
                if (i > 0)
                {
                    returnValue = new ADObject[i];
                    // Skips two 32-bit fields, the count and the one after it, so with a record
                    // size of s, record c begins at 8 + c*s bytes into the block.
                    currentStrPtr = (IntPtr)((long)currentStrPtr + Marshal.SizeOf(typeof(uint)) * 2);
                    for (int c = 0; c < i; c++)
                    {
                        DS_SELECTION sel = (DS_SELECTION)Marshal.PtrToStructure(currentStrPtr, typeof(DS_SELECTION));
                        currentStrPtr = (IntPtr)((long)currentStrPtr + Marshal.SizeOf(typeof(DS_SELECTION)));
                        returnValue[c] = CreateADObjectFromSelection(sel);
                    }
                }

            }
            finally
            {
                // Runs in finally so the block is unlocked even if reading a record throws.
                WinLocks.KernelGlobalUnlock(strptr);
            }

            return returnValue;
        }

        private static FORMATETC GetETCObj()
        {
            FORMATETC etc = new FORMATETC();
            // The id is the clipboard format registered under that name; lindex -1 asks for all
            // the data and dwAspect 1 for the content view.
            etc.cfFormat = DataFormats.GetFormat("CFSTR_DSOP_DS_SELECTION_LIST").Id;
            etc.ptd = System.IntPtr.Zero;
            etc.tymed = 1;
            etc.dwAspect = 1;
            etc.lindex = -1;
            return etc;
        }

        /// <summary>
        /// Name and ADsPath are copied as given. The class is lowercased with the invariant culture
        /// so comparisons do not depend on locale; a null class throws, and DisplayPicker turns
        /// that into a null result.
        /// </summary>
        private ADObject CreateADObjectFromSelection(DS_SELECTION s)
        {
            ADObject returnValue = new ADObject();
            returnValue.Name = s.pwzName;
            returnValue.UPN = s.pwzADsPath;
            returnValue.ClassName = s.pwzClass.ToLower(CultureInfo.InvariantCulture);
            return returnValue;
        }

    }
}
