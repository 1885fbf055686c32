using System;

namespace ProfileEditorCommons
{
    /// <summary>
    /// Identifies the solution that a profile belongs to, and the plug-in that edits it.
    /// Serializable, since a plug-in hands it across its AppDomain.
    /// </summary>
    [Serializable]
    public class SolutionFramework
    {
        /// <summary>
        /// The Guid of the solution's plug-in.
        /// </summary>
        public Guid PluginGuid { get; set; }

        /// <summary>
        /// The solution's display name.
        /// </summary>
        public string Title { get; set; }

        public override bool Equals(object obj)
        {
            SolutionFramework other = obj as SolutionFramework;
            return other != null && PluginGuid.Equals(other.PluginGuid) && string.Equals(Title, other.Title);
        }

        public override int GetHashCode()
        {
            return PluginGuid.GetHashCode();
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
