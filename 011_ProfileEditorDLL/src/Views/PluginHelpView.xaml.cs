using System.Windows;
using System.Windows.Interop;

namespace ProfileEditorDLL.Views
{
  /// <summary>
  /// Interaction logic for PluginHelpView.xaml
  /// </summary>
  public partial class PluginHelpView : Window
  {
    /// <summary>
    /// Help reuses a single instance and swaps its DataContext for each request.
    /// </summary>
    public PluginHelpView()
    {
      this.InitializeComponent();
    }

  }
}
