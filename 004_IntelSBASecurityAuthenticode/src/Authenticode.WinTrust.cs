/*
 * Declares the Win32 WinVerifyTrust interop layer: request structures laid out field by field in
 * native order, the flag constants, the policy GUID and the P/Invoke entry point.
 * VerifyFileIsSignedBySingleCertificate uses the Windows 6.2 form of the request, which has an
 * extra signature-settings pointer. Through that pointer WinVerifyTrust reports how many secondary
 * signatures a file carries. Both request structs own their PFile block and release it in Dispose,
 * so callers only free the blocks they allocate themselves.
 */
using System;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace Intel.SBA.Security.Authenticode
{
	public partial class Authenticode
	{
		/// <summary>
		/// Field order must match the native file-info structure, because it is copied to unmanaged
		/// memory with StructureToPtr.
		/// </summary>
		private struct WINTRUST_FILE_INFO : IDisposable
		{
			public uint CbStruct;
			/// <summary>
			/// StructureToPtr allocates an unmanaged copy of this string; DestroyStructure on the
			/// containing block is what frees it.
			/// </summary>
			[MarshalAs(UnmanagedType.LPTStr)] public
					string PcwszFilePath;
			public IntPtr HFile;
			public IntPtr PgKnownSubject;
			/// <summary>
			/// Frees only a known-subject GUID block; both callers leave it zero, so in practice
			/// nothing is freed here.
			/// </summary>
			public void Dispose()
			{
				if (IntPtr.Zero != PgKnownSubject)
				{
					Marshal.DestroyStructure(PgKnownSubject, typeof(Guid));
					Marshal.FreeHGlobal(PgKnownSubject);
				}
			}
		}

		private struct WINTRUST_DATA : IDisposable
		{
			public uint CbStruct;
			public IntPtr PPolicyCallbackData;
			public IntPtr PSipClientData;
			public uint DwUiChoice;
			public uint FdwRevocationChecks;
			public uint DwUnionChoice;
			public IntPtr PFile;
			public uint DwStateAction;
			public IntPtr HWvtStateData;
			public IntPtr PwszUrlReference;
			public uint DwProvFlags;
			public uint DwUiContext;

			/// <summary>
			/// Reads the file info back so that its Dispose can run, then DestroyStructure frees
			/// the marshalled path and FreeHGlobal frees the block itself. A default struct has
			/// DwUnionChoice 0 and skips all of this.
			/// </summary>
			public void Dispose()
			{
				if (WTD_CHOICE_FILE == DwUnionChoice)
				{
					WINTRUST_FILE_INFO wtfiData;
					wtfiData = (WINTRUST_FILE_INFO)Marshal.PtrToStructure(PFile, typeof(WINTRUST_FILE_INFO));
					wtfiData.Dispose();
					Marshal.DestroyStructure(PFile, typeof(WINTRUST_FILE_INFO));
					Marshal.FreeHGlobal(PFile);
				}
			}
		}

		/// <summary>
		/// The same layout as WINTRUST_DATA plus a trailing pSignatureSettings pointer; its
		/// CbStruct tells WinVerifyTrust that the field is present.
		/// </summary>
		private struct WINTRUST_DATA_VER_6_2 : IDisposable
		{
			public uint CbStruct;
			public IntPtr PPolicyCallbackData;
			public IntPtr PSipClientData;
			public uint DwUiChoice;
			public uint FdwRevocationChecks;
			public uint DwUnionChoice;
			public IntPtr PFile;
			public uint DwStateAction;
			public IntPtr HWvtStateData;
			public IntPtr PwszUrlReference;
			public uint DwProvFlags;
			public uint DwUiContext;
			public IntPtr pSignatureSettings;

			/// <summary>
			/// Frees the file info just as WINTRUST_DATA does, but not pSignatureSettings; the
			/// caller frees that block separately.
			/// </summary>
			public void Dispose()
			{
				if (WTD_CHOICE_FILE == DwUnionChoice)
				{
					WINTRUST_FILE_INFO wtfiData;
					wtfiData = (WINTRUST_FILE_INFO)Marshal.PtrToStructure(PFile, typeof(WINTRUST_FILE_INFO));
					wtfiData.Dispose();
					Marshal.DestroyStructure(PFile, typeof(WINTRUST_FILE_INFO));
					Marshal.FreeHGlobal(PFile);
				}
			}
		}

		private const uint WTD_REVOCATION_CHECK_CHAIN = 0x00000040;
		private const uint WTD_CACHE_ONLY_URL_RETRIEVAL = 0x00001000;
		private const uint WTD_STATEACTION_IGNORE = 0x00000000;
		private const uint WTD_UI_NONE = 2;
		private const uint WTD_UICONTEXT_EXECUTE = 0;
		private const uint WTD_CHOICE_FILE = 1;
		private const uint WTD_REVOKE_NONE = 0x00000000;
		private const uint WTD_REVOCATION_CHECK_NONE = 0x00000010;
		private const uint WTD_REVOKE_WHOLECHAIN = 0x00000001;

		/// <summary>
		/// The standard Authenticode policy action; it is marshalled into a fresh block on every
		/// call.
		/// </summary>
		private static Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("{00aac56b-cd44-11d0-8cc2-00c04fc295ee}");

		private static class NativeMethods
		{
			/// <summary>
			/// Declared as uint, so the native error codes come back as large unsigned values;
			/// callers only test for zero.
			/// </summary>
			[DllImport("Wintrust.dll", SetLastError = true, EntryPoint = "WinVerifyTrust", CharSet = CharSet.Auto)]
			// IN     HWND           hWnd,
			// IN OUT GUID           *pgActionID,
			// IN OUT LPVOID         pWVTData
			internal static extern uint WinVerifyTrust(
				IntPtr hWnd,
				IntPtr pgActionID,
				IntPtr pWVTData
				);


		}

		private const uint WSS_VERIFY_SPECIFIC = 0x00000001;
		private const uint WSS_GET_SECONDARY_SIG_COUNT = 0x00000002;

		/// <summary>
		/// With WSS_GET_SECONDARY_SIG_COUNT in dwFlags, WinVerifyTrust writes the number of nested
		/// signatures into cSecondarySigs.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct WINTRUST_SIGNATURE_SETTINGS
		{
			public uint cbStruct;
			public uint dwIndex;
			public uint dwFlags;
			public uint cSecondarySigs;
			public uint dwVerifiedSigIndex;
			IntPtr pCryptoPolicy;
		}

		/// <summary>
		/// https://msdn.microsoft.com/en-us/library/windows/desktop/dn183492(v=vs.85).aspx
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns>TRUE if file contains exactly one signature.</returns>
		private static bool VerifyFileIsSignedBySingleCertificate(string fileName)
		{
			IntPtr pWVTAction = IntPtr.Zero;
			IntPtr pWVTData = IntPtr.Zero;
			// Kept apart from wd so the finally block can free the settings block, which
			// wd.Dispose leaves alone.
			IntPtr signDataSetting = IntPtr.Zero;
			WINTRUST_DATA_VER_6_2 wd = new WINTRUST_DATA_VER_6_2();

			try
			{
				pWVTAction = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
				pWVTData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA_VER_6_2)));

				WINTRUST_FILE_INFO wfi = new WINTRUST_FILE_INFO
				{
					PcwszFilePath = fileName,
					PgKnownSubject = IntPtr.Zero,
					HFile = IntPtr.Zero,
					CbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA_VER_6_2))
				};

				wd = new WINTRUST_DATA_VER_6_2
				{
					CbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA_VER_6_2)),
					DwProvFlags = WTD_REVOCATION_CHECK_CHAIN,
					DwStateAction = WTD_STATEACTION_IGNORE,
					DwUiChoice = WTD_UI_NONE,
					DwUiContext = WTD_UICONTEXT_EXECUTE,
					DwUnionChoice = WTD_CHOICE_FILE,
					FdwRevocationChecks = WTD_REVOKE_NONE,
					HWvtStateData = IntPtr.Zero,
					PFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO))),
					PPolicyCallbackData = IntPtr.Zero,
					PSipClientData = IntPtr.Zero,
					PwszUrlReference = IntPtr.Zero,
					pSignatureSettings = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_SIGNATURE_SETTINGS)))
				};
				// Copied out here so the finally block can free the settings block even if a later
				// step throws.
				signDataSetting = wd.pSignatureSettings;

				WINTRUST_SIGNATURE_SETTINGS signatureSetting = new WINTRUST_SIGNATURE_SETTINGS
				{
					cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_SIGNATURE_SETTINGS)),
					dwFlags = WSS_GET_SECONDARY_SIG_COUNT
				};

				Marshal.StructureToPtr(wfi, wd.PFile, false);
				Marshal.StructureToPtr(WINTRUST_ACTION_GENERIC_VERIFY_V2, pWVTAction, true);
				// Only the settings pointer is copied into pWVTData, so the settings contents can
				// still be written afterwards.
				Marshal.StructureToPtr(wd, pWVTData, true);
				Marshal.StructureToPtr(signatureSetting, wd.pSignatureSettings, false);

				uint lStatus = NativeMethods.WinVerifyTrust(
					IntPtr.Zero,
					pWVTAction,
					pWVTData);

				if (lStatus == 0)
				{
					WINTRUST_SIGNATURE_SETTINGS finalSignatureSetting = (WINTRUST_SIGNATURE_SETTINGS)Marshal.PtrToStructure(wd.pSignatureSettings, typeof(WINTRUST_SIGNATURE_SETTINGS));

					// Passes only when the primary signature is the sole one; for example, a file
					// with one nested signature reports cSecondarySigs 1 and fails.
					return finalSignatureSetting.cSecondarySigs == 0;
				}

				return false;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (IntPtr.Zero != pWVTAction)
				{
					Marshal.FreeHGlobal(pWVTAction);
				}

				if (IntPtr.Zero != pWVTData)
				{
					Marshal.FreeHGlobal(pWVTData);
				}

				if (IntPtr.Zero != signDataSetting)
				{
					Marshal.FreeHGlobal(signDataSetting);
				}

				// The struct's Dispose frees the file info block and its path.
				wd.Dispose();
			}
		}
	}
}
