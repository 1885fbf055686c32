using ProfileEditorDLL.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace ProfileEditorDLL
{
    /// <summary>
    /// The main view/window of the profile editor.
    /// </summary>
    public partial class MainView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainView"/> class.
        /// </summary>
        public MainView()
        {
            // Set the datacontext to the MainView Model.
            this.DataContext = new MainViewModel();

            // Must follow the DataContext assignment, because InitInputBindings reads the view
            // model from it.
            InitInputBindings();

            InitializeComponent();
        }

        /// <summary>
        /// Initializes the input bindings.
        /// </summary>
        private void InitInputBindings()
        {
            MainViewModel viewModel = this.DataContext as MainViewModel;

            // Alt+F4 goes through the same exit command as the window's close button.
            this.InputBindings.Add(new KeyBinding(viewModel.ExitApplicationCommand, Key.F4, ModifierKeys.Alt));
            this.InputBindings.Add(new KeyBinding(viewModel.SaveCommand, Key.S, ModifierKeys.Control));
            this.InputBindings.Add(new KeyBinding(viewModel.SaveAsCommand, Key.S, ModifierKeys.Control | ModifierKeys.Shift));
            this.InputBindings.Add(new KeyBinding(viewModel.ShowEditorHelpCommand, Key.F1, ModifierKeys.None));
            this.InputBindings.Add(new KeyBinding(viewModel.OpenExistingFileCommand, Key.O, ModifierKeys.Control));
        }

        /// <summary>
        /// Raises the System.Windows.Window.Closing event.
        /// </summary>
        /// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event task.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Every close request is cancelled here. ExitApplicationCommand then decides whether
            // the application actually ends.
            e.Cancel = true;

            ((MainViewModel)this.DataContext).ExitApplicationCommand.Execute(null);
        }

        /// <summary>
        /// Raises the System.Windows.Window.Closed event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event.</param>
        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);

            // Prevent binding errors in plugins.
            this.RemoveLogicalChild(this.Content);
        }
    }
}
