using ProfileEditorCommons;
using SylaVex.DatabaseObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using SylaVex.Utils;
using AMT_SW_GUI;
using ScsStrings.Properties;
using Gui.Controls;

namespace Gui.Forms
{
    /// <summary>
    /// Edits the name, description and target solution of a ProfileMetadata. OK writes all three
    /// back after validation, and ProfileName_TextChanged also updates the name as the user types.
    /// </summary>
    public class ProfileMetadataForm : BaseForm
    {
        private readonly IEnumerable<SolutionFramework> _plugins;
        private readonly ProfileMetadata _profileMetadata;

        public ProfileMetadataForm(ProfileMetadata profileMetadata, IEnumerable<SolutionFramework> plugins, bool isWmiProfile = true,
            bool isAlone = false)
        {            
            if (plugins == null)
            {
                throw new ArgumentNullException("plugins");
            }
            if (profileMetadata == null)
            {
                throw new ArgumentNullException("profileMetadata");;
            }
            // Takes a snapshot so the later loop and Contains do not enumerate the caller's
            // sequence again.
            _plugins = plugins.ToList();
            if (!plugins.Any())
            {
                throw new ArgumentException(Localised.plugins_list_is_empty, "plugins");
            }
            _profileMetadata = profileMetadata;

            InitializeComponent();

            HelpID = "4020";
            helpBtnUC1.HelpPath = HelpID;

            SolutionFramework selectedSolution = null;
            foreach (SolutionFramework plug in _plugins)
            {
                targetSolutions.Items.Add(plug);
                if (plug.Equals(_profileMetadata.TargetSolution))
                {
                    selectedSolution = plug;
                    targetSolutions.SelectedItem = selectedSolution;
                }
            }
            // Without an InstanceId the first plugin is preselected. With an InstanceId the target
            // is locked, and a target that no plugin matches throws.
            if (!_profileMetadata.InstanceId.HasValue)
            {
                targetSolutions.SelectedIndex = 0;
            }
            else
            {
                if (!_plugins.Contains(profileMetadata.TargetSolution))
                {
                    throw new ArgumentOutOfRangeException("profileMetadata.TargetSolution",
                        "There's no plugin that support the passed target solution.");
                }
                targetSolutions.Enabled = false;
            }

            ProfileName.Text = _profileMetadata.Name;
            ProfileDescription.Text = _profileMetadata.Description;

            // For WMI profiles, OK stays disabled until the loaded name passes isValidName.
            btnOK.Enabled = !isWmiProfile || isValidName(ProfileName.Text);

            if (!isWmiProfile)
            {
                targetSolutions.Enabled = false;
                // With no RCS address the name field and its label are hidden; otherwise the name
                // is shown read-only. In both cases BtnOkClick skips the name checks.
                if (String.IsNullOrEmpty(Program.WizardFlow.WIPProfile.RCSData.RCSAddress))
                {
                    ProfileName.Visible = label1.Visible = false;
                }
                else
                {
                    ProfileName.Enabled = false;
                }
            }
            if (isAlone)
            {
                SCS_Label1.Visible = false;
                // Moves every control below the hidden label up by its height, then shrinks the
                // pane and form by the same amount so no gap remains.
                foreach (Control item in Controls)
                {
                    if (item.Top > SCS_Label1.Top)
                    {
                        item.Top -= SCS_Label1.Height;
                    }
                }
                innerPane1.Height -= SCS_Label1.Height;
                this.Height -= SCS_Label1.Height;
            }
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            if (ProfileName.Visible && ProfileName.Enabled)
            {
                bool titleProblem = false;
                if (!SylaVex.Utils.Utils.IsPrintableAscii(ProfileName.Text))
                {
                    titleProblem = true;
                }
                else
                {

                    string check = this.ProfileName.Text;
                    for (int i = 0; i < check.Length; i++)
                    {
                        char ch = check[i];
                        if (":,<>&\"'\\/*?.|".Contains(ch.ToString()))
                        {
                            titleProblem = true;
                        }
                    }
                    foreach (WMIProfile profile in Database.Me.WMIProfiles)
                    {
                        // Names are compared case-insensitively. Only objects whose exact type is
                        // WMIProfile count, and the profile whose Id equals this InstanceId is
                        // excluded, so keeping the current name passes.
                        if (profile.Name.ToLower() == this.ProfileName.Text.ToLower() && profile.GetType() == typeof(WMIProfile) && profile.Id != _profileMetadata.InstanceId)
                        {
                            titleProblem = true;
                        }
                    }
                }

                // A blank or whitespace-only name is also rejected. The label turns red and the
                // dialog stays open.
                if (titleProblem || string.IsNullOrEmpty(this.ProfileName.Text.Trim()))
                {
                    this.label1.ForeColor = System.Drawing.Color.Red;
                    MessageManager.ShowMessage(Localised.INCOMPLETE, Localised.INCOMPLETE_TITLE, this);
                    return;
                }
            }
            
            DialogResult = DialogResult.OK;
            // The name is stored trimmed, so "  Lab1 " becomes "Lab1". The description is stored
            // as typed.
            _profileMetadata.Name = ProfileName.Text.Trim();
            _profileMetadata.Description = ProfileDescription.Text;
            _profileMetadata.TargetSolution = targetSolutions.SelectedItem as SolutionFramework;
            Close();
        }

