using System;
using System.Windows;
using Intel.SCS.WizardUX.View;
using SCSInstallerWizard.Model.DAL;
using SCSInstallerWizard.View.Infrastructure;
using SCSInstallerWizard.ViewModel.Flow_Logic;

namespace SCSInstallerWizard
{
    /// <summary>
    /// The installer's start and the flow that its steps share.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The flow of this run: from the command line ("change" or "remove", as Programs and
        /// Features starts the installer), else from the installed and the packed versions.
        /// </summary>
        public static InstallerFlow Cmd { get; set; }

        /// <summary>
        /// The package is a Windows Installer package, which installs on Windows only.
        /// </summary>
        public static bool IsInstallSupported
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Runs before Main: the installer reruns itself from the temporary folder alone, so the
        /// libraries it needs are loaded from inside it (SCSInstallerWizard.Resources.<name>.dll).
        /// </summary>
        static Program()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("SCSInstallerWizard.Resources." + args.Name.Split(',')[0] + ".dll");
                if (stream == null)
                    return null;
                var block = new byte[stream.Length];
                stream.Read(block, 0, block.Length);
                return System.Reflection.Assembly.Load(block);
            };
        }

        [STAThread]
        public static void Main(string[] args)
        {
            if (!InstallationCommons.IsAdmin())
            {
                InstallationCommons.ShowNotAdminDialog();
                return;
            }
            if (InstallationCommons.IsRunning())
            {
                InstallationCommons.ShowIsRunningDialog(null);
                return;
            }

            // The product reads the installed version and sets Cmd; the command line then wins.
            var product = SCSInstaller.ProductFactory.Installer.Product;
            string arg = args.Length > 0 ? args[0].ToLowerInvariant() : string.Empty;
            if (arg == "change")
            {
                Cmd = InstallerFlow.Modify;
            }
            else if (arg == "remove")
            {
                Cmd = InstallerFlow.Remove;
            }

            // Started from the installation folder to change or remove it: run a copy from the
            // temporary folder, so that the folder can be removed.
            if (arg.Length > 0 && !InstallationCommons.IsRunningFromTempFolder())
            {
                new InstallationCommons().RunInstallerFromTemp(arg);
                return;
            }

            var window = new MainWindow(new InstallerStepsGenerator());
            window.Start();
            Application.Current.Run(window);
        }
    }
}
