using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;

// ReSharper disable once CheckNamespace
namespace Intel.SBA.Security.Authenticode
{
	/// <summary>
	/// Lets code be loaded only when its file, and the files of the assemblies that it references from
	/// its folder, are signed by a trusted authority with one of the signing certificates.
	/// </summary>
	public class SafeCode
	{
		/// <summary>
		/// Throws SecurityException for the assembly's file (path), or for a referenced assembly beside
		/// it, that is not so signed. References that the host's folder (baseDirectory) or the
		/// framework provides are the host's and are not checked. depth is the level of the reference
		/// chain that this call checks, 0 for the assembly itself.
		/// </summary>
		public void ValidateReferencedAssembliesSignature(Assembly assembly, string baseDirectory, int depth, string path, bool checkOnline)
		{
			ValidateReferencedAssembliesSignature(assembly, baseDirectory, depth, path, checkOnline, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
		}

		private void ValidateReferencedAssembliesSignature(Assembly assembly, string baseDirectory, int depth, string path, bool checkOnline, HashSet<string> checkedFiles)
		{
			if (!checkedFiles.Add(Path.GetFullPath(path)))
			{
				return;
			}

			if (!Authenticode.VerifyFileTrust(path, checkOnline) || !Authenticode.VerifyFileSignatureRootHash(path, Authenticode.IntelSigningThumbs))
			{
				throw new SecurityException(string.Format("The file {0} is not signed by a trusted publisher.", path));
			}

			string folder = Path.GetDirectoryName(path);
			foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
			{
				string referenced = Path.Combine(folder, reference.Name + ".dll");
				if (!File.Exists(referenced) || File.Exists(Path.Combine(baseDirectory, reference.Name + ".dll")))
				{
					continue;
				}
				Assembly referencedAssembly = Assembly.ReflectionOnlyLoad(File.ReadAllBytes(referenced));
				ValidateReferencedAssembliesSignature(referencedAssembly, baseDirectory, depth + 1, referenced, checkOnline, checkedFiles);
			}
		}
	}
}
