namespace ProfileEditorDLL.ViewModels
{
    using Intel.SCSUICommons.Commands;
    using Intel.SCSUICommons.Controls;
    using Microsoft.Win32;
    using ProfileEditorCommons;
    using ProfileEditorDLL.Models;
    using ProfileEditorDLL.Properties;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml;

    /// <summary>
    /// Edit-and-save view model for one solution's plug-in. The plug-in holds the profile; this
    /// class only keeps the file path, a local dirty flag and the views.
    /// </summary>
    public class PluginEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// Failed is never returned here. None means there was nothing to save, and Success also
        /// covers the user answering "no" to saving.
        /// </summary>
        internal enum SaveResult { Success, Failed, Canceled, Error, None }

        private string lastProfilePath;

        public string LastProfilePath
        {
            get { return lastProfilePath; }
            private set
            {
                lastProfilePath = value;
                // LastProfileName is derived from this path, so both names are raised together.
                OnPropertyChanged("LastProfilePath", "LastProfileName");
            }
        }

        public string LastProfileName
        {
            get
            {
                // Null while a newly created profile has never been saved.
                if (LastProfilePath != null)
                    return Path.GetFileName(LastProfilePath);
                return null;
            }
        }

        private IPluginEditor_1_0 _PluginInterface;

        public IPluginEditor_1_0 PluginInterface
        {
            get { return _PluginInterface; }
            private set { _PluginInterface = value; }
        }

        private int _selectedViewIndex;

        private Guid solutionGuid;
        /// <summary>
        /// Set when writing the file fails, so UnsavedDataExist stays true even if the plug-in
        /// reports no changes. It is cleared by create, edit and a successful save.
        /// </summary>
        private bool internalDirtyBit;

        public PluginEditorViewModel(Guid guid)
        {
            solutionGuid = guid;
            Views = new ObservableCollection<KeyValuePair<string, PluginView>>();
        }

        /// <summary>
        /// Views list with key as title and value as View
        /// </summary>
        public ObservableCollection<KeyValuePair<string, PluginView>> Views { get; private set; }

        /// <summary>
        /// Gets / Sets the selected view index.
        /// </summary>
        public int SelectedViewIndex
        {
            get { return _selectedViewIndex; }
            set
            {
                // The view is refreshed only when the index actually changes. The index must
                // already exist in Views.
                if (value != _selectedViewIndex)
                {
                    _selectedViewIndex = value;
                    OnPropertyChanged("SelectedViewIndex");
                    Views[_selectedViewIndex].Value.Refresh();
                }
            }
        }

        /// <summary>
        /// Creates new profile from loaded DLL.
        /// </summary>
        internal void CreateProfile()
        {
            // Clears the dirty state before anything else, so a failure later in this method does
            // not leave a stale dirty flag.
            internalDirtyBit = false;

            LastProfilePath = null;

            // load dll
            LoadPlugin(solutionGuid);

            // Clear profile
            PluginInterface.ClearProfile();
            // Views always holds the edit view at index 0 and the summary view at index 1.
            Views.Clear();

            // Load and Add the view `edit`.
            Views.Add(new KeyValuePair<string, PluginView>(
                Resources.EditHeader,
                PluginInterface.GetProfileEditor()));
            // Selected before the summary view is added. This works because index 0 already
            // exists.
            SelectedViewIndex = 0;

            // Load and Add the view `summary`.
            Views.Add(new KeyValuePair<string, PluginView>(
                    Resources.SummaryHeader,
                    PluginInterface.GetSummaryViewer()));

            // Checked after both views are added, so one message covers a null edit view and a
            // null summary view.
            if (Views.Any(v => v.Value == null))
                throw new Exception(Resources.UCNull);
        }

