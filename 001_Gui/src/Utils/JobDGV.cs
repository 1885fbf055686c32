/*
 * Keeps a grid of jobs in step with the jobs table and runs start, abort, edit, delete and create
 * actions on them. Every refresh calls JobsTableModel.GetAllJobs and refills the bound list in
 * place, so the grid's BindingSource stays attached to the same list. Each action calls
 * JobsTableModel, shows an error message if the call fails, then refreshes. The Start, Stop and
 * View Systems action items are enabled through the allow* predicates. Those predicates are
 * checked again on every selection change, and they need exactly one selected row.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SylaVex.Model;
using SylaVex.DatabaseObjects;
using Gui.Forms;

namespace Gui.Utils {
    /// <summary>
    /// custom DataGridView listing jobs, with actions to view their systems, start and abort them
    /// </summary>
    public class JobDGV : ConsoleDGV {
        /// <summary>
        /// Bound once in the constructor and refilled in place by RefreshItem; it is never
        /// replaced, so the binding keeps pointing at it.
        /// </summary>
        private BindingList<Job> jobs = new BindingList<Job>();
        /// <summary>
        /// These three action fields stay null until the end of the constructor, which is why the
        /// selection handler tests them before use.
        /// </summary>
        private ActionItem Start;
        private ActionItem Stop;
        private ActionItem ViewSystems;


        public JobDGV(NotifyOfError func)
            : base(null, SelectedColumn.JobColumns, func) {
            InitializeComponent();
            this.RefreshItem(null, null);

            BindingSource bindingSource = new BindingSource();
            bindingSource.DataSource = jobs;
            AutoGenerateColumns = false;
            this.DataSource = bindingSource;
            this.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ConsoleDGV_CellDoubleClick);
            ViewSystems = this.AddActionInternal(ScsStrings.Properties.Localised.Show_Systems, Properties.Resources.ShowSys, Keys.None, new EventHandler(this.ViewJobItems), false, true, false, null);
            Start = this.AddActionInternal(ScsStrings.Properties.Localised.Start_Job, Properties.Resources.play, Keys.None, new EventHandler(this.StartJob), false, true, false, null);
            Stop = this.AddActionInternal(ScsStrings.Properties.Localised.Abort_Job, Properties.Resources.abort1, Keys.None, new EventHandler(this.AbortJob), false, true, false, null);
            // Sets the initial enabled state from the current selection, since no selection change
            // has been handled yet.
            Start.Enabled = allowStart();
            Stop.Enabled = allowAbort();
            ViewSystems.Enabled = allowView();
        }


        /// <summary>
        /// Re-evaluates the three actions on each selection change; when a selection change is
        /// raised before the constructor assigns the fields, the null checks skip the update.
        /// </summary>
        protected override void ConsoleDGV_SelectionChanged(object sender, EventArgs e) {
            base.ConsoleDGV_SelectionChanged(sender, e);
            if (this.Start != null) this.Start.Enabled = allowStart();
            if (this.Stop != null) this.Stop.Enabled = allowAbort();
            if (this.ViewSystems != null) this.ViewSystems.Enabled = allowView();
        }

        private void ViewJobItems(object o, EventArgs e) {
            ViewJobItems();
        }
        public void ViewJobItems() {
            // Does nothing unless exactly one job is selected and that job has at least one
            // system.
            if (!allowView()) return;
            var job = (Job)this.SelectedRows[0].DataBoundItem;
            using (var viewer = new JobItemDGVViewer(job)) {
                viewer.ShowDialog();
            }
        }

        private void StartJob(object o, EventArgs e) { StartJob(); }
        private void AbortJob(object o, EventArgs e) { AbortJob(); }

        public override void RefreshItem(object o, EventArgs e) {
            // Shows the wait cursor around the parameterless refresh, which can take time because
            // it queries the database.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            this.RefreshItem();
            Cursor.Current = Cursors.Default;
        }
        public override void RefreshItem() {
            // Nothing is reloaded unless the base class flag selectedDGV is set; otherwise
            // RequireRefresh stays as it was.
            if (this.selectedDGV) {
                //get selected
                string oldSelected = "";
                bool single = false;
                // A selection is restored only when exactly one row was selected, matched by
                // WMIID; a multi-row selection is dropped.
                if (this.SelectedRows.Count == 1) {
                    single = true;
                    oldSelected = ((Job)this.SelectedRows[0].DataBoundItem).WMIID;
                }
                //perform the refresh as usual
                BindingList<Job> newJobs = new BindingList<Job>();
                string error;
                // An empty or null error means the query succeeded; the same string is passed to
                // errorNotifier at the end.
                JobsTableModel.GetAllJobs(ref newJobs, out error); 
                this.jobs.Clear();
                foreach (Job j in newJobs) {
                    this.jobs.Add(j);
                }
                RequireRefresh = false;


                // Clears any selection that the rebinding left behind, so that only the re-found
                // job ends up selected.
                foreach (DataGridViewRow r in this.SelectedRows) {
                    r.Selected = false;
                }

                if (single) {
                    foreach (DataGridViewRow r in this.Rows) {
                        if (oldSelected == ((Job)r.DataBoundItem).WMIID) {
                            r.Selected = true;
                            break;
                        }
                    }
                }
                // The notifier is called on success too, with false, so an error reported earlier
                // can be cleared.
                if (errorNotifier != null)
                    errorNotifier(!string.IsNullOrEmpty(error), error);
            }

        }

        /// <summary>
        /// Abort needs a single selected job in the INPROGRESS state.
        /// </summary>
        public bool allowAbort() {
            if (this.SelectedRows.Count != 1) return false;
            var job = (Job)this.SelectedRows[0].DataBoundItem;
            return job.state == Job.State.INPROGRESS;
        }

        /// <summary>
        /// Start needs a single selected job in the IDLE state.
        /// </summary>
        public bool allowStart() {
            if (this.SelectedRows.Count != 1) return false;
            var job = (Job)this.SelectedRows[0].DataBoundItem;
            return job.state == Job.State.IDLE;
        }

        public bool allowEdit() {
            return (this.SelectedRows.Count == 1);
        }

        public bool allowView() {
            return (this.SelectedRows.Count == 1 && ((Job)this.SelectedRows[0].DataBoundItem).AllSystemsCount != 0);
        }

        /// <summary>
        /// An empty selection cannot be deleted; any selected job in the INPROGRESS, ABORTING or
        /// LOADING state blocks the whole delete.
        /// </summary>
        public bool allowDelete() {
            if (this.SelectedRows.Count < 1) return false;
            foreach (DataGridViewRow r in this.SelectedRows) {
                var job = (Job)r.DataBoundItem;
                if (job.state == Job.State.INPROGRESS || job.state == Job.State.ABORTING || job.state == Job.State.LOADING) return false;
            }
            return true;
        }

        /// <summary>
        /// Expects at least one selected row and acts only on the first one; the Start button is
        /// enabled only when allowStart holds.
        /// </summary>
        public void StartJob() {
            SylaVex.Utils.Utils.SetWaitCursor();
            string error;
            Job j = (Job)this.SelectedRows[0].DataBoundItem;
            if (!JobsTableModel.StartJob(j, out error)) {
                AMT_SW_GUI.MessageManager.ShowErrorMessage(error, ScsStrings.Properties.Localised.OPERATION_STATE_FAILED);
            }
            // Refreshes whether or not the start succeeded, so the grid shows the job's current
            // state.
            RefreshItem();
            SylaVex.Utils.Utils.SetDefaultCursor();
        }

        /// <summary>
        /// Same pattern as StartJob, applied to the first selected row through
        /// JobsTableModel.Abort.
        /// </summary>
        public void AbortJob() {
            SylaVex.Utils.Utils.SetWaitCursor();
            string error;
            Job j = (Job)this.SelectedRows[0].DataBoundItem;
            if (!JobsTableModel.Abort(j, out error)) {
                AMT_SW_GUI.MessageManager.ShowErrorMessage(error, ScsStrings.Properties.Localised.OPERATION_STATE_FAILED);
            }
            RefreshItem();
            SylaVex.Utils.Utils.SetDefaultCursor();
        }

        /// <summary>
        /// Opens the definition form on the first selected job; the database is updated only when
        /// the form returns OK.
        /// </summary>
        public void EditItem() {
            var selectedJob = (Job)this.SelectedRows[0].DataBoundItem;
            using (var createForm = new JobDefinitionForm(selectedJob, false)) {
                if (createForm.ShowDialog() == DialogResult.OK) {
                    SylaVex.Utils.Utils.SetWaitCursor();
                    string error;
                    // The form's TheJob is saved, not the selected row object, so the form decides
                    // what gets written.
                    Job j = createForm.TheJob;
                    if (!JobsTableModel.UpdateJob(j, out error)) {
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(error, ScsStrings.Properties.Localised.OPERATION_STATE_FAILED);
                    }
                    RefreshItem();
                    SylaVex.Utils.Utils.SetDefaultCursor();
                }
            }
        }
        protected override void EditItem(object sender, EventArgs e) {
            EditItem();
        }
        public override void ViewItem(object sender, EventArgs e) {
        ViewJobItems();
        }

        /// <summary>
        /// The grid's built-in delete action is routed to the confirming DeleteItem below.
        /// </summary>
        protected override void DeleteItem(object o, EventArgs e) {
            DeleteItem();
        }

        public void DeleteItem() {
            if (SelectedRows.Count == 0)
                return;
            // Nothing is deleted unless the user answers Yes.
            if (AMT_SW_GUI.MessageManager.ShowWarningMessage(ScsStrings.Properties.Localised.DELETE_JOBS_APPROVE, ScsStrings.Properties.Localised.DELETE_CONFIRMATION, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            SylaVex.Utils.Utils.SetWaitCursor();
            //simple call to database in a foreach
            foreach (DataGridViewRow item in this.SelectedRows) {
                var platformItem = (Job)item.DataBoundItem;
                string error;
                if (!JobsTableModel.DeleteJob(platformItem, out error)) {
                    AMT_SW_GUI.MessageManager.ShowErrorMessage(error, ScsStrings.Properties.Localised.OPERATION_STATE_FAILED);
                }
            }
            this.RefreshItem();
            SylaVex.Utils.Utils.SetDefaultCursor();
        }

        public void NewItem() {
            // The form is given no job here, unlike EditItem, which passes the selected job.
            using (JobDefinitionForm createForm = new JobDefinitionForm(null,true)) {
                if (createForm.ShowDialog() == DialogResult.OK) {
                    //create the object
                    Job j = createForm.TheJob;
                    string error;
                    if (!JobsTableModel.CreateJob(j, out error)) {
                        // The localised prefix and the model's error go on separate lines of the
                        // message.
                        AMT_SW_GUI.MessageManager.ShowErrorMessage(ScsStrings.Properties.Localised.Failed_to_create_job_ + "\n" + error, ScsStrings.Properties.Localised.OPERATION_STATE_FAILED);
                        // When creation fails the method returns without refreshing, so the grid
                        // stays as it was.
                        return;
                    }
                    SylaVex.Utils.Utils.SetWaitCursor();
                    this.RefreshItem();
                    SylaVex.Utils.Utils.SetDefaultCursor();
                }
            }
        }
        public override void NewItem(object o, EventArgs e) {
            NewItem();
        }
        private void InitializeComponent() {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // JobDGV
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
