using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

using Intel.SCS.WizardUX.Model;
using SCSInstaller;

namespace SCSInstallerWizard.View.Converters
{
    internal class InstallationTaskToStringConverter : System.Windows.Data.IValueConverter
    {
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                // Finds the feature by its name, ignoring case. First throws when no feature
                // matches, and a null value throws on ToString.
                IFeature feature = SCSInstaller.ProductFactory.Installer.Product.Features.Where<KeyValuePair<String, IFeature>>(x => x.Value.FeatureName.ToLower().Equals(value.ToString().ToLower())).Select(x => x.Value).First();
                return feature.FeatureName;
            }

            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                IFeature feature = SCSInstaller.ProductFactory.Installer.Product.Features.Where<KeyValuePair<String, IFeature>>(x => x.Value.PossibleModes.Any<FeatureMode>(y => y.Name.ToLower().Equals(value.ToString().ToLower()))).Select(x => x.Value).First();
                Boolean retVal = feature.CurrentMode.Name.ToLower().Equals(value.ToString().ToLower());
                // Returns the current mode name of the first feature that offers a mode with this
                // name, not the incoming value.
                return feature.CurrentMode.Name;
            }
    }
}
