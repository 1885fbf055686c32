/*
 * Process-wide store of recently saved files: a lazily created singleton holding one
 * SolutionRecentFiles entry per solution. Serialize writes the current instance to a new
 * MemoryStream, and Deserialize replaces the singleton with the object it reads. Serialize,
 * Deserialize and GetAndUpdateRecentFiles each drop entries whose file no longer exists on disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace ProfileEditorDLL.Models
{
    [DataContract]
    class RecentFiles
    {
        private static RecentFiles _instance;

        private RecentFiles()
        {
            RecentFilesList = new List<SolutionRecentFiles>();
        }

        internal static RecentFiles Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RecentFiles();
                }
                return _instance;
            }
        }

        internal List<SolutionRecentFiles> GetAndUpdateRecentFiles()
        {
            RemoveInvalidFiles();
            return RecentFilesList;
        }

        [DataMember]
        internal List<SolutionRecentFiles> RecentFilesList { get; set; }

        internal static MemoryStream Serialize()
        {
            RemoveInvalidFiles();
            // This counts solution entries, not files, so a solution whose file list has become
            // empty is still written.
            if (Instance.RecentFilesList.Count == 0)
            {
                return null;
            }
            MemoryStream stream = new MemoryStream();
            DataContractSerializer ser = new DataContractSerializer(typeof(RecentFiles));
            ser.WriteObject(stream, _instance);
            // After WriteObject the stream's position is at its end, so a reader has to rewind it
            // first.
            return stream;
        }

        internal static void Deserialize(Stream stream)
        {
            DataContractSerializer ser = new DataContractSerializer(typeof(RecentFiles));
            // Swaps the whole singleton. References taken earlier from Instance keep pointing to
            // the old object.
            _instance = (RecentFiles)ser.ReadObject(stream);
            RemoveInvalidFiles();
        }

        private static void RemoveInvalidFiles()
        {
            // Only individual files are removed. Solution entries stay even when their list ends
            // up empty.
            _instance.RecentFilesList.ForEach(s => s.RecentFiles.RemoveAll(f => !File.Exists(f.FilePath)));
        }
    }
}
