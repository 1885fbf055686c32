/*
 * Step view that shows license text in its LicenseViewer rich-text document.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using Intel.SCSUICommons.Controls;
using System.Windows.Controls;

namespace Intel.SCS.WizardUX.View
{
    /// <summary>
    /// Interaction logic for LicenseAgreement.xaml
    /// </summary>
    public partial class LicenseAgreement : BaseStepView
    {
        public LicenseAgreement()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Treats the string as RTF. It encodes the text as UTF-8 bytes and loads them over the
        /// range from ContentStart to ContentEnd, which replaces whatever the document held before.
        /// </summary>
        public void LoadLicenseAgreement(string license)
        {
            using (MemoryStream ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes(license)))
            {
                TextRange range = new TextRange(LicenseViewer.Document.ContentStart, LicenseViewer.Document.ContentEnd);
                range.Load(ms, DataFormats.Rtf);
            }
        }
    }
}
