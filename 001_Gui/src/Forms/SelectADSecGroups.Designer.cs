namespace Gui.Forms
{
    partial class SelectADSecGroups
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectADSecGroups));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.btnAdd = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnRemove = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lstSecurityGroups = new System.Windows.Forms.ListBox();
            this.cmbSecGroups = new System.Windows.Forms.ComboBox();
            this.lblHeader = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = global::Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.btnAdd);
            this.contentPanel.Controls.Add(this.btnRemove);
            this.contentPanel.Controls.Add(this.amT_Lable1);
            this.contentPanel.Controls.Add(this.lstSecurityGroups);
            this.contentPanel.Controls.Add(this.cmbSecGroups);
            this.contentPanel.Controls.Add(this.lblHeader);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Controls.Add(this.btnCancel);
            this.contentPanel.Controls.Add(this.btnOK);
            this.contentPanel.Name = "contentPanel";
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.CanBeWide = false;
            this.btnAdd.FlatAppearance.BorderSize = 0;
            this.btnAdd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnAdd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnAdd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.CanBeWide = false;
            this.btnRemove.FlatAppearance.BorderSize = 0;
            this.btnRemove.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnRemove.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnRemove.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = false;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // amT_Lable1
            // 
            this.amT_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // lstSecurityGroups
            // 
            resources.ApplyResources(this.lstSecurityGroups, "lstSecurityGroups");
            this.lstSecurityGroups.FormattingEnabled = true;
            this.lstSecurityGroups.Name = "lstSecurityGroups";
            this.lstSecurityGroups.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // cmbSecGroups
            // 
            this.cmbSecGroups.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbSecGroups.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbSecGroups.DropDownHeight = 130;
            resources.ApplyResources(this.cmbSecGroups, "cmbSecGroups");
            this.cmbSecGroups.FormattingEnabled = true;
            this.cmbSecGroups.Name = "cmbSecGroups";
            this.cmbSecGroups.DropDown += new System.EventHandler(this.cmbSecGroups_DropDown);
            this.cmbSecGroups.DropDownClosed += new System.EventHandler(this.cmbSecGroups_DropDownClosed);
            this.cmbSecGroups.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbSecGroups_KeyDown);
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.Name = "lblHeader";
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
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            // 
            // SelectADSecGroups
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectADSecGroups";
            this.Load += new System.EventHandler(this.SelectADSecGroups_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SelectADSecGroups_Paint);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel contentPanel;
        private AMT_SW_GUI.AMT_OuterButton btnCancel;
        private AMT_SW_GUI.AMT_OuterButton btnOK;
        private AMT_SW_GUI.AMT_Lable lblHeader;
        private ScsControls.InnerPane innerPane1;
        private System.Windows.Forms.ListBox lstSecurityGroups;
        private System.Windows.Forms.ComboBox cmbSecGroups;
        private AMT_SW_GUI.AMT_Lable amT_Lable1;
        private AMT_SW_GUI.AMT_InnerButton btnRemove;
        private AMT_SW_GUI.AMT_InnerButton btnAdd;
    }
}
