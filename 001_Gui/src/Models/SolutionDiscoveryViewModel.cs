/*
 * Exposes one platform's discovery data to the GUI as two lazily built lists of SolutionData.
 * Local entries are read once through an ISolutionDiscoveryTableModel, keyed by the platform UUID.
 * The remote list holds a single entry built from the platform's RCS discovery fields. Edits to
 * that entry reach the platform only when UpdateRemoteSolutionsSource is called after
 * RemoteSolutions has been read.
 */
using System.Collections.Generic;
using AMT_SW_GUI;
using ScsStrings.Properties;
using SylaVex.Model;
using SylaVex.DatabaseObjects;
using SylaVex.Common;
using SylaVex.Utils;

namespace Gui.Models
{
    public class SolutionDiscoveryViewModel
    {
        private readonly Platform _platform;
        private List<SolutionData> _localSolutions;
        private List<SolutionData> _remoteSolutions;
        public ISolutionDiscoveryTableModel SolutionDiscoveryTableModel { get; set; }

        public SolutionDiscoveryViewModel(Platform platform)
        {
            _platform = platform;
            SolutionDiscoveryTableModel = new SolutionDiscoveryTableModel();
        }

        /// <summary>
        /// Lets a caller supply its own table model instead of creating a
        /// SolutionDiscoveryTableModel.
        /// </summary>
        public SolutionDiscoveryViewModel(Platform platform, ISolutionDiscoveryTableModel solutionDiscoveryTableModel)
        {
            _platform = platform;
            SolutionDiscoveryTableModel = solutionDiscoveryTableModel;
        }

        public IEnumerable<SolutionData> LocalSolutions
        {
            get
            {
                // Queried only on first access, and later reads return the cached list, so this
                // instance does not see rows that change afterwards. The status and error outputs
                // are discarded, and a null result leaves an empty list.
                if (_localSolutions == null)
                {
                    _localSolutions = new List<SolutionData>();
                    uint status;
                    string error;
                    IEnumerable<SolutionData> solutionDiscovery = SolutionDiscoveryTableModel.EnumerateSolutionDiscovery(_platform.UUID, out status, out error);
                    if (solutionDiscovery != null)
                        _localSolutions.AddRange(solutionDiscovery);
                }

                return _localSolutions;
            }
        }

        public IEnumerable<SolutionData> RemoteSolutions
        {
            get
            {
                if (_remoteSolutions == null)
                {
                    // Always exactly one entry, filled from the platform's RCS discovery time and
                    // data at the moment of first read.
                    _remoteSolutions = new List<SolutionData>
                    {
                        new SolutionData
                        {
                            LastUpdateTime = _platform.RCSDiscoveryTime,
                            SolutionName = NonLocalised.Intel_AMT_Solution_Name,
                            Data = _platform.RCSDiscoveryData,
                            SystemUUID = _platform.UUID
                        }
                    };
                }
                return _remoteSolutions;
            }
        }
        public void UpdateRemoteSolutionsSource()
        {
            // Does nothing if RemoteSolutions was never read. Otherwise it writes the possibly
            // edited first cached entry back onto the platform.
            if (_remoteSolutions != null && _remoteSolutions.Count > 0)
            {
                _platform.RCSDiscoveryTime = _remoteSolutions[0].LastUpdateTime;
                _platform.RCSDiscoveryData = _remoteSolutions[0].Data;
            }
        }

        public string FQDN { get { return _platform.AMTFQDN;  } }
        public string UUID { get { return _platform.UUID; } }
    }
}
