using ProfileEditorCommons;

namespace SylaVex.Common
{
    /// <summary>
    /// Contains a list of known Framwork modules. Can be created with MefRegistry.SolutionRegistry.Resolve(KnownGuids.AMT)
    /// </summary>
    public static class KnownSolutions
    {
        /// <summary>
        /// Intel Active Management Technology solution.
        /// </summary>
        public static readonly SolutionFramework AMT = new SolutionFramework { PluginGuid = KnownGuids.AMT, Title = "Intel AMT" };
    }
}
