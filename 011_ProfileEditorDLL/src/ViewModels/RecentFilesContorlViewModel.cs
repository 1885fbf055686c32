/*
 * Backs the recent files list. It holds the entries as an observable collection and turns a click
 * on an entry into the OnOpenProfile event carrying that entry's path. Nothing is opened here:
 * subscribers do the opening, and with no subscribers a click does nothing.
 */
using Intel.SCSUICommons.Commands;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ProfileEditorDLL.ViewModels
{
    public class RecentFilesContorlViewModel : ViewModelBase
    {
        public event Action<string> OnOpenProfile;

        public void OpenNewProfile(string filePath)
        {
            if (OnOpenProfile != null)
            {
                OnOpenProfile(filePath);
            }
        }

        private ObservableCollection<RecentFileViewModel> recentFiles;
        public ObservableCollection<RecentFileViewModel> RecentFiles
        {
            get { return recentFiles; }
            // Replacing the whole collection raises a change notification so a bound list switches
            // to the new instance.
            set
            {
                recentFiles = value;
                OnPropertyChanged("RecentFiles");
            }
        }

        public RecentFilesContorlViewModel()
        {
            RecentFiles = new ObservableCollection<RecentFileViewModel>();
        }

        public RecentFilesContorlViewModel(Collection<RecentFileViewModel> recentFiles)
        {
            RecentFiles = new ObservableCollection<RecentFileViewModel>();
            // The entries are copied into a new observable collection, so later changes to the
            // passed collection do not show in the list.
            foreach (RecentFileViewModel file in recentFiles)
            {
                RecentFiles.Add(file);
            }
        }

        public ICommand OpenProfileCommand
        {
            get
            {
                return new RelayCommand(x =>
                {
                    // The command parameter must be a string path. Null passes through as a null
                    // path, and any other type throws from the cast.
                    OpenNewProfile((string)x);
                });
            }
        }
    }
}
