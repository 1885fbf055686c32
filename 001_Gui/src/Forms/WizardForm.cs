using System;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using Gui.Forms.ConfigurationWizard;
using Gui.Utils;
using ScsStrings.Properties;

namespace Gui
{
    /// <summary>
    /// The configuration wizard of this computer: it shows one IWizardPage at a time, from
    /// LocalOptionsPage on, each three parents down (page panel, navigation panel, the form). Next
    /// validates the page and runs its action before the next enabled page shows.
    /// </summary>
    public class WizardForm : ScsControls.BaseForm
    {
        private readonly Label lblTitle = new Label { Dock = DockStyle.Top, Height = 36, Font = new Font("Tahoma", 11F, FontStyle.Bold), Padding = new Padding(8, 8, 0, 0) };
        private readonly Panel pnlNavigation = new Panel { Dock = DockStyle.Fill };
        private readonly Panel pnlPage = new Panel { Dock = DockStyle.Fill };
        private readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
        private readonly Button btnCancel = new Button { Width = 80 };
        private readonly Button btnNext = new Button { Width = 80 };
        private readonly Button btnBack = new Button { Width = 80 };
        private readonly Controls.HelpBtnUC helpBtn = new Controls.HelpBtnUC();
        private IWizardPage current;

        public WizardForm()
        {
            Text = Localised.Configuration;
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            btnBack.Text = Localised.BACK;
            btnNext.Text = Localised.NEXT_;
            btnCancel.Text = Localised.Cancel;
            btnBack.Click += (s, e) => ShowPage(current.GetPreviousPage());
            btnNext.Click += (s, e) => Next();
            btnCancel.Click += (s, e) => Close();
            helpBtn.ShowHelp += () => AccessorUtils.ShowHelpBrowser(current == null ? null : current.HelpID);
            pnlButtons.Controls.AddRange(new Control[] { btnCancel, btnNext, btnBack, helpBtn });
            pnlNavigation.Controls.Add(pnlPage);
            Controls.Add(pnlNavigation);
            Controls.Add(lblTitle);
            Controls.Add(pnlButtons);
            Shown += (s, e) => ShowPage(LocalOptionsPage.Me());
        }

        public string WizardBtnNextText
        {
            get { return btnNext.Text; }
            set { btnNext.Text = value; }
        }

        public bool WizardBtnNextEnabled
        {
            get { return btnNext.Enabled; }
            set { btnNext.Enabled = value; }
        }

        public bool WizardBtnCancelEnabled
        {
            get { return btnCancel.Enabled; }
            set { btnCancel.Enabled = value; }
        }

        private void ShowPage(IWizardPage page)
        {
            while (page != null && !page.IsEnabled())
                page = page.GetNextPage();
            if (page == null)
                return;
            current = page;
            Control control = (Control)page;
            control.Dock = DockStyle.Fill;
            pnlPage.Controls.Clear();
            pnlPage.Controls.Add(control);
            lblTitle.Text = page.GetPageTitle();
            btnNext.Enabled = true;
            btnBack.Enabled = page.GetPreviousPage() != null;
            page.SetPageFieldsEnabling();
        }

        private void Next()
        {
            current.NextButtonWasClicked();
            if (!current.ValidateData())
                return;
            if (current.IsActionPage())
            {
                string error;
                bool done;
                Cursor = Cursors.WaitCursor;
                try
                {
                    done = current.Action(out error);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
                if (!done)
                {
                    if (!string.IsNullOrEmpty(error))
                        MessageManager.ShowErrorMessage(error, Text, this);
                    return;
                }
            }
            if (current.IsLastPage())
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            ShowPage(current.GetNextPage());
        }
    }
}
