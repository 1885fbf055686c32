/*
 * A dialog that loads one RemoteAccessPolicy into its controls, lets the user edit it, and writes
 * the values back when OK passes validation. The constructor fills the controls from the policy.
 * FillMpsListBox then splits the profile's MPS entries into an available list and two read-only
 * boxes for the preferred and alternative server. The add buttons move entries between the list
 * and the boxes, and each edit re-runs ValidateData, which colours labels red only once
 * okPressedOnce is set. OkBtn_Click copies the controls into the policy and into the CILA flags of
 * the shared Program.WizardFlow.WIPProfile, matching MPS entries by their ToString text.
 */
using SylaVex.DatabaseObjects;
using System;
using System.Collections;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Controls;
using Gui.Properties;
using ScsStrings.Properties;
using Gui.Forms;

namespace Gui.Forms
{
    public class RemoteAccessPolicyForm : BaseForm
    {
        /// <summary>
        /// The policy being edited. It is written to only in OkBtn_Click, and its reference
        /// identity lets the name and trigger checks skip it among the profile's policies.
        /// </summary>
        private SylaVex.DatabaseObjects.RemoteAccessPolicy policy;

        //extract newly added mpss from policies
        private System.Collections.ArrayList newMpsList;

        /// <summary>
        /// Controls whether ValidateData paints invalid labels red. It starts true when the profile
        /// is not Valid, so errors show at once, and OK sets it true.
        /// </summary>
        private bool okPressedOnce;

        private System.ComponentModel.IContainer components;
        private AMT_SW_GUI.AMT_OuterButton CancelBtn;
        private AMT_SW_GUI.AMT_OuterButton OkBtn;
        private ScsControls.InnerPane innerPane1;
        private AMT_SW_GUI.AMT_Lable label11;
        private AMT_SW_GUI.AMT_Lable label10;
        private System.Windows.Forms.TextBox AltrntiveMPStextBox;
        private System.Windows.Forms.TextBox PreferMPStextBox;
        private AMT_SW_GUI.AMT_Lable label7;
        private AMT_SW_GUI.AMT_Lable label5;
        private AMT_SW_GUI.AMT_Lable label6;
        private System.Windows.Forms.Panel PeriodicityPanel;
        private System.Windows.Forms.ComboBox PeriodicityUnits;
        private System.Windows.Forms.NumericUpDown PeriodicityTime;
        private System.Windows.Forms.ListBox FullMpsList;
        private AMT_SW_GUI.AMT_Lable label4;
        private System.Windows.Forms.NumericUpDown TunnelLifetime;
        private AMT_SW_GUI.AMT_Lable label3;
        private AMT_SW_GUI.AMT_CheckBox PeriodicallyCheckbox;
        private AMT_SW_GUI.AMT_CheckBox AlertCheckbox;
        private AMT_SW_GUI.AMT_CheckBox UserCheckbox;
        private AMT_SW_GUI.AMT_Lable label2;
        private System.Windows.Forms.TextBox PolicyName;
        private AMT_SW_GUI.AMT_Lable label1;
        private AMT_SW_GUI.AMT_small_Button AddPreferrMpsBtn;
        private AMT_SW_GUI.AMT_small_Button AddaltrntvMPSMpsBtn;
        private AMT_SW_GUI.AMT_small_Button swapMpsBtn;
        private AMT_SW_GUI.AMT_RadioButton rbTunnelLifeTimeMinutes;
        private AMT_SW_GUI.AMT_RadioButton rbLifeTimeNoLimit;
        private AMT_SW_GUI.AMT_Lable scS_Lable2;
        private AMT_SW_GUI.AMT_Lable scS_Lable1;
        private System.Windows.Forms.ErrorProvider infoProvider;
        private HelpBtnUC helpBtnUC1;

        /// <summary>
        /// These three radio buttons in panel1 choose which of the profile's EnableCILABIOS and
        /// EnableCILAOS flags OK sets, and only while UserCheckbox is checked.
        /// </summary>
        private AMT_SW_GUI.AMT_RadioButton rbtnBoth;

        private AMT_SW_GUI.AMT_RadioButton rbtnBIOS;
        private AMT_SW_GUI.AMT_RadioButton rbtnOS;
        private System.Windows.Forms.Panel panel1;

