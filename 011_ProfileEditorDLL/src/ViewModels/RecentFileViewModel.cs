/*
 * One entry in the recent files list, holding the save time, file name, full path and solution
 * icon for binding. Each setter stores the value and raises a change notification even when the
 * value is unchanged.
 */
using ProfileEditorDLL.Models;
using System;

namespace ProfileEditorDLL.ViewModels
{
    public class RecentFileViewModel : ViewModelBase
    {
        public RecentFileViewModel() { }

        private DateTime lastSaved;
        public DateTime LastSaved
        {
            get { return lastSaved; }
            set
            {
                lastSaved = value;
                // Also notifies LastSavedString, so bindings to that name refresh whenever the
                // save time changes.
                OnPropertyChanged("LastSaved", "LastSavedString");
            }
        }

        private String _FileName;
        public String FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                OnPropertyChanged("FileName");
            }
        }

        private String _FilePath;
        public String FilePath
        {
            get { return _FilePath; }
            set
            {
                _FilePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        private System.Windows.Media.ImageSource _SolutionIcon;
        public System.Windows.Media.ImageSource SolutionIcon
        {
            get { return _SolutionIcon; }
            set
            {
                _SolutionIcon = value;
                OnPropertyChanged("SolutionIcon");
            }
        }
    }
}
