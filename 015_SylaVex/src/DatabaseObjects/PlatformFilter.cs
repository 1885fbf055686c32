/*
 * Filter preset that starts with descending sort and an empty WMIID.
 */
namespace SylaVex.DatabaseObjects
{
    public class PlatformFilter : Filter
    {
        public PlatformFilter()
        {
            this.Ascending = false;
            this.WMIID = "";
        }
    }
}
