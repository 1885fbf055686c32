using System.Windows.Forms;
using System.ComponentModel;
using Gui.Utils;

namespace Gui.Forms
{
    public class BaseForm : ScsControls.BaseForm
    {
        #region  Methods 

        private void InitializeComponent()
        {
            this.SuspendLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Gui.Forms.BaseForm));
            resources.ApplyResources(this, "$this");
            // 
            // BaseForm
            // 
            this.Name = "BaseForm";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Opens the help browser only when a derived form has set HelpID. The base handler runs in
        /// either case.
        /// </summary>
        protected override void BaseForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!string.IsNullOrEmpty(HelpID))
                AccessorUtils.ShowHelpBrowser(HelpID);
            base.BaseForm_HelpRequested(sender, hlpevent);
        }


        #endregion


        #region  Properties 

        protected virtual string HelpID { get; set; }

        #endregion
    }
}
