using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System;

namespace Intel.SCS.WizardUX.Model
{
    /// <summary>
    /// The product a wizard works on. License must hold RTF, because the license step loads it with
    /// DataFormats.Rtf.
    /// </summary>
    public interface IProduct
    {
        /// <summary>
        /// Features are keyed by string, so each key maps to one feature.
        /// </summary>
        Dictionary<string, IFeature> Features { get; }

        string FullPathToMSI { get; set; }
        /// <summary>
        /// returns the product code of the product 
        /// </summary>
        Guid ProductCode { get; }

        /// <summary>
        /// license agreement text
        /// </summary>
        string License { get; set; }

        #region Main Product Details Properties

        /// <summary>
        /// returns the product name of the product 
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// returns the product description of the product 
        /// </summary>
        string ProductDescription { get; }

        /// <summary>
        /// the installation folder of the product
        /// </summary>
        string ProductInstallationFolder { get; set; }

        /// <summary>
        /// returns the product version of the product 
        /// </summary>
        Version ProductVersion { get; }
        Version InstalledVersion { get; set; }

        #endregion Main Product Details Properties

        /// <summary>
        /// Flag that tells if the product was installed successfully.
        /// </summary>
        /// <returns> True or False</returns>
        bool SuccessfullyInstalled { get; set; }

        /// <summary>
        /// creates the command line parameters. The generated commands can be used to install/upgrade/uninstall the product
        /// </summary>
        /// <returns> Command Line that can be executed</returns>
        string GetCMDParameters();

        /// <summary>
        /// Flags that another instance is running that performs install/upgrade/uninstall
        /// </summary>
        bool Installing { get; set; }

        /// <summary>
        /// Contains the error message that occurred during install if any
        /// </summary>
        string ErrorOccuredMsg { get; set; }

    }
}
