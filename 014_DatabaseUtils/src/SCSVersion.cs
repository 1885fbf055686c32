/*
 * Splits a dotted version string into Major, Minor, Sprint and Build integers and keeps the raw
 * text in dbVersionString.
 */
namespace DatabaseUtils
{
    public class SCSVersion
    {
        private enum SubVersion
        {
            MAJOR=0,
            MINOR=1,
            SPRINT=2,
            BUILD=3
        }


        public string dbVersionString { get;private set; }

        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Sprint { get; private set; }
        public int Build { get; private set; }
        public SCSVersion(string version)
        {
            Major = 0;
            Minor = 0;
            Sprint = 0;
            Build = 0;
            dbVersionString = version;
            var subVersion = SubVersion.MAJOR;
            // A null version throws here, after dbVersionString has already been set.
            var versions = version.Split('.');
            foreach (var ver in versions)
            {
                int v;
                // A part that fails to parse sets v to 0, so "2.x.5" gives Major 2, Minor 0 and
                // Sprint 5.
                int.TryParse(ver, out v);
                switch (subVersion)
                {
                        case SubVersion.MAJOR:
                            Major = v;
                            break;
                        case SubVersion.MINOR:
                            Minor = v;
                            break;
                        case SubVersion.SPRINT:
                            Sprint = v;
                            break;
                        case SubVersion.BUILD:
                            Build = v;
                            break;
                }
                // Parts after the fourth move past BUILD and match no case, so "1.2.3.4.5" ignores
                // the 5. Parts that are missing, as in "3.1", stay 0.
                subVersion++;
            }
        }
    }
}
