/*
 * Console feature with no selectable modes. It starts as Preserve, takes its name and description
 * from resources, and adds nothing to the installer command line, so only its Task and IsInstalled
 * flags affect what the installer does with it.
 */
using System;
using System.Collections.Generic;

using Intel.SCS.WizardUX.Model;

using SCSInstallerWizard.Properties;

namespace SCSInstallerWizard.Model
{
    internal class ConsoleFeature : IFeature
    {
        public void SetDefaultMode()
        {
        }

        public ConsoleFeature()
        {
            Task = InstallerTask.Preserve;
        }

        public string FeatureName
        {
            get
            {
                return Resources.ConsoleFeature_FeatureName_;
            }
        }

        public string FeatureDescription
        {
            get
            {
                return Resources.ConsoleFeature_FeatureDescription_;
            }
        }

        public InstallerTask Task { get; set; }

        public bool IsInstalled { get; set; }

        public List<FeatureMode> PossibleModes
        {
            get
            {
                // Returns null rather than an empty list, so code that enumerates modes gets null
                // for this feature.
                return null;
            }
        }

        public FeatureMode CurrentMode
        {
            get
            {
                return null;
            }
            set
            {
                // Any assignment throws, so the mode can only be read, and it is always null.
                throw new Exception("Cannot change Console modes - implement one to change it!");
            }
        }


        public string GetCMDParameters()
        {
            // Empty in both install and upgrade flows, so a caller that skips empty fragments adds
            // nothing for this feature.
            return String.Empty;
        }

        public string GetUpgradeCMDParameters(int majorVersion)
        {
            return String.Empty;
        }

        public bool IsPathValid(string path)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
