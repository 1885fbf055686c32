/*
 * TLS opt-in feature. Outside upgrades it always returns the TLS10_OPT_IN_VAL property, 1 when
 * SetRegVal is true and 0 otherwise, and logs the value. During upgrades it returns nothing. It
 * has no modes, and assigning CurrentMode throws.
 */
using System;
using System.Collections.Generic;

using Intel.SCS.WizardUX.Model;

using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.Properties;

namespace SCSInstallerWizard.Model
{
    internal class TlsOptInFeature : IFeature
    {

        public TlsOptInFeature()
        {
            Task = InstallerTask.Preserve;
            // With SetRegVal false, a fresh install passes TLS10_OPT_IN_VAL=0.
            SetRegVal = false;
        }

        public string FeatureName
        {
            get
            {
                return Resources.TlsOptInFeature_FeatureName_;
            }
        }

        public string FeatureDescription
        {
            get
            {
                return Resources.TlsOptInFeature_FeatureDescription_;
            }
        }
        
        public InstallerTask Task { get; set; }

        public bool IsInstalled { get; set; }

        public List<FeatureMode> PossibleModes
        {
            get
            {
                return null;
            }
        }

        public bool SetRegVal { get; set; }

        public FeatureMode CurrentMode
        {
            get
            {
                return null;
            }
            set
            {
                throw new Exception("Cannot change Console modes - implement one to change it!");
            }
        }
        public string GetCMDParameters()
        {
            
            Logger.Log(String.Format("TLS10_OPT_IN_VAL={0} passed to command line.", (SetRegVal ? 1 : 0)), LogSeverity.Info);
            // Returned even when Task is Preserve or Remove. The caller adds this fragment for
            // every feature outside the upgrade flow.
            return String.Format(" TLS10_OPT_IN_VAL={0}", (SetRegVal ? 1 : 0));
        }

        public string GetUpgradeCMDParameters(int majorVersion)
        {
            Logger.Log("TLSOptInFeature:: GetUpgradeCMDParameters Not setting TLS10_OPT_IN_VAL as cmd param");
            // Upgrades leave the property off the command line entirely, rather than passing 0.
            return String.Empty;
        }

        public void SetDefaultMode()
        { }
    }
}
