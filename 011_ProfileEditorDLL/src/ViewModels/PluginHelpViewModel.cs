namespace ProfileEditorDLL.ViewModels
{
    using Intel.SCSUICommons.Commands;
    using System;
    using System.Diagnostics;
    using System.Windows.Input;
    using System.Windows.Navigation;

    /// <summary>
    /// ViewModel for a webbrowser
    /// </summary>
    public class PluginHelpViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the page shown in the help window. Links are not followed inside the window.
        /// </summary>
        private Uri _CurrentUri;
        /// <summary>
        /// Gets/Sets the current URI.
        /// </summary>
        public Uri CurrentUri
        {
            get { return this._CurrentUri; }
            set
            {
                // Raises a change only when the value differs, so assigning the same URI does not
                // reload.
                if (value != this._CurrentUri)
                {
                    this._CurrentUri = value;
                    OnPropertyChanged("CurrentUri");
                }
            }
        }

        private string _Title;
        /// <summary>
        /// Gets/Sets help window title.
        /// </summary>
        public string Title
        {
            get { return this._Title; }
            set
            {
                if (value != this._Title)
                {
                    this._Title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public ICommand NavigatingCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    // A null parameter, or a navigation to the current page, goes ahead; any other
                    // navigation is cancelled inside the control.
                    NavigatingCancelEventArgs args = x as NavigatingCancelEventArgs;
                    if (args == null || args.Uri == CurrentUri)
                        return;
                    args.Cancel = true;

                    // if the url is not a file - we want to open it in the default browser,
                    // otherwise it's our link, and we want to show it to the user.
                    if (!new Uri(args.Uri.AbsoluteUri).IsFile)
                        Process.Start(args.Uri.AbsoluteUri);
                });
            }
        }
        /// <summary>
        /// initializes a new instance of the PluginHelpViewModel class.
        /// </summary>
        /// <param name="link">URI to navigate to</param>
        /// <param name="title">help window title</param>
        public PluginHelpViewModel(Uri link, string title)
        {
            // Uses the change-checking setters, so each property is raised once with its first
            // value.
            this.Title = title;
            this.CurrentUri = link;
        }
    }
}
