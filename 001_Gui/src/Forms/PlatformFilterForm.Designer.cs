namespace Gui.Forms
{
    partial class PlatformFilterForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlatformFilterForm));
            this.FilterName = new System.Windows.Forms.TextBox();
            this.label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.ButtonOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.ButtonCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.pnlAdvanced = new System.Windows.Forms.Panel();
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.SuspendLayout();
            // 
            // FilterName
            // 
            resources.ApplyResources(this.FilterName, "FilterName");
            this.FilterName.Name = "FilterName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            // 
            // ButtonOK
            // 
            this.ButtonOK.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.FlatAppearance.BorderSize = 0;
            this.ButtonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ButtonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ButtonOK.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.OkBtn_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.FlatAppearance.BorderSize = 0;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // pnlAdvanced
            // 
            this.pnlAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.pnlAdvanced.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            this.pnlAdvanced.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pnlAdvanced, "pnlAdvanced");
            this.pnlAdvanced.Name = "pnlAdvanced";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // scS_Lable3
            // 
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(112)))), ((int)(((byte)(176)))));
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable4
            // 
            this.scS_Lable4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.scS_Lable4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.scS_Lable4, "scS_Lable4");
            this.scS_Lable4.Name = "scS_Lable4";
            // 
            // scS_Lable5
            // 
            resources.ApplyResources(this.scS_Lable5, "scS_Lable5");
            this.scS_Lable5.BackColor = System.Drawing.Color.White;
            this.scS_Lable5.Name = "scS_Lable5";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // PlatformFilterForm
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Gui.Properties.Resources.background;
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.scS_Lable5);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.scS_Lable4);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.pnlAdvanced);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.FilterName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.innerPane1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PlatformFilterForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ScsControls.InnerPane innerPane1;
        private System.Windows.Forms.TextBox FilterName;
        private AMT_SW_GUI.AMT_Lable label1;
        private AMT_SW_GUI.AMT_OuterButton ButtonOK;
        private AMT_SW_GUI.AMT_OuterButton ButtonCancel;
        private System.Windows.Forms.Panel pnlAdvanced;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private AMT_SW_GUI.AMT_Lable scS_Lable4;
        private AMT_SW_GUI.AMT_Lable scS_Lable5;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
    }
}
