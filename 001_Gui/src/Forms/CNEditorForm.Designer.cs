namespace Gui.Forms {
    partial class CNEditorForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CNEditorForm));
            this.innerPane1 = new ScsControls.InnerPane();
            this.OKButton = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.btnAddCN = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.lbxAllCNs = new System.Windows.Forms.ListBox();
            this.lbxSelectedCNs = new System.Windows.Forms.ListBox();
            this.btnRemoveCN = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.cmbxCNs = new System.Windows.Forms.ComboBox();
            this.amT_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.SuspendLayout();
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            // 
            // OKButton
            // 
            this.OKButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.FlatAppearance.BorderSize = 0;
            this.OKButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.OKButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.OKButton.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable3.Image = Gui.Properties.Resources.inner_pane_center;
            this.scS_Lable3.MaximumSize = new System.Drawing.Size(380, 0);
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // btnAddCN
            // 
            this.btnAddCN.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnAddCN, "btnAddCN");
            this.btnAddCN.FlatAppearance.BorderSize = 0;
            this.btnAddCN.Image = Gui.Properties.Resources.scs_panes_left2;
            this.btnAddCN.Name = "btnAddCN";
            this.btnAddCN.UseVisualStyleBackColor = true;
            this.btnAddCN.Click += new System.EventHandler(this.btnAddCN_Click);
            // 
            // lbxAllCNs
            // 
            this.lbxAllCNs.FormattingEnabled = true;
            this.lbxAllCNs.Items.AddRange(new object[] {
            resources.GetString("lbxAllCNs.Items"),
            resources.GetString("lbxAllCNs.Items1"),
            resources.GetString("lbxAllCNs.Items2"),
            resources.GetString("lbxAllCNs.Items3"),
            resources.GetString("lbxAllCNs.Items4"),
            resources.GetString("lbxAllCNs.Items5"),
            resources.GetString("lbxAllCNs.Items6")});
            resources.ApplyResources(this.lbxAllCNs, "lbxAllCNs");
            this.lbxAllCNs.Name = "lbxAllCNs";
            this.lbxAllCNs.SelectedIndexChanged += new System.EventHandler(this.lbxAllCNs_SelectedIndexChanged);
            // 
            // lbxSelectedCNs
            // 
            this.lbxSelectedCNs.FormattingEnabled = true;
            resources.ApplyResources(this.lbxSelectedCNs, "lbxSelectedCNs");
            this.lbxSelectedCNs.Name = "lbxSelectedCNs";
            this.lbxSelectedCNs.SelectedIndexChanged += new System.EventHandler(this.lbxSelectedCNs_SelectedIndexChanged);
            // 
            // btnRemoveCN
            // 
            this.btnRemoveCN.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnRemoveCN, "btnRemoveCN");
            this.btnRemoveCN.FlatAppearance.BorderSize = 0;
            this.btnRemoveCN.Image = Gui.Properties.Resources.scs_panes_right2;
            this.btnRemoveCN.Name = "btnRemoveCN";
            this.btnRemoveCN.UseVisualStyleBackColor = true;
            this.btnRemoveCN.Click += new System.EventHandler(this.btnRemoveCN_Click);
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.MaximumSize = new System.Drawing.Size(480, 0);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.White;
            this.scS_Lable2.MaximumSize = new System.Drawing.Size(480, 0);
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.MaximumSize = new System.Drawing.Size(480, 0);
            this.label4.Name = "label4";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // cmbxCNs
            // 
            this.cmbxCNs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxCNs.FormattingEnabled = true;
            resources.ApplyResources(this.cmbxCNs, "cmbxCNs");
            this.cmbxCNs.Name = "cmbxCNs";
            // 
            // amT_Lable1
            // 
            resources.ApplyResources(this.amT_Lable1, "amT_Lable1");
            this.amT_Lable1.BackColor = System.Drawing.Color.White;
            this.amT_Lable1.MaximumSize = new System.Drawing.Size(480, 0);
            this.amT_Lable1.Name = "amT_Lable1";
            // 
            // CNEditorForm
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Gui.Properties.Resources.background;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.amT_Lable1);
            this.Controls.Add(this.cmbxCNs);
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.btnRemoveCN);
            this.Controls.Add(this.lbxSelectedCNs);
            this.Controls.Add(this.btnAddCN);
            this.Controls.Add(this.lbxAllCNs);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CNEditorForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private AMT_SW_GUI.AMT_OuterButton OKButton;
        private AMT_SW_GUI.AMT_OuterButton CancelBtn;
        private ScsControls.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private AMT_SW_GUI.AMT_small_Button btnAddCN;
        private System.Windows.Forms.ListBox lbxAllCNs;
        private System.Windows.Forms.ListBox lbxSelectedCNs;
        private AMT_SW_GUI.AMT_small_Button btnRemoveCN;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private AMT_SW_GUI.AMT_Lable label4;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        private System.Windows.Forms.ComboBox cmbxCNs;
        private AMT_SW_GUI.AMT_Lable amT_Lable1;
    }
}
