/*
 * Holds a named filter's SQL condition, sort column and direction, plus a WMIID. CopyFrom
 * overwrites all five values from another filter, and Clone returns a shallow copy.
 */
namespace SylaVex.DatabaseObjects
{
    public class Filter
    {
        public string WMIID;
        public string Name { get; set; }

        public void CopyFrom(Filter other)
        {
            Name = other.Name;
            Ascending = other.Ascending;
            SQLFilter = other.SQLFilter;
            SQLSort = other.SQLSort;
            WMIID = other.WMIID;
        }
        public bool Ascending { get; set; }
        public string SQLFilter { get; set; }
        public string SQLSort { get; set; }

        public Filter Clone()
        {
            return (Filter)MemberwiseClone();
        }
    }
}
