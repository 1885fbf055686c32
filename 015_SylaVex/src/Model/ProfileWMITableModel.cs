using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Management;
using ProfileEditorCommons;
using SylaVex.Common.WMIConstants;
using SylaVex.Controls;
using SylaVex.DatabaseObjects;

namespace SylaVex.Model
{
    /// <summary>
    /// The profiles that the service keeps: each is an RCS_Profile object holding the profile's XML
    /// (Text) beside its name, description and solution. Each method returns false on failure with
    /// the reason in error.
    /// </summary>
    public class ProfileWMITableModel
    {
        /// <summary>
        /// Fills the list with the profiles whole, as GetProfile reads one, so that the list's
        /// preview shows each profile's settings.
        /// </summary>
        public static bool GetAllProfiles(BindingList<WMIProfile> profiles, out string error)
        {
            error = string.Empty;
            try
            {
                int count;
                ManagementObjectCollection objects = WMIManager.EditorMe.GetEnumeration(WMISCSClassesConstants.PROFILE_MOF_OBJ, out count, null, null, 8, out error);
                profiles.Clear();
                if (objects == null)
                    return count == 0;
                foreach (ManagementObject obj in objects)
                {
                    profiles.Add(Read(obj));
                }
                return true;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        /// <summary>
        /// Reads the profile with profile.Id whole; verbose adds the service's message to error.
        /// </summary>
        public static bool GetProfile(ref WMIProfile profile, bool verbose, out string error)
        {
            error = string.Empty;
            try
            {
                ManagementObject obj = WMIManager.EditorMe.GetObject(WMISCSClassesConstants.PROFILE_MOF_OBJ,
                    profile.Id.ToString(CultureInfo.InvariantCulture), out error);
                if (obj == null)
                    return false;
                profile = Read(obj);
                return true;
            }
            catch (Exception ex)
            {
                string message = error;
                bool rerun;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref message, out rerun);
                error = verbose ? message : Utils.Utils.GetErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Adds (ADD, CLONE) or changes (EDIT) the profile; an added profile gets the Id that the service gave it.
        /// </summary>
        public static bool SetProfile(ref WMIProfile profile, ProfileTableModel.SetOperation operation, ref string error)
        {
            try
            {
                bool create = operation != ProfileTableModel.SetOperation.EDIT;
                string message;
                ManagementObject obj = create
                    ? WMIManager.EditorMe.GetObjectClass(WMISCSClassesConstants.PROFILE_MOF_OBJ).CreateInstance()
                    : WMIManager.EditorMe.GetObject(WMISCSClassesConstants.PROFILE_MOF_OBJ, profile.Id.ToString(CultureInfo.InvariantCulture), out message);
                if (obj == null)
                    return false;

                obj[WMIProfileConstants.INSTANCE_ID] = create ? uint.MaxValue.ToString(CultureInfo.InvariantCulture) : profile.Id.ToString(CultureInfo.InvariantCulture);
                obj[WMIProfileConstants.ELEMENT_NAME] = profile.Name;
                obj[WMIProfileConstants.PROFILE_DESCRIPTION] = profile.Description;
                obj[WMIProfileConstants.SOLUTION_GUID] = profile.TargetSolution.PluginGuid.ToString();
                obj[WMIProfileConstants.SOLUTION_NAME] = profile.TargetSolution.Title;
                obj[WMIProfileConstants.TEXT] = profile.Xml;
                if (!WMIManager.EditorMe.Put(obj, create, out error))
                    return false;

                if (create)
                {
                    BindingList<WMIProfile> all = new BindingList<WMIProfile>();
                    if (!GetAllProfiles(all, out error))
                        return false;
                    string name = profile.Name;
                    WMIProfile added = all.Where(p => p.Name == name).OrderByDescending(p => p.Id).FirstOrDefault();
                    if (added == null)
                        return false;
                    profile.Id = added.Id;
                    profile.WMIObj = added.WMIObj;
                }
                return true;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        public static bool DeleteProfile(WMIProfile profile, ref string error)
        {
            try
            {
                ManagementObject obj = WMIManager.EditorMe.GetObject(WMISCSClassesConstants.PROFILE_MOF_OBJ, profile.Id.ToString(CultureInfo.InvariantCulture), out error);
                if (obj == null)
                    return false;
                obj.Delete();
                return true;
            }
            catch (Exception ex)
            {
                bool rerun;
                WMIManager.EditorMeForStatus.HandleExcpetion(ex, ref error, out rerun);
                return false;
            }
        }

        /// <summary>
        /// The profile whole: the metadata first, so that an AMT profile's XML is parsed in full,
        /// and again after it, since the XML's copy replaces them. A profile read whole is valid,
        /// as one read from a file is.
        /// </summary>
        private static WMIProfile Read(ManagementObject obj)
        {
            WMIProfile profile = new WMIProfile();
            ReadMetadata(obj, profile);
            profile.Xml = (string)obj[WMIProfileConstants.TEXT];
            ReadMetadata(obj, profile);
            profile.Valid = true;
            profile.WMIObj = obj;
            return profile;
        }

        private static void ReadMetadata(ManagementBaseObject obj, WMIProfile profile)
        {
            profile.Id = uint.Parse((string)obj[WMIProfileConstants.INSTANCE_ID], CultureInfo.InvariantCulture);
            profile.Name = (string)obj[WMIProfileConstants.ELEMENT_NAME];
            profile.Description = (string)obj[WMIProfileConstants.PROFILE_DESCRIPTION];
            profile.TargetSolution = new SolutionFramework
            {
                PluginGuid = new Guid((string)obj[WMIProfileConstants.SOLUTION_GUID]),
                Title = (string)obj[WMIProfileConstants.SOLUTION_NAME]
            };
        }
    }
}
