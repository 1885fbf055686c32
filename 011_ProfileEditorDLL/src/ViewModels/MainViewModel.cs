/*
 * Main-window view model of the profile editor. Construction subscribes to the aggregator's modal
 * and refresh events. It then loads plugins on a background thread, prunes recent-file groups for
 * unknown solutions, and builds the plugin button list on the dispatcher. The selected plugin
 * receives Save, Save As, open and exit. Switching plugins, opening a file, importing and exiting
 * first ask that plugin to save pending changes and stop when the save is canceled. Importing
 * checks a chosen folder's size, warns about conflicts with loaded plugins and replaces any button
 * with the same plugin GUID. Background work reaches the UI through InvokeInDispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using Intel.SCSUICommons.Commands;
using Intel.SCSUICommons.Controls;

using Microsoft.Win32;
using ProfileEditorCommons;
using ProfileEditorDLL.Models;
using ProfileEditorDLL.Properties;


using SaveResult = ProfileEditorDLL.ViewModels.PluginEditorViewModel.SaveResult;

namespace ProfileEditorDLL.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Help pages are expected under the user's temp folder in SCSProfileEditor\Help.
        /// ShowEditorHelpCommand opens default.htm there.
        /// </summary>
        private static readonly string _HelpCacheFolder = Path.Combine(Path.GetTempPath(), "SCSProfileEditor", "Help");

        private PluginButtonViewModel _selectedPlugin;
        private ObservableCollection<PluginButtonViewModel> pluginListCollection;
        
        public bool NoPlugins { get { return PluginsCollection.Count == 0; } }
        /// <summary>
        /// Shows the new plugin's control with no save check, so the value must not be null. Only
        /// code that has already dealt with unsaved changes, or is making the first selection,
        /// assigns it.
        /// </summary>
        private PluginButtonViewModel selectedPlugin
        {
            get { return _selectedPlugin;}
            set
            {
                _selectedPlugin = value;
                _selectedPlugin.ShowControl();
                OnPropertyChanged("SelectedPlugin");
            }
        }

        public PluginButtonViewModel SelectedPlugin
        {
            get
            {
                return selectedPlugin;
            }
            // Used by binding. The current plugin is asked to save first, and on Canceled or Error
            // the selection stays unchanged.
            set
            {
                if (selectedPlugin != null)
                {
                    SaveResult result = selectedPlugin.SaveIfNeeded();
                    if (result != SaveResult.Canceled && result != SaveResult.Error)
                    {
                        selectedPlugin = value;
                    }
                }
                else
                {
                    selectedPlugin = value;
                }
            }
        }

        public ObservableCollection<PluginButtonViewModel> PluginsCollection
        {
            get
            {
                return pluginListCollection;
            }
            set
            {
                pluginListCollection = value;
                OnPropertyChanged("PluginListCollection");
            }
        }

        /// <summary>
        /// Starts true, so the open command is enabled until plugin loading sets it from whether
        /// any plugin passed validation.
        /// </summary>
        private bool validPluginExists = true;

        public MainViewModel()
        {
            ToShowModal = false;
            // The modal overlay is driven only by this event. NoModal is derived from ToShowModal,
            // so it is notified together with it.
            ViewModelEventAggregator.OnShowModal += (toShow, modalMessage) =>
            {
                ToShowModal = toShow;
                if (toShow)
                {
                    ModalText = modalMessage;
                }
                OnPropertyChanged("ToShowModal", "ModalText", "NoModal");
            };

            ViewModelEventAggregator.OnRefreshList += RefreshPlugins;
            ThreadInvoker ti = new ThreadInvoker();
            // Loading runs off the UI thread behind a loading message. The button list itself is
            // built back on the dispatcher.
            ti.RunInBGThread(Resources.LoadingPlugins, delegate
            {
                try
                {
                    Plugins.LoadPlugins();
                    validPluginExists = Plugins.PluginsList.Where(p => p.Valid).Any();
                    OnPropertyChanged("PluginList");

                    // Keeps recent-file groups only for solutions that have a loaded plugin.
                    RecentFiles.Instance.RecentFilesList.RemoveAll(x => Plugins.GetPlugin(x.Solution) == null);

                    InvokeInDispatcher(() => RefreshPlugins());
                }
                catch (Exception ex)
                {
                    // Falls back to a generic message when the exception carries none.
                    string msg = !string.IsNullOrEmpty(ex.Message) ? ex.Message : Resources.UnknownError;
                    HandleException(msg);
                }
            });
        }

        /// <summary>
        /// Rebuilds the list from scratch. Valid plugins are inserted at the front and invalid ones
        /// appended, so valid plugins come first in reverse load order. For example, A (valid), B
        /// (invalid), C (valid) gives C, A, B.
        /// </summary>
        private void RefreshPlugins()
        {
            PluginsCollection = new ObservableCollection<PluginButtonViewModel> ();

            try
            {
                foreach (PluginEditor plugin in Plugins.PluginsList)
                {
                    PluginButtonViewModel pbvm = GetPluginButtonViewModel(plugin);
                    if (plugin.Valid)
                    {
                        pluginListCollection.Insert(0, pbvm);
                    }
                    else
                    {
                        PluginsCollection.Add(pbvm);
                    }
                }

                // With no plugins at all, NoPlugins is notified and the open command is disabled.
                if (PluginsCollection.Count == 0)
                {
                    OnPropertyChanged("NoPlugins");
                    validPluginExists = false;
                }
                else
                {
                    // Uses the private setter, so there is no save prompt on refresh.
                    selectedPlugin = PluginsCollection[0];
                }
            }
            catch (Exception ex)
            {
                MessageBoxView.Error(ex.Message);
            }
            OnPropertyChanged("PluginsCollection");
        }

        public bool NoModal { get { return !ToShowModal; } }
        public bool ToShowModal { get; set; }
        public string ModalText { get; set; }

        public ICommand OpenExistingFileCommand
        {
            get
            {
                // The body runs on a background thread, and the file dialog is shown through the
                // dispatcher. The command is enabled only while validPluginExists is true.
                return new RelayCommand(x =>
                {
                    ThreadInvoker ti = new ThreadInvoker();
                    ti.RunInBGThread(Resources.OpeningProfile, delegate
                    {
                        SaveResult result = selectedPlugin.SaveIfNeeded();
                        if (result != SaveResult.Canceled && result != SaveResult.Error)
                        {
                            OpenFileDialog fileDialog = new OpenFileDialog();
                            fileDialog.DefaultExt = ".xml";
                            fileDialog.Filter = string.Format("{0} (*.xml)|*.xml", Resources.MainViewModelOpenFileDialogXML);
                            fileDialog.Multiselect = false;

                            bool? res = null;
                            // Dispatcher.Invoke is synchronous, so res is already set when it is
                            // tested below.
                            InvokeInDispatcher(() =>
                                {
                                    res = fileDialog.ShowDialog();
                                });
                            // A null or false result, meaning the dialog was dismissed, ends the
                            // command.
                            if (res.HasValue && res.Value)
                            {
                                OpenProfile(fileDialog.FileName);
                            }
                        }
                    });
                },
                c =>
                {
                    return validPluginExists;
                });
            }
        }

        public ICommand ExitApplicationCommand
        {
            get
            {
                // Unlike the other commands, only a Canceled save stops the exit here. An Error
                // result still shuts down.
                return new RelayCommand(x => 
                {
                    
                    ThreadInvoker ti = new ThreadInvoker();
                    ti.RunInBGThread(Resources.ClosingProfile, delegate
                    {
                        if (selectedPlugin == null)
                        {
                            // InvokeShutdown ends the dispatcher's message loop, which closes the
                            // application.
                            Application.Current.Dispatcher.InvokeShutdown();
                        }
                        else
                        {
                            if (selectedPlugin.SaveIfNeeded() != SaveResult.Canceled)
                            {
                                Application.Current.Dispatcher.InvokeShutdown();
                            }
                        }
                    });
                });
            }
        }

        public ICommand ShowEditorInfoCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    // The executing assembly's version replaces the @0@ placeholder in the info
                    // text.
                    Info.ShowInfo(Resources.Info.Replace("@0@", Assembly.GetExecutingAssembly().GetName().Version.ToString()), Resources.ProfileEditorInfo);
                });
            }
        }

        public ICommand ShowEditorHelpCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    Help.ShowHelp(new Uri(Path.Combine(_HelpCacheFolder, "default.htm")), Resources.ProfileEditorHelp);
                });
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                // Does nothing when no plugin is selected. The same holds for SaveAsCommand.
                return new RelayCommand(x =>
                {
                    if (selectedPlugin != null)
                    {
                        selectedPlugin.Save();
                    }
                });
            }
        }

        public ICommand SaveAsCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    if (selectedPlugin != null)
                    {
                        selectedPlugin.SaveAs();
                    }
                });
            }
        }

        public ICommand ImportPluginCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    // Before importing a new plugin save the current plugin.
                    SaveResult result = SaveResult.Success;
                    if (selectedPlugin != null)
                    {
                        result = selectedPlugin.SaveIfNeeded();
                    }
                    if (result != SaveResult.Canceled && result != SaveResult.Error)
                    {
                        System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                        fbd.RootFolder = System.Environment.SpecialFolder.Desktop;
                        // Dismissing the folder dialog ends the import.
                        if (fbd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        {
                            return;
                        }

                        try
                        {
                            // A null or false answer from the size prompt aborts the import.
                            bool? ok = CheckDirectorySize(fbd);
                            if (ok != true)
                            {
                                return;
                            }
                            ImportPlugin(fbd.SelectedPath);
                        }
                        catch (Exception ex)
                        {
                            // Failures while scanning the folder, such as unreadable subfolders,
                            // are reported together with the folder name.
                            string msg = !string.IsNullOrEmpty(ex.Message) ? ex.Message : Resources.UnknownError;
                            MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToImport, Path.GetFileName(fbd.SelectedPath), msg), true);
                        }
                    }

                });
            }
        }

        /// <summary>
        /// Loads a plugin from a folder and rejects it with its validation message when invalid. It
        /// then checks the plugins Plugins.GetPlugins returns for it and builds one confirmation
        /// text from them. After confirmation, it registers the plugin and swaps in a new button.
        /// </summary>
        private void ImportPlugin(string path)
        {
            try
            {
                PluginEditor plugin = Plugins.LoadPlugin(path);
                if (!plugin.Valid)
                {
                    MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToImport, Path.GetFileName(path), plugin.ValidationErrorMessage), true);
                    return;
                }

                List<PluginEditor> existingPlugins = Plugins.GetPlugins(plugin);

                bool displayMessage = false;
                string msg = "";
                // A match with the same solution adds a version message, and throws if either
                // version is null, which the catch below reports. Otherwise, a match in the same
                // directory adds a same-path message. Any other match adds nothing.
                existingPlugins.ForEach(p =>
                {
                    IPluginEditor_1_0 pluginInMemory = p.Editor;
                    // compare solutions, versions:
                    // - if the same, ask to replace
                    // - if path is in the same folder
                    if (p.Editor.Solution.Equals(plugin.Editor.Solution))
                    {
                        Version v1 = pluginInMemory.GetVersion();
                        Version v2 = plugin.Editor.GetVersion();

                        if ((v1 == null) || (v2 == null))
                        {
                            throw new Exception(Resources.VersionNull);
                        }
                        msg += string.Format(Resources.ImportExistingPlugin, pluginInMemory.Solution.Title, v1.ToString(), v2.ToString()) + Environment.NewLine;
                        displayMessage = true;
                    }
                    else if (Path.GetDirectoryName(p.DllPath).Equals(Path.GetDirectoryName(plugin.DllPath)))
                    {
                        msg += string.Format(Resources.ImportDetectSamePath, p.Editor.Solution.Title) + Environment.NewLine;
                        displayMessage = true;
                    }
                    msg = msg.TrimEnd(new char[] { '\r', '\n' });
                });

                if (displayMessage)
                {
                    // res starts false, so only an answer of true passed to the callback lets the
                    // import go on.
                    bool? res = false;
                    MessageBoxView.Ask(Resources.MessageBoxTitle, msg, (dres) => { res = dres; }, true);
                    if (res != true)
                    {
                        return;
                    }
                }

                Plugins.AddPlugin(plugin);
                // Removes any valid button carrying the same plugin GUID before the new one is
                // added at the end. If none exists, Remove(null) just returns false.
                PluginsCollection.Remove(PluginsCollection.FirstOrDefault(x => x.Solution.Valid && x.Solution.SolutionInfo.PluginGuid == plugin.Editor.Solution.PluginGuid));

                PluginButtonViewModel pbm = GetPluginButtonViewModel(plugin);
                PluginsCollection.Add(pbm);

                // Selected directly, because unsaved changes were handled before the folder
                // dialog.
                selectedPlugin = pbm;

                validPluginExists = Plugins.PluginsList.Where(p => p.Valid).Any();
            }
            catch (Exception ex)
            {
                string msg = !string.IsNullOrEmpty(ex.Message) ? ex.Message : Resources.UnknownError;
                MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.FailedToImport, Path.GetFileName(path), msg), true);
            }
        }

        /// <summary>
        /// Invalid plugins get an empty SolutionFramework, since their editor is not queried. The
        /// icon comes from the editor and falls back to the built-in icon when GetIcon throws or
        /// returns null.
        /// </summary>
        private PluginButtonViewModel GetPluginButtonViewModel(PluginEditor plugin)
        {
            PluginButtonViewModel pbvm = new PluginButtonViewModel(new SolutionPlugin() { SolutionInfo = (!plugin.Valid) ? new SolutionFramework() : new SolutionFramework() { PluginGuid = plugin.Editor.Solution.PluginGuid, Title = plugin.Editor.Solution.Title }, Path = plugin.DllPath, Valid = plugin.Valid, ValidationErrorMessage = plugin.ValidationErrorMessage })
            {
            };

            Icon icon = null;
            if (plugin.Valid)
            {
                try
                {
                    icon = plugin.Editor.GetIcon();
                }
                catch { } // ignore all exceptions, use default icon!
                if (icon == null)
                {
                    icon = Resources.scs_appicon_all_24;
                }
            }
            else
            {
                icon = Resources.scs_appicon_all_24;
            }


            // Converts the GDI icon handle into a WPF BitmapSource for binding.
            pbvm.SolutionIcon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            return pbvm;
        }

        /// <summary>
        /// Sums the sizes of all files under the folder, recursively. At 10 * 1024 * 1024 =
        /// 10,485,760 bytes or more, the user is asked to confirm. Below that limit it returns
        /// true; otherwise it returns the callback's answer, which stays true if none arrives.
        /// </summary>
        private static bool? CheckDirectorySize(System.Windows.Forms.FolderBrowserDialog fbd)
        {
            bool? ok = true;
            long x = Directory.GetFiles(fbd.SelectedPath, "*", System.IO.SearchOption.AllDirectories).Sum(t => (new FileInfo(t).Length));
            long limitSize = 10 * (1024 * 1024);
            if (x >= limitSize)
            {
                string msg = string.Format(Resources.AreYouSureThisIsTheFolder);
                MessageBoxView.Ask(Resources.MessageBoxTitle, msg, (dres) => { ok = dres; }, true);
            }
            return ok;
        }

        /// <summary>
        /// Called from the open command's background thread. Parses the file and finds the valid
        /// button whose plugin GUID matches the profile. It then selects that button on the
        /// dispatcher and has it open the file. Known failures map to specific messages.
        /// </summary>
        private void OpenProfile(string selectedProfile)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs or external
            // entities.
            doc.XmlResolver = null;
            try
            {
                doc.Load(selectedProfile);
                Profile profile = new Profile(doc);
                // Only valid buttons are searched, since invalid ones carry an empty SolutionInfo.
                PluginButtonViewModel plugin = PluginsCollection.Where(pbvm => pbvm.Solution.Valid && pbvm.Solution.SolutionInfo.PluginGuid == profile.Solution).FirstOrDefault();
                if (plugin != null)
                {
                    InvokeInDispatcher(() =>
                        {
                            selectedPlugin = plugin;
                        });
                    // Runs on the calling background thread, after the selection has been applied
                    // on the dispatcher.
                    plugin.OpenProfile(selectedProfile);
                }
                else
                {
                    HandleException(String.Format(Resources.NoSuchPlugin, profile.Solution));
                }
            }
            catch (XmlException)
            {
                string msg = string.Format(Resources.OpenFailed, Resources.LoadParseFailure);
                HandleException(msg);
            }
            catch (FileNotFoundException)
            {
                string msg = string.Format(Resources.OpenFailed, Resources.ProfileNotExists);
                HandleException(msg);
            }
            catch (UnauthorizedAccessException)
            {
                string msg = string.Format(Resources.OpenFailed, Resources.Unauthorized);
                HandleException(msg);
            }
            catch (Exception ex)
            {
                // This also covers Profile's "Invalid Profile!" exception, thrown when there is no
                // ManagedElement.
                string msg = (string.IsNullOrEmpty(ex.Message) ? Resources.UnknownError : ex.Message);
                HandleException(string.Format(Resources.OpenFailed, msg));
            }
        }

        /// <summary>
        /// Hides the modal overlay first and then shows the error, both on the dispatcher, so it
        /// can be called from background threads.
        /// </summary>
        private void HandleException(string msg)
        {
            InvokeInDispatcher(() =>
                {
                    ViewModelEventAggregator.ShowModal(false, "");
                    MessageBoxView.Error(Resources.MessageBoxTitle, msg, false);
                });
        }

        // might raise exceptions
        private void InvokeInDispatcher(Action action)
        {
            // Blocks the caller until the action has run on the UI thread. Exceptions thrown by
            // the action surface here.
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
