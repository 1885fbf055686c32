/*
 * Presets the inherited Filter for log queries: descending order and empty WMIID.
 */
using ScsStrings.Properties;
using SylaVex.Common;

namespace SylaVex.DatabaseObjects
{
    public class LogItemFilter : Filter
    {
        public LogItemFilter()
        {
            Ascending = false;
            WMIID = "";
        }
    }
}
