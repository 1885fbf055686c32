/*
 * Plain data holder for one solution record: identifiers, a last-update time kept as text, a data
 * payload and a DataType category.
 */
using System;
using System.Management;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SylaVex.DatabaseObjects
{
    public class SolutionData
    {
        /// <summary>
        /// None is 0, so a new SolutionData reports None until DataType is set; the other values
        /// are 1, 2 and 3.
        /// </summary>
        public enum Type {None = 0, PlatformDiscovery, SolutionDiscovery, KPI};

        public String SystemUUID { get; set; }
        public String SolutionName { get; set; }
        public String SolutionUUID { get; set; }
        public String ComponentID { get; set; }
        public String LastUpdateTime { get; set; }
        public String Data { get; set; }
        public SolutionData.Type DataType { get; set; }

        public SolutionData()
        {
        }
    }
}