        public RemoteAccessPolicyForm(RemoteAccessPolicy plc, bool isNew)
        {
            InitializeComponent();
            HelpID = "5070";

            helpBtnUC1.HelpPath = HelpID;

            // Starting true for an invalid profile makes the validation calls during construction
            // already highlight missing fields.
            okPressedOnce = !Program.WizardFlow.WIPProfile.Valid;

            policy = plc;

            if (plc != null)
            {
                // A separate list holding the policy's current MPS order, where index 0 is the
                // preferred entry and index 1 the alternative. FillMpsListBox reads these, while
                // OK clears and rebuilds policy.MpsList itself.
                newMpsList = new ArrayList(policy.MpsList);

                // Called directly so the radio buttons start disabled when UserCheckbox starts
                // unchecked. In that case setting Checked to false later raises no change event.
                UserCheckbox_CheckedChanged(null, null);

                // New policies, and policies without the user-initiated trigger, default to Both.
                // Otherwise the profile-wide CILA flags pick the matching button.
                if (isNew || !policy.TriggerUserInitiated)
                    rbtnBoth.Checked = true;
                else
                {
                    if (Program.WizardFlow.WIPProfile.EnableCILABIOS && Program.WizardFlow.WIPProfile.EnableCILAOS)
                        rbtnBoth.Checked = true;
                    else if (Program.WizardFlow.WIPProfile.EnableCILABIOS)
                        rbtnBIOS.Checked = true;
                    else
                        rbtnOS.Checked = true;
                }
                PolicyName.Text = policy.PolicyName;

                if (policy.TunnelLifetime > 0)
                {
                    TunnelLifetime.Enabled = true;
                    // Lifetime is stored in seconds and shown in whole minutes, rounded down. For
                    // example, 150 s shows 2, and 30 s gives 0, which Math.Max lifts to 1 because
                    // the control's minimum is 1.
                    TunnelLifetime.Value = Math.Max(1, policy.TunnelLifetime / 60);
                    rbTunnelLifeTimeMinutes.Checked = true;
                }
                else if (policy.TunnelLifetime == 0)
                {
                    TunnelLifetime.Enabled = false;
                    rbLifeTimeNoLimit.Checked = true;
                }

                UserCheckbox.Checked = policy.TriggerUserInitiated;
                AlertCheckbox.Checked = policy.TriggerAlert;
                // The panel is enabled here as well, because the handler that enables it is wired
                // to Click and does not run on a programmatic Checked change.
                PeriodicallyCheckbox.Checked = PeriodicityPanel.Enabled = policy.TriggerPeriodically;
                PeriodicityUnits.DisplayMember = "Name";
                PeriodicityUnits.ValueMember = "InSeconds";
                // DataSource is set after DisplayMember and ValueMember so the combo shows each
                // unit's Name.
                PeriodicityUnits.DataSource = UNITS;
                // Picks the first unit, in UNITS order (largest first), that divides the timer
                // exactly. For example, 7200 gives Hours and 2, and 90 fails Hours and Minutes (90
                // % 60 = 30) and gives Seconds and 90. A timer of 0 matches Hours with a value of
                // 0.
                foreach (PeriodicityUnit unit in UNITS)
                    if (policy.PeriodicalTimer % unit.InSeconds == 0)
                    {
                        PeriodicityUnits.SelectedItem = unit;
                        PeriodicityTime.Value = policy.PeriodicalTimer / unit.InSeconds;
                        break;
                    }
            }
            // Runs after newMpsList is set, because FillMpsListBox reads it. The selection handler
            // then sets the add buttons' enabled state.
            FillMpsListBox();
            FullMpsList_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Wired to the checkbox's Click event. Validation on CheckedChanged is done separately by
        /// PeriodicallyCheckbox_CheckedChanged_1.
        /// </summary>
        private void PeriodicallyCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            PeriodicityPanel.Enabled = PeriodicallyCheckbox.Checked;
        }

