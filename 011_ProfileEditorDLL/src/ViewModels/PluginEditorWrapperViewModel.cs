/*
 * Hosts one plugin's profile editor control in a dialog-style view model whose outcome is
 * DialogResult. Either constructor gets the plugin from Plugins by solution GUID: one clears the
 * plugin's profile for a new profile, the other reads the solution from the given XML and pushes
 * that XML into the plugin. Each then takes the editor control and subscribes to
 * ViewModelEventAggregator.OnShowModal so the busy overlay follows ShowModal calls. Save validates
 * on a worker thread and sets DialogResult to true; Cancel sets it to false. Any non-null result
 * drops the subscription, and the caller then reads Profile to get the XML.
 */
namespace ProfileEditorDLL.ViewModels
{
    using Intel.SCSUICommons.Commands;
    using Intel.SCSUICommons.Controls;
    using ProfileEditorCommons;
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml;
    using ProfileEditorDLL.Models;
    using ProfileEditorDLL.Properties;
    using System.Windows.Threading;
    using System.Threading;

    /// <summary>
    /// ViewModel for wrapping a loaded plugin with Apply and Cancel buttons.
    /// </summary>
    public class PluginEditorWrapperViewModel : ViewModelBase
    {
        /// <summary>
        /// The single plugin instance set by the constructor; Header, Profile and every command
        /// call into it.
        /// </summary>
        private IPluginEditor_1_0 _plugin;

        /// <summary>
        /// Initializes a new instance of the PluginEditorWrapperViewModel class.
        /// </summary>
        /// <param name="solutionGuid">Guid of the current loaded solution</param>
        public PluginEditorWrapperViewModel(Guid solutionGuid)
        {
            // The overlay starts hidden; it changes only through OnShowModal.
            ToShowModal = false;

            // load plugin
            this._plugin = Plugins.GetPlugin(solutionGuid);
            // Clearing first makes the editor control taken next start from an empty profile.
            this._plugin.ClearProfile();
            this.PluginUserControl = this._plugin.GetProfileEditor();

            // The throw comes before the OnShowModal subscription, so a failed construction leaves
            // no handler on the aggregator.
            if (PluginUserControl == null)
                throw new Exception(Resources.UCNull);

            // Removed again when DialogResult gets a non-null value.
            ViewModelEventAggregator.OnShowModal += OnShowModal;
            // Null means the dialog is still open; true or false closes it.
            DialogResult = null;
        }

        /// <summary>
        /// Handler for ViewModelEventAggregator.ShowModal calls.
        /// </summary>
        private void OnShowModal(bool toShow, string text)
        {
            ToShowModal = toShow;
            // The text is replaced only on show, so hiding keeps the last message.
            if (toShow)
                ModalText = text;
            // NoModal is derived from ToShowModal, so it is notified here too.
            OnPropertyChanged("ToShowModal", "ModalText", "NoModal");
        }

        /// <summary>
        /// Editing an exsiting profile
        /// </summary>
        public PluginEditorWrapperViewModel(XmlDocument profile)
        {
            ToShowModal = false;

            // loading plugin
            this._plugin = Plugins.GetPlugin(new Profile(profile).Solution);

            // SetProfile runs under ThreadInvoker with a timeout argument of 5, so a plugin that
            // hangs while loading the XML does not block construction indefinitely.
            new ThreadInvoker().RunWithTimeout(() => _plugin.SetProfile(profile), 5);

            // set plugin view
            PluginUserControl = this._plugin.GetProfileEditor();

            if (PluginUserControl == null)
            {
                // Clears the just-loaded profile from the plugin before failing, so the plugin is
                // not left holding it.
                _plugin.ClearProfile();
                throw new Exception(Resources.UCNull);
            }

            ViewModelEventAggregator.OnShowModal += OnShowModal;
            DialogResult = null;
        }

        /// <summary>
        /// Not show modal
        /// </summary>
        public bool NoModal { get { return !ToShowModal; } }
        /// <summary>
        /// Setting this directly raises no notification; OnShowModal raises it together with
        /// ModalText and NoModal.
        /// </summary>
        public bool ToShowModal { get; set; }

        public string ModalText { get; set; }

