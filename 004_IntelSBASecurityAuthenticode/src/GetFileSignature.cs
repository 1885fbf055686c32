/*
 * Builds a FileCertInfo for a file: whether it exists, whether WinVerifyTrust accepts its
 * signature, the signer's subject and thumbprint, the chain root thumbprint and a SHA-256 hash of
 * the contents. Chain building tries the machine context first and falls back to the user context
 * when the chain is partial. The two VerifyFileSignatureRootHash overloads compare either the
 * signer certificate's hash or any chain element's thumbprint with values the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

// ReSharper disable once CheckNamespace
namespace Intel.SBA.Security.Authenticode
{
	public partial class Authenticode
	{
		public static FileCertInfo GetFileSignature(string fileName)
		{
			string path = Environment.ExpandEnvironmentVariables(fileName);

			FileCertInfo fileCertInfo = new FileCertInfo();

			// A missing file, including an empty path, returns with only FileExist set; null input
			// already throws when the path is expanded.
			if (!File.Exists(path))
			{
				fileCertInfo.FileExist = false;

				return fileCertInfo;
			}

			fileCertInfo.FileExist = true;

			try
			{
				if (VerifyFileTrust(path))
				{
					fileCertInfo.IsSign = true;
					X509Certificate2 signingCert = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
					fileCertInfo.Subject = signingCert.Subject;
					fileCertInfo.SubjectThumbprint = signingCert.Thumbprint;
					X509Chain(signingCert, fileCertInfo);
					fileCertInfo.FileHash = GetFileHash(path);
				}
			}
			catch //not signed
			{
				// An exception thrown after trust succeeds also lands here, resetting IsSign while
				// fields set earlier may remain.
				fileCertInfo.IsSign = false;
			}

			return fileCertInfo;
		}

		private static string GetFileHash(string fileName)
		{
			try
			{
				// A 1 MiB buffer is used; any read or hash failure makes the method return null.
				using (var stream = new BufferedStream(File.OpenRead(fileName), 1048576))
				{
					using (var sha256 = new SHA256Managed())
					{
						var hash = sha256.ComputeHash(stream);

						// ReSharper disable once UseStringInterpolation
						return BitConverter.ToString(hash);
					}
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// https://msdn.microsoft.com/en-us/library/system.security.cryptography.x509certificates.x509chainelement.aspx
		/// </summary>
		private static bool X509Chain(X509Certificate2 cert, FileCertInfo fileCertInfo)
		{
			// Revocation is never checked. The true argument builds against the machine stores
			// first.
			X509Chain x509Chain = new X509Chain(true)
			{
				ChainPolicy = { RevocationMode = X509RevocationMode.NoCheck }
			};

			Boolean isValid = x509Chain.Build(cert);

			if (!isValid)
			{
				if (x509Chain.ChainStatus.Any(status => status.Status == X509ChainStatusFlags.PartialChain))
				{
					// Retries against the current user's stores only when the machine-context
					// chain was partial.
					x509Chain = new X509Chain(false)
					{
						ChainPolicy = { RevocationMode = X509RevocationMode.NoCheck }
					};

					isValid = x509Chain.Build(cert);
				}
			}

			try
			{
				// The last element is the root; an empty chain makes the index -1, which throws
				// and leaves RootThumbprint null.
				fileCertInfo.RootThumbprint = x509Chain.ChainElements[x509Chain.ChainElements.Count - 1].Certificate.Thumbprint;
			}
			catch
			{
				fileCertInfo.RootThumbprint = null;
			}

			// Check to see if there was an error related to no available network:
			if (!isValid)
			{
				var allErrorsAreNetworkRelated = true;

				foreach (var errorStatus in x509Chain.ChainStatus)
				{
					// Only PartialChain and NoError count as tolerable. Any other status, such as
					// an expired certificate, clears the flag, which is left untouched when the
					// chain is valid.
					if (errorStatus.Status != X509ChainStatusFlags.PartialChain && errorStatus.Status != X509ChainStatusFlags.NoError)
					{
						allErrorsAreNetworkRelated = false;
					}
				}

				fileCertInfo.RootThumbprintRetrievedFailedBecauseNoNetworkAndWereOKWithThat = allErrorsAreNetworkRelated;
			}

			x509Chain.Reset();

			return isValid;
		}

		/// <summary>
		/// Verify single certificate files, by querying embedded certificate.
		/// </summary>
		/// <param name="fileName">File name The file with embedded certificate.</param>
		/// <param name="hash">The Sha1Hash</param>
		public static bool VerifyFileSignatureRootHash(string fileName, string hash)
		{
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException();
			}

			// Compares the signer certificate's own hash, not a chain root; an unsigned file makes
			// CreateFromSignedFile throw.
			X509Certificate certificate = X509Certificate.CreateFromSignedFile(fileName);
			string rootHash = certificate.GetCertHashString();

			return String.Equals(hash, rootHash, StringComparison.InvariantCultureIgnoreCase);
		}

		public static bool VerifyFileSignatureRootHash(string fileName, IEnumerable<string> thumbprints)
		{
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException();
			}

			X509Certificate2 cert = new X509Certificate2(X509Certificate.CreateFromSignedFile(fileName));

			X509Chain x509Chain = new X509Chain(true)
			{
				ChainPolicy = { RevocationMode = X509RevocationMode.NoCheck }
			};

			// Certificates embedded in the signed file are added so that intermediates missing
			// from the stores can still be found.
			x509Chain.ChainPolicy.ExtraStore.Import(fileName);

			Boolean isValid = x509Chain.Build(cert);

			if (!isValid)
			{
				if (x509Chain.ChainStatus.Any(status => status.Status == X509ChainStatusFlags.PartialChain))
				{
					x509Chain = new X509Chain(false)
					{
						ChainPolicy = { RevocationMode = X509RevocationMode.NoCheck }
					};

					x509Chain.ChainPolicy.ExtraStore.Import(fileName);

					isValid = x509Chain.Build(cert);
				}
			}

			if (isValid)
			{
				var chainHashes = x509Chain.ChainElements.Cast<X509ChainElement>().Select(e => e.Certificate.Thumbprint);

				// True when any chain element's thumbprint matches any supplied value, ignoring
				// case; an invalid chain always returns false.
				return chainHashes.Intersect(thumbprints, new ThumbsComparer()).Any();
			}

			return false;
		}

	}

	class ThumbsComparer : IEqualityComparer<string>
	{
		public bool Equals(string x, string y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			return string.Equals(x, y, StringComparison.InvariantCultureIgnoreCase);
		}

		public int GetHashCode(string t)
		{
			// A constant hash places every string in one bucket, so Intersect decides every match
			// by the case-insensitive Equals alone.
			return 0; // or else it doesn't work when comparing the certificate thumbprint list - returns different hashcodes even for the same thumb
		}
	}
}
