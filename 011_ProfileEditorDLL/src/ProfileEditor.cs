using ProfileEditorCommons;
using ProfileEditorDLL.Models;
using ProfileEditorDLL.ViewModels;
using ProfileEditorDLL.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using UseEmbeddedAsseblies;

namespace ProfileEditorDLL
{
    /// <summary>
    /// A public API that enables users to enumerate solution plugins, edit profiles
    /// and invoke profile editor.
    /// </summary>
    public class ProfileEditor : IProfileEditor
    {
        /// <summary>
        /// Created on first use by MainWindow and then shared for the rest of the process.
        /// </summary>
        private static MainView mainWindow;
        private const string RecentFilesFile = "recentfiles.xml";

        /// <summary>
        /// Runs once, before any member of this type is first used, so the ResourceHelper call
        /// comes ahead of every public entry point below.
        /// </summary>
        static ProfileEditor()
        {
            ResourceHelper.UseEmbeddedAssemblies("ProfileEditorDLL");
        }

        /// <summary>
        /// Property implementing singleton design pattern.
        /// </summary>
        internal static MainView MainWindow
        {
            // The first access creates the MainView. Later accesses return that same instance, so
            // every caller shares one main window.
            get
            {
                if (mainWindow == null)
                {
                    mainWindow = new MainView();
                }

                return mainWindow;
            }
        }
        #region
        /// <summary>
        /// Invoke profile editor application.
        /// </summary>
        public void ApplicationRun()
        {
            try
            {
                // The file is kept next to the entry assembly, not this DLL. When another program
                // hosts this library, that program's folder is used.
                string recentFilesPath = Path.Combine(this.GetExecutingAssembly(), ProfileEditor.RecentFilesFile);
                if (File.Exists(recentFilesPath))
                {
                    using (FileStream stream = new FileStream(recentFilesPath, FileMode.Open))
                    {
                        RecentFiles.Deserialize(stream);
                    }
                }
                // WPF allows only one Application per AppDomain, so ApplicationRun can succeed
                // only once per process.
                Application mainApp = new Application();
                // Blocks until the main window closes. Recent files are saved only after that.
                mainApp.Run(ProfileEditor.MainWindow);
                MemoryStream memoryStream = RecentFiles.Serialize();
                // A null stream means there is nothing to keep, so the file is removed.
                // File.Delete does not throw when the file is already absent.
                if (memoryStream == null)
                {
                    File.Delete(recentFilesPath);
                }
                else
                {
                    using (FileStream stream = new FileStream(recentFilesPath, FileMode.Create))
                    {
                        memoryStream.WriteTo(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading, running or saving ends up here. An empty message
                // falls back to UnknownError.
                MessageBox.Show(string.IsNullOrEmpty(ex.Message) ? Properties.Resources.UnknownError : ex.Message);
            }
        }

        /// <summary>
        /// Enumerate plugin editors and return a collection of loaded and unloaded
        /// plugin editors.
        /// </summary>
        /// <returns>Collection of Solution Plugins.</returns>
        public ICollection<SolutionPlugin> EnumerateSolutions()
        {
            // Plugins are reloaded on every call, so the returned list reflects the current state.
            Plugins.LoadPlugins();

            // Editor is read only for valid entries. Invalid ones get an empty SolutionFramework
            // and report why through ValidationErrorMessage.
            return Plugins.PluginsList.Select(x => new SolutionPlugin
            {
                SolutionInfo = (x.Valid) ? new SolutionFramework { PluginGuid = x.Editor.Solution.PluginGuid, Title = x.Editor.Solution.Title } : new SolutionFramework(),
                Path = x.DllPath,
                Valid = x.Valid,
                ValidationErrorMessage = x.ValidationErrorMessage
            }).ToList();
        }

        /// <summary>
        /// Process and edit a profile for a plugin.
        /// </summary>
        /// <param name="solutionGuid">A plugin identifier.</param>
        /// <returns>A XmlDocument containing the filename.cfg.xml.reqeusts and filename.cfg.xml.approvals elements.</returns>
        /// <exception cref="ApplicationException">An application exception is thrown when the selected plugin doesn't have proper nonce.
        /// This situation happens when the user tries to load a profile that can only be edited by a customer using the Q&A Authoring tool.</exception>
        /// <exception cref="InvalidDataException">An InvalidDataException is thrown when the selected plugin doesn't have a recognized file format.</exception>
        /// <exception cref="OverflowException">An OverflowException is thrown when the size of the selected file exceeds the Int32.MaxSize.</exception>
        /// <exception cref="FileLoadException">An FileLoadException exception is thrown when the xml that couldn't be loaded.</exception>
        /// <exception cref="InsufficientMemoryException">An InsufficientMemoryException is thrown when the memory allocation does not succeed or throws an exception.</exception>
        /// <exception cref="System.IO.FileLoadException">Thrown when bad parameter is passed.</exception>
        /// <exception cref="KeyNotFoundException">An KeyNotFoundException is thrown when 
        /// the profile editor cannot uniquely identify the required plugin using solutionGuid  
        /// or filename.cfg cannot be loaded by Signing.dll.</exception>
        /// <remarks>The plug-ins should never need to call this method directly. It's needed by the plugin dlls.</remarks>
        public XmlDocument EditProfile(Guid solutionGuid, IntPtr ownerHandle)
        {
            // The view model picks the plugin from the Guid. Errors from that step reach the
            // caller before any window is shown.
            PluginEditorWrapperViewModel pluginEditorWrapperViewModel = new PluginEditorWrapperViewModel(solutionGuid);
            PluginEditorWrapperView pluginEditorWrapperView = new PluginEditorWrapperView
            {
                DataContext = pluginEditorWrapperViewModel
            };

            // Show the WPF window within the parent Win32 window.
            var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(pluginEditorWrapperView);
            // Setting the owner before ShowDialog keeps the dialog modal to, and above, the
            // caller's Win32 window.
            windowInteropHelper.Owner = ownerHandle;

            // Returns true only when the dialog sets DialogResult to true. Closing the window any
            // other way gives false.
            bool? result = pluginEditorWrapperView.ShowDialog();

            // Deliberately prevent GC since I had a problem with control not being completely unloaded when the window closed when one of my Win32 callbacks was called and messing things up.
            pluginEditorWrapperView.Content = null;

            // Callers must treat null as "no changes"; Profile is not read in that case.
            if (result != true)
            {
                return null;
            }

            return pluginEditorWrapperViewModel.Profile;
        }

        /// <summary>
        /// Process and edit a profile for a plugin.
        /// </summary>
        /// <param name="profile">A xml document containing the profile information..</param>
        /// <returns>A XmlDocument containing the filename.cfg.xml.reqeusts and filename.cfg.xml.approvals elements.</returns>
        /// <exception cref="ApplicationException">An application exception is thrown when the selected plugin doesn't have proper nonce.
        /// This situation happens when the user tries to load a profile that can only be edited by a customer using the Q&A Authoring tool.</exception>
        /// <exception cref="InvalidDataException">An InvalidDataException is thrown when the selected plugin doesn't have a recognized file format.</exception>
        /// <exception cref="OverflowException">An OverflowException is thrown when the size of the selected file exceeds the Int32.MaxSize.</exception>
        /// <exception cref="FileLoadException">An FileLoadException exception is thrown when the xml that couldn't be loaded.</exception>
        /// <exception cref="InsufficientMemoryException">An InsufficientMemoryException is thrown when the memory allocation does not succeed or throws an exception.</exception>
        /// <exception cref="KeyNotFoundException">An KeyNotFoundException is thrown when 
        /// the profile editor cannot uniquely identify the required plugin using solutionGuid  
        /// or filename.cfg cannot be loaded by Signing.dll.</exception>
        /// <remarks>The plug-ins should never need to call this method directly. It's needed by the plugin dlls.</remarks>
        public XmlDocument EditProfile(XmlDocument profile, IntPtr ownerHandle)
        {
            // Same flow as the Guid overload, except the view model is built from an existing
            // profile document.
            PluginEditorWrapperViewModel pluginEditorWrapperViewModel = new PluginEditorWrapperViewModel(profile);
            PluginEditorWrapperView pluginEditorWrapperView = new PluginEditorWrapperView
            {
                DataContext = pluginEditorWrapperViewModel
            };

            // Show the WPF window within the parent Win32 window.
            var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(pluginEditorWrapperView);
            // Owner must be set before ShowDialog, or the dialog is not tied to the caller's
            // window.
            windowInteropHelper.Owner = ownerHandle;

            bool? result = pluginEditorWrapperView.ShowDialog();

            // Deliberately prevent GC since I had a problem with control not being completely unloaded when the window closed when one of my Win32 callbacks was called and messing things up.
            pluginEditorWrapperView.Content = null;

            // Cancel or close returns null, so the caller keeps its original profile.
            if (result != true)
            {
                return null;
            }

            return pluginEditorWrapperViewModel.Profile;
        }
        #endregion

        /// <summary>
        /// Despite the name, this returns the directory of the entry assembly, not its path.
        /// </summary>
        private string GetExecutingAssembly()
        {
            return System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }
    }
}
