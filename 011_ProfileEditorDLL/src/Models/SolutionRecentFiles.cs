/*
 * Keeps the files saved for one solution, most recent first, capped at five. AddFile moves an
 * existing path to the front with a fresh time stamp, or inserts a new path at the front and trims
 * the oldest entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ProfileEditorDLL.Models
{
    [DataContract]
    class SolutionRecentFiles
    {
        private static int NumberOfFilePerSolution = 5;
        internal SolutionRecentFiles(Guid _CurrentRunningPlugin)
        {
            Solution = _CurrentRunningPlugin;
            RecentFiles = new List<RecentFile>();
        }

        internal void AddFile(string file)
        {
            // An existing path is only moved, so the count cannot grow and no trim is needed.
            if (RecentFiles.Exists(x => x.FilePath == file))
            {
                RecentFile f = RecentFiles.First(x => x.FilePath == file);
                RecentFiles.Remove(f);
                f.LastSaved = DateTime.Now;
                RecentFiles.Insert(0, f);
            }
            else
            {
                RecentFiles.Insert(0, new RecentFile() { FilePath = file, LastSaved = DateTime.Now });

                if (RecentFiles.Count > NumberOfFilePerSolution)
                {
                    // For example, six entries after the insert give RemoveRange(5, 1), which
                    // drops the oldest entry at the tail.
                    RecentFiles.RemoveRange(NumberOfFilePerSolution, RecentFiles.Count - NumberOfFilePerSolution);
                }
            }
        }

        [DataMember]
        internal Guid Solution { get; set; }

        [DataMember]
        internal List<RecentFile> RecentFiles { get; set; }
    }
}