        /// <summary>
        /// Edits profile from disk
        /// </summary>
        /// <param name="path">path for profile file on disk</param>
        internal void EditProfile(string path)
        {
            // Reading the file comes first, because the plug-in to load depends on the solution
            // named inside the profile XML.
            internalDirtyBit = false;

            // load xml
            Profile profile = LoadProfile(path);

            // load dll
            LoadPlugin(profile.Solution);

            // Cleared before the views are rebuilt, so a failure below leaves no path that Save
            // could overwrite. The path is set once loading has succeeded.
            LastProfilePath = null;

            // Load profile from disk.
            new ThreadInvoker().RunWithTimeout(() => PluginInterface.SetProfile(profile.ProfileXml), 5);

            // need to do this since we are in another thread
            Exception ex = null;
            // Dispatcher.Invoke is synchronous, so ex is assigned before the check below runs. The
            // error is rethrown on the calling thread rather than lost on the UI thread.
            InvokeInDispatcher(() =>
            {

                try
                {
                    // Clear views
                    Views.Clear();

                    // Add the views again (edit and summary)
                    Views.Add(new KeyValuePair<string, PluginView>(
                        Resources.EditHeader, // GUI resource
                        PluginInterface.GetProfileEditor()));

                    Views.Add(new KeyValuePair<string, PluginView>(
                            Resources.SummaryHeader, // GUI resource
                            PluginInterface.GetSummaryViewer()));
                    SelectedViewIndex = 1;
                }
                catch(Exception e)
                {
                    // On a view failure the plug-in is emptied, so it does not hold a profile that
                    // has no usable views.
                    PluginInterface.ClearProfile();
                    ex = e;
                }
            });

            if(ex != null)
                throw ex;

            if (Views.Any(v => v.Value == null))
            {
                PluginInterface.ClearProfile();
                throw new Exception(Resources.UCNull);
            }

            LastProfilePath = path;
        }

