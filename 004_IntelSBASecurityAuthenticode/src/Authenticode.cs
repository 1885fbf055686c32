/*
 * Public constants holding expected certificate hash and thumbprint strings for callers to compare
 * signatures against.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Intel.SBA.Security.Authenticode
{
	public partial class Authenticode
	{
		public static readonly string IntelHash = "F19B68BEB4ACB3F92AFD1008F2456FBC28FCC49C";
		public static readonly string IntelSmartConnectHash = "5CC4A7D43138BF8FC86CA9107E9753B0228EBDD6";
		public static readonly string IntelConnectCenterHash = "4AB584BBF4C1A1E6DE0CF085583E8EC8EF4C36C7";

		/// <summary>
		/// Both the list and its entries can be changed by any caller, and a change affects the
		/// whole process.
		/// </summary>
		public static readonly List<string> IntelSigningThumbs = new List<String> { "\u200E924B357FC7B9D8C9D26E41D4AF4DC6C4BABE90E5", "7ea2490df8ea1f80134498caf93dde770c4e195a" };
	}
}
