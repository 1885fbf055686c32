namespace Gui.ProfileWizard
{
    partial class ProfileNetworkPage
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
            _instance = null;
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileNetworkPage));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this._8021xProfilesList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.DownURL = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.UpURL = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.lbl802EACComp = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.lblEACStatus = new AMT_SW_GUI.AMT_Lable(this.components);
            this.btnConfigureEAC = new AMT_SW_GUI.AMT_WideInnerButton(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.btn802Advanced = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btn802Edit = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btn802Add = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.label20 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label18 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.rbtnProfilessWifi = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnProfileWifi = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.btnWiFiDelete = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnWiFiEdit = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.label15 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.btnWiFiAdd = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.NetworkNotifications = new Gui.Utils.SCS_ErrorProvider(this.components);
            this.chbxEnableWirelessInSx = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.chbxWifiSync = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.EACimg = new System.Windows.Forms.DataGridViewImageColumn();
            this._802img = new System.Windows.Forms.DataGridViewImageColumn();
            this.WiFi = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WiFiDGV = new System.Windows.Forms.DataGridView();
            this.SyncWiFiME9Error = new System.Windows.Forms.ErrorProvider(this.components);
            this.TooManyWiFiME9Error = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.NetworkNotifications)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WiFiDGV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SyncWiFiME9Error)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TooManyWiFiME9Error)).BeginInit();
            this.SuspendLayout();
            // 
            // _8021xProfilesList
            // 
            this._8021xProfilesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._8021xProfilesList, "_8021xProfilesList");
            this._8021xProfilesList.Name = "_8021xProfilesList";
            this._8021xProfilesList.SelectedIndexChanged += new System.EventHandler(this._8021xProfilesList_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DownURL
            // 
            this.DownURL.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.DownURL, "DownURL");
            this.DownURL.FlatAppearance.BorderSize = 0;
            this.DownURL.Image = global::Gui.Properties.Resources.scs_panes_down;
            this.DownURL.Name = "DownURL";
            this.toolTip1.SetToolTip(this.DownURL, resources.GetString("DownURL.ToolTip"));
            this.DownURL.UseVisualStyleBackColor = true;
            this.DownURL.Click += new System.EventHandler(this.DownURL_Click);
            // 
            // UpURL
            // 
            this.UpURL.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.UpURL, "UpURL");
            this.UpURL.FlatAppearance.BorderSize = 0;
            this.UpURL.Image = global::Gui.Properties.Resources.scs_panes_up1;
            this.UpURL.Name = "UpURL";
            this.toolTip1.SetToolTip(this.UpURL, resources.GetString("UpURL.ToolTip"));
            this.UpURL.UseVisualStyleBackColor = true;
            this.UpURL.Click += new System.EventHandler(this.UpURL_Click);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(31, 112, 176);
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lbl802EACComp
            // 
            resources.ApplyResources(this.lbl802EACComp, "lbl802EACComp");
            this.lbl802EACComp.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lbl802EACComp.MaximumSize = new System.Drawing.Size(240, 0);
            this.lbl802EACComp.Name = "lbl802EACComp";
            // 
            // scS_Lable3
            // 
            resources.ApplyResources(this.scS_Lable3, "scS_Lable3");
            this.scS_Lable3.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable3.Name = "scS_Lable3";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // lblEACStatus
            // 
            resources.ApplyResources(this.lblEACStatus, "lblEACStatus");
            this.lblEACStatus.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.lblEACStatus.MaximumSize = new System.Drawing.Size(330, 0);
            this.lblEACStatus.Name = "lblEACStatus";
            // 
            // btnConfigureEAC
            // 
            this.btnConfigureEAC.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnConfigureEAC, "btnConfigureEAC");
            this.btnConfigureEAC.FlatAppearance.BorderSize = 0;
            this.btnConfigureEAC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnConfigureEAC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnConfigureEAC.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnConfigureEAC.Name = "btnConfigureEAC";
            this.btnConfigureEAC.UseVisualStyleBackColor = true;
            this.btnConfigureEAC.Click += new System.EventHandler(this.btnConfigureEAC_Click);
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // btn802Advanced
            // 
            this.btn802Advanced.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btn802Advanced, "btn802Advanced");
            this.btn802Advanced.CanBeWide = false;
            this.btn802Advanced.FlatAppearance.BorderSize = 0;
            this.btn802Advanced.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn802Advanced.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn802Advanced.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btn802Advanced.Name = "btn802Advanced";
            this.btn802Advanced.UseVisualStyleBackColor = true;
            this.btn802Advanced.Click += new System.EventHandler(this.btn802Advanced_Click);
            // 
            // btn802Edit
            // 
            this.btn802Edit.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btn802Edit, "btn802Edit");
            this.btn802Edit.CanBeWide = false;
            this.btn802Edit.FlatAppearance.BorderSize = 0;
            this.btn802Edit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn802Edit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn802Edit.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btn802Edit.Name = "btn802Edit";
            this.btn802Edit.UseVisualStyleBackColor = true;
            this.btn802Edit.Click += new System.EventHandler(this.btn802Edit_Click);
            // 
            // btn802Add
            // 
            this.btn802Add.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btn802Add, "btn802Add");
            this.btn802Add.CanBeWide = false;
            this.btn802Add.FlatAppearance.BorderSize = 0;
            this.btn802Add.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn802Add.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn802Add.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btn802Add.Name = "btn802Add";
            this.btn802Add.UseVisualStyleBackColor = true;
            this.btn802Add.Click += new System.EventHandler(this.btn802Add_Click);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.BackColor = System.Drawing.Color.White;
            this.label20.Name = "label20";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.BackColor = System.Drawing.Color.White;
            this.label18.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label18.Name = "label18";
            // 
            // rbtnProfilessWifi
            // 
            resources.ApplyResources(this.rbtnProfilessWifi, "rbtnProfilessWifi");
            this.rbtnProfilessWifi.BackColor = System.Drawing.Color.White;
            this.rbtnProfilessWifi.Name = "rbtnProfilessWifi";
            this.rbtnProfilessWifi.TabStop = true;
            this.rbtnProfilessWifi.UseVisualStyleBackColor = true;
            this.rbtnProfilessWifi.CheckedChanged += new System.EventHandler(this.WiFiConnectionlessCheckbox_CheckedChanged);
            this.rbtnProfilessWifi.EnabledChanged += new System.EventHandler(this.WiFiConnectionlessCheckbox_EnabledChanged);
            // 
            // rbtnProfileWifi
            // 
            resources.ApplyResources(this.rbtnProfileWifi, "rbtnProfileWifi");
            this.rbtnProfileWifi.BackColor = System.Drawing.Color.White;
            this.rbtnProfileWifi.MaximumSize = new System.Drawing.Size(450, 0);
            this.rbtnProfileWifi.Name = "rbtnProfileWifi";
            this.rbtnProfileWifi.TabStop = true;
            this.rbtnProfileWifi.UseVisualStyleBackColor = true;
            // 
            // btnWiFiDelete
            // 
            this.btnWiFiDelete.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnWiFiDelete, "btnWiFiDelete");
            this.btnWiFiDelete.CanBeWide = false;
            this.btnWiFiDelete.FlatAppearance.BorderSize = 0;
            this.btnWiFiDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnWiFiDelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnWiFiDelete.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnWiFiDelete.Name = "btnWiFiDelete";
            this.btnWiFiDelete.UseVisualStyleBackColor = true;
            this.btnWiFiDelete.Click += new System.EventHandler(this.DeleteWifiProfile_Click);
            // 
            // btnWiFiEdit
            // 
            this.btnWiFiEdit.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnWiFiEdit, "btnWiFiEdit");
            this.btnWiFiEdit.CanBeWide = false;
            this.btnWiFiEdit.FlatAppearance.BorderSize = 0;
            this.btnWiFiEdit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnWiFiEdit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnWiFiEdit.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnWiFiEdit.Name = "btnWiFiEdit";
            this.btnWiFiEdit.UseVisualStyleBackColor = true;
            this.btnWiFiEdit.Click += new System.EventHandler(this.EditWifiProfile_Click);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.BackColor = System.Drawing.Color.White;
            this.label15.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label15.Name = "label15";
            // 
            // btnWiFiAdd
            // 
            this.btnWiFiAdd.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnWiFiAdd, "btnWiFiAdd");
            this.btnWiFiAdd.CanBeWide = false;
            this.btnWiFiAdd.FlatAppearance.BorderSize = 0;
            this.btnWiFiAdd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnWiFiAdd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnWiFiAdd.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnWiFiAdd.Name = "btnWiFiAdd";
            this.btnWiFiAdd.UseVisualStyleBackColor = true;
            this.btnWiFiAdd.Click += new System.EventHandler(this.NewWifiProfile_Click);
            // 
            // NetworkNotifications
            // 
            this.NetworkNotifications.BlinkRate = 32767;
            this.NetworkNotifications.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.NetworkNotifications.ContainerControl = this;
            resources.ApplyResources(this.NetworkNotifications, "NetworkNotifications");
            // 
            // chbxEnableWirelessInSx
            // 
            resources.ApplyResources(this.chbxEnableWirelessInSx, "chbxEnableWirelessInSx");
            this.chbxEnableWirelessInSx.BackColor = System.Drawing.Color.White;
            this.chbxEnableWirelessInSx.Name = "chbxEnableWirelessInSx";
            this.chbxEnableWirelessInSx.UseVisualStyleBackColor = true;
            this.chbxEnableWirelessInSx.CheckedChanged += new System.EventHandler(this.chbxEnableWirelessInSx_CheckedChanged);
            // 
            // chbxWifiSync
            // 
            resources.ApplyResources(this.chbxWifiSync, "chbxWifiSync");
            this.chbxWifiSync.BackColor = System.Drawing.Color.White;
            this.chbxWifiSync.Checked = true;
            this.chbxWifiSync.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxWifiSync.Name = "chbxWifiSync";
            this.chbxWifiSync.UseVisualStyleBackColor = true;
            this.chbxWifiSync.CheckedChanged += new System.EventHandler(this.chbxWifiSynch_CheckedChanged);
            // 
            // EACimg
            // 
            resources.ApplyResources(this.EACimg, "EACimg");
            this.EACimg.Name = "EACimg";
            this.EACimg.ReadOnly = true;
            // 
            // _802img
            // 
            resources.ApplyResources(this._802img, "_802img");
            this._802img.Name = "_802img";
            this._802img.ReadOnly = true;
            // 
            // WiFi
            // 
            resources.ApplyResources(this.WiFi, "WiFi");
            this.WiFi.Name = "WiFi";
            this.WiFi.ReadOnly = true;
            // 
            // WiFiDGV
            // 
            this.WiFiDGV.AllowDrop = true;
            this.WiFiDGV.AllowUserToAddRows = false;
            this.WiFiDGV.AllowUserToDeleteRows = false;
            this.WiFiDGV.AllowUserToResizeRows = false;
            this.WiFiDGV.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.WiFiDGV.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.WiFiDGV.BackgroundColor = System.Drawing.Color.White;
            this.WiFiDGV.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.WiFiDGV.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.WiFiDGV.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.WiFiDGV.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.WiFiDGV, "WiFiDGV");
            this.WiFiDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.WiFiDGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.WiFi,
            this._802img,
            this.EACimg});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(200, 220, 236);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.WiFiDGV.DefaultCellStyle = dataGridViewCellStyle2;
            this.WiFiDGV.Name = "WiFiDGV";
            this.WiFiDGV.ReadOnly = true;
            this.WiFiDGV.RowHeadersVisible = false;
            this.WiFiDGV.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.WiFiDGV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.WiFiDGV.SelectionChanged += new System.EventHandler(this.WiFiDGV_SelectionChanged);
            // 
            // SyncWiFiME9Error
            // 
            this.SyncWiFiME9Error.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.SyncWiFiME9Error.ContainerControl = this;
            // 
            // TooManyWiFiME9Error
            // 
            this.TooManyWiFiME9Error.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.TooManyWiFiME9Error.ContainerControl = this;
            // 
            // ProfileNetworkPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Gui.Properties.Resources.inner_pane_center;
            this.Controls.Add(this.chbxEnableWirelessInSx);
            this.Controls.Add(this.chbxWifiSync);
            this.Controls.Add(this.lbl802EACComp);
            this.Controls.Add(this.scS_Lable3);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.lblEACStatus);
            this.Controls.Add(this.btnConfigureEAC);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.WiFiDGV);
            this.Controls.Add(this.btn802Advanced);
            this.Controls.Add(this.btn802Edit);
            this.Controls.Add(this.btn802Add);
            this.Controls.Add(this._8021xProfilesList);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.rbtnProfilessWifi);
            this.Controls.Add(this.rbtnProfileWifi);
            this.Controls.Add(this.DownURL);
            this.Controls.Add(this.UpURL);
            this.Controls.Add(this.btnWiFiDelete);
            this.Controls.Add(this.btnWiFiEdit);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.btnWiFiAdd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ProfileNetworkPage";
            this.Load += new System.EventHandler(this.ProfileNetworkPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.NetworkNotifications)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WiFiDGV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SyncWiFiME9Error)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TooManyWiFiME9Error)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AMT_SW_GUI.AMT_Lable label15;
        private AMT_SW_GUI.AMT_InnerButton btnWiFiAdd;
        private AMT_SW_GUI.AMT_InnerButton btnWiFiDelete;
        private AMT_SW_GUI.AMT_InnerButton btnWiFiEdit;
        private AMT_SW_GUI.AMT_small_Button DownURL;
        private AMT_SW_GUI.AMT_small_Button UpURL;
        private AMT_SW_GUI.AMT_RadioButton rbtnProfilessWifi;
        private AMT_SW_GUI.AMT_RadioButton rbtnProfileWifi;
        private AMT_SW_GUI.AMT_Lable label18;
        private System.Windows.Forms.ComboBox _8021xProfilesList;
        private AMT_SW_GUI.AMT_Lable label20;
        private AMT_SW_GUI.AMT_InnerButton btn802Edit;
        private AMT_SW_GUI.AMT_InnerButton btn802Add;
        private AMT_SW_GUI.AMT_InnerButton btn802Advanced;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip1;
        private AMT_SW_GUI.AMT_WideInnerButton btnConfigureEAC;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private System.Windows.Forms.Label label3;
        private AMT_SW_GUI.AMT_Lable lblEACStatus;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private AMT_SW_GUI.AMT_Lable scS_Lable3;
        private AMT_SW_GUI.AMT_Lable lbl802EACComp;
        private AMT_SW_GUI.AMT_CheckBox chbxWifiSync;
        private System.Windows.Forms.DataGridView WiFiDGV;
        private System.Windows.Forms.DataGridViewTextBoxColumn WiFi;
        private System.Windows.Forms.DataGridViewImageColumn _802img;
        private System.Windows.Forms.DataGridViewImageColumn EACimg;
        private AMT_SW_GUI.AMT_CheckBox chbxEnableWirelessInSx;
        private System.Windows.Forms.ErrorProvider SyncWiFiME9Error;
        private System.Windows.Forms.ErrorProvider TooManyWiFiME9Error;
        private Gui.Utils.SCS_ErrorProvider NetworkNotifications;
    }
}
