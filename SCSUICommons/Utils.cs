using System;
using System.IO;
using System.Reflection;

namespace Intel.SCSUICommons
{
    public static class Utils
    {
        /// <summary>
        /// Writes the help files that the assembly carries (its resources named "*.Help.&lt;file&gt;")
        /// into the folder, where its help pages are opened from.
        /// </summary>
        public static void ExtractHelpFiles(string folder, Assembly assembly)
        {
            Directory.CreateDirectory(folder);
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                int index = resource.IndexOf(".Help.", StringComparison.OrdinalIgnoreCase);
                if (index < 0)
                    continue;
                string file = Path.Combine(folder, resource.Substring(index + ".Help.".Length));
                using (Stream source = assembly.GetManifestResourceStream(resource))
                using (FileStream target = File.Create(file))
                {
                    source.CopyTo(target);
                }
            }
        }
    }
}
