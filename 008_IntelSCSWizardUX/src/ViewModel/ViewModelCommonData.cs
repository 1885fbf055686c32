/*
 * Carries the product shared with step view models, such as the license text read by
 * LicenseAgreementViewModel.
 */
using Intel.SCS.WizardUX.Model;

namespace Intel.SCS.WizardUX.ViewModel
{
    public class ViewModelCommonData
    {
        public IProduct Product { get; set; }
    }
}
