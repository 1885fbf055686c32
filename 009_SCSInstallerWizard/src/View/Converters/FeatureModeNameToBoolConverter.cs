using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

using Intel.SCS.WizardUX.Model;
using SCSInstaller;

namespace SCSInstallerWizard.View.Converters
{
    /// <summary>
    /// Treats the value as a mode name and reports whether it is the current mode of the feature
    /// that offers it, as one radio button per mode needs.
    /// </summary>
    internal class FeatureModeNameToBoolConverter : System.Windows.Data.IValueConverter
    {
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                // Takes the first feature that lists this mode, ignoring case. First throws when
                // no feature offers it.
                IFeature feature = SCSInstaller.ProductFactory.Installer.Product.Features.Where<KeyValuePair<String, IFeature>>(x => x.Value.PossibleModes.Any<FeatureMode>(y => y.Name.ToLower().Equals(value.ToString().ToLower()))).Select(x => x.Value).First();
                // Gives true only when the named mode is the feature's current mode.
                return feature.CurrentMode.Name.ToLower().Equals(value.ToString().ToLower());
            }

            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                IFeature feature = SCSInstaller.ProductFactory.Installer.Product.Features.Where<KeyValuePair<String, IFeature>>(x => x.Value.PossibleModes.Any<FeatureMode>(y => y.Name.ToLower().Equals(value.ToString().ToLower()))).Select(x => x.Value).First();
                Boolean retVal = feature.CurrentMode.Name.ToLower().Equals(value.ToString().ToLower());
                return feature.CurrentMode.Name;
            }
    }
}
