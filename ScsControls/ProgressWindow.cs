using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// Runs a long operation while it shows: the given delegate, (BackgroundWorker worker,
    /// DoWorkEventArgs e, object[] args), runs with the args on a worker. The window closes when it
    /// ends, with OK, or Cancel when cancelled; an exception that it threw is kept in ExceptionCaught.
    /// </summary>
    public class ProgressWindow : Form
    {
        private readonly Delegate function;
        private readonly object[] args;
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private readonly ProgressBar bar;

        public Exception ExceptionCaught { get; private set; }

        /// <param name="allowCancel">A Cancel button asks the operation to stop.</param>
        /// <param name="showProgress">The bar shows the progress that the operation reports, rather than running.</param>
        public ProgressWindow(Delegate function, object[] args, string title, string text, bool allowCancel, bool showProgress)
        {
            this.function = function;
            this.args = args;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, allowCancel ? 110 : 80);

            Controls.Add(new Label { Text = string.IsNullOrEmpty(text) ? title : text, Location = new Point(12, 12), Size = new Size(336, 20) });
            bar = new ProgressBar { Location = new Point(12, 40), Size = new Size(336, 20), Style = showProgress ? ProgressBarStyle.Continuous : ProgressBarStyle.Marquee };
            Controls.Add(bar);
            if (allowCancel)
            {
                Button cancel = new Button { Text = ScsStrings.Properties.Localised.Cancel, Location = new Point(273, 72), Size = new Size(75, 25) };
                cancel.Click += (s, e) => worker.CancelAsync();
                Controls.Add(cancel);
            }

            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = allowCancel;
            worker.DoWork += (s, e) =>
            {
                try
                {
                    this.function.DynamicInvoke(worker, e, this.args);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionCaught = ex.InnerException ?? ex;
                }
            };
            worker.ProgressChanged += (s, e) => bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, e.ProgressPercentage));
            worker.RunWorkerCompleted += (s, e) =>
            {
                DialogResult = e.Cancelled ? DialogResult.Cancel : DialogResult.OK;
                Close();
            };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            worker.RunWorkerAsync();
        }
    }
}
