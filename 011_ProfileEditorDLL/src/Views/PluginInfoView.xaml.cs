using System.Windows;

namespace ProfileEditorDLL.Views
{
  /// <summary>
  /// Interaction logic for PluginInfoView.xaml
  /// </summary>
  public partial class PluginInfoView : Window
  {
    /// <summary>
    /// Info creates a new instance for each request and shows it modally.
    /// </summary>
    public PluginInfoView()
    {
      this.InitializeComponent();
    }
  }
}
