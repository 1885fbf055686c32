namespace Gui.Utils
{
    partial class FancyDropDown
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FancyDropDown));
            this.panel1 = new System.Windows.Forms.Panel();
            this.pcbxArrow = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pctbxIcon = new System.Windows.Forms.PictureBox();
            this.cmstrpItems = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbxArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctbxIcon)).BeginInit();
            this.cmstrpItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.pcbxArrow);
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Controls.Add(this.pctbxIcon);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(120, 28);
            this.panel1.TabIndex = 0;
            this.panel1.Click += new System.EventHandler(this.pcbxArrow_Click);
            // 
            // pcbxArrow
            // 
            this.pcbxArrow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pcbxArrow.BackColor = System.Drawing.Color.Transparent;
            this.pcbxArrow.Image = Gui.Properties.Resources.arrow_closed;
            this.pcbxArrow.Location = new System.Drawing.Point(102, 11);
            this.pcbxArrow.Name = "pcbxArrow";
            this.pcbxArrow.Size = new System.Drawing.Size(15, 15);
            this.pcbxArrow.TabIndex = 0;
            this.pcbxArrow.TabStop = false;
            this.pcbxArrow.Click += new System.EventHandler(this.pcbxArrow_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblTitle.Location = new System.Drawing.Point(15, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(81, 24);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "label1";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Click += new System.EventHandler(this.pcbxArrow_Click);
            // 
            // pctbxIcon
            // 
            this.pctbxIcon.BackColor = System.Drawing.Color.Transparent;
            this.pctbxIcon.InitialImage = null;
            this.pctbxIcon.Location = new System.Drawing.Point(5, 6);
            this.pctbxIcon.Name = "pctbxIcon";
            this.pctbxIcon.Size = new System.Drawing.Size(18, 18);
            this.pctbxIcon.TabIndex = 2;
            this.pctbxIcon.TabStop = false;
            // 
            // cmstrpItems
            // 
            this.cmstrpItems.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.cmstrpItems.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.cmstrpItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.toolStripMenuItem1});
            this.cmstrpItems.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.cmstrpItems.Name = "cmstrpItems";
            this.cmstrpItems.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.cmstrpItems.ShowImageMargin = false;
            this.cmstrpItems.ShowItemToolTips = false;
            this.cmstrpItems.Size = new System.Drawing.Size(75, 32);
            this.cmstrpItems.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.SutsMenuStrip_Closed);
            this.cmstrpItems.Opening += new System.ComponentModel.CancelEventHandler(this.SutsMenuStrip_Opening);
            this.cmstrpItems.Opened += new System.EventHandler(this.SutsMenuStrip_Opened);
            this.cmstrpItems.Click += new System.EventHandler(this.cmstrpItems_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(71, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(74, 22);
            this.toolStripMenuItem1.Text = ScsStrings.Properties.Localised.Tools;
            this.toolStripMenuItem1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // FancyDropDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(50, 0);
            this.Name = "FancyDropDown";
            this.Size = new System.Drawing.Size(120, 28);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcbxArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pctbxIcon)).EndInit();
            this.cmstrpItems.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pcbxArrow;
        private System.Windows.Forms.ContextMenuStrip cmstrpItems;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox pctbxIcon;
    }
}
