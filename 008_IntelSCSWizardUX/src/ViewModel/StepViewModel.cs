/*
 * Base for each wizard page: holds the step's view, name, button visibility and texts, and whether
 * the page has finished its work. MainViewModel calls InitilizeInfo each time the page is shown
 * and ValidateInfo when Next is pressed. The step answers through postActionDone: true to move on,
 * or false with a message to stay. By default a step can close, go back, cancel and go next,
 * counts as done, and passes validation at once.
 */
using System.Windows;
using Intel.SCS.WizardUX.View;
using Intel.SCS.WizardUX.Properties;

namespace Intel.SCS.WizardUX.ViewModel
{
    public abstract class StepViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts true, so a step without work of its own counts as done; LicenseAgreementViewModel
        /// sets it to false.
        /// </summary>
        private bool _executionDone = true;

        public abstract string NextButtonText { get; }
        
        public BaseStepView StepUserControl { get; set; }

        public bool ExecutionDone
        {
            get
            {
                return _executionDone;
            }
            set
            {
                _executionDone = value;
                OnPropertyChanged("ExecutionDone");
            }
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Stays null unless a derived step sets it; the generator then substitutes a no-op.
        /// </summary>
        public virtual System.Action OnIllegalClose { get; protected set; }

        public bool CanClose { get; protected set; }
        public bool ShowBack { get; protected set; }
        public bool ShowNext { get; protected set; }

        public StepViewModel(string pName)
        {
            ShowBack = true;
            CanClose = true;
            Name = pName;
            ExecutionDone = true;
            ShowCancel = true;
            ShowNext = true;
        }

        /// <summary>
        /// res is the outcome; MainViewModel shows error only when res is false and error is not
        /// empty.
        /// </summary>
        public delegate void PostActionDone(bool res, string error);
        public event PostActionDone postActionDone;

        /// <summary>
        /// With no subscriber the result is dropped, so a step's result only has an effect once
        /// MainViewModel has shown that step.
        /// </summary>
        protected void OnPostActionDone(bool res, string error)
        {
            if (postActionDone != null)
            {
                postActionDone(res, error);
            }
        }

        protected void OnPostActionDone(bool res)
        {
            OnPostActionDone(res, string.Empty);
        }

        private string _nextTooltipText;
        public string NextTooltipText
        {
            get
            {
                return _nextTooltipText;
            }
            set
            {
                // ShowNextTooltip is computed from this text, so both names are raised.
                _nextTooltipText = value;
                OnPropertyChanged("NextTooltipText");
                OnPropertyChanged("ShowNextTooltip");
            }
        }
        
        public Visibility ShowNextTooltip
        {
            get
            {
                // Null or "" gives Hidden rather than Collapsed, so the tooltip still keeps its
                // layout space.
                if (string.IsNullOrEmpty(NextTooltipText))
                {
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public virtual string CancelButtonText
        {
            get
            {
                return Resources.ButtonCancel;
            }
        }

        public bool ShowCancel { get; protected set; }

        /// <summary>
        /// validate the step information.
        /// on success the wizard moves on to the next step
        /// </summary>
        public virtual void ValidateInfo(object param)
        {
            // A base step has nothing to check, so it reports success at once and the wizard moves
            // on.
            OnPostActionDone(true, string.Empty);
        }

        /// <summary>
        /// Gets called when the step becume visible, can be
        /// used to load information in the step.
        /// </summary>
        public virtual bool InitilizeInfo(out string err)
        {
            err = string.Empty;
            return true;
        }
    }
}
