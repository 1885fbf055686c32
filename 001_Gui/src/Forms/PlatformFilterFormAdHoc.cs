/*
 * Shows a dialog that hosts an AdvancedPlatformSearch control for creating or editing a
 * PlatformFilter. The constructor hands the search control the prior filter (null when new) and
 * copies its Legal flag. While Legal, its CustomChanged event turns the OK button on or off. OK
 * takes the result of GetFilter and closes only when that result is non-null, while Cancel closes
 * with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ScsControls;
using System.Collections;
using ScsStrings.Properties;
using Gui.Utils;
using Gui.Controls;
using AMT_SW_GUI;
using SylaVex.DatabaseObjects;

namespace Gui.Forms
{
    public class PlatformFilterFormAdHoc : BaseForm
    {
        /// <summary>
        /// Assigned only in OkBtn_Click, so Filter stays null unless OK closed the dialog.
        /// </summary>
        private PlatformFilter filter;
        private PlatformFilter OldFilter;
        private AdvancedPlatformSearch platformSearch;
        private IContainer components;
        private InnerPane innerPane1;
        private AMT_OuterButton ButtonOK;
        private AMT_OuterButton ButtonCancel;
        private Panel pnlAdvanced;
        private AMT_Lable scS_Lable2;
        private AMT_Lable scS_Lable3;
        private AMT_Lable scS_Lable1;
        private AMT_Lable scS_Lable4;
        private AMT_Lable scS_Lable5;
        private HelpBtnUC helpBtnUC1;

        public bool Legal
        {
            get;
            private set;
        }

        public PlatformFilter Filter
        {
            get { return filter; }
        }

        private void platformSearch_CustomChanged(bool val)
        {
            ButtonOK.Enabled = val;
        }

        ArrayList fieldItems = new ArrayList();
        public PlatformFilterFormAdHoc(PlatformFilter inputFilter,bool isNew, bool allowEdit)
        {
            InitializeComponent();
            HelpID = "7020";
            helpBtnUC1.HelpPath = HelpID;
            if (isNew)
                OldFilter = null;
            else
                OldFilter = inputFilter;
            platformSearch = new AdvancedPlatformSearch(OldFilter,this);
            platformSearch.Dock = DockStyle.Fill;
            pnlAdvanced.Controls.Add(platformSearch);
            platformSearch.Enabled = allowEdit;
            // In read-only mode the Cancel button is the only way out, so it is relabelled OK and
            // returns DialogResult.Cancel.
            if (!allowEdit)
            {
                ButtonCancel.Text = Localised.OK;
                ButtonOK.Visible = false;
            }

            Legal = platformSearch.Legal;
            // When not Legal, this returns before subscribing, so OK enablement never follows the
            // search control; callers should check Legal before showing the dialog.
            if (!Legal)
                return;

            platformSearch.CustomChanged += new AdvancedPlatformSearch.CustomChange(platformSearch_CustomChanged);
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            PlatformFilter newfilter = platformSearch.GetFilter();
            // A null filter leaves the dialog open with no result.
            if (newfilter != null)
            {
                filter = newfilter;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton makes Enter trigger OkBtn_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlatformFilterFormAdHoc));
            innerPane1 = new InnerPane();
            ButtonOK = new AMT_OuterButton(components);
            ButtonCancel = new AMT_OuterButton(components);
            pnlAdvanced = new Panel();
            scS_Lable2 = new AMT_Lable(components);
            scS_Lable3 = new AMT_Lable(components);
            scS_Lable1 = new AMT_Lable(components);
            scS_Lable4 = new AMT_Lable(components);
            scS_Lable5 = new AMT_Lable(components);
            helpBtnUC1 = new HelpBtnUC();
            SuspendLayout();
            //
            // innerPane1
            //
            innerPane1.BackColor = Color.Transparent;
            innerPane1.BorderColor = Color.FromArgb(164, 192, 223);
            innerPane1.FillColor = Color.FromArgb(250, 249, 249);
            resources.ApplyResources(innerPane1, "innerPane1");
            innerPane1.Name = "innerPane1";
            innerPane1.RoundCorners = 5;
            //
            // ButtonOK
            //
            ButtonOK.BackColor = Color.Transparent;
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.FlatAppearance.BorderSize = 0;
            ButtonOK.FlatAppearance.MouseDownBackColor = Color.Transparent;
            ButtonOK.FlatAppearance.MouseOverBackColor = Color.Transparent;
            ButtonOK.ForeColor = Color.FromArgb(0, 59, 108);
            ButtonOK.Name = "ButtonOK";
            ButtonOK.UseVisualStyleBackColor = true;
            ButtonOK.Click += new EventHandler(OkBtn_Click);
            //
            // ButtonCancel
            //
            ButtonCancel.BackColor = Color.Transparent;
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.FlatAppearance.BorderSize = 0;
            ButtonCancel.FlatAppearance.MouseDownBackColor = Color.Transparent;
            ButtonCancel.FlatAppearance.MouseOverBackColor = Color.Transparent;
            ButtonCancel.ForeColor = Color.FromArgb(0, 59, 108);
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.UseVisualStyleBackColor = true;
            ButtonCancel.Click += new EventHandler(CancelBtn_Click);
            //
            // pnlAdvanced
            //
            pnlAdvanced.BackColor = Color.Transparent;
            pnlAdvanced.BackgroundImage = Properties.Resources.inner_pane_center;
            pnlAdvanced.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(pnlAdvanced, "pnlAdvanced");
            pnlAdvanced.Name = "pnlAdvanced";
            //
            // scS_Lable2
            //
            resources.ApplyResources(scS_Lable2, "scS_Lable2");
            scS_Lable2.BackColor = Color.FromArgb(250, 249, 249);
            scS_Lable2.ForeColor = Color.FromArgb(31, 112, 176);
            scS_Lable2.Name = "scS_Lable2";
            //
            // scS_Lable3
            //
            scS_Lable3.BackColor = Color.FromArgb(250, 249, 249);
            scS_Lable3.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(scS_Lable3, "scS_Lable3");
            scS_Lable3.Name = "scS_Lable3";
            //
            // scS_Lable1
            //
            resources.ApplyResources(scS_Lable1, "scS_Lable1");
            scS_Lable1.BackColor = Color.FromArgb(250, 249, 249);
            scS_Lable1.ForeColor = Color.FromArgb(31, 112, 176);
            scS_Lable1.Name = "scS_Lable1";
            //
            // scS_Lable4
            //
            scS_Lable4.BackColor = Color.FromArgb(250, 249, 249);
            scS_Lable4.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(scS_Lable4, "scS_Lable4");
            scS_Lable4.Name = "scS_Lable4";
            //
            // scS_Lable5
            //
            resources.ApplyResources(scS_Lable5, "scS_Lable5");
            scS_Lable5.BackColor = Color.White;
            scS_Lable5.Name = "scS_Lable5";
            //
            // helpBtnUC1
            //
            resources.ApplyResources(helpBtnUC1, "helpBtnUC1");
            helpBtnUC1.BackColor = Color.Transparent;
            helpBtnUC1.HelpPath = null;
            helpBtnUC1.Name = "helpBtnUC1";
            //
            // PlatformFilterFormAdHoc
            //
            AcceptButton = ButtonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Properties.Resources.background;
            Controls.Add(helpBtnUC1);
            Controls.Add(scS_Lable5);
            Controls.Add(scS_Lable1);
            Controls.Add(scS_Lable4);
            Controls.Add(scS_Lable2);
            Controls.Add(scS_Lable3);
            Controls.Add(pnlAdvanced);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOK);
            Controls.Add(innerPane1);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "PlatformFilterFormAdHoc";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
