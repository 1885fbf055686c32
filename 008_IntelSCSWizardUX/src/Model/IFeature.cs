/*
 * Contract for an installable feature: its install state and task, the modes it offers and the one
 * chosen, and the command-line parameters it yields for an install or for an upgrade from a given
 * major version.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Intel.SCS.WizardUX.Model
{
    public interface IFeature {

        string FeatureName { get; }
        string FeatureDescription { get; }
        InstallerTask Task { get; set; }
        bool IsInstalled { get; set; }
        List<FeatureMode> PossibleModes { get; }
        FeatureMode CurrentMode { get; set; }
        string GetCMDParameters();
        string GetUpgradeCMDParameters(int majorVersion);
        void SetDefaultMode();
    }
}
