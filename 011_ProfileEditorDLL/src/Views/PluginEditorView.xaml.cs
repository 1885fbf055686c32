using System.Windows.Controls;

namespace ProfileEditorDLL.Views
{
    /// <summary>
    /// Interaction logic for PluginEditorView.
    /// </summary>
    public partial class PluginEditorView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginEditorView"/> class.
        /// </summary>
        public PluginEditorView()
        {
            // Forces the assembly to return at loaded
            // InitializeComponent() should find the userControl.xaml.
            InitializeComponent();
        }
    }
}
