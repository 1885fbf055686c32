/*
 * Builds the controls for the remote access profile page: two list boxes, one for MPS entries and
 * one for remote access policies, each with add, edit and remove buttons wired to handlers in the
 * page's code, plus header labels. Texts and layout come from the page's resources.
 */
namespace Gui.ProfileWizard
{
    partial class ProfileRA_page
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Gui.ProfileWizard.ProfileRA_page));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbxMPSs = new System.Windows.Forms.ListBox();
            this.lbxRAPolicies = new System.Windows.Forms.ListBox();
            this.btnRemoveMPS = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnEditMPS = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnAddMPS = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label60 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.DeleteRemoteAccessPolicy = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.EditRemoteAccessPolicy = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.NewRemoteAccessPolicy = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.label48 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.infoProvider1 = new Gui.Utils.SCS_ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbxMPSs
            // 
            this.lbxMPSs.FormattingEnabled = true;
            resources.ApplyResources(this.lbxMPSs, "lbxMPSs");
            this.lbxMPSs.Name = "lbxMPSs";
            this.lbxMPSs.SelectedIndexChanged += new System.EventHandler(this.lbxMPSs_SelectedIndexChanged);
            // 
            // lbxRAPolicies
            // 
            this.lbxRAPolicies.FormattingEnabled = true;
            resources.ApplyResources(this.lbxRAPolicies, "lbxRAPolicies");
            this.lbxRAPolicies.Name = "lbxRAPolicies";
            this.lbxRAPolicies.SelectedIndexChanged += new System.EventHandler(this.lbxRAPolicies_SelectedIndexChanged);
            // 
            // btnRemoveMPS
            // 
            this.btnRemoveMPS.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnRemoveMPS, "btnRemoveMPS");
            this.btnRemoveMPS.CanBeWide = false;
            this.btnRemoveMPS.FlatAppearance.BorderSize = 0;
            this.btnRemoveMPS.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRemoveMPS.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRemoveMPS.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnRemoveMPS.Name = "btnRemoveMPS";
            this.btnRemoveMPS.UseVisualStyleBackColor = true;
            this.btnRemoveMPS.Click += new System.EventHandler(this.btnRemoveMPS_Click);
            // 
            // btnEditMPS
            // 
            this.btnEditMPS.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnEditMPS, "btnEditMPS");
            this.btnEditMPS.CanBeWide = false;
            this.btnEditMPS.FlatAppearance.BorderSize = 0;
            this.btnEditMPS.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnEditMPS.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnEditMPS.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnEditMPS.Name = "btnEditMPS";
            this.btnEditMPS.UseVisualStyleBackColor = true;
            this.btnEditMPS.Click += new System.EventHandler(this.btnEditMPS_Click);
            // 
            // btnAddMPS
            // 
            this.btnAddMPS.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnAddMPS, "btnAddMPS");
            this.btnAddMPS.CanBeWide = false;
            this.btnAddMPS.FlatAppearance.BorderSize = 0;
            this.btnAddMPS.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnAddMPS.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnAddMPS.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnAddMPS.Name = "btnAddMPS";
            this.btnAddMPS.UseVisualStyleBackColor = true;
            this.btnAddMPS.Click += new System.EventHandler(this.btnAddMPS_Click);
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.infoProvider1.SetError(this.scS_Lable2, resources.GetString("scS_Lable2.Error"));
            this.scS_Lable2.MaximumSize = new System.Drawing.Size(450, 0);
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // label60
            // 
            resources.ApplyResources(this.label60, "label60");
            this.label60.BackColor = System.Drawing.Color.White;
            this.label60.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.label60.Name = "label60";
            // 
            // DeleteRemoteAccessPolicy
            // 
            this.DeleteRemoteAccessPolicy.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.DeleteRemoteAccessPolicy, "DeleteRemoteAccessPolicy");
            this.DeleteRemoteAccessPolicy.CanBeWide = false;
            this.DeleteRemoteAccessPolicy.FlatAppearance.BorderSize = 0;
            this.DeleteRemoteAccessPolicy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.DeleteRemoteAccessPolicy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.DeleteRemoteAccessPolicy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.DeleteRemoteAccessPolicy.Name = "DeleteRemoteAccessPolicy";
            this.DeleteRemoteAccessPolicy.UseVisualStyleBackColor = true;
            this.DeleteRemoteAccessPolicy.Click += new System.EventHandler(this.DeleteRemoteAccessPolicy_Click);
            // 
            // EditRemoteAccessPolicy
            // 
            this.EditRemoteAccessPolicy.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.EditRemoteAccessPolicy, "EditRemoteAccessPolicy");
            this.EditRemoteAccessPolicy.CanBeWide = false;
            this.EditRemoteAccessPolicy.FlatAppearance.BorderSize = 0;
            this.EditRemoteAccessPolicy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.EditRemoteAccessPolicy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.EditRemoteAccessPolicy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.EditRemoteAccessPolicy.Name = "EditRemoteAccessPolicy";
            this.EditRemoteAccessPolicy.UseVisualStyleBackColor = true;
            this.EditRemoteAccessPolicy.Click += new System.EventHandler(this.EditRemoteAccessPolicy_Click);
            // 
            // NewRemoteAccessPolicy
            // 
            this.NewRemoteAccessPolicy.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.NewRemoteAccessPolicy, "NewRemoteAccessPolicy");
            this.NewRemoteAccessPolicy.CanBeWide = false;
            this.NewRemoteAccessPolicy.FlatAppearance.BorderSize = 0;
            this.NewRemoteAccessPolicy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.NewRemoteAccessPolicy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.NewRemoteAccessPolicy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.NewRemoteAccessPolicy.Name = "NewRemoteAccessPolicy";
            this.NewRemoteAccessPolicy.UseVisualStyleBackColor = true;
            this.NewRemoteAccessPolicy.Click += new System.EventHandler(this.NewRemoteAccessPolicy_Click);
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.BackColor = System.Drawing.Color.White;
            this.infoProvider1.SetError(this.label48, resources.GetString("label48.Error"));
            this.label48.MaximumSize = new System.Drawing.Size(450, 0);
            this.label48.Name = "label48";
            // 
            // infoProvider1
            // 
            this.infoProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider1.ContainerControl = this;
            resources.ApplyResources(this.infoProvider1, "infoProvider1");
            // 
            // ProfileRA_page
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            this.Controls.Add(this.lbxRAPolicies);
            this.Controls.Add(this.btnRemoveMPS);
            this.Controls.Add(this.btnEditMPS);
            this.Controls.Add(this.btnAddMPS);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.lbxMPSs);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label60);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.DeleteRemoteAccessPolicy);
            this.Controls.Add(this.EditRemoteAccessPolicy);
            this.Controls.Add(this.NewRemoteAccessPolicy);
            this.Controls.Add(this.label48);
            this.Name = "ProfileRA_page";
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private AMT_SW_GUI.AMT_Lable label60;
        private AMT_SW_GUI.AMT_InnerButton NewRemoteAccessPolicy;
        private AMT_SW_GUI.AMT_Lable label48;
        /// <summary>
        /// Shows resource-supplied texts beside label48 and scS_Lable2 without blinking.
        /// </summary>
        private Utils.SCS_ErrorProvider infoProvider1;
        private AMT_SW_GUI.AMT_InnerButton DeleteRemoteAccessPolicy;
        private AMT_SW_GUI.AMT_InnerButton EditRemoteAccessPolicy;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox lbxMPSs;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private AMT_SW_GUI.AMT_InnerButton btnAddMPS;
        private AMT_SW_GUI.AMT_InnerButton btnRemoveMPS;
        private AMT_SW_GUI.AMT_InnerButton btnEditMPS;
        private System.Windows.Forms.ListBox lbxRAPolicies;
    }
}
