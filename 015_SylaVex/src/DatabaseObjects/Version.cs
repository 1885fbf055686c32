/*
 * Parses a dotted version string into parts and compares two versions part by part as unsigned
 * integers, up to a chosen depth. CompareVersions tests whether the first depth parts are equal.
 * IsGreater tests whether the first differing part among them is larger. Both return false for
 * null input or when either version has fewer parts than the depth.
 */
using System;

namespace SylaVex.DatabaseObjects
{
    public class Version
    {
        public Version(String ver)
        {
            // A null string leaves version null, versionLegal false, depth 0 and parts null. The
            // depth checks in the comparisons then return false before parts is read.
            if (ver == null)
            {
                return;
            }
            versionLegal = true;
            version = ver;
            parts = version.Split('.');
            // Empty parts, as in "6..1" or a trailing dot, mark the version not legal but are
            // still kept and counted in depth.
            foreach(string s in parts)
            {
                if (s.Length <1)
                    versionLegal = false;
            }
            depth = parts.Length;
	    }

        protected string GetPart(uint index) 
        {
            string res = string.Empty;
            // An index at or beyond depth yields an empty string instead of throwing.
            if (depth > index)
	        {
		        res = parts[index];
	        }
	        return res;
        }

        /// <summary>
        /// Depths for CompareVersions: how many parts from the left must match.
        /// </summary>
        public static class CompareFlags
        {
            public const int BUILD = 3;
        }

        public bool VersionLegal { get { return versionLegal; } }
        public string VersionString { get { return version; } }

        #region Fields

	    protected string version;
	    protected bool versionLegal;
	    protected int depth;
	    protected String[] parts;

        #endregion
    
        public static bool CompareVersions(Version a, Version b, int depth)
        {
	        if (a == null || b == null)
	        {
		        return false;
	        }
	        // A version with fewer than depth parts gives false.
	        if(a.depth < depth || b.depth < depth)
	        {
		        return false;
	        }
	        for (int i = 0; i < depth; i++)
            {
		        uint aVal;
		        // A part that fails to parse, such as "x", compares as 0.
		        uint.TryParse(a.parts[i], out aVal);
		        uint bVal;
		        uint.TryParse(b.parts[i], out bVal);
		        if (aVal != bVal)
                {
                    return false;
                }
	        }
	        return true;
        }

        public static bool IsGreater (Version a, Version b, int depth)
        {
            if (a == null || b == null)
	        {
		        return false;
	        }
	        if(a.depth < depth || b.depth < depth)
	        {
		        return false;
	        }
	        for (int i = 0; i < depth; i++)
            {
		        uint aVal;
		        uint.TryParse(a.parts[i], out aVal);
		        uint bVal;
		        uint.TryParse(b.parts[i], out bVal);
		        // Example at depth 2: 6.1 against 6.0 ties on the first part, then 1 > 0 returns
		        // true; equal versions fall through to false.
		        if (aVal > bVal) 
                {
                    return true;
                }
                if (bVal > aVal)
		        {
			        return false;
		        }
	        }
	        return false;
        }

        /// <summary>
        /// Parses other and compares this instance against it at the given depth.
        /// </summary>
        public bool CompareVersions(string other, int depth)
        {
            Version o = new Version(other);
            return CompareVersions(this, o, depth);
        }
    }
}