        /// <summary>
        /// Comes from the plugin's solution title on each read.
        /// </summary>
        public string Header { get { return _plugin.Solution.Title; } }
        #region Public Properties     
        /// <summary>
        /// Dialog results status
        /// </summary>       
        private bool? _dialogResult;
        public bool? DialogResult
        {
            get
            {
                return this._dialogResult;
            }
            set
            {
                this._dialogResult = value;
                OnPropertyChanged("DialogResult");
                // Once closed, the wrapper stops reacting to ShowModal calls; setting null again
                // keeps the subscription.
                if (value != null)
                    ViewModelEventAggregator.OnShowModal -= OnShowModal;
            }
        }

        public UserControl PluginUserControl { get; set; }

        public XmlDocument Profile
        {
            get
            {
                try
                {
                    XmlDocument profileXml = null;
                    // Each read asks the plugin again and does not validate. A null result or any
                    // exception shows an error box and returns null, so callers must check for
                    // null.
                    new ThreadInvoker().RunWithTimeout(() => profileXml = _plugin.GetProfile(), 5);
                    if (profileXml == null)
                        throw new Exception(Resources.GetProfileNull);

                    return profileXml;

                }
                catch (Exception ex)
                {
                    var exMsg = (!string.IsNullOrEmpty(ex.Message)) ?
                        ex.Message : Resources.UnknownError;
                    MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.SaveProfileFailed, exMsg), false);
                    return null;
                }
            }
        }

        #endregion Public Properties

        #region commands
        public ICommand SaveProfileCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    ViewModelEventAggregator.ShowModal(true, Resources.SavingProfile);
                    // Captured on the thread running the command, before the worker starts, so the
                    // worker can marshal results back to it.
                    Dispatcher uiDispatcher = Dispatcher.CurrentDispatcher;

                    // Validation runs on a separate thread so the overlay shown just above can
                    // render while the plugin works.
                    Thread t1 = new Thread(() =>
                    {
                        try
                        {
                            // A validation failure is expected to throw; the catch then shows the
                            // message and hides the overlay without setting DialogResult, so the
                            // dialog stays open for corrections.
                            new ThreadInvoker().RunWithTimeout(() => _plugin.ValidateProfile(), 5);
                            uiDispatcher.Invoke(() =>
                            {
                                DialogResult = true;
                                ViewModelEventAggregator.ShowModal(false, "");
                            });
                        }
                        catch (Exception ex)
                        {
                            uiDispatcher.Invoke(() =>
                            {
                                // raise exception
                                var exMsg = (!string.IsNullOrEmpty(ex.Message)) ?
                                    ex.Message : Resources.UnknownError;
                                MessageBoxView.Error(Resources.MessageBoxTitle,
                                    string.Format(Resources.SaveProfileFailed, exMsg), false);
                                ViewModelEventAggregator.ShowModal(false, "");
                            });
                        }
                    });
                    t1.Start();

                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    // Closes without validating; the caller is expected not to read Profile in
                    // this case.
                    this.DialogResult = false;
                });
            }
        }

        public ICommand ShowInfoCommand
        {
            get
            {
                return new RelayCommand(param =>
                {
                    // get the info from dll
                    try
                    {
                        string info = _plugin.GetInfo();
                        // A null info string is reported as an error instead of opening an empty
                        // info window.
                        if (info == null)
                            MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToShowInfo, Resources.InfoIsNull), false);
                        else
                            Info.ShowInfo(info, string.Format(Resources.InfoTitle, _plugin.Solution.Title));
                    }
                    catch (Exception ex)
                    {
                        var exMsg = (!string.IsNullOrEmpty(ex.Message)) ?
                            ex.Message : Resources.UnknownError;
                        MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToShowInfo, exMsg), false);
                    }
                });
            }
        }

        public ICommand ShowHelpCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    try
                    {
                        // get the help link
                        Uri help = _plugin.GetHelp();
                        // A null help link is reported as an error instead of opening the help
                        // window.
                        if (help == null)
                            MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToShowHelp, Resources.HelpIsNull), false);
                        else
                            Help.ShowHelp(help, string.Format(Resources.HelpTitle, _plugin.Solution.Title));
                    }
                    catch (Exception ex)
                    {
                        var exMsg = (!string.IsNullOrEmpty(ex.Message)) ?
                            ex.Message : Resources.UnknownError;
                        MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToShowHelp, exMsg), false);
                    }
                });
            }
        }

        #endregion commands
    }
}
