using System;
using System.Drawing;
using System.Windows.Forms;
using ScsStrings.Properties;

namespace Gui.Forms
{
    /// <summary>
    /// The profile's advanced 802.1x settings: 802.1x in S0 only, and PXE boot with its timeout.
    /// </summary>
    public class _8021xAdvancedForm : ScsControls.BaseForm
    {
        private readonly CheckBox chbxS0 = new CheckBox { Location = new Point(12, 12), AutoSize = true };
        private readonly CheckBox chbxPXE = new CheckBox { Location = new Point(12, 40), AutoSize = true };
        private readonly NumericUpDown numPXE = new NumericUpDown { Location = new Point(200, 66), Width = 90, Maximum = 86400 };

        public _8021xAdvancedForm(uint pxeTimeout)
        {
            ClientSize = new Size(320, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Text = Localised.Advanced_Settings;
            chbxS0.Text = Localised.S0_CONTROL;
            chbxPXE.Text = Localised.PXE_ENABLE;
            chbxS0.Checked = Program.WizardFlow.WIPProfile._8021xS0Control;
            chbxPXE.Checked = Program.WizardFlow.WIPProfile._8021xPxeEnable;
            numPXE.Value = Math.Min(pxeTimeout, (uint)numPXE.Maximum);
            numPXE.Enabled = chbxPXE.Checked;
            chbxPXE.CheckedChanged += (s, e) => numPXE.Enabled = chbxPXE.Checked;
            var ok = new Button { Text = Localised.OK, Location = new Point(140, 104), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = Localised.Cancel, Location = new Point(225, 104), DialogResult = DialogResult.Cancel };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { chbxS0, chbxPXE, new Label { Text = Localised.PXE_TIMEOUT, Location = new Point(30, 68), AutoSize = true }, numPXE, ok, cancel });
        }

        public bool S0
        {
            get { return chbxS0.Checked; }
        }

        public bool PXE
        {
            get { return chbxPXE.Checked; }
        }

        public int PXEVal
        {
            get { return (int)numPXE.Value; }
        }
    }
}
