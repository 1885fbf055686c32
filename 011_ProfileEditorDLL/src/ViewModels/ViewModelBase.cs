/*
 * Base class for view models. OnPropertyChanged raises PropertyChanged once per given name, in
 * order, so a single call can refresh several bindings; nothing is raised when no handler is
 * attached.
 */
using System.ComponentModel;

namespace ProfileEditorDLL.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(params string[] propertyNames)
        {
            if (PropertyChanged != null)
            {
                foreach (string n in propertyNames)
                {
                    PropertyChangedEventArgs args = new PropertyChangedEventArgs(n);
                    PropertyChanged(this, args);
                }
            }
        }
    }
}
