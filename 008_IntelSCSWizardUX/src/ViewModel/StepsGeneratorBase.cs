/*
 * Decides the order of wizard steps from a map in which each step points to a function that
 * returns the step after it. The first key the dictionary enumerates is the first step, and a null
 * result marks the end. GetNextStep and GetPrevStep keep a stack of shown steps plus the current
 * step. Init must run before any step is requested; it also relays each step's busy-message
 * requests through ShowModal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Intel.SCS.WizardUX.Properties;
using Intel.SCSUICommons.Controls;

namespace Intel.SCS.WizardUX.ViewModel
{
    public abstract class StepsGeneratorBase
    {
        protected Dictionary<StepViewModel, Func<StepViewModel>> _StepsDic;

        /// <summary>
        /// History of shown steps with the current step on top; going back pops it.
        /// </summary>
        protected Stack<StepViewModel> _Steps = new Stack<StepViewModel>();

        protected StepViewModel _CurrentStep;

        public abstract string Title { get; }

        public event Action<bool, string> ShowModal;

        /// <summary>
        /// Both branches return a callable action, so callers need no null check.
        /// </summary>
        public Action OnIllegalClose
        {
            get
            {
                if (_CurrentStep == null) return () => { };
                return _CurrentStep.OnIllegalClose ?? (() => { });
            }
        }

        public virtual Action OnClosing
        {
            get
            { return () => { }; }
        }

        public virtual bool CanClose
        {
            get
            { return true; }
        }

        public virtual StepViewModel GetCancelStep()
        {
            return null;
        }

        public virtual StepViewModel GetNextStep()
        {
            // The current step's function runs at this moment, so the next step can depend on
            // choices made on that step.
            var step = _CurrentStep == null ? _StepsDic.Keys.First() : _StepsDic[_CurrentStep]();
            _CurrentStep = step;
            _Steps.Push(step);
            return step;
        }

        protected void Init(Dictionary<StepViewModel, Func<StepViewModel>> pSteps)
        {
            _StepsDic = pSteps;
            // Only steps present as keys relay their busy messages through this generator.
            _StepsDic.Keys.ToList().ForEach(x => x.RaiseShowModal += x_RaiseShowModal);
        }

        protected virtual void x_RaiseShowModal(bool arg1, string arg2)
        {
            if (ShowModal != null) ShowModal(arg1, arg2);
        }

        public virtual StepViewModel GetPrevStep()
        {
            // If the stack is empty after the pop, the current step stays as it was and is
            // returned.
            _Steps.Pop();
            _CurrentStep = _Steps.Count > 0 ? _Steps.Peek() : _CurrentStep;
            return _CurrentStep;
        }

        public virtual bool CurrentIsLast()
        {
            // Calls the current step's function; with A→B and B→null, this is true only on B. A
            // step missing from the map is never last.
            return _CurrentStep != null &&
                _StepsDic.ContainsKey(_CurrentStep) &&
                _StepsDic[_CurrentStep]() == null;
        }

        public virtual bool HasPreviousStep()
        {
            // More than one entry is needed, because the top entry is the current step itself.
            return _Steps != null && _Steps.Count > 1;
        }

        public virtual bool CurrentIsFirst()
        {
            return _Steps.Count <= 1;
        }

        /// <summary>
        /// The base throws; MainViewModel.Close calls this on the Confirmation step, so generators
        /// that reach that step override it.
        /// </summary>
        public virtual bool IsNonDBMode()
        {
            throw new NotImplementedException();
        }
    }
}