        /// <summary>
        /// Lists every profile MPS, then moves the entries matching newMpsList[0] and newMpsList[1]
        /// (compared with Equals) into the preferred and alternative boxes. An entry no longer in
        /// the profile leaves its box empty. The right-arrow image marks a button whose next click
        /// clears its box.
        /// </summary>
        private void FillMpsListBox()
        {
            FullMpsList.Items.Clear();

            foreach (MPS mps in Program.WizardFlow.WIPProfile.MPSs)
            {
                FullMpsList.Items.Add(mps);
            }

            if (newMpsList.Count > 0)
            {
                foreach (MPS mps in Program.WizardFlow.WIPProfile.MPSs)
                    if (newMpsList[0].Equals(mps))
                    {
                        PreferMPStextBox.Text = mps.ToString();
                        FullMpsList.Items.Remove(mps);
                        AddPreferrMpsBtn.Image = Resources.scs_panes_right2;
                        break;
                    }

                if (newMpsList.Count > 1)
                    foreach (MPS mps in Program.WizardFlow.WIPProfile.MPSs)
                        if (newMpsList[1].Equals(mps))
                        {
                            AltrntiveMPStextBox.Text = mps.ToString();

                            if (FullMpsList.Items.Contains(mps))
                                FullMpsList.Items.Remove(mps);
                            AddaltrntvMPSMpsBtn.Image = Resources.scs_panes_right2;
                            // Returning here is equivalent to breaking out, since nothing follows
                            // the loop.
                            return;
                        }
            }
        }

        /// <summary>
        /// A button stays usable when its box is filled, so a click can clear it, or when a list
        /// item is selected, so a click can fill it. The handler is also wired to the list's Click
        /// event.
        /// </summary>
        private void FullMpsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            AddPreferrMpsBtn.Enabled = !string.IsNullOrEmpty(PreferMPStextBox.Text) || FullMpsList.SelectedIndex != -1;
            AddaltrntvMPSMpsBtn.Enabled = !string.IsNullOrEmpty(AltrntiveMPStextBox.Text) || FullMpsList.SelectedIndex != -1;
        }