        /// <summary>
        /// Loads profile from the disk.
        /// </summary>
        /// <param name="path">path for profile file on disk</param>
        /// <returns>loaded profile</returns>
        private Profile LoadProfile(string path)
        {
            // Only parse, missing-file and access errors get specific messages. Any other
            // exception passes through unchanged.
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(path);
                return new Profile(xmlDoc);
            }
            catch (XmlException)
            {
                throw new Exception(string.Format(Resources.OpenFailed, Resources.LoadParseFailure));
            }
            catch (FileNotFoundException)
            {
                throw new Exception(string.Format(Resources.OpenFailed, Resources.ProfileNotExists));
            }
            catch (UnauthorizedAccessException)
            {
                throw new Exception(string.Format(Resources.OpenFailed, Resources.Unauthorized));
            }
        }

        /// <summary>
        /// Gets profile from plugin.
        /// </summary>
        /// <returns>profile from plugin</returns>
        internal XmlDocument GetProfile()
        {
            XmlDocument profileXml = null;
            // Validation runs before the XML is read, so an invalid profile throws and no document
            // is returned. The caller gets null only if the plug-in itself returns null.
            new ThreadInvoker().RunWithTimeout(() =>
            {
                PluginInterface.ValidateProfile();
                profileXml = PluginInterface.GetProfile();
            }, 5);
            return profileXml;
        }

        /// <summary>
        /// Loads plugin dll.
        /// </summary>
        /// <param name="solutionGuid">solution guid to load</param>
        private void LoadPlugin(Guid solutionGuid)
        {
            // The current plug-in is reused when its guid matches. ResetPluginInterface forces a
            // reload on the next call.
            if (PluginInterface == null || !PluginInterface.Solution.PluginGuid.Equals(solutionGuid))
                PluginInterface = LoadPluginInt(solutionGuid);
        }

        /// <summary>
        /// Loads plugin dll for given solution guid.
        /// </summary>
        /// <param name="solutionGuid">solutionGuid of the dll</param>
        /// <returns>plugin interface</returns>
        private IPluginEditor_1_0 LoadPluginInt(Guid solutionGuid)
        {
            var plugin = Plugins.GetPlugin(solutionGuid);
            if (plugin == null)
            {
                string message = "";
                // Let's try to find out which solution this is...
                if (KnownSolutions.Solutions.ContainsKey(solutionGuid))
                {
                    message = string.Format(
                        Resources.PluginEditorCannotFindPluginWithName,
                        KnownSolutions.Solutions[solutionGuid]);
                }
                else
                {
                    message = string.Format(
                        Resources.PluginEditorCannotFindPluginWithGuid,
                        solutionGuid.ToString());
                }

                throw new Exception(message);
            }
            return plugin;
        }

        /// <summary>
        /// Refreshes the views
        /// </summary>
        public void Refresh()
        {
            foreach (var view in Views)
                view.Value.Refresh();
        }

        internal void ResetPluginInterface()
        {
            PluginInterface = null;
        }

        #region Commands

        public ICommand NewProfileCommand
        {
            get
            {
                // A new command object is built on every get.
                return new RelayCommand(x =>
                {
                    try
                    {
                        var result = SaveIfNeeded();
                        // A failed save is reported as Canceled, so a new profile is created only
                        // when nothing was pending, the user declined to save, or the save
                        // succeeded.
                        if (result != SaveResult.Canceled && result != SaveResult.Error)
                        {
                            CreateProfile();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions with an empty message still produce readable text.
                        var errorTxt = (!string.IsNullOrEmpty(ex.Message)) ? ex.Message : Resources.UnknownError;
                        HandleException(string.Format(Resources.CreateProfileFailed, errorTxt));
                    }
                });
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    // SaveProfile runs off the UI thread here, which is why its dialog and error
                    // boxes go through the dispatcher. A null LastProfilePath makes it ask for a
                    // file name.
                    new ThreadInvoker().RunInBGThread(Resources.SavingProfile, () => SaveProfile(LastProfilePath));
                });
            }
        }

        public ICommand SaveAsCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    new ThreadInvoker().RunInBGThread(Resources.SavingProfile, () => SaveProfile());
                });
            }
        }

        public ICommand ShowInfoCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    // get the info from dll
                    try
                    {
                        string info = PluginInterface.GetInfo();
                        if (info == null)
                            MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToShowInfo, Resources.InfoIsNull), false);
                        else
                            Info.ShowInfo(info, string.Format(Resources.InfoTitle, PluginInterface.Solution.Title));
                    }
                    catch (Exception ex)
                    {
                        var exMsg = (!string.IsNullOrEmpty(ex.Message)) ? ex.Message : Resources.UnknownError;
                        HandleException(string.Format(Resources.FailedToShowInfo, exMsg));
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
                        Uri help = PluginInterface.GetHelp();
                        if (help == null)
                            MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToShowHelp, Resources.HelpIsNull), false);
                        else
                            Help.ShowHelp(help, string.Format(Resources.HelpTitle, PluginInterface.Solution.Title));
                    }
                    catch (Exception ex)
                    {
                        var exMsg = (!string.IsNullOrEmpty(ex.Message)) ? ex.Message : Resources.UnknownError;
                        HandleException(string.Format(Resources.FailedToShowHelp, exMsg));
                    }
                });
            }
        }

        #endregion Commands

        #region SaveProfile

        /// <summary>
        /// Validates the plugin profile and saves it to selectedFile (if given).
        /// </summary>
        /// <param name="selectedFile">file path to save</param>
        /// <returns>true if profile was saved</returns>
        private bool SaveProfile(string selectedFile = null)
        {
            // The finally block hides the modal overlay on every return path, including cancel and
            // failure.
            try
            {
                ViewModelEventAggregator.ShowModal(true, Resources.ValidatingProfile);
                // get profile from dll
                XmlDocument profileXML = GetProfile();
                // Reached only when the plug-in returns a null document without throwing.
                if (profileXML == null)
                {
                    HandleException(string.Format(Resources.SaveProfileFailed, Resources.GetProfileNull));
                    return false;
                }

                try
                {
                    ViewModelEventAggregator.ShowModal(true, Resources.SavingProfile);
                    // open saveFileDialog only if needed
                    if (string.IsNullOrEmpty(selectedFile))
                    {
                        // open saveFileDialog
                        InvokeInDispatcher(() =>
                        {
                            selectedFile = AskUserForFilePath();
                        });
                    }

                    // An empty path means the dialog was cancelled. This returns false without
                    // touching the dirty flag.
                    if (string.IsNullOrEmpty(selectedFile))
                        return false;
                    
                    // save xml
                    profileXML.Save(selectedFile);
                }
                catch (Exception ex)
                {
                    // writes data that needs to be saved exists
                    internalDirtyBit = true;
                    var exMsg = (!string.IsNullOrEmpty(ex.Message)) ? ex.Message : Resources.UnknownError;
                    HandleException(string.Format(Resources.SaveProfileFailed, exMsg));
                    return false;
                }

                // no data needs to be saved
                internalDirtyBit = false;

                // Set only after the file is written, so Save keeps targeting the last file that
                // was actually saved.
                LastProfilePath = selectedFile;

                // Update the recent files list
                // first lets remove the file from other solutions
                RecentFiles.Instance.RecentFilesList.Where(x => x.RecentFiles.Contains(new RecentFile { FilePath = selectedFile })).ToList()
                    .ForEach(s => s.RecentFiles.RemoveAll(f => f.FilePath == selectedFile));
                // add if needed a empty solution`s recent files
                if (!RecentFiles.Instance.RecentFilesList.Exists(x => x.Solution == solutionGuid))
                    RecentFiles.Instance.RecentFilesList.Add(new SolutionRecentFiles(solutionGuid));
                // add the file to the list
                RecentFiles.Instance.RecentFilesList.First(x => x.Solution == solutionGuid).AddFile(selectedFile);

                return true;
            }
            catch (InvalidProfileException ex)
            {
                var exMsg = (!string.IsNullOrEmpty(ex.Message)) ? ex.Message : Resources.InvalidProfileError;
                HandleException(string.Format(Resources.SaveProfileFailed, exMsg));
                return false;
            }
            catch (Exception ex)
            {
                var exMsg = (!string.IsNullOrEmpty(ex.Message)) ? ex.Message : Resources.UnknownError;
                HandleException(string.Format(Resources.SaveProfileFailed, exMsg));
                return false;
            }
            finally
            {
                // An empty text is passed because OnShowModal ignores the text when hiding.
                ViewModelEventAggregator.ShowModal(false, "");
            }
        }

        /// <summary>
        /// Exception catcher for messagebox.
        /// </summary>
        /// <param name="msg">error message</param>
        private void HandleException(string msg)
        {
            InvokeInDispatcher(() =>
            {
                // The overlay is hidden before the error box opens, so the message is not shown
                // behind a still-visible progress overlay.
                ViewModelEventAggregator.ShowModal(false, "");
                // raise exception
                MessageBoxView.Error(Resources.MessageBoxTitle, msg, false);
            });
        }

        /// <summary>
        /// Invokes action in dispatcher.
        /// </summary>
        /// <param name="action">action to invoke</param>
        private void InvokeInDispatcher(Action action)
        {
            // Blocks until the action finishes on the UI thread. Requires Application.Current to
            // exist.
            Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Asks user for a valid file path to save and saves it.
        /// </summary>
        /// <returns>Selected file path</returns>
        private string AskUserForFilePath()
        {
            var fileDialog = new System.Windows.Forms.SaveFileDialog();
            fileDialog.DefaultExt = ".xml";
            fileDialog.Filter = String.Format("{0} (*.xml)|*.xml", Resources.MainViewModelOpenFileDialogXML);
            fileDialog.FilterIndex = 1;

            //Making sure the file path isn't too long since it would be invalid and throw an error.
            fileDialog.FileOk += (sender, e) =>
            {
                try
                {
                    // Names longer than 250 characters are rejected (251 fails, 250 passes).
                    // Cancelling the event keeps the dialog open so the user can pick another
                    // name.
                    if (fileDialog.FileName.Length > 250)
                    {
                        HandleException(Resources.FileTooLong);
                        e.Cancel = true;
                    }
                }
                catch (PathTooLongException)
                {
                    HandleException(Resources.FileTooLong);
                    e.Cancel = true;
                }
                catch (Exception ex)
                {
                    HandleException(ex.Message);
                    e.Cancel = true;
                }
            };

            // Returns an empty string when the dialog is dismissed. SaveProfile treats that as a
            // cancel.
            string selectedFile = string.Empty;
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                selectedFile = fileDialog.FileName;
            }
            return selectedFile;
        }
        #endregion SaveProfile

        internal SaveResult SaveIfNeeded()
        {
            try
            {
                // AskOrCancel sets this to true for save, false for don't save, or null for
                // cancel.
                bool? save = false;
                if (UnsavedDataExist)
                {
                    // not sure why it needs to be called in dispatcher as user must be clicking somewhere 
                    // which should be in the dispatcher already.
                    InvokeInDispatcher(() =>
                    {
                        MessageBoxView.AskOrCancel(Resources.MessageBoxTitle,
                            Resources.DoYouWantToSave,
                            (res) => save = res, false);
                    });
                }
                else
                    return SaveResult.None;

                if (save == null)
                    return SaveResult.Canceled;

                // A save that fails or is cancelled counts as Canceled, so callers do not go on to
                // discard the profile.
                if (save.Value && !SaveProfile(LastProfilePath))
                    return SaveResult.Canceled;

                return SaveResult.Success;
            }
            catch (Exception ex)// the plugin profile is in a wrong state
            {
                var errorTxt = (!string.IsNullOrEmpty(ex.Message)) ? ex.Message : Resources.UnknownError;
                HandleException(errorTxt);
                return SaveResult.Error;
            }
        }

        internal void Save()
        {
            new ThreadInvoker().RunInBGThread(Resources.SavingProfile, () => SaveProfile(LastProfilePath));
        }

        internal void SaveAs()
        {
            new ThreadInvoker().RunInBGThread(Resources.SavingProfile, () => SaveProfile());
        }

        /// <summary>
        /// Returns true iff unsaced data exists.
        /// </summary>
        private bool UnsavedDataExist
        {
            // The local flag is checked first, so the plug-in is queried only when that flag is
            // clear. In that case a loaded plug-in is required.
            get { return internalDirtyBit || PluginInterface.IsProfileChanged; }
        }
    }
}
