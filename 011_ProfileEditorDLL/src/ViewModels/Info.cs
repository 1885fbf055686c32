/*
 * Shows an information text with a title in a modal window owned by the currently active native
 * window; any exception while building or showing it is reported in an error box that uses the
 * help-failure message text.
 */
using ProfileEditorDLL.Properties;
using ProfileEditorDLL.Views;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ProfileEditorDLL.ViewModels
{
  internal class Info
  {
    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    public Info()
    {
    }

    internal static void ShowInfo(string info, string title)
    {
      try
      {
        PluginInfoViewModel infoViewModel = new PluginInfoViewModel(info, title);

        PluginInfoView infoView = new PluginInfoView
        {
          DataContext = infoViewModel
        };
        WindowInteropHelper wih = new WindowInteropHelper(infoView);
        wih.Owner = GetActiveWindow();

        // ShowDialog blocks until the user closes the window.
        infoView.ShowDialog();
      }
      catch (Exception ex)
      {
        var msg = !String.IsNullOrEmpty(ex.Message) ? ex.Message : Resources.UnknownError;
        Intel.SCSUICommons.Controls.MessageBoxView.Error(Resources.MessageBoxTitle, string.Format(Resources.HelpFailed, msg));
      }
    }
  }
}
