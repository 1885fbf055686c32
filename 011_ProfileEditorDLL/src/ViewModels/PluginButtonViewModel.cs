/*
 * Drives one plugin's area: it holds the solution, its recent files and the control currently
 * shown, and switches that control between a recent files list, the profile editor and an error
 * view. A valid solution starts on the recent files list; opening a file from it, or creating a
 * new profile, loads the editor view model and swaps in the editor control. Save requests reach
 * the editor only while it is shown, and errors from background work are shown on the UI thread.
 */
using ProfileEditorDLL.Models;
using ProfileEditorDLL.Properties;
using ProfileEditorDLL.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;


namespace ProfileEditorDLL.ViewModels
{
  public class PluginButtonViewModel : ViewModelBase
  {
    private SolutionPlugin _Solution;
    private ImageSource _SolutionIcon;
    private ObservableCollection<RecentFileViewModel> _RecentFiles;

    /// <summary>
    /// The editor view model, editor control and recent files view are created only for a valid
    /// solution; the error view only for an invalid one.
    /// </summary>
    PluginEditorViewModel pluginEditorViewModel;
    PluginEditorView pluginEditorControl;
    PluginErrorView errorView;
    UserControl pluginControl;
    RecentFileControlView pluginRecentFiles;

    #region Properties

    public SolutionPlugin Solution
    {
      get
      {
        return this._Solution;
      }
      set
      {
        this._Solution = value;
        OnPropertyChanged("Solution");
      }
    }

    public Guid PluginGuid
    {
      get
      {
        return Solution.SolutionInfo.PluginGuid;
      }
    }
    
    /// <summary>
    /// An invalid solution shows the file name of its path instead of the title from its info.
    /// </summary>
    public string Title {
      get
      {
        if (Solution.Valid)
          return Solution.SolutionInfo.Title;
        else
          return Path.GetFileName(Solution.Path);
      }
    }

    public string ErrorMessage {
      get
      {
        return String.Format(Resources.ErrorMessage, Solution.ValidationErrorMessage);
      }
    }

    public ImageSource SolutionIcon
    {
      get
      {
        return this._SolutionIcon;
      }
      set
      {
        this._SolutionIcon = value;
        OnPropertyChanged("SolutionIcon");
      }
    }

    public ObservableCollection<RecentFileViewModel> RecentFiles
    {
      get
      {
        return this._RecentFiles;
      }
      set
      {
        this._RecentFiles = value;
        OnPropertyChanged("RecentFiles");
      }
    }

    /// <summary>
    /// A non-null path is opened on a background thread with the opening message shown; a null path
    /// creates a new profile synchronously. On success the editor control replaces the current one.
    /// </summary>
    public void OpenProfile(string path)
    {
      if (path != null)
      {
        ThreadInvoker threadInvoker = new ThreadInvoker();
        threadInvoker.RunInBGThread(Resources.OpeningProfile, () =>
        {
          try
          {
            pluginEditorViewModel.EditProfile(path);
            PluginControl = pluginEditorControl;
          }
          catch (Exception ex)
          {
            
            var msg = String.IsNullOrEmpty(ex.Message) ? Resources.UnknownError : ex.Message;
            // HandleException moves to the UI dispatcher because this runs on the background
            // thread.
            HandleException(string.Format(Resources.OpenFailed, msg));
          }
        });
      }
      else
      {
        try
        {
          pluginEditorViewModel.CreateProfile();
          PluginControl = pluginEditorControl;
        }
        catch (Exception ex)
        {
          var msg = String.IsNullOrEmpty(ex.Message) ? Resources.UnknownError : ex.Message;
          HandleException(string.Format(Resources.CreateProfileFailed, msg));
        }
      }
    }

    public UserControl PluginControl {
      get
      {
        return pluginControl;
      }
      set
      {
        pluginControl = value;
        OnPropertyChanged("PluginControl");
      }
    }

    /// <summary>
    /// Saving applies only while the editor is the current control; otherwise None is returned and
    /// nothing is saved.
    /// </summary>
    internal PluginEditorViewModel.SaveResult SaveIfNeeded() {
      if (PluginControl is PluginEditorView)
      {
        return pluginEditorViewModel.SaveIfNeeded();
      }
      return PluginEditorViewModel.SaveResult.None;
    }

