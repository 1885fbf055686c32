/*
 * Holds the text and window title for the plugin info window; both are set once in the constructor
 * and raise no change notifications.
 */
namespace ProfileEditorDLL.ViewModels
{
    using Intel.SCSUICommons.Commands;

    /// <summary>
    /// ViewModel for info window.
    /// </summary>
    public class PluginInfoViewModel : ViewModelBase
    {
        public string FileContent { get; private set; }
        public string Title { get; private set; }

        public PluginInfoViewModel(string info, string title)
        {
            FileContent = info;
            Title = title;
        }
    } 
}
