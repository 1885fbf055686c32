using ProfileEditorCommons;

namespace ProfileEditorDLL
{
    /// <summary>
    /// A class that defines or structure of a Solution Plugin.
    /// </summary>
    public class SolutionPlugin
    {
        /// <summary>
        /// SolutionInfo that holds Title and a unique ID.
        /// </summary>
        public SolutionFramework SolutionInfo { get; set; }

        /// <summary>
        /// The actual dll path of Plugin.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Flag tells if the plugin can be loaded or not.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// A non empty string if the plugin cannot be loaded, empty otherwise.
        /// </summary>
        public string ValidationErrorMessage { get; set; }
    }
}