        private bool isValidName(string profileName)
        {
            // Trimming first makes a name of only spaces count as empty.
            profileName = profileName.Trim();
            if (profileName.Length <= 0) return false;

            //illegal char check
            if (!SylaVex.Utils.Utils.IsPrintableAscii(profileName))
            {
                return false;
            } 
                
            char[] arrIllegalChars = ":,<>&\"'\\/*?.|".ToCharArray();
            foreach (var item in profileName.ToCharArray())
            {
                if (arrIllegalChars.Contains(item))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Text that fails isValidName is replaced by the last accepted name, so typing "?" after
        /// "Lab" reverts to "Lab". An emptied box clears the stored name.
        /// </summary>
        private void ProfileName_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = isValidName(ProfileName.Text);
            if (ProfileName.Text.Length > 0)
            {
                if (btnOK.Enabled)
                {
                    _profileMetadata.Name = ProfileName.Text.Trim();
                }
                else
                {
                    // Assigning Text raises this handler again with the restored value.
                    ProfileName.Text = _profileMetadata.Name;
                }
            }
            else
            {
                _profileMetadata.Name = string.Empty;
            }
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileMetadataForm));
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.SCS_Label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.targetSolutions = new System.Windows.Forms.ComboBox();
            this.label3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.ProfileDescription = new System.Windows.Forms.TextBox();
            this.label2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.ProfileName = new System.Windows.Forms.TextBox();
            this.label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.helpBtnUC1 = new HelpBtnUC();
            this.innerPane1 = new ScsControls.InnerPane();
            this.infoprovider = new Gui.Utils.SCS_ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.infoprovider)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // SCS_Label1
            // 
            resources.ApplyResources(this.SCS_Label1, "SCS_Label1");
            this.SCS_Label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.SCS_Label1.MaximumSize = new System.Drawing.Size(450, 0);
            this.SCS_Label1.Name = "SCS_Label1";
            // 
            // targetSolutions
            // 
            this.targetSolutions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.targetSolutions, "targetSolutions");
            this.targetSolutions.Name = "targetSolutions";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            // 
            // ProfileDescription
            // 
            resources.ApplyResources(this.ProfileDescription, "ProfileDescription");
            this.ProfileDescription.Name = "ProfileDescription";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Name = "label2";
            // 
            // ProfileName
            // 
            this.infoprovider.SetError(this.ProfileName, resources.GetString("ProfileName.Error"));
            this.infoprovider.SetIconAlignment(this.ProfileName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ProfileName.IconAlignment"))));
            resources.ApplyResources(this.ProfileName, "ProfileName");
            this.ProfileName.Name = "ProfileName";
            this.ProfileName.TextChanged += new System.EventHandler(this.ProfileName_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            this.helpBtnUC1.TabStop = false;
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.TabStop = false;
            // 
            // infoprovider
            // 
            this.infoprovider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoprovider.ContainerControl = this;
            resources.ApplyResources(this.infoprovider, "infoprovider");
            // 
            // ProfileMetadataForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.background;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.SCS_Label1);
            this.Controls.Add(this.targetSolutions);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ProfileDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ProfileName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProfileMetadataForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.infoprovider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        private System.ComponentModel.IContainer components;
        private AMT_OuterButton btnCancel;
        private AMT_OuterButton btnOK;
        private HelpBtnUC helpBtnUC1;
        private System.Windows.Forms.TextBox ProfileDescription;
        private AMT_Lable label2;
        private System.Windows.Forms.TextBox ProfileName;
        private AMT_Lable label1;
        private AMT_Lable label3;
        private ScsControls.InnerPane innerPane1;
        private System.Windows.Forms.ComboBox targetSolutions;
        private AMT_Lable SCS_Label1;
        private Gui.Utils.SCS_ErrorProvider infoprovider;

    }
}
