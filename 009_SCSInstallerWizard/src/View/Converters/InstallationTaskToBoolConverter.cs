using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

using Intel.SCS.WizardUX.Model;
using SCSInstaller;

namespace SCSInstallerWizard.View.Converters
{
    internal class InstallationTaskToBoolConverter : System.Windows.Data.IValueConverter
    {
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                // Looks up the feature by name, ignoring case. First throws when no feature has
                // that name.
                IFeature feature = SCSInstaller.ProductFactory.Installer.Product.Features.Where<KeyValuePair<String, IFeature>>(x => x.Value.FeatureName.ToLower().Equals(value.ToString().ToLower())).Select(x => x.Value).First();
                // Gives true only for features with a task other than None. The TLS opt-in feature
                // always gives false, and its name is compared case-sensitively here.
                return (feature.Task != InstallerTask.None) && (feature.FeatureName != Properties.Resources.TlsOptInFeature_FeatureName_);
            }

            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                IFeature feature = SCSInstaller.ProductFactory.Installer.Product.Features.Where<KeyValuePair<String, IFeature>>(x => x.Value.PossibleModes.Any<FeatureMode>(y => y.Name.ToLower().Equals(value.ToString().ToLower()))).Select(x => x.Value).First();
                Boolean retVal = feature.CurrentMode.Name.ToLower().Equals(value.ToString().ToLower());
                // Returns the current mode name of the first feature that lists this mode name.
                return feature.CurrentMode.Name;
            }
    }
}
