namespace Gui.Utils
{
    partial class AdvancedPlatformSearch
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedPlatformSearch));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.scS_InnerButton1 = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.AddBtn = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txbCustomPrecedence = new System.Windows.Forms.TextBox();
            this.scS_Lable6 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable7 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable8 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable9 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.chbxCustomize = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.scS_Lable10 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // scS_InnerButton1
            // 
            this.scS_InnerButton1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.scS_InnerButton1, "scS_InnerButton1");
            this.scS_InnerButton1.CanBeWide = false;
            this.scS_InnerButton1.FlatAppearance.BorderSize = 0;
            this.scS_InnerButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.scS_InnerButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.scS_InnerButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.scS_InnerButton1.Name = "scS_InnerButton1";
            this.toolTip1.SetToolTip(this.scS_InnerButton1, resources.GetString("scS_InnerButton1.ToolTip"));
            this.scS_InnerButton1.UseVisualStyleBackColor = true;
            this.scS_InnerButton1.Click += new System.EventHandler(this.scS_InnerButton1_Click);
            // 
            // AddBtn
            // 
            this.AddBtn.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.AddBtn, "AddBtn");
            this.AddBtn.CanBeWide = false;
            this.AddBtn.FlatAppearance.BorderSize = 0;
            this.AddBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.AddBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.AddBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.AddBtn.Name = "AddBtn";
            this.toolTip1.SetToolTip(this.AddBtn, resources.GetString("AddBtn.ToolTip"));
            this.AddBtn.UseVisualStyleBackColor = true;
            this.AddBtn.Click += new System.EventHandler(this.AddSearchCriterea);
            // 
            // panel1
            // 
            this.panel1.AllowDrop = true;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txbCustomPrecedence
            // 
            resources.ApplyResources(this.txbCustomPrecedence, "txbCustomPrecedence");
            this.txbCustomPrecedence.Name = "txbCustomPrecedence";
            this.txbCustomPrecedence.ReadOnly = true;
            this.txbCustomPrecedence.TextChanged += new System.EventHandler(this.txbCustomPrecedence_TextChanged);
            // 
            // scS_Lable6
            // 
            resources.ApplyResources(this.scS_Lable6, "scS_Lable6");
            this.scS_Lable6.BackColor = System.Drawing.Color.White;
            this.scS_Lable6.Name = "scS_Lable6";
            // 
            // scS_Lable7
            // 
            resources.ApplyResources(this.scS_Lable7, "scS_Lable7");
            this.scS_Lable7.BackColor = System.Drawing.Color.White;
            this.scS_Lable7.Name = "scS_Lable7";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable8
            // 
            resources.ApplyResources(this.scS_Lable8, "scS_Lable8");
            this.scS_Lable8.BackColor = System.Drawing.Color.White;
            this.scS_Lable8.Name = "scS_Lable8";
            // 
            // scS_Lable9
            // 
            resources.ApplyResources(this.scS_Lable9, "scS_Lable9");
            this.scS_Lable9.BackColor = System.Drawing.Color.White;
            this.scS_Lable9.Name = "scS_Lable9";
            // 
            // chbxCustomize
            // 
            resources.ApplyResources(this.chbxCustomize, "chbxCustomize");
            this.chbxCustomize.BackColor = System.Drawing.Color.White;
            this.chbxCustomize.Name = "chbxCustomize";
            this.chbxCustomize.UseVisualStyleBackColor = true;
            this.chbxCustomize.CheckedChanged += new System.EventHandler(this.chbxCustomize_CheckedChanged);
            // 
            // scS_Lable10
            // 
            resources.ApplyResources(this.scS_Lable10, "scS_Lable10");
            this.scS_Lable10.BackColor = System.Drawing.Color.White;
            this.scS_Lable10.Name = "scS_Lable10";
            // 
            // AdvancedPlatformSearch
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            this.Controls.Add(this.scS_Lable6);
            this.Controls.Add(this.scS_InnerButton1);
            this.Controls.Add(this.scS_Lable7);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.scS_Lable8);
            this.Controls.Add(this.txbCustomPrecedence);
            this.Controls.Add(this.scS_Lable9);
            this.Controls.Add(this.chbxCustomize);
            this.Controls.Add(this.scS_Lable10);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.AddBtn);
            this.Name = "AdvancedPlatformSearch";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private AMT_SW_GUI.AMT_InnerButton AddBtn;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private AMT_SW_GUI.AMT_CheckBox chbxCustomize;
        private System.Windows.Forms.TextBox txbCustomPrecedence;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private AMT_SW_GUI.AMT_InnerButton scS_InnerButton1;
        private AMT_SW_GUI.AMT_Lable scS_Lable6;
        private AMT_SW_GUI.AMT_Lable scS_Lable7;
        private AMT_SW_GUI.AMT_Lable scS_Lable8;
        private AMT_SW_GUI.AMT_Lable scS_Lable9;
        private AMT_SW_GUI.AMT_Lable scS_Lable10;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
