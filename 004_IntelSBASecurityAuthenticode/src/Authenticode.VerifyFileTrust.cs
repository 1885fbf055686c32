/*
 * Decides whether a file's Authenticode signature is trusted by calling the Windows WinVerifyTrust
 * API with the generic verify policy. Environment variables in the path are expanded first. On
 * Windows 6.2 and later, the file must also pass VerifyFileIsSignedBySingleCertificate before the
 * main check runs. The request structures are built in managed code, copied into unmanaged blocks,
 * and freed in the finally block whether the call succeeds or throws.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace Intel.SBA.Security.Authenticode
{
	public partial class Authenticode
	{
		/// <summary>
		/// Verifies whether a file was signed by a trusted authority.
		/// </summary>
		/// <param name="fileName">File name The file containing the certificate to verify.</param>
		/// <param name="checkOnline">Allow online retrieval and check revocation of the whole chain.</param>
		public static Boolean VerifyFileTrust(string fileName, bool checkOnline = false)
		{
			// Null or empty input throws before anything is allocated; every later failure is
			// reported as false instead.
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException();
			}

			string path = Environment.ExpandEnvironmentVariables(fileName);

			// Version 6.2 is the first release whose WINTRUST_DATA carries signature settings,
			// which the single-signature check needs.
			if (Environment.OSVersion.Version >= new Version(6, 2))
			{
				if (VerifyFileIsSignedBySingleCertificate(path) == false)
				{
					return false;
				}
			}

			IntPtr pWVTAction = IntPtr.Zero;
			IntPtr pWVTData = IntPtr.Zero;
			// Initialised here so the finally block can call Dispose even if the try fails early;
			// with DwUnionChoice still 0, Dispose does nothing.
			WINTRUST_DATA wd = new WINTRUST_DATA();

			try
			{
				pWVTAction = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
				pWVTData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA)));

				WINTRUST_FILE_INFO wfi = new WINTRUST_FILE_INFO
				{
					PcwszFilePath = path,
					PgKnownSubject = IntPtr.Zero,
					HFile = IntPtr.Zero,
					CbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO))
				};

				// By default only cached URL data is used for chain building, and no revocation
				// checks are made.
				wd = new WINTRUST_DATA
				{
					CbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
					DwProvFlags = WTD_REVOCATION_CHECK_CHAIN | WTD_CACHE_ONLY_URL_RETRIEVAL,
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
				};

				// Online mode drops the cache-only flag and asks for revocation checks on every
				// certificate in the chain.
				if (checkOnline)
				{
					wd.DwProvFlags = WTD_REVOCATION_CHECK_CHAIN;
					wd.FdwRevocationChecks = WTD_REVOKE_WHOLECHAIN;
				}

				// The file info must be marshalled into PFile before wd is copied, because
				// WinVerifyTrust reaches the path through that pointer.
				Marshal.StructureToPtr(wfi, wd.PFile, false);
				Marshal.StructureToPtr(WINTRUST_ACTION_GENERIC_VERIFY_V2, pWVTAction, true);
				Marshal.StructureToPtr(wd, pWVTData, true);

				uint lStatus = NativeMethods.WinVerifyTrust(
					IntPtr.Zero,
					pWVTAction,
					pWVTData);

				// WinVerifyTrust returns zero only when the signature verifies; any other status
				// counts as untrusted.
				return lStatus == 0;
			}
			catch (Exception)
			{
				// Any exception, such as a failed allocation or marshalling error, is treated the
				// same as an untrusted file.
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

				// The struct's Dispose frees the file info block and its path.
				wd.Dispose();
			}
		}
	}
}
