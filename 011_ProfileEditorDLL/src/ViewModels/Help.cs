/*
 * Opens help links: a non-file URI goes to the system's default handler, while a file URI is
 * checked to exist and then shown in one shared help window that later requests reuse. Any failure
 * along the way is reported in an error message box instead of being thrown to the caller.
 */
using ProfileEditorDLL.Properties;
using ProfileEditorDLL.Views;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ProfileEditorDLL.ViewModels
{
  class Help
  {
    /// <summary>
    /// Help files are extracted into this subfolder of the temp directory at the start of every
    /// help request.
    /// </summary>
    private static string _HelpCacheFolder = Path.Combine(Path.GetTempPath(), $"SCSProfileEditor{Path.DirectorySeparatorChar}Help");
    private static object mutex = new object();
    private static PluginHelpView helpWindow = null;

    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    internal static void ShowHelp(Uri link, string title)
    {
      try
      {
        Intel.SCSUICommons.Utils.ExtractHelpFiles(_HelpCacheFolder, Assembly.GetExecutingAssembly());
        if (!link.IsFile)
        {
          System.Diagnostics.Process.Start(link.AbsoluteUri);
          return;
        }
        else
        {
          ValidateLink(link);
          PluginHelpViewModel helpViewModel = new PluginHelpViewModel(link, title);

          // Creating or reusing the shared window happens under this lock.
          lock (mutex)
          {
            if (helpWindow == null)
            {
              helpWindow = new PluginHelpView
              {
                DataContext = helpViewModel
              };

              // Removing before adding leaves exactly one Unloaded handler on the window.
              helpWindow.Unloaded -= HelpWindow_Unloaded;
              helpWindow.Unloaded += HelpWindow_Unloaded;

              helpWindow.ShowInTaskbar = true;
              WindowInteropHelper wih = new WindowInteropHelper(helpWindow);
              // Makes the currently active native window the owner, so the help window is tied to
              // it.
              wih.Owner = GetActiveWindow();

              helpWindow.Show();
            }
            else
            {
              // Swapping in the new view model points the existing window at the new link and
              // title.
              helpWindow.DataContext = null;
              helpWindow.DataContext = helpViewModel;

              if (helpWindow.WindowState == WindowState.Minimized)
                helpWindow.WindowState = WindowState.Normal;
              helpWindow.Activate();
            }
          }

        }
      }
      catch (Exception ex)
      {
        // Falls back to a generic text when the exception has no message.
        var msg = !String.IsNullOrEmpty(ex.Message) ? ex.Message : Resources.UnknownError;
        Intel.SCSUICommons.Controls.MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.HelpFailed, msg));
      }
    }

    internal static void ValidateLink(Uri link)
    {
      // Only file links are checked; a missing file throws, and ShowHelp turns that into the error
      // box.
      if(link.IsFile && !File.Exists(link.OriginalString))
      {
        throw new System.Exception(Resources.InvalidHelp);
      }
    }

    private static void HelpWindow_Unloaded(object sender, RoutedEventArgs e)
    {
      // Clearing the reference once the window unloads makes the next ShowHelp create a new
      // window.
      helpWindow = null;
    }    
  }
}
