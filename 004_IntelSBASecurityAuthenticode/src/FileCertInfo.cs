// ReSharper disable once CheckNamespace
namespace Intel.SBA.Security.Authenticode
{
	/// <summary>
	/// A snapshot of a file's signature state, filled in by GetFileSignature and compared with
	/// another snapshot to detect a signature change.
	/// </summary>
	public class FileCertInfo
	{
		public string Subject { get; set; }
		public string SubjectThumbprint { get; set; }
		public string FileHash { get; set; }
		public string RootThumbprint { get; set; }
		public bool IsSign { get; set; }
		public bool FileExist { get; set; }
		public bool IsCompromised { get; set; }
		public bool RootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat { get; set; }

		public bool IsSignatureEqual(FileCertInfo fileCertInfo)
		{
			if (fileCertInfo == null)
			{
				return false;
			}

			// An exact, case-sensitive match on subject, signed state and root thumbprint; the
			// file hash and subject thumbprint are ignored.
			return Subject == fileCertInfo.Subject && fileCertInfo.IsSign == IsSign && fileCertInfo.RootThumbprint == RootThumbprint;
		}

		private bool IsSignaturePartiallyEqual(FileCertInfo fileCertInfo)
		{
			if (fileCertInfo == null)
			{
				return false;
			}

			// The root thumbprint may differ only when this instance's flag is set and both the
			// subject thumbprint and the file hash match; the argument's own flag is never
			// consulted.
			return Subject == fileCertInfo.Subject && fileCertInfo.IsSign == IsSign
				&& ((RootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat && SubjectThumbprint == fileCertInfo.SubjectThumbprint && FileHash == fileCertInfo.FileHash) || fileCertInfo.RootThumbprint == RootThumbprint);
		}

		public bool IsSignaturePartiallyEqualAndUpdate(FileCertInfo fileCertInfo)
		{
			// The argument must not be null, since it is used before any null check. When it lacks
			// a hash and thumbprint but matches fully, it is filled in from this instance, so
			// later partial comparisons can use them.
			if (fileCertInfo.FileHash == null && fileCertInfo.SubjectThumbprint == null && IsSignatureEqual(fileCertInfo))
			{
				fileCertInfo.SubjectThumbprint = SubjectThumbprint;
				fileCertInfo.FileHash = FileHash;
			}

			return IsSignaturePartiallyEqual(fileCertInfo);
		}
	}
}
