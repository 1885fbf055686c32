/*
 * Drives the wizard: holds the current step and a StepsGeneratorBase that decides step order, and
 * exposes the Next, Back, Cancel and closing commands to the window. SetStepsGenerator must be
 * called before Start, which subscribes to the generator's busy-message event and shows the first
 * step. Next asks the step to validate, and the step answers through postActionDone.
 * UCPostActionDone handles that answer by showing an error, advancing, or closing after the last
 * step. Busy messages from steps and from this object end up in ToShowModal and ModalText.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Intel.SCSUICommons.Commands;
using Intel.SCSUICommons.Controls;
using System.Reflection;
using Intel.SCS.WizardUX.Properties;

namespace Intel.SCS.WizardUX.ViewModel
{
    public class MainViewModel : BaseViewModel
    {
        private StepsGeneratorBase _stepsGenerator;
        private StepViewModel _currentStep;
        protected bool _ShowModal;

        #region Delegates
        /// <summary>
        /// Matches ShowNextStep so that method can be passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void ShowNextStepDel(out string error);
        #endregion

        public event EventHandler RequestClose;

        public StepViewModel CurrentStep
        {
            get { return _currentStep; }
            set
            {
                _currentStep = value;
                OnPropertyChanged("CurrentStep");
            }
        }

        public string Title
        {
            get { return _stepsGenerator.Title; }
        }

        public bool ShowBack
        {
            // Needs both more than one step in the generator's history and the current step's own
            // ShowBack.
            get { return _stepsGenerator != null && (_stepsGenerator.HasPreviousStep() && CurrentStep.ShowBack); }
        }

        public bool ShowNext
        {
            get
            {
                return CurrentStep != null && CurrentStep.ShowNext;
            }
        }

        public string ModalText { get; private set; }

        public string InstallerVersion
        {
            get
            {
                return Resources.Version__ + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
            }
        }

        public bool ToShowModal
        {
            get { return _ShowModal; }
            private set { _ShowModal = value; OnPropertyChanged("ToShowModal"); }
        }

        public MainViewModel()
        {
            // Subscribing to its own event means ShowModal calls made from this object also update
            // the overlay.
            RaiseShowModal += _stepsGenerator_ShowModal;
        }

        internal void Start()
        {
            // Reads _stepsGenerator, so SetStepsGenerator must already have run.
            _stepsGenerator.ShowModal += _stepsGenerator_ShowModal;
            string error;
            ShowNextStep(out error);
        }

        void _stepsGenerator_ShowModal(bool toShow, string Text)
        {
            ToShowModal = toShow;
            ModalText = Text;
            OnPropertyChanged("ToShowModal","ModalText");
        }

        public ICommand Next
        {
            get
            {
                // A new command is built on each get. Focusing the passed element takes focus from
                // a text box still being edited, which commits bindings that update on lost focus,
                // before the step validates.
                return new RelayCommand(o =>
                    {
                        if (o is FrameworkElement)
                            (o as FrameworkElement).Focus();
                        CurrentStep.ValidateInfo(o);
                    });
            }
        }

        private void UCPostActionDone(bool res, string error)
        {

            // Uses the application's dispatcher when there is one, otherwise the dispatcher of the
            // calling thread.
            Dispatcher dispatcher = Application.Current == null ? System.Windows.Threading.Dispatcher.CurrentDispatcher : Application.Current.Dispatcher;

            if (!res)
            {
                // A failure with an empty message keeps the wizard on this step without showing
                // anything.
                if (error != "")
                {
                    dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => MessageBoxView.Error(error)));
                }
            }
            else
            {
                bool isLast = false;
                // CurrentIsLast runs the current step's next-step function; a null result means
                // there is no further step, so the wizard closes instead of advancing.
                dispatcher.Invoke(new Action(() => isLast = _stepsGenerator.CurrentIsLast()));
                if (isLast)
                {
                    Close();
                }
                else
                {
                    var s = new ShowNextStepDel(ShowNextStep);
                    dispatcher.Invoke(s, error);
                }
            }
        }

        private void ShowNextStep(out string error)
        {
            // The generator pushes the returned step onto its history stack.
            CurrentStep = _stepsGenerator.GetNextStep();
            // Removing the handler before adding it leaves exactly one, even when a step is shown
            // again after Back and Next, so one result is never handled twice.
            CurrentStep.postActionDone -= UCPostActionDone;
            CurrentStep.postActionDone += UCPostActionDone;
            // Raised before InitilizeInfo, so the new step is already bound when it starts
            // loading.
            OnPropertyChanged("CurrentStep", "CurrentIsLast", "ShowCancel", "ShowNext", "ShowBack", "PageTitle",
                "NextTooltipText", "ShowNextTooltip", "CloseCommand", "CloseFailCommand", "CurrentStep.ExecutionDone");
            CurrentStep.InitilizeInfo(out error);

        }

        /// <summary>
        /// Outside the step named Confirmation, or when the generator reports non-DB mode, this
        /// asks the window to close. On Confirmation it instead shows the generator's cancel step
        /// in its place, wired and initialised like any other step.
        /// </summary>
        private void Close()
        {
            // Verify that request close is not null.
            if (RequestClose != null)
            {
                // On the confirmation step the current step is replaced
                // with the cancel step.
                if (CurrentStep.Name != "Confirmation" || _stepsGenerator.IsNonDBMode())
                {
                    RequestClose(this, new EventArgs());
                    return;
                }

                CurrentStep = _stepsGenerator.GetCancelStep();

                if (CurrentStep == null)
                {
                    // A generator that reaches this branch must supply a cancel step; a null step
                    // ends in an exception.
                    throw new NotImplementedException();
                }

                CurrentStep.postActionDone -= UCPostActionDone;
                CurrentStep.postActionDone += UCPostActionDone;
                OnPropertyChanged("CurrentStep", "CurrentIsLast", "ShowCancel", "ShowNext", "ShowBack", "PageTitle", "NextTooltipText", "ShowNextTooltip", "CloseCommand", "CloseFailCommand", "CurrentStep.ExecutionDone");
                string error;
                CurrentStep.InitilizeInfo(out error);
            }
        }

        public ICommand Back
        {
            get
            {
                return new RelayCommand(o =>
                {
                    // GetPrevStep pops the current step and returns the one below it; if the
                    // history held only one entry, the same step comes back.
                    CurrentStep = _stepsGenerator.GetPrevStep();
                    if (CurrentStep == null)
                    {
                        return;
                    }

                    // Unlike ShowNextStep, this does not subscribe to postActionDone again; the
                    // step kept its handler from when it was first shown.
                    OnPropertyChanged("CurrentStep", "CurrentIsLast", "ShowCancel", "ShowBack", "PageTitle", "NextTooltipText", "ShowNextTooltip");
                    string error;
                    CurrentStep.InitilizeInfo(out error);

                });
            }
        }

        public ICommand Cancel
        {
            get
            {
                return new RelayCommand(o => Close());
            }
        }

        public ICommand ClosingCommand 
        {
            get 
            {
                // The window's Closing handler runs this only when CanExecute is true, that is,
                // when both the step and the generator allow closing; it then fetches the
                // generator's OnClosing action and invokes it.
                return new RelayCommand(o =>
                { 
                    if(CurrentStep.CanClose)
                    {
                        _stepsGenerator.OnClosing();
                    }

                }, 
                o => { return CurrentStep.CanClose && _stepsGenerator.CanClose; });
            }
        }

        public void SetStepsGenerator(StepsGeneratorBase generator)
        {
            _stepsGenerator = generator;
        }

        public System.Windows.Input.ICommand CancelClosingCommand
        {
            get 
            {
                // Without a generator the command does nothing; otherwise it runs the current
                // step's OnIllegalClose, or a no-op if the step has none.
                return new RelayCommand(_stepsGenerator == null ? new Action<object>(o => { }) : o => _stepsGenerator.OnIllegalClose(),
                o => { return true; }); 
            }
        }
    }
}