        /// <summary>
        /// Toggles the preferred slot. An empty box takes the selected list item, and a filled box
        /// is cleared, with every profile MPS whose text equals the box added back to the list.
        /// </summary>
        private void AddPreferrMpsBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(PreferMPStextBox.Text))
            {
                MPS mps = (MPS)FullMpsList.SelectedItem;
                if (mps != null)
                {
                    PreferMPStextBox.Text = mps.ToString();
                    FullMpsList.Items.Remove(mps);
                    AddPreferrMpsBtn.Image = Resources.scs_panes_right2;
                }
            }
            else
            {
                foreach (MPS mps in Program.WizardFlow.WIPProfile.MPSs)
                    if (mps.ToString() == PreferMPStextBox.Text)
                        FullMpsList.Items.Add(mps);
                PreferMPStextBox.Text = "";
                AddPreferrMpsBtn.Image = Resources.scs_panes_left2;
            }
            // Re-evaluates both buttons, because the selection and box contents have just changed.
            FullMpsList_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Same toggle as AddPreferrMpsBtn_Click, applied to the alternative slot.
        /// </summary>
        private void AddaltrntvMPSMpsBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(AltrntiveMPStextBox.Text))
            {
                MPS mps = (MPS)FullMpsList.SelectedItem;
                if (mps != null)
                {
                    AltrntiveMPStextBox.Text = mps.ToString();
                    FullMpsList.Items.Remove(mps);
                    AddaltrntvMPSMpsBtn.Image = Resources.scs_panes_right2;
                }
            }
            else
            {
                foreach (MPS mps in Program.WizardFlow.WIPProfile.MPSs)
                    if (mps.ToString() == AltrntiveMPStextBox.Text)
                        FullMpsList.Items.Add(mps);
                AltrntiveMPStextBox.Text = "";
                AddaltrntvMPSMpsBtn.Image = Resources.scs_panes_left2;
            }
            FullMpsList_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Swaps only the two box texts, leaving the list untouched. The TextChanged handlers then
        /// refresh the swap button and validation.
        /// </summary>
        private void UpMpsBtn_Click(object sender, EventArgs e)
        {
            string s = AltrntiveMPStextBox.Text;
            AltrntiveMPStextBox.Text = PreferMPStextBox.Text;
            PreferMPStextBox.Text = s;
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            // Set before validating so that this and every later ValidateData call colours the
            // failing labels.
            okPressedOnce = true;
            if (!ValidateData())
            {
                MessageManager.ShowMessage(Localised.INCOMPLETE, Localised.INCOMPLETE_TITLE, this);
                return;
            }

            policy.PolicyName = PolicyName.Text;

            if (rbLifeTimeNoLimit.Checked)
                policy.TunnelLifetime = 0;
            else
                policy.TunnelLifetime = (uint)TunnelLifetime.Value * 60;

            policy.TriggerUserInitiated = UserCheckbox.Checked;

            // The profile's CILA flags are changed only when the user-initiated trigger is on, and
            // are otherwise left as they were.
            if (UserCheckbox.Checked)
            {
                if (rbtnBoth.Checked)
                    Program.WizardFlow.WIPProfile.EnableCILABIOS = Program.WizardFlow.WIPProfile.EnableCILAOS = true;
                else if (rbtnBIOS.Checked)
                {
                    Program.WizardFlow.WIPProfile.EnableCILABIOS = true;
                    Program.WizardFlow.WIPProfile.EnableCILAOS = false;
                }
                else
                {
                    Program.WizardFlow.WIPProfile.EnableCILABIOS = false;
                    Program.WizardFlow.WIPProfile.EnableCILAOS = true;
                }
            }

            policy.TriggerAlert = AlertCheckbox.Checked;
            policy.TriggerPeriodically = PeriodicallyCheckbox.Checked;

            // Computed even when the periodic trigger is off. For example, 2 with Hours gives
            // 7200, and UpdateTimeField's cap keeps the product within uint.
            policy.PeriodicalTimer = (uint)(PeriodicityTime.Value * ((PeriodicityUnit)PeriodicityUnits.SelectedItem).InSeconds);
            // Rebuilt as preferred first, then alternative, each looked up by display text and
            // limited to one entry per slot. An empty alternative box normally matches nothing and
            // adds nothing.
            policy.MpsList.Clear();

            foreach (MPS mps in Program.WizardFlow.WIPProfile.MPSs)
                if (mps.ToString().Equals(PreferMPStextBox.Text))
                {
                    policy.MpsList.Add(mps);
                    break;
                }

            foreach (MPS mps in Program.WizardFlow.WIPProfile.MPSs)
                if (mps.ToString().Equals(AltrntiveMPStextBox.Text))
                {
                    policy.MpsList.Add(mps);
                    break;
                }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Compares names case-insensitively through ToLower. The edited policy itself is skipped,
        /// so keeping its own name passes.
        /// </summary>
        private bool nameInUse(string name)
        {
            foreach (RemoteAccessPolicy plc in Program.WizardFlow.WIPProfile.RAPolicies)
                if (plc.PolicyName.ToLower() == name.ToLower() && (!Object.ReferenceEquals(plc, policy)))
                    return true;

            return false;
        }

        /// <summary>
        /// Each trigger kind may belong to only one policy. Returns true when any other policy
        /// already has a trigger the caller asks for.
        /// </summary>
        private bool triggersInUse(bool fcfh, bool alert, bool periodic)
        {
            if (fcfh)
                foreach (RemoteAccessPolicy p in Program.WizardFlow.WIPProfile.RAPolicies)
                    if (p.TriggerUserInitiated && (!Object.ReferenceEquals(p, policy)))
                        return true;

            if (alert)
                foreach (RemoteAccessPolicy p in Program.WizardFlow.WIPProfile.RAPolicies)
                    if (p.TriggerAlert && (!Object.ReferenceEquals(p, policy)))
                        return true;

            if (periodic)
                foreach (RemoteAccessPolicy p in Program.WizardFlow.WIPProfile.RAPolicies)
                    if (p.TriggerPeriodically && (!Object.ReferenceEquals(p, policy)))
                        return true;

            return false;
        }

        /// <summary>
        /// Enforces three rules: a non-empty, unused name; at least one trigger, none taken by
        /// another policy; and a preferred MPS. The alternative MPS is optional, and the result
        /// does not depend on okPressedOnce.
        /// </summary>
        private bool ValidateData()
        {
            bool isValid = true;

            if (string.IsNullOrEmpty(PolicyName.Text) || nameInUse(PolicyName.Text))
                isValid = false;

            label1.ForeColor = okPressedOnce && (string.IsNullOrEmpty(PolicyName.Text) || nameInUse(PolicyName.Text)) ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;

            if (!(UserCheckbox.Checked || PeriodicallyCheckbox.Checked || AlertCheckbox.Checked)
                || triggersInUse(UserCheckbox.Checked, AlertCheckbox.Checked, PeriodicallyCheckbox.Checked))
                isValid = false;

            label2.ForeColor = okPressedOnce && (!(UserCheckbox.Checked || PeriodicallyCheckbox.Checked || AlertCheckbox.Checked)
                || triggersInUse(UserCheckbox.Checked, AlertCheckbox.Checked, PeriodicallyCheckbox.Checked)) ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;

            if (string.IsNullOrEmpty(PreferMPStextBox.Text))
                isValid = false;

            label10.ForeColor = okPressedOnce && string.IsNullOrEmpty(PreferMPStextBox.Text) ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;

            return isValid;
        }

        /// <summary>
        /// Only the preferred box triggers validation, since the alternative box is not part of
        /// ValidateData.
        /// </summary>
        private void PreferMPStextBox_TextChanged(object sender, EventArgs e)
        {
            swapMpsBtn.Enabled = !string.IsNullOrEmpty(PreferMPStextBox.Text) && !string.IsNullOrEmpty(AltrntiveMPStextBox.Text);

            ValidateData();
        }

        private void AltrntiveMPStextBox_TextChanged(object sender, EventArgs e)
        {
            swapMpsBtn.Enabled = !string.IsNullOrEmpty(PreferMPStextBox.Text) && !string.IsNullOrEmpty(AltrntiveMPStextBox.Text);
        }

        private void PeriodicityTime_ValueChanged(object sender, EventArgs e)
        {
            UpdateTimeField();
        }

        private void PeriodicityUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTimeField();
        }

        /// <summary>
        /// Caps the count so that count times unit seconds fits in UInt32. For example, Hours gives
        /// 4294967295 / 3600 = 1193046, and 1193046 * 3600 = 4294965600. Lowering Maximum below the
        /// current Value clamps Value down.
        /// </summary>
        private void UpdateTimeField()
        {
            PeriodicityTime.Maximum = UInt32.MaxValue / ((PeriodicityUnit)PeriodicityUnits.SelectedItem).InSeconds;
            PeriodicityTime.Update();
        }

        /// <summary>
        /// Also run from the constructor with null arguments, so it must not use sender or e.
        /// </summary>
        private void UserCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            rbtnBoth.Enabled = rbtnOS.Enabled = rbtnBIOS.Enabled = UserCheckbox.Checked;
            ValidateData();
        }

        private void AlertCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void PeriodicallyCheckbox_CheckedChanged_1(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void PolicyName_TextChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Keeps the two lifetime radios opposite and enables the minutes box only for a limited
        /// lifetime. The resulting change event on the other radio settles at once, because both
        /// values already agree.
        /// </summary>
        private void rbLifeTimeNoLimit_CheckedChanged(object sender, EventArgs e)
        {
            rbTunnelLifeTimeMinutes.Checked = !rbLifeTimeNoLimit.Checked;
            TunnelLifetime.Enabled = rbTunnelLifeTimeMinutes.Checked;
        }

        private void rbTunnelLifeTimeMinutes_CheckedChanged(object sender, EventArgs e)
        {
            rbLifeTimeNoLimit.Checked = !rbTunnelLifeTimeMinutes.Checked;
        }

        private void TunnelLifetime_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container, which owns the labels, checkboxes,
            // buttons and infoProvider created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, loads their text and layout from the form's resources, and wires
        /// the event handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteAccessPolicyForm));
            this.AltrntiveMPStextBox = new System.Windows.Forms.TextBox();
            this.PreferMPStextBox = new System.Windows.Forms.TextBox();
            this.PeriodicityPanel = new System.Windows.Forms.Panel();
            this.PeriodicityUnits = new System.Windows.Forms.ComboBox();
            this.PeriodicityTime = new System.Windows.Forms.NumericUpDown();
            this.FullMpsList = new System.Windows.Forms.ListBox();
            this.TunnelLifetime = new System.Windows.Forms.NumericUpDown();
            this.PolicyName = new System.Windows.Forms.TextBox();
            this.label11 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label10 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label7 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label5 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label6 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label4 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label3 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.PeriodicallyCheckbox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.AlertCheckbox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.UserCheckbox = new AMT_SW_GUI.AMT_CheckBox(this.components);
            this.label2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.label1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.OkBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.CancelBtn = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.AddPreferrMpsBtn = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.AddaltrntvMPSMpsBtn = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.swapMpsBtn = new AMT_SW_GUI.AMT_small_Button(this.components);
            this.rbLifeTimeNoLimit = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbTunnelLifeTimeMinutes = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.scS_Lable1 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.scS_Lable2 = new AMT_SW_GUI.AMT_Lable(this.components);
            this.infoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.rbtnOS = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnBIOS = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.rbtnBoth = new AMT_SW_GUI.AMT_RadioButton(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.PeriodicityPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PeriodicityTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TunnelLifetime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // AltrntiveMPStextBox
            // 
            this.AltrntiveMPStextBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.AltrntiveMPStextBox, "AltrntiveMPStextBox");
            this.AltrntiveMPStextBox.Name = "AltrntiveMPStextBox";
            this.AltrntiveMPStextBox.ReadOnly = true;
            this.AltrntiveMPStextBox.TabStop = false;
            this.AltrntiveMPStextBox.TextChanged += new System.EventHandler(this.AltrntiveMPStextBox_TextChanged);
            // 
            // PreferMPStextBox
            // 
            this.PreferMPStextBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.PreferMPStextBox, "PreferMPStextBox");
            this.PreferMPStextBox.Name = "PreferMPStextBox";
            this.PreferMPStextBox.ReadOnly = true;
            this.PreferMPStextBox.TabStop = false;
            this.PreferMPStextBox.TextChanged += new System.EventHandler(this.PreferMPStextBox_TextChanged);
            // 
            // PeriodicityPanel
            // 
            this.PeriodicityPanel.BackColor = System.Drawing.Color.White;
            this.PeriodicityPanel.BackgroundImage = Gui.Properties.Resources.inner_pane_center;
            resources.ApplyResources(this.PeriodicityPanel, "PeriodicityPanel");
            this.PeriodicityPanel.Controls.Add(this.PeriodicityUnits);
            this.PeriodicityPanel.Controls.Add(this.PeriodicityTime);
            this.PeriodicityPanel.ForeColor = System.Drawing.Color.White;
            this.PeriodicityPanel.Name = "PeriodicityPanel";
            // 
            // PeriodicityUnits
            // 
            this.PeriodicityUnits.BackColor = System.Drawing.Color.White;
            this.PeriodicityUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.PeriodicityUnits, "PeriodicityUnits");
            this.PeriodicityUnits.Name = "PeriodicityUnits";
            this.PeriodicityUnits.SelectedIndexChanged += new System.EventHandler(this.PeriodicityUnits_SelectedIndexChanged);
            // 
            // PeriodicityTime
            // 
            resources.ApplyResources(this.PeriodicityTime, "PeriodicityTime");
            this.PeriodicityTime.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            this.PeriodicityTime.Name = "PeriodicityTime";
            this.PeriodicityTime.ValueChanged += new System.EventHandler(this.PeriodicityTime_ValueChanged);
            // 
            // FullMpsList
            // 
            this.FullMpsList.FormattingEnabled = true;
            resources.ApplyResources(this.FullMpsList, "FullMpsList");
            this.FullMpsList.Name = "FullMpsList";
            this.FullMpsList.Click += new System.EventHandler(this.FullMpsList_SelectedIndexChanged);
            this.FullMpsList.SelectedIndexChanged += new System.EventHandler(this.FullMpsList_SelectedIndexChanged);
            // 
            // TunnelLifetime
            // 
            resources.ApplyResources(this.TunnelLifetime, "TunnelLifetime");
            this.TunnelLifetime.Maximum = new decimal(new int[] { 71582788, 0, 0, 0 });
            this.TunnelLifetime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TunnelLifetime.Name = "TunnelLifetime";
            this.TunnelLifetime.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.TunnelLifetime.ValueChanged += new System.EventHandler(this.TunnelLifetime_ValueChanged);
            // 
            // PolicyName
            // 
            resources.ApplyResources(this.PolicyName, "PolicyName");
            this.PolicyName.Name = "PolicyName";
            this.PolicyName.TextChanged += new System.EventHandler(this.PolicyName_TextChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.White;
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetError(this.label10, resources.GetString("label10.Error"));
            this.label10.Name = "label10";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.Color.White;
            this.label7.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.White;
            this.label6.Name = "label6";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Name = "label3";
            // 
            // PeriodicallyCheckbox
            // 
            resources.ApplyResources(this.PeriodicallyCheckbox, "PeriodicallyCheckbox");
            this.PeriodicallyCheckbox.BackColor = System.Drawing.Color.White;
            this.PeriodicallyCheckbox.Name = "PeriodicallyCheckbox";
            this.PeriodicallyCheckbox.UseVisualStyleBackColor = true;
            this.PeriodicallyCheckbox.CheckedChanged += new System.EventHandler(this.PeriodicallyCheckbox_CheckedChanged_1);
            this.PeriodicallyCheckbox.Click += new System.EventHandler(this.PeriodicallyCheckbox_CheckedChanged);
            // 
            // AlertCheckbox
            // 
            resources.ApplyResources(this.AlertCheckbox, "AlertCheckbox");
            this.AlertCheckbox.BackColor = System.Drawing.Color.White;
            this.AlertCheckbox.Name = "AlertCheckbox";
            this.AlertCheckbox.UseVisualStyleBackColor = true;
            this.AlertCheckbox.CheckedChanged += new System.EventHandler(this.AlertCheckbox_CheckedChanged);
            // 
            // UserCheckbox
            // 
            resources.ApplyResources(this.UserCheckbox, "UserCheckbox");
            this.UserCheckbox.BackColor = System.Drawing.Color.White;
            this.UserCheckbox.Name = "UserCheckbox";
            this.UserCheckbox.UseVisualStyleBackColor = true;
            this.UserCheckbox.CheckedChanged += new System.EventHandler(this.UserCheckbox_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetError(this.label2, resources.GetString("label2.Error"));
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.White;
            this.infoProvider.SetError(this.label1, resources.GetString("label1.Error"));
            this.label1.Name = "label1";
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.TabStop = false;
            // 
            // OkBtn
            // 
            this.OkBtn.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.OkBtn, "OkBtn");
            this.OkBtn.FlatAppearance.BorderSize = 0;
            this.OkBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.OkBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.OkBtn.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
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
            // AddPreferrMpsBtn
            // 
            this.AddPreferrMpsBtn.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.AddPreferrMpsBtn, "AddPreferrMpsBtn");
            this.AddPreferrMpsBtn.FlatAppearance.BorderSize = 0;
            this.AddPreferrMpsBtn.Image = Gui.Properties.Resources.scs_panes_left2;
            this.AddPreferrMpsBtn.Name = "AddPreferrMpsBtn";
            this.AddPreferrMpsBtn.UseVisualStyleBackColor = true;
            this.AddPreferrMpsBtn.Click += new System.EventHandler(this.AddPreferrMpsBtn_Click);
            // 
            // AddaltrntvMPSMpsBtn
            // 
            this.AddaltrntvMPSMpsBtn.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.AddaltrntvMPSMpsBtn, "AddaltrntvMPSMpsBtn");
            this.AddaltrntvMPSMpsBtn.FlatAppearance.BorderSize = 0;
            this.AddaltrntvMPSMpsBtn.Image = Gui.Properties.Resources.scs_panes_left2;
            this.AddaltrntvMPSMpsBtn.Name = "AddaltrntvMPSMpsBtn";
            this.AddaltrntvMPSMpsBtn.UseVisualStyleBackColor = true;
            this.AddaltrntvMPSMpsBtn.Click += new System.EventHandler(this.AddaltrntvMPSMpsBtn_Click);
            // 
            // swapMpsBtn
            // 
            this.swapMpsBtn.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.swapMpsBtn, "swapMpsBtn");
            this.swapMpsBtn.FlatAppearance.BorderSize = 0;
            this.swapMpsBtn.Image = Gui.Properties.Resources.swap_new;
            this.swapMpsBtn.Name = "swapMpsBtn";
            this.swapMpsBtn.UseVisualStyleBackColor = true;
            this.swapMpsBtn.Click += new System.EventHandler(this.UpMpsBtn_Click);
            // 
            // rbLifeTimeNoLimit
            // 
            resources.ApplyResources(this.rbLifeTimeNoLimit, "rbLifeTimeNoLimit");
            this.rbLifeTimeNoLimit.BackColor = System.Drawing.Color.White;
            this.rbLifeTimeNoLimit.Name = "rbLifeTimeNoLimit";
            this.rbLifeTimeNoLimit.TabStop = true;
            this.rbLifeTimeNoLimit.UseVisualStyleBackColor = true;
            this.rbLifeTimeNoLimit.CheckedChanged += new System.EventHandler(this.rbLifeTimeNoLimit_CheckedChanged);
            // 
            // rbTunnelLifeTimeMinutes
            // 
            resources.ApplyResources(this.rbTunnelLifeTimeMinutes, "rbTunnelLifeTimeMinutes");
            this.rbTunnelLifeTimeMinutes.BackColor = System.Drawing.Color.White;
            this.rbTunnelLifeTimeMinutes.Name = "rbTunnelLifeTimeMinutes";
            this.rbTunnelLifeTimeMinutes.TabStop = true;
            this.rbTunnelLifeTimeMinutes.UseVisualStyleBackColor = true;
            this.rbTunnelLifeTimeMinutes.CheckedChanged += new System.EventHandler(this.rbTunnelLifeTimeMinutes_CheckedChanged);
            // 
            // scS_Lable1
            // 
            resources.ApplyResources(this.scS_Lable1, "scS_Lable1");
            this.scS_Lable1.BackColor = System.Drawing.Color.White;
            this.scS_Lable1.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.scS_Lable1.Name = "scS_Lable1";
            // 
            // scS_Lable2
            // 
            resources.ApplyResources(this.scS_Lable2, "scS_Lable2");
            this.scS_Lable2.BackColor = System.Drawing.Color.White;
            this.scS_Lable2.ForeColor = System.Drawing.Color.FromArgb(31, 112, 176);
            this.scS_Lable2.Name = "scS_Lable2";
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            resources.ApplyResources(this.infoProvider, "infoProvider");
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // rbtnOS
            // 
            resources.ApplyResources(this.rbtnOS, "rbtnOS");
            this.rbtnOS.BackColor = System.Drawing.Color.White;
            this.rbtnOS.Name = "rbtnOS";
            this.rbtnOS.TabStop = true;
            this.rbtnOS.UseVisualStyleBackColor = true;
            // 
            // rbtnBIOS
            // 
            resources.ApplyResources(this.rbtnBIOS, "rbtnBIOS");
            this.rbtnBIOS.BackColor = System.Drawing.Color.White;
            this.rbtnBIOS.Name = "rbtnBIOS";
            this.rbtnBIOS.TabStop = true;
            this.rbtnBIOS.UseVisualStyleBackColor = true;
            // 
            // rbtnBoth
            // 
            resources.ApplyResources(this.rbtnBoth, "rbtnBoth");
            this.rbtnBoth.BackColor = System.Drawing.Color.White;
            this.rbtnBoth.Name = "rbtnBoth";
            this.rbtnBoth.TabStop = true;
            this.rbtnBoth.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.panel1.Controls.Add(this.rbtnOS);
            this.panel1.Controls.Add(this.rbtnBoth);
            this.panel1.Controls.Add(this.rbtnBIOS);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // RemoteAccessPolicyForm
            // 
            this.AcceptButton = this.OkBtn;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Gui.Properties.Resources.background;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.PeriodicityPanel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.helpBtnUC1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.scS_Lable2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.scS_Lable1);
            this.Controls.Add(this.rbTunnelLifeTimeMinutes);
            this.Controls.Add(this.rbLifeTimeNoLimit);
            this.Controls.Add(this.swapMpsBtn);
            this.Controls.Add(this.AddaltrntvMPSMpsBtn);
            this.Controls.Add(this.AddPreferrMpsBtn);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.AltrntiveMPStextBox);
            this.Controls.Add(this.PreferMPStextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.FullMpsList);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.TunnelLifetime);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.PeriodicallyCheckbox);
            this.Controls.Add(this.AlertCheckbox);
            this.Controls.Add(this.UserCheckbox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.PolicyName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.CancelBtn);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RemoteAccessPolicyForm";
            this.PeriodicityPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PeriodicityTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TunnelLifetime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Pairs a display name with the unit's length in seconds. The periodicity combo binds to
        /// Name for display and InSeconds as its value.
        /// </summary>
        public struct PeriodicityUnit
        {
            private string name;
            private int inSeconds;

            public PeriodicityUnit(string name, int inSeconds)
            {
                this.name = name;
                this.inSeconds = inSeconds;
            }

            public string Name
            {
                get { return name; }
            }

            public int InSeconds
            {
                get { return inSeconds; }
            }
        }

        /// <summary>
        /// Listed from largest to smallest unit, an order the constructor's divisibility loop
        /// relies on to choose the coarsest unit that fits.
        /// </summary>
        private static PeriodicityUnit[] UNITS = new PeriodicityUnit[]
		{
			new PeriodicityUnit(Localised.HOURS, 3600),
			new PeriodicityUnit(Localised.Minutes, 60),
			new PeriodicityUnit(Localised.SECONDS, 1),
		};
    }
}