    internal void Save() {
      if (PluginControl is PluginEditorView)
      {
        pluginEditorViewModel.Save();
      }
    }

    internal void SaveAs() {
      if (PluginControl is PluginEditorView)
      {
        pluginEditorViewModel.SaveAs();
      }
    }

    #endregion

    /// <summary>
    /// Rebuilds RecentFiles for this plugin from the shared recent-files list; if the solution is
    /// invalid or has no entry, the collection is left unchanged.
    /// </summary>
    public void UpdateRecentFiles()
    {
      if (Solution != null && Solution.Valid)
      {
        // The Exists check guarantees that the First call below finds an entry.
        if (Models.RecentFiles.Instance.GetAndUpdateRecentFiles().Exists(s => s.Solution == Solution.SolutionInfo.PluginGuid))
        {
          List<RecentFileViewModel> files = new List<RecentFileViewModel>(Models.RecentFiles.Instance.RecentFilesList.First(s => s.Solution == Solution.SolutionInfo.PluginGuid).RecentFiles.Select(f =>
            new RecentFileViewModel
            {
              FileName = Path.GetFileName(f.FilePath),
              FilePath = f.FilePath,
              LastSaved = File.GetLastWriteTime(f.FilePath)
            }));

          // Newest first: files last written at 10:00 and 12:00 are listed 12:00, then 10:00.
          files = files.OrderByDescending(f => f.LastSaved).ToList();
          // A new collection is assigned, so ShowControl builds a fresh
          // RecentFilesContorlViewModel around it instead of reusing the old one.
          RecentFiles = new ObservableCollection<RecentFileViewModel>(files);
        }
      }
    }

    /// <summary>
    /// Picks the first control: the recent files list for a valid solution, with the editor built
    /// up front, or an error view with the validation message and path for an invalid one.
    /// </summary>
    public PluginButtonViewModel(SolutionPlugin solution)
    {
      Solution = solution;
      RecentFiles = new ObservableCollection<RecentFileViewModel>();

      if (Solution.Valid)
      {
        UpdateRecentFiles();

        pluginEditorViewModel = new PluginEditorViewModel(Solution.SolutionInfo.PluginGuid);
        pluginEditorControl = new PluginEditorView()
        {
          DataContext = pluginEditorViewModel
        };

        RecentFilesContorlViewModel recentFilesContorlViewModel = new RecentFilesContorlViewModel(RecentFiles);
        // A file chosen in the recent files view reaches OpenProfile through this event.
        recentFilesContorlViewModel.OnOpenProfile += OpenProfile;

        pluginRecentFiles = new RecentFileControlView()
        {
          DataContext = recentFilesContorlViewModel
        };

        PluginControl = pluginRecentFiles;
      }
      else
      {
        errorView = new PluginErrorView()
        {
          DataContext = new PluginErrorViewModel(Solution.ValidationErrorMessage, Solution.Path)
        };
        PluginControl = errorView;
      }
    }

    /// <summary>
    /// Returns a valid plugin to its refreshed recent files list; for an invalid plugin the current
    /// control stays.
    /// </summary>
    public void ShowControl()
    {
      if (Solution.Valid)
      {
        UpdateRecentFiles();

        RecentFilesContorlViewModel recentFilesContorlViewModel = new RecentFilesContorlViewModel(RecentFiles);
        recentFilesContorlViewModel.OnOpenProfile += x => OpenProfile(x);
        pluginRecentFiles.DataContext = recentFilesContorlViewModel;
        PluginControl = pluginRecentFiles;
      }
    }

    private void HandleException(string msg)
    {
      // Runs on the UI thread so it can be called from the background work in OpenProfile.
      InvokeInDispatcher(() =>
      {
        ViewModelEventAggregator.ShowModal(false, "");
        Intel.SCSUICommons.Controls.MessageBoxView.Error(Resources.MessageBoxTitle, msg);
      });
    }

    private void InvokeInDispatcher(Action action)
    {
      // Invoke is synchronous: the caller waits until the action has run on the UI thread.
      System.Windows.Application.Current.Dispatcher.Invoke(action);
    }
  }
}
