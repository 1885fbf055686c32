/*
 * Lets the user name a platform filter and define its conditions in an embedded search control,
 * then hands back the built filter. The constructor places the search control in the panel, seeded
 * with the existing filter when editing. OK checks the name, asks the control for a filter, stamps
 * the name on it and runs the caller's name validator. Only when all these pass does it store the
 * filter and close with OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using ScsStrings.Properties;

using AMT_SW_GUI;

using SylaVex.DatabaseObjects;

namespace Gui.Forms
{
    public partial class PlatformFilterForm : BaseForm
    {
        PlatformFilter filter;
        public PlatformFilter Filter { get { return filter; } }
        PlatformFilter OldFilter;

        Utils.AdvancedPlatformSearch platformSearch;

        public bool Legal { get; private set; }

        public delegate Boolean validateName(PlatformFilter f);
        validateName validation;

        /// <summary>
        /// Handles the search control's CustomChanged event, so OK is enabled or disabled by the
        /// flag it raises.
        /// </summary>
        void platformSearch_CustomChanged(bool val)
        {
            ButtonOK.Enabled = val;
        }

        ArrayList fieldItems = new ArrayList();

        public PlatformFilterForm(PlatformFilter inputFilter, bool isNew, validateName nameValidation)
        {
            InitializeComponent();

            this.HelpID = "7015";
            this.helpBtnUC1.HelpPath = this.HelpID;

            // For a new filter the search control receives null instead of the input filter.
            if (isNew) OldFilter = null;
            else OldFilter = inputFilter;

            platformSearch = new Utils.AdvancedPlatformSearch(OldFilter, this);
            platformSearch.Dock = DockStyle.Fill;
            pnlAdvanced.Controls.Add(platformSearch);

            Legal = platformSearch.Legal;
            // When the search control reports not legal, construction stops here, so the
            // CustomChanged handler, the name text and the validator are not set.
            if (!Legal) return;

            platformSearch.CustomChanged += new Utils.AdvancedPlatformSearch.CustomChange(platformSearch_CustomChanged);

            if (!isNew)
            {
                FilterName.Text = inputFilter.Name;
            }

            validation = nameValidation;
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            // Only an exactly empty name is rejected here, and this happens before any filter is
            // built.
            if (FilterName.Text == "")
            {
                MessageManager.ShowErrorMessage(Localised.ENTER_NAME_FOR_FILTER_ERROR, Localised.CREATE_FILTER_ERROR, this);
                return; 
            }

            PlatformFilter f = platformSearch.GetFilter();
            // A null result from GetFilter leaves the dialog open without a message from this
            // method.
            if (f != null)
            {
                f.Name = FilterName.Text;
                if (!validation(f))
                {
                    MessageManager.ShowErrorMessage(Localised.FILTER_NAME_ALREADY_EXISTS, Localised.FILTER_EXISTS_ERROR, this);
                    return;
                }
                // The filter is assigned only on this path, so Filter stays null after Cancel.
                this.filter = f;
                DialogResult = DialogResult.OK;
                Close();
            }                     
        }
    }
}
