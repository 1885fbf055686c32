/*
 * Shows the error from a plugin that failed to load and offers to delete that plugin's file.
 * Delete first asks for confirmation; on yes it removes the plugin through Plugins.RemovePlugins
 * and asks the list owners to rebuild through ViewModelEventAggregator.RefreshList.
 */
namespace ProfileEditorDLL.ViewModels
{
    using Intel.SCSUICommons.Commands;
    using Intel.SCSUICommons.Controls;
    using ProfileEditorDLL.Models;
    using ProfileEditorDLL.Properties;
    using System.IO;
    using System.Windows.Input;

    public class PluginErrorViewModel : ViewModelBase
    {
        public string ErrorMessage { get; private set; }
        private string solutionPath;
        public PluginErrorViewModel(string message, string path)
        {
            ErrorMessage = message;
            solutionPath = path;
            OnPropertyChanged("ErrorMessage");
        }

        public ICommand DeletePluginCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    // Are you sure?
                    MessageBoxView.Ask(Resources.MessageBoxTitle, string.Format(Resources.AreYouSureDelete, Path.GetFileName(solutionPath)), (res) =>
                    {
                        // Comparing with true means only an explicit yes deletes; any other answer
                        // leaves the plugin in place.
                        if (res == true)
                        {
                            Plugins.RemovePlugins(solutionPath);
                            ViewModelEventAggregator.RefreshList();
                        }
                    }, false);
                });
            }
        }
    }
}
