/*
 * Wraps a PlatformPowerState value and converts between it, its localized display label, a numeric
 * WMI code and a policy GUID string. The GUID string is chosen by platform type and firmware
 * version. StringToGUID hands off to a desktop or mobile helper, which matches the label and then
 * picks a version 6 or older constant by comparing only the major version number. AllPowerPolicies
 * builds one instance per enum value once and keeps them in a static list that every later caller
 * shares. Equality compares the wrapped policy value.
 */
using System;
using System.Collections.Generic;
using ScsStrings.Properties;

namespace SylaVex.DatabaseObjects
{
    public class PowerPolicyType
    {
        /// <summary>
        /// GUIDs are kept as 32 hex digits with no dashes or braces. The desktop version 6
        /// constants repeat the exact text of the matching desktop version 5 constants, so a
        /// returned string cannot tell which of those names produced it.
        /// </summary>
        public struct PowerPolicyGUID
        {
            public const string MOBILE_4_S0 = "763997110B56504388709812F391B560";
            public const string MOBILE_4_S0_S3 = "26D31C768708C74BBB5F38744315A5FF";
            public const string MOBILE_4_S0_S4_S5 = "530E08DB6C0FD948B2D28958D3F1156E";
            public const string MOBILE_4_S0_MEWAKE_S3 = "055DD5B64CA4874DA5A8B47C14DEDA5F";
            public const string MOBILE_4_S0_MEWAKE_S3_S4_S5 = "30800DEE09C07843AF287868A2DBBE3A";

            public const string DESKTOP_5_S0 = "944F8312FB104FDC968E1E232B0C9065";
            public const string DESKTOP_5_S0_S3 = "A18600AB9A7F4C42A6E6BB243A295D9E";
            public const string DESKTOP_5_S0_S4_S5 = "7286ABAC96B448E29B9E9B7DF91C7FD4";
            public const string DESKTOP_5_S0_MEWAKE_S3 = "7B32CD4D6BBE4389A62A4D7BD8DBD026";
            public const string DESKTOP_5_S0_MEWAKE_S3_S4_S5 = "7322734623DC432FA98A13D37982D855";

            public const string DESKTOP_5_S0_S4_S5_OFF_AFTER_POWER = "C519A4BA6E6F8D4DB227517F7E4595DB";
            public const string DESKTOP_5_S0_MEWAKE_S3_S4_S5_OFF_AFTER_POWER = "D60BE3ED04C52C46B772D18018EE2FC4";

            public const string DESKTOP_6_S0 = "944F8312FB104FDC968E1E232B0C9065";
            public const string DESKTOP_6_S0__MEWAKE_S3_S4_S5 = "7322734623DC432FA98A13D37982D855";
            public const string MOBILE_6_S0 = "763997110b56504388709812F391B560";
            public const string MOBILE_6_S0__MEWAKE_S3_S4_S5 = "30800DEE09C07843AF287868A2DBBE3A";
        }

        /// <summary>
        /// Null until AllPowerPolicies is first read, after which it holds the shared list.
        /// </summary>
        private static List<PowerPolicyType> allPowerPolicies = null;

        /// <summary>
        /// Leaves policy at the enum's zero value.
        /// </summary>
        public PowerPolicyType()
        {
        }
        public PowerPolicyType(PlatformPowerState policy)
        {
            this.policy = policy;
        }

        /// <summary>
        /// Returns the localized label for the two known states and null for any other enum value.
        /// Only S0_ONLY and ALWAYS_ON therefore round-trip through StringToState and StringToGUID.
        /// </summary>
        public override string ToString()
        {
            PlatformPowerState localPolicy = policy;
            switch (localPolicy)
            {
                case PlatformPowerState.S0_ONLY:
                    return Localised.HOST_IN_S0;
                case PlatformPowerState.ALWAYS_ON:
                    return Localised.ALWAYS_ON;
            }
            return null;
        }

        /// <summary>
        /// Routes to the mobile or desktop table. An unrecognized str yields an empty string rather
        /// than null or an exception.
        /// </summary>
        public static string StringToGUID(string str, bool isMobile, Version amtVer)
        {
            if (isMobile)
            {
                return MobileStringToGUID(str, amtVer);
            }
            return DesktopStringToGUID(str, amtVer);
        }

