/*
 * Holds a name and a set of platform counters for one PlatformFilter, with equality defined by
 * which filter object it wraps, not by its counts. The == operator, Equals and GetHashCode all
 * rest on the filter reference, so two views with equal counters but different filter instances
 * are unequal.
 */
using SylaVex.DatabaseObjects;

namespace Gui.Utils
{
    public class PlatformCollectionView
    {
        public PlatformFilter filter { get; set; }
        public string Name { get; set; }
        public uint Total { get; set; }
        public uint Configured { get; set; }
        public uint Unconfigured { get; set; }
        public uint Alive { get; set; }
        public uint Lost { get; set; }
        public uint LastOperationFailed { get; set; }
        public uint Unmanaged { get; set; }
        public uint Hostmismatch { get; set; }
        public uint InOperation { get; set; }
        public uint LastOperationSucceeded { get; set; }

        public PlatformCollectionView(PlatformFilter f)
        {
            filter = f;
            // Name is copied once; later changes to filter.Name do not reach it.
            Name = filter.Name;
        }

        public static bool operator !=(PlatformCollectionView x, PlatformCollectionView y)
        {
            return !(x == y);
        }

        public override bool Equals(System.Object obj)
        {
            
            if (obj == (object)null || obj == System.DBNull.Value)
            {
                return false;
            }

            // Objects that are not views become null here, and since this is never null the
            // comparison returns false.
            PlatformCollectionView y = obj as PlatformCollectionView;
            
            return y == this;
        }

        public override int GetHashCode()
        {
            // Identity hash of the filter, matching the reference comparison in ==.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(filter);
        }

        public static bool operator ==(PlatformCollectionView x, PlatformCollectionView y)
        {
            if ((object)x == null && (object)y == null)
            {
                return true;
            }
            
            if ((object)x == null || (object)y == null)
            {
                return false;
            }

            return (object) x.filter == (object) y.filter;
        }
    }
}
