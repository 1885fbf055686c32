/*
 * Runs a caller-supplied ThreadStart on a background thread and hands any exception it throws back
 * to the calling thread. The worker lambdas catch exceptions and raise a private event whose
 * handler stores them in _Exception, which the calling method then rethrows. RunWithTimeout blocks
 * for up to timeOut seconds, aborting the worker and throwing TimeoutException if it is still
 * running. RunInBGThread shows a modal message through ViewModelEventAggregator, starts the worker
 * and returns; the worker hides the modal when the action ends.
 */
using System;
using System.Threading;

namespace ProfileEditorDLL
{
    /// <summary>
    /// A class for creating and tearing multithreads
    /// </summary>
    class ThreadInvoker
    {
        private delegate void ExceptionEventHandler(Exception ex);
        /// <summary>
        /// Written by the event handler on the worker thread and read by the calling thread; each
        /// Run method clears it first so an earlier failure is not rethrown.
        /// </summary>
        private Exception _Exception;
        private event ExceptionEventHandler _ExceptionOccured;

        /// <summary>
        /// Invokes a function specifing the exception
        /// </summary>
        /// <param name="ex">exceptions expected</param>
        protected virtual void OnExceptionOccured(Exception ex)
        {
            if (_ExceptionOccured != null)
            {
                _ExceptionOccured(ex);
            }
        }

        /// <summary>
        /// runs a process with a given time-out
        /// </summary>
        /// <param name="action">action to be performed</param>
        /// <param name="timeOut">time alloted for the process to complete</param>
        internal void RunWithTimeout(ThreadStart action, int timeOut)
        {
            _Exception = null;

            // Subscribing routes exceptions caught on the worker into _Exception through
            // ThreadInvoker__ExceptionOccured.
            _ExceptionOccured += new ExceptionEventHandler(ThreadInvoker__ExceptionOccured);

            Thread thread = new Thread(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        this.OnExceptionOccured(ex);
                    }
                });

            // A background thread does not keep the process alive if the application exits while
            // the action is still running.
            thread.IsBackground = true;
            thread.Start();

            // timeOut is in seconds, so 30 gives a 30000 ms wait; Join returns false if the thread
            // is still running at that point.
            bool flgNormalTermination = thread.Join(timeOut * 1000);
            if (!flgNormalTermination)
            {
                thread.Abort();
                string timeoutMessage = ProfileEditorDLL.Properties.Resources.PluginTimeout;
                // The resource text is formatted with timeOut as its argument; a null resource
                // gives TimeoutException its default message.
                throw new TimeoutException(timeoutMessage == null ? null : string.Format(timeoutMessage, timeOut));
            }
            else if (_Exception != null)
            {
                // Reached only after Join returned true, so the worker has finished and any
                // exception it stored is already set.
                throw _Exception;
            }
        }

        void ThreadInvoker__ExceptionOccured(Exception ex)
        {
            this._Exception = ex;
        }

        /// <summary>
        /// invokes a thread on the background
        /// </summary>
        /// <param name="modalText">modal text</param>
        /// <param name="action">action to be performed</param>
        internal void RunInBGThread(string modalText, ThreadStart action)
        {
            _Exception = null;

            _ExceptionOccured += new ExceptionEventHandler(ThreadInvoker__ExceptionOccured);

            Thread thread = new Thread(() =>
                {
                    try
                    {
                        action();
                        ViewModels.ViewModelEventAggregator.ShowModal(false, "");
                    }
                    catch (Exception ex)
                    {
                        // The modal is hidden on the failure path as well, before the exception is
                        // stored.
                        ViewModels.ViewModelEventAggregator.ShowModal(false, "");
                        this.OnExceptionOccured(ex);
                    }
                });

            thread.IsBackground = true;

            // The modal is shown before the thread starts, so the worker's hide call cannot run
            // before this show.
            ViewModels.ViewModelEventAggregator.ShowModal(true, modalText);

            thread.Start();

            if (_Exception != null)
            {
                throw _Exception;
            }
        }
    }
}
