using System.Collections.Generic;
using SylaVex.DatabaseObjects;

namespace SylaVex.Model
{
    /// <summary>
    /// The solutions that the service discovered on a system, and the discovery itself.
    /// </summary>
    public interface ISolutionDiscoveryTableModel
    {
        IEnumerable<SolutionData> EnumerateSolutionDiscovery(string uuid, out uint realCount, out string error);

        void GetFullDiscoveryData(SolutionData solutionDiscovery);

        bool RunDiscovery(SolutionData solutionDiscovery, string fqdn, out string error);
    }
}
