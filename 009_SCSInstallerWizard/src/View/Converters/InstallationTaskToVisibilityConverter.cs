using System;
using System.Windows.Data;
using System.Globalization;

using Intel.SCS.WizardUX.Model;
using SCSInstaller;

namespace SCSInstallerWizard.View.Converters
{
    /// <summary>
    /// Maps an InstallerTask to visibility so that an element shows only for components being
    /// installed.
    /// </summary>
    internal class InstallationTaskToVisibilityConverter : System.Windows.Data.IValueConverter
    {
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                // Any value that is not an InstallerTask throws, so the binding source must be a
                // task enum.
                if (!(value is InstallerTask))
                    throw new Exception("Cannot convert");
                
                // Hidden rather than Collapsed keeps the element's layout space when the task is
                // not Install.
                return ((InstallerTask)value) == InstallerTask.Install ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;   
            }

            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                return value;
            }
    }
}
