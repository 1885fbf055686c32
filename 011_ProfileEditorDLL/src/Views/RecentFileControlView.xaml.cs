using System.Windows.Controls;

namespace ProfileEditorDLL.Views
{
  /// <summary>
  /// Interaction logic for RecentFileControlView.xaml
  /// </summary>
  public partial class RecentFileControlView : UserControl
  {
    /// <summary>
    /// PluginButtonViewModel keeps one instance per plugin and replaces its DataContext when
    /// reshown.
    /// </summary>
    public RecentFileControlView()
    {
      this.InitializeComponent();
    }
  }
}