        private static string DesktopStringToGUID(string str, Version amtVer)
        {
            // IsGreater || CompareVersions at depth 1 means a major version of 6 or more. For
            // amtVer "6.2.0", IsGreater is false (6 is not above 6) but CompareVersions is true,
            // so the version 6 GUID is chosen. For "5.1" both are false, so the version 5 GUID is
            // chosen. A null amtVer, or one whose first part does not parse (counted as 0), also
            // takes the older branch.
            Version v6 = new Version("6.0.0");
            if (str == Localised.ALWAYS_ON)
            {
                if (Version.IsGreater(amtVer, v6, 1) || Version.CompareVersions(amtVer, v6, 1))
                {
                    return PowerPolicyGUID.DESKTOP_6_S0__MEWAKE_S3_S4_S5;
                }
                else
                {
                    return PowerPolicyGUID.DESKTOP_5_S0_S4_S5;
                }
            }
            else if (str == Localised.HOST_IN_S0)
            {
                if (Version.IsGreater(amtVer, v6, 1) || Version.CompareVersions(amtVer, v6, 1))
                {
                    return PowerPolicyGUID.DESKTOP_6_S0;
                }
                else
                {
                    return PowerPolicyGUID.DESKTOP_5_S0;
                }
            }
            // Only the ALWAYS_ON and HOST_IN_S0 labels are matched; any other text, null included,
            // returns an empty string.
            return "";
        }

        static private string MobileStringToGUID(string str, Version amtVer)
        {
            // Uses the same major-version test as the desktop helper; firmware older than 6 gets
            // the version 4 mobile constants.
            Version v6 = new Version("6.0.0");
            if (str == Localised.ALWAYS_ON)
            {
                if (Version.IsGreater(amtVer, v6, 1) || Version.CompareVersions(amtVer, v6, 1))
                {
                    return PowerPolicyGUID.MOBILE_6_S0__MEWAKE_S3_S4_S5;
                }
                else
                {
                    return PowerPolicyGUID.MOBILE_4_S0_S4_S5;
                }
            }
            else if (str == Localised.HOST_IN_S0)
            {
                if (Version.IsGreater(amtVer, v6, 1) || Version.CompareVersions(amtVer, v6, 1))
                {
                    return PowerPolicyGUID.MOBILE_6_S0;
                }
                else
                {
                    return PowerPolicyGUID.MOBILE_4_S0;
                }
            }
            return "";
        }

        /// <summary>
        /// Code 0 maps to S0_ONLY and 5 to ALWAYS_ON; every other code also becomes S0_ONLY, so for
        /// example 3 reads back as 0 through StateToWMIState.
        /// </summary>
        static public PlatformPowerState WMIStateToState(uint state)
        {
            switch (state)
            {
                case 0:
                    return PlatformPowerState.S0_ONLY;
                case 5:
                    return PlatformPowerState.ALWAYS_ON;
                default:
                    return PlatformPowerState.S0_ONLY;
            }
        }
        /// <summary>
        /// Inverse of WMIStateToState for the two known states; any other enum value yields 0.
        /// </summary>
        static public uint StateToWMIState(PlatformPowerState state)
        {
            switch (state)
            {
                case PlatformPowerState.S0_ONLY:
                    return 0;
                case PlatformPowerState.ALWAYS_ON:
                    return 5;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Unmatched or null text defaults to ALWAYS_ON, the opposite default from WMIStateToState.
        /// </summary>
        static public PlatformPowerState StringToState(string str)
        {
            if (str == Localised.ALWAYS_ON)
            {
                return PlatformPowerState.ALWAYS_ON;
            }
            if (str == Localised.S0_ONLY || str == Localised.HOST_IN_S0)
            {
                return PlatformPowerState.S0_ONLY;
            }
            return PlatformPowerState.ALWAYS_ON;
        }

        /// <summary>
        /// Built on first access in enum declaration order. Later reads return the same list
        /// object, so an addition or removal by one caller is seen by all.
        /// </summary>
        public static List<PowerPolicyType> AllPowerPolicies
        {
            get
            {
                if (allPowerPolicies == null)
                {
                    allPowerPolicies = new List<PowerPolicyType>();

                    Array values = Enum.GetValues(typeof(PlatformPowerState));
                    foreach (PlatformPowerState policy in values)
                    {
                        allPowerPolicies.Add(new PowerPolicyType(policy));
                    }
                }
                return allPowerPolicies;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// DBNull and null compare unequal; any other object is cast to PowerPolicyType and matched
        /// on policy alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == DBNull.Value) || (obj == null))
            {
                return false;
            }
            return ((PowerPolicyType)obj).policy == this.policy;
        }

        #region Fields

        /// <summary>
        /// Public and writable, so ToString and Equals follow any later assignment.
        /// </summary>
        public PlatformPowerState policy;

        #endregion
    }
}
