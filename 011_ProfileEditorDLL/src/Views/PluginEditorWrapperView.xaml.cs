using System.Windows;

namespace ProfileEditorDLL.Views
{
    /// <summary>
    /// Interaction logic for PluginEditorWrapperView.
    /// </summary>
    public partial class PluginEditorWrapperView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginEditorWrapperView"/> class.
        /// </summary>
        public PluginEditorWrapperView()
        {
            // Forces the assembly to return at loaded
            // InitializeComponent() should find the userControl.xaml.
            InitializeComponent();
        }
    }
}
