/*
 * Groups thirteen DataTable references into one value; copying the struct copies only the
 * references, so every copy shares the same underlying tables.
 */
using System.Data;

namespace DatabaseUtils
{
    /// <summary>
    /// Every field starts as null until assigned.
    /// </summary>
    public struct ProfilesTables
    {
        public DataTable profiles;
        public DataTable detectionSuffixes;
        public DataTable mps;
        public DataTable raPolicy;
        public DataTable profiles8021x;
        public DataTable wirelessProfiles;
        public DataTable fqdnCn;
        public DataTable crls;
        public DataTable CrlSerialNumber;
        public DataTable acls;
        public DataTable realms;
        public DataTable rootCertificates;
        public DataTable certGenProps;
    }
}
