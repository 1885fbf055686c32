/*
 * Fills a caller-supplied list with the solutions reported by a WMI enumeration. Each solution
 * contributes its GUID and title, and the method returns false on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using ProfileEditorCommons;
using SylaVex.Common;
using WMIConstants = SylaVex.Common.WMIConstants;
using SylaVex.Controls;

namespace SylaVex.Model
{
    internal class SolutionTableModel
    {
        public static bool Enumerate(List<SolutionFramework> Solutions, out string error)
        {
            error = String.Empty;
            try
            {
                int realCount;
                var enumSolutions = WMIManager.SystemsMe.GetEnumeration(
                    WMIConstants.WMISCSClassesConstants.SOLUTION_MOF_OBJ, out realCount, null, null, 8, out error);
                // When the enumeration gives nothing, the caller's list is left untouched and
                // error holds whatever GetEnumeration set.
                if (enumSolutions == null)
                {
                    return false;
                }
                // The list is cleared before conversion. If a cast throws partway through, the
                // catch returns false and the list may be left empty or partly filled.
                Solutions.Clear();
                Solutions.AddRange(enumSolutions.Cast<ManagementObject>().Select(queryObj =>
                    {
                        var guid = (Guid)queryObj[WMIConstants.WMISolutionConstants.GUID];
                        var name = (string)queryObj[WMIConstants.WMISolutionConstants.TITLE];
                        return new SolutionFramework { PluginGuid = guid, Title = name };
                    }));
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
