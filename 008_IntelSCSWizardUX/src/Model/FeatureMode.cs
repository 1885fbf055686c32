/*
 * Holds one selectable mode of a feature: a name, an optional description, an on/off Value and
 * whether the user may pick it. Setting Value or CanChooseThisMode raises PropertyChanged so bound
 * WPF controls refresh.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Intel.SCS.WizardUX.Model
{
    public class FeatureMode : INotifyPropertyChanged
    {
        private bool _value;

        private FeatureMode()
        {

        }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Leaves Value false and CanChooseThisMode true.
        /// </summary>
        public FeatureMode(string name, string desc)
        {
            Name = name;
            Description = desc;
        }

        /// <summary>
        /// Writes the field directly, so no PropertyChanged is raised during construction;
        /// Description stays null.
        /// </summary>
        public FeatureMode(string name, bool value)
        {
            Name = name;
            _value = value;
        }

        public bool Value 
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
                // Raised on every set, even when the new value equals the old one.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                }
            }
        }

        public bool CanChooseThisMode
        {
            get
            {
                return _CanChooseThisMode;
            }

            set
            {
                _CanChooseThisMode = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CanChooseThisMode"));
                }
            }
        }

        /// <summary>
        /// Starts true, so every mode is selectable until a caller clears it.
        /// </summary>
        private bool _CanChooseThisMode = true;
        

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
