using System.Windows.Controls;

namespace ProfileEditorDLL.Views
{
    /// <summary>
    /// Interaction logic for PluginErrorView.
    /// </summary>
    public partial class PluginErrorView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginErrorView"/> class.
        /// </summary>
        public PluginErrorView()
        {
            // Forces the assembly to return at loaded
            // InitializeComponent() should find the userControl.xaml.
            InitializeComponent();
        }
    }
}
