/*
 * One recently saved profile path and its last save time, serialized with DataContractSerializer.
 * Equality and hashing use only the path.
 */
using System;
using System.Runtime.Serialization;

namespace ProfileEditorDLL.Models
{
    [DataContract]
    class RecentFile
    {
        [DataMember]
        internal string FilePath;

        public override bool Equals(object obj)
        {
            return FilePath == (obj as RecentFile).FilePath;
        }

        public override int GetHashCode()
        {
            return FilePath.GetHashCode();
        }

        [DataMember]
        internal DateTime LastSaved;
    }
}
