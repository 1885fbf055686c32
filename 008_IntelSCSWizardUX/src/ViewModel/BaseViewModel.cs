/*
 * Base for the wizard's view models: raises PropertyChanged for one or several property names, and
 * sends show or hide requests for a busy message through RaiseShowModal. MainViewModel subscribes
 * to its own event and the steps generator subscribes to each step's event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Intel.SCS.WizardUX.Model;
using Intel.SCS.WizardUX.View;
using Intel.SCSUICommons.Commands;

namespace Intel.SCS.WizardUX.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<bool, string> RaiseShowModal;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Raises one notification per name, in order; an empty array raises none.
        /// </summary>
        protected virtual void OnPropertyChanged(params string[] propertiesNames)
        {
            foreach (string s in propertiesNames)
            {
                OnPropertyChanged(s);
            }
        }

        /// <summary>
        /// Does nothing when there is no subscriber.
        /// </summary>
        protected void ShowModal(bool toShow, string strToShow)
        {
            if (RaiseShowModal != null) RaiseShowModal(toShow, strToShow);
        }
    }
}
