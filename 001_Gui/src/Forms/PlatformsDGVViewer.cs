/*
 * Dialog that hosts a PlatformDGV, built from the given filter, inside panel1 and lets the user
 * reload it. The grid reports load failures through recordRefreshError and hands over controls to
 * display through PasteForm. After each reload, in the constructor and on the refresh button,
 * PutErrorIfRequired shows or clears an error label, and when no error was recorded UpdateWarning
 * flags truncated results. Controls passed to PasteForm wait in a two-slot queue that a 10 ms
 * timer drains into panel2, replacing and disposing whatever was shown before.
 */
using System;
using System.Collections.Generic;
using SylaVex.DatabaseObjects;
using Gui.Utils;
using System.Windows.Forms;

namespace Gui.Forms
{
    public partial class PlatformsDGVViewer : BaseForm
    {
        private string lastError = string.Empty;  
  
        object PasteLock = new object();
        /// <summary>
        /// Slot 0 holds the control to show on the next tick and slot 1 the one after it; an
        /// arrival while slot 0 is taken overwrites slot 1, so only the latest of those is kept.
        /// </summary>
        UserControl[] pasteArgs = new UserControl[2];

        PlatformFilter filter;
        PlatformDGV platformdgv;

        Timer FormEater;
        public bool hasError;
        object PasteTimerLock = new object();
        AMT_SW_GUI.AMT_Lable errorLabel;

        public PlatformsDGVViewer(PlatformFilter SQLFilter,
            string tmpCsvFilePath = null)
        {
            InitializeComponent();
            HelpID = "7035";
            helpBtnUC1.HelpPath = HelpID;

            filter = SQLFilter;
            platformdgv =
                new PlatformDGV(
                    filter,
                    PasteForm,
                    recordRefreshError
                )
                {
                    SelectedDGV = true,
                    TmpCsvFilePath = tmpCsvFilePath
                };
            panel1.Controls.Add(platformdgv);

            platformdgv.RefreshItem();
            PutErrorIfRequired();

           
            // Starts disabled; PasteForm enables it and Paste_Tick disables it once the queue is
            // empty.
            FormEater = new Timer() { Interval = 10 };
            FormEater.Tick += Paste_Tick;
            FormEater.Enabled = false;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (this.hasError == false)
            {
                UpdateWarning();
            }
        }

        // EVENTS

        private void btnOk_Click_1(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void sbtnRefresh_Click(object sender, EventArgs e)
        {
            platformdgv.RefreshItem();
            PutErrorIfRequired();

            if (hasError == false)
            {
                UpdateWarning();
            }
        }

        private void UpdateWarning()
        {
            // For example, FullCount 1500 and RowCount 1000 shows the warning and icon with 1000
            // in the text, while equal counts hide both.
            this.lblWarning.Visible = pictureBox1.Visible =  (long)platformdgv.FullCount > platformdgv.RowCount;
            this.lblWarning.Text = string.Format(ScsStrings.Properties.Localised.Note__Too_many_results_found__only_first__0__items_displayed__Please_narrow_your_search_criteria_, platformdgv.RowCount);
        }

        public void PasteForm(UserControl userControl)
        {
            lock (PasteLock)
            {
                if (pasteArgs[0] == null)
                {
                    pasteArgs[0] = userControl;
                }
                else
                {
                    pasteArgs[1] = userControl;
                }
            }
            FormEater.Enabled = true;
        }
        void Paste_Tick(object sender, EventArgs e)
        {
            lock (PasteTimerLock)
            {
                UserControl toPaste = pasteArgs[0];

                if (panel2.Controls.Count > 0)
                {
                    UserControl old =
                        (UserControl)panel2.Controls[0];
                    panel2.Controls.RemoveAt(0);
                    old.Dispose();
                }

                // A queued null clears panel2: the old control is still removed and disposed, but
                // nothing replaces it.
                if (toPaste != null)
                {
                    panel2.Controls.Add(toPaste);
                    toPaste.Visible = true;
                }

                lock (PasteLock)
                {
                    // Shifts the queue forward under PasteLock so PasteForm cannot write a slot in
                    // the middle of the shift.
                    pasteArgs[0] = pasteArgs[1];
                    pasteArgs[1] = null;
                    if (pasteArgs[0] == null) FormEater.Enabled = false;
                }
            }
        }

        private string GetRefreshError()
        {
            return ScsStrings.Properties.Localised.Failed_to_get_list_of_systems_
                + "\n"
                + lastError;
        }
        protected AMT_SW_GUI.AMT_Lable GetRefreshErrorLabel()
        {
            // No label when no error text was recorded, which recordRefreshError ensures after a
            // successful load.
            if (string.IsNullOrEmpty(lastError)) return null;
            AMT_SW_GUI.AMT_Lable returning = new AMT_SW_GUI.AMT_Lable()
            {
                AutoSize = true,
                Text = GetRefreshError()
            };
            return returning;
        }
        private void PutErrorIfRequired()
        {
            // Drop the previous label first so repeated refreshes do not stack labels.
            if (errorLabel != null)
                panel1.Controls.Remove(errorLabel);
            errorLabel = GetRefreshErrorLabel();
            if (hasError && errorLabel != null)
            {
                panel1.Controls.Add(errorLabel);
                // Capping the width at the panel width minus 20 makes long messages wrap.
                errorLabel.MaximumSize = new System.Drawing.Size(panel1.Size.Width - 20, 0);
                // Centred horizontally, a quarter of the way down; a 400x200 panel and a
                // 180-pixel-wide label give (110, 50).
                errorLabel.Location = new System.Drawing.Point(
                    panel1.Size.Width / 2 - errorLabel.Size.Width / 2,
                    panel1.Size.Height / 4);
                errorLabel.BringToFront();
            }
        }
        private void recordRefreshError(bool errorSpecified, string error)
        {
            this.hasError = errorSpecified;
            // Clearing the text on success makes GetRefreshErrorLabel return null.
            lastError = errorSpecified ? error : string.Empty;
        }
    }
}
