/*
 * Holds the location of a trusted root certificate file, compared and hashed by that location,
 * with an ID cached separately from it.
 */
using System;
using ScsStrings.Properties;
using SylaVex.Utils;
using SylaVex.Common.XMLConstants;

namespace SylaVex.DatabaseObjects
{
    public class FileBasedTrustedRoot
    {
        private string location;

        /// <summary>
        /// Cached ID; uint.MaxValue means not computed, and setting FileLocation resets it.
        /// </summary>
        private uint id;
        public string FileLocation
        {
            get { return location; }
            set { location = value; id = uint.MaxValue; }
        }

        // Numeric fields to be used as a temp storage vars when reading an xml.
        public uint tempID { get; set; }

        public uint ID
        {
            get
            {
                // base.GetHashCode is object's per-instance hash, so two instances with the same
                // location get different IDs unless one is set.
                if (id == uint.MaxValue)
                {
                    id = (uint)base.GetHashCode();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        #region operators

        public static bool operator !=(FileBasedTrustedRoot x, FileBasedTrustedRoot y)
        {
            return !(x == y);
        }

        public static bool operator ==(FileBasedTrustedRoot x, FileBasedTrustedRoot y)
        {
            if ((object)x == null && (object)y == null)
                return true;
            if ((object)x == null || (object)y == null)
                return false;

            // Plain string equality, which is ordinal and case-sensitive, so paths differing only
            // in case are unequal.
            return x.FileLocation == y.FileLocation;
        }

        public FileBasedTrustedRoot()
        {
            id = uint.MaxValue;
        }

        public override int GetHashCode()
        {
            // Hashes only the location, matching ==; a null location gives 0.
            return location == null ? 0 : location.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Defers to == after ruling out null and DBNull.Value.
            return obj != DBNull.Value && obj != null && ((FileBasedTrustedRoot)obj) == this;
        }

        #endregion
    }
}
