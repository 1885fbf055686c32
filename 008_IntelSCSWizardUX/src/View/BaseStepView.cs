/*
 * Base for wizard step views: gives each step a 12-unit margin and merges the shared style
 * dictionary into its own resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Intel.SCS.WizardUX.View
{
    public class BaseStepView : UserControl
    {
        public BaseStepView()
        {
            Margin = new Thickness(12);
            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/Intel.SCS.WizardUX;component/SCSStylesDictionary.xaml", UriKind.Relative) });
        }
    }
}
