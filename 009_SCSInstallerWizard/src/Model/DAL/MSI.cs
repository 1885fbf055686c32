using System;
using System.IO;
using System.Reflection;
using System.Text;
using SCSInstallerWizard.Model.DAL;

namespace SCSInstallerWizard.Model.DAL
{
    /// <summary>
    /// Represents MSI GUID information
    /// </summary>
    public class MSI
    {
        /// <summary>
        /// MSI ProductCode
        /// </summary>
        protected Guid productCode;
        public Guid ProductCode
        {
            get
            {
                return productCode;
            }
        }

        /// <summary>
        /// MSI UpgradeCode
        /// </summary>
        protected Guid upgradeCode;
        public Guid UpgradeCode
        {
            get { return upgradeCode; }
        }

        /// <summary>
        /// MSI Product version
        /// </summary>
        protected Version productVersion;
        public Version ProductVersion
        {
            get { return productVersion; }
        }

        /// <summary>
        /// MSI Product Name
        /// </summary>
        protected string productName;
        public string ProductName
        {
            get { return productName; }
        }

        /// <summary>
        /// Constructor of class:
        ///     This constructor is used for the uninstall proccess.
        ///     It retrived the ProductCode, UpgradeCode, ProductVersion from the product MSI.
        ///     this class is only reading the Binary 
        /// </summary>
        /// <param name="msiPath">the product msi path</param>
        public MSI(string msiPath)
        {
            // When the package is missing, the fixed identity values below are used instead of
            // failing.
            if (File.Exists(msiPath))
            {
                IntPtr productHandle;
                // IgnoreMachineState opens the package whether or not the product is already
                // installed on this machine.
                uint res = MsiHandler.MsiOpenPackageEx(msiPath, (uint)MsiHandler.MsiOpenPackageFlags.IgnoreMachineState,
                                                       out productHandle);
                // A nonzero result is a Windows error code; only a generic message is raised.
                if (res != 0)
                {
                    throw new Exception("Bad MSI file");
                }

                //READ MSI Product Properties
                int propValueLength = 1024;

                // The length is in characters and goes both ways: the buffer size on input, the
                // value length on output.
                StringBuilder propValue = new StringBuilder(propValueLength);
                MsiHandler.MsiGetProperty(productHandle, "ProductCode", propValue, ref propValueLength);
                // An empty or malformed ProductCode makes the Guid constructor throw.
                productCode = new Guid(propValue.ToString());

                // The buffer is cleared and the size reset before each property, because the
                // previous call overwrote the length with the characters written.
                propValue.Length = 0;
                propValueLength = 1024;
                MsiHandler.MsiGetProperty(productHandle, "UpgradeCode", propValue, ref propValueLength);
                upgradeCode = new Guid(propValue.ToString());

                propValue.Length = 0;
                propValueLength = 1024;
                MsiHandler.MsiGetProperty(productHandle, "ProductName", propValue, ref propValueLength);
                productName = propValue.ToString();

                propValue.Length = 0;
                propValueLength = 1024;
                MsiHandler.MsiGetProperty(productHandle, "ProductVersion", propValue, ref propValueLength);
                productVersion = new Version(propValue.ToString());

                MsiHandler.MsiCloseHandle(productHandle);
            }
            else
            {
                // These fallback identities apply only when no package file exists at msiPath.
                upgradeCode = new Guid("74705b4a-57ba-4658-b021-8bff1718c771");
                productCode = new Guid("0295f8e6-9c8e-4367-aa6e-543e76e44612");
                // In the fallback the version comes from this executable's assembly version.
                productVersion = Assembly.GetExecutingAssembly().GetName().Version;
                productName = "Intel(R) Setup and Configuration Software";
            }
        }
    }
}
