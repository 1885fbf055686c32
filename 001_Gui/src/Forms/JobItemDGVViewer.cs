/*
 * Shows every item of one job in a grid, lets the user narrow it by item state and by system UUID,
 * FQDN or IP, and previews one system beside the grid. The grid is built from the job's SQL
 * string; a search ANDs the system and state filters onto it and runs the query again. The grid
 * reports errors through RecordRefreshError, and PutErrorIfRequired must run after each
 * RefreshItem to show or clear the error label. Preview controls arrive through PasteForm, wait in
 * a two-slot queue, and are swapped into pnlSystemPreview by the FormEater timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using SylaVex.Common;
using Gui.Utils;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using Platform = SylaVex.DatabaseObjects.Platform;
using SylaVex.Common.WMIConstants;
using ScsStrings.Properties;
using SylaVex.Model;

namespace Gui.Forms
{
    /// <summary>
    /// The Form that displays all the systems in a Job and their job progress state
    /// </summary>
    public partial class JobItemDGVViewer : BaseForm
    {
        /// <summary>
        /// Grid that runs the job-item query; a search replaces its SQLFilter before each refresh.
        /// </summary>
        private Utils.JobItemsDGV jobsDGV;

        /// <summary>
        /// Last error message we have that tells us something wrong happened with the refresh
        /// </summary>
        private string lastError = string.Empty;

        /// <summary>
        /// The timer that waits for the next view to be loaded before destroying the last
        /// </summary>
        private System.Windows.Forms.Timer FormEater;

        /// <summary>
        /// Lock for some flow control logic in the 2 functions below
        /// </summary>
        private object PasteLock = new object();
        /// <summary>
        /// Holds the user controls waiting to be pasted, to allow the form to be eaten as they're being loaded
        /// </summary>
        private UserControl[] pasteArgs = new UserControl[2];
        /// <summary>
        /// Double checks the lock object
        /// </summary>
        private object PasteTimerLock = new object();

        /// <summary>
        /// Passed by ref to JobsTableModel.ViewState in UpdateWarning, so that call may replace
        /// this reference with a newer one.
        /// </summary>
        private SylaVex.DatabaseObjects.Job job;

        /// <summary>
        /// Set only by RecordRefreshError, which the grid calls during RefreshItem; read right
        /// after each refresh to decide between the error label and the truncation note.
        /// </summary>
        private bool hasError;
        /// <summary>
        /// The error label now inside pnlDGV, kept so the next PutErrorIfRequired can remove it
        /// before adding a new one.
        /// </summary>
        private AMT_Lable errorLabel;

        /// <summary>
        /// True when the last search filtered by system. UpdateWarning then hides the note, because
        /// the job's per-state counts cover the whole job and not the matched systems.
        /// </summary>
        private bool searchesByAMTs;
        /// <summary>
        /// Set when any search text box changes, so Refresh reruns the search instead of reusing
        /// the old filter.
        /// </summary>
        private bool retestAMTs;

        /// <summary>
        /// Set when any state check box changes; Refresh then reruns the search, as with
        /// retestAMTs.
        /// </summary>
        private bool checkBoxesTouched;

        /// <summary>
        /// Initializes
        /// </summary>
        public JobItemDGVViewer(Job j)
            : base()
        {
            InitializeComponent();
            this.HelpID = "7530";
            this.helpBtnUC1.HelpPath = this.HelpID;
            job = j;
        
            // The retest argument is true only when the job is idle. The error callback is passed
            // here, so hasError is already set when the first RefreshItem returns.
            jobsDGV = new Utils.JobItemsDGV(
                                SQLConverter.GetJobSQLString(job),                      // SQL String
                                j.state == Job.State.IDLE,                               // Retest Systems
                                new Utils.JobItemsDGV.NotifyMe(PasteForm),              // PasteForm delegate
                                new Utils.ConsoleDGV.NotifyOfError(RecordRefreshError)); // Error handling

            jobsDGV.SelectedDGV = true;
            this.pnlDGV.Controls.Add(jobsDGV);
            // RefreshItem must come before PutErrorIfRequired, which reads the hasError and
            // lastError values the refresh reports.
            jobsDGV.RefreshItem();
            PutErrorIfRequired();

            // Starts disabled; PasteForm turns it on, and Paste_Tick turns it off once the queue
            // is empty.
            FormEater = new System.Windows.Forms.Timer()
                            { Interval = 10 };
            FormEater.Tick += new EventHandler(Paste_Tick);
            FormEater.Enabled = false;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The truncation note compares counts with the grid's row count, which means nothing
            // after a failed load.
            if (!hasError)
                UpdateWarning();
        }

        private void btnOk_Click_1(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void sbtnRefresh_Click(object sender, EventArgs e)
        {
            // Changed inputs mean the grid no longer matches the filter on screen, so the whole
            // search runs again.
            if ((retestAMTs) || (checkBoxesTouched))
            {
                btnDoSearch_Click(null, null);
                return;
            }

            SylaVex.Utils.Utils.SetWaitCursor();
            jobsDGV.RefreshItem();
            PutErrorIfRequired();

            if (!hasError)
            {
                UpdateWarning();
            }
            SylaVex.Utils.Utils.SetDefaultCursor();
        }

        /// <summary>
        /// Shows the note when the checked states hold more items than the grid shows. Waiting is
        /// whatever no other state counts. Example: 500 systems, 20 in progress, 300 succeeded, the
        /// rest 0, so 180 are waiting; with Waiting and Success checked that sums to 480, and if
        /// the grid holds 200 rows the note appears.
        /// </summary>
        private void UpdateWarning()
        {
            if (searchesByAMTs)
            {
                this.lblWarning.Visible = this.pictureBox1.Visible = false;
                return;
            }

            string error;
            // Without fresh job counts the sum can't be trusted, so the note is hidden.
            if (! JobsTableModel.ViewState(ref this.job, out error))
            {
                this.lblWarning.Visible = this.pictureBox1.Visible = false;
                return;
            }

            UInt32 itemsInJob = 0;
            itemsInJob += (UInt32)((chbxWaiting.Checked) ? job.AllSystemsCount - job.AbortCount - job.FailCount - job.InProgressCount - job.InRetryCount - job.SuccessCount - job.SuccessWarningCount : 0);
            itemsInJob += (UInt32)((chbxInProg.Checked)  ? job.InProgressCount : 0);
            itemsInJob += (UInt32)((chbxSuccess.Checked) ? job.SuccessCount : 0);
            itemsInJob += (UInt32)((chbxFailedOnce.Checked) ? job.InRetryCount : 0);
            itemsInJob += (UInt32)((chbxFailed.Checked)  ? job.FailCount : 0);
            itemsInJob += (UInt32)((chbxAborted.Checked) ? job.AbortCount : 0);
            itemsInJob += (UInt32)((chbxSuccessWarning.Checked) ? job.SuccessWarningCount : 0);
            this.lblWarning.Visible = this.pictureBox1.Visible = (itemsInJob > jobsDGV.RowCount);
            // The text is set even when the note is hidden, so it always holds the current row
            // count.
            this.lblWarning.Text = string.Format(Localised.Note__Too_many_results_found__only_first__0__items_displayed__Please_narrow_your_search_criteria_, jobsDGV.RowCount);
        }

        /// <summary>
        /// At most two controls wait: the first call fills slot 0, and later calls overwrite slot 1
        /// while slot 0 is full, so only the newest pending preview is kept. A null argument with
        /// an empty slot 0 makes the next tick just clear the preview.
        /// </summary>
        public void PasteForm(UserControl userControl)
        {
            lock (PasteLock)
            {
                if (pasteArgs[0] != null)
                {
                    pasteArgs[1] = userControl;
                }
                else
                {
                    pasteArgs[0] = userControl;
                }

            }

            // The swap happens on a timer tick, not here, so controls are added to the panel from
            // the form's own message loop.
            FormEater.Enabled = true;
        }


        /// <summary>
        /// Each tick handles one step. It disposes the shown preview and adds the control in slot
        /// 0, then moves slot 1 down and stops the timer if nothing is left. With slot 0 empty it
        /// only clears the preview and stops.
        /// </summary>
        private void Paste_Tick(object sender, EventArgs e)
        { 
            lock (PasteTimerLock)
            {
                UserControl pasteThis = pasteArgs[0];
                if (pasteThis != null)
                {
                    if (pnlSystemPreview.Controls.Count > 0)
                    {
                        // The panel holds only controls added here, so index 0 is the shown
                        // preview.
                        UserControl lastControl = (UserControl)pnlSystemPreview.Controls[0];
                        pnlSystemPreview.Controls.RemoveAt(0);
                        lastControl.Dispose();
                    }
                    pnlSystemPreview.Controls.Add(pasteThis);
                    pasteThis.Visible = true;

                    lock (PasteLock)
                    {
                        pasteArgs[0] = pasteArgs[1];
                        pasteArgs[1] = null;
                        if (pasteArgs[0] == null)
                        {
                            FormEater.Enabled = false;
                        }
                    }
                }
                else
                {
                    if (pnlSystemPreview.Controls.Count > 0)
                    {
                        UserControl lastControl = (UserControl)pnlSystemPreview.Controls[0];
                        pnlSystemPreview.Controls.RemoveAt(0);
                        lastControl.Dispose();
                    }

                    this.FormEater.Enabled = false;
                }
            }
        }

        private void btnDoSearch_Click(object sender, EventArgs e)
        {
            // Stays disabled until a check box or text box changes again.
            this.btnDoSearch.Enabled = false;
            SylaVex.Utils.Utils.SetWaitCursor();

            this.retestAMTs = this.checkBoxesTouched = false;

            string platformsFilter = string.Empty;
            if ((!String.IsNullOrEmpty(txbUUID.Text)) ||
                (!String.IsNullOrEmpty(txbAMTFQDN.Text)) ||
                (!String.IsNullOrEmpty(txbIP.Text)))
            {
                string platSQLFilter = SQLConverter.GetSystemSearchSQLString(
                                               txbUUID.Text, txbAMTFQDN.Text, txbIP.Text);
                uint platformsCount;
                PlatformTableModel.GetPlatformsCount(platSQLFilter, out platformsCount);

                // Above 200 matches only a message is shown and platformsFilter stays empty, so
                // the search goes on with the state filter alone.
                if (platformsCount > 200)
                    MessageManager.ShowMessage(Localised.Please_narrow_search_further_,
                         Localised.Refine_Search, this);
                else
                {
                    string error;
                    ArrayList platIDs = new ArrayList();
                    // After a failed lookup platIDs stays as returned, and an empty list gives the
                    // filter that matches nothing.
                    if (!PlatformTableModel.GetAllPlatformsIDs(ref platIDs, platSQLFilter, null, out error))
                        MessageManager.ShowMessage(Localised.Failed_to_retrieve_list_of_systems_ + "\n" + error, Localised.OPERATION_STATE_FAILED, this);

                    foreach (Platform plat in platIDs)
                    {
                        // Builds "AMT_ID = 'id' OR ..." with one term per matched system.
                        platformsFilter = SQLConverter.OrSQLStrings(platformsFilter, 
                            string.Format("{0} = '{1}'", WMIJobConstants.JobItem.AMT_ID, 
                           plat.WMIID));
                    }
                    // With no matching system the filter matches no item, so the list comes back empty.
                    if (platIDs.Count == 0)
                        platformsFilter = string.Format("{0} = ''", WMIJobConstants.JobItem.AMT_ID);
                    platformsFilter = string.Format(Localised.VALUE_IN_PARENTHESIS, platformsFilter);
                }
            }

            // An empty text search or a refused one leaves this false, so the note logic goes back
            // to the job counts.
            this.searchesByAMTs = !String.IsNullOrEmpty(platformsFilter);

            string stateFilter = SQLConverter.GetJobStateSQLString(
                    this.chbxWaiting.Checked, this.chbxInProg.Checked, this.chbxSuccess.Checked,
                    this.chbxFailed.Checked, this.chbxFailedOnce.Checked, this.chbxAborted.Checked,
                    this.chbxSuccessWarning.Checked
                );

            // Final filter is job AND (systems AND states); AndSQLStrings is given an empty
            // platformsFilter when no system filter applies.
            this.jobsDGV.SQLFilter = SQLConverter.AndSQLStrings(SQLConverter.GetJobSQLString(job),
                                        SQLConverter.AndSQLStrings(platformsFilter, stateFilter));
            jobsDGV.RefreshItem();
            PutErrorIfRequired();

            SylaVex.Utils.Utils.SetDefaultCursor();
            UpdateWarning();
        }

        /// <summary>
        /// Shared by all seven state check boxes.
        /// </summary>
        private void chbxWaiting_CheckedChanged(object sender, EventArgs e)
        {
            this.checkBoxesTouched = true;
            this.btnDoSearch.Enabled = true;
        }

        /// <summary>
        /// Shared by the UUID, FQDN and IP boxes.
        /// </summary>
        private void txbUUID_TextChanged(object sender, EventArgs e)
        {
            this.retestAMTs = true;
            this.btnDoSearch.Enabled = true;
        }

        /// <summary>
        /// Returns the text for the refresh error message
        /// </summary>
        private string GetRefreshError()
        {
            return Localised.Failed_to_get_list_of_systems_ + "\n" + lastError;
        }

        /// <summary>
        /// Returns the label as long as there is an error
        /// </summary>
        protected AMT_Lable GetRefreshErrorLabel()
        {
            // Null when the last refresh reported no error, since RecordRefreshError empties
            // lastError then.
            if (String.IsNullOrEmpty(lastError))
                return null;

            AMT_Lable alab = new AMT_Lable()
            {
                AutoSize = true,
                Text = GetRefreshError()
            };


            return alab;
        }

        /// <summary>
        /// Displays and removes any error from the screen as required
        /// </summary>
        private void PutErrorIfRequired()
        {
            // Removing the old label first keeps repeated refreshes from stacking labels in the
            // panel.
            if (errorLabel != null)
                this.pnlDGV.Controls.Remove(errorLabel);

            this.errorLabel = GetRefreshErrorLabel();

            if (hasError && errorLabel != null) // Then display error message
            {
                this.pnlDGV.Controls.Add(errorLabel);
                this.errorLabel.MaximumSize = new System.Drawing.Size(this.pnlDGV.Size.Width - 20, 0);
                // Centered across the width, a quarter down. Example: panel 600 wide, label 300
                // wide, so x is 150. The width comes from AutoSize after the label is added.
                this.errorLabel.Location = new System.Drawing.Point(this.pnlDGV.Size.Width / 2 - this.errorLabel.Size.Width / 2, pnlDGV.Size.Height / 4);
                this.errorLabel.BringToFront();
            }
        }

        private void RecordRefreshError(bool errorSpecified, string error)
        {
            // Called by the grid; a success clears the message so the old error label is removed
            // on the next PutErrorIfRequired.
            this.hasError = errorSpecified;
            this.lastError = (errorSpecified) ? error : string.Empty;
        }
    }
}
