using SylaVex.DatabaseObjects;

namespace Gui.WizardState
{
    /// <summary>
    /// What the console is doing: the local configuration wizard (LOCAL), profile design (DESIGNER),
    /// or the modes of the products that share its forms.
    /// </summary>
    public enum WizardMode
    {
        LOCAL,
        DESIGNER,
        ENGINE,
        ACUWIZ,
        WMI
    }

    public enum SelectedOperation
    {
        CCM_CONFIGURE,
        USB_CONFIG,
        CCM_UNCONFIGURE
    }

    public enum EncryptionOptions
    {
        ENCRYPT,
        NONE
    }

    /// <summary>
    /// The console installed with the configuration service, or on its own with profile files; the
    /// profile editor of group policies shares the forms.
    /// </summary>
    public enum GUIType
    {
        INSTALLED,
        STAND_ALONE,
        PROFILE_EDITOR_GPO
    }
}

namespace Gui.Program
{
    using Gui.WizardState;

    /// <summary>
    /// The state that the console's forms share.
    /// </summary>
    public static class WizardFlow
    {
        /// <summary>
        /// The profile being created or edited.
        /// </summary>
        public static Profile WIPProfile { get; set; }

        public static WizardMode Mode { get; set; }

        public static GUIType EXEType { get; set; }

        /// <summary>
        /// The profile file of the local configuration.
        /// </summary>
        public static string FilePath { get; set; }

        public static SelectedOperation Operation { get; set; }

        public static EncryptionOptions FileEncryption { get; set; }

        public static string acuDLLWarnings { get; set; }

        public static SystemData.ACUDLLResult acuDLLResult { get; set; }

        /// <summary>
        /// The folder of XML profile files that the stand-alone console works on.
        /// </summary>
        public static string ProfilesFolderPath { get; set; }
    }
}

namespace Gui
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using AMT_SW_GUI;
    using Gui.Forms;
    using Gui.Program;
    using Gui.Utils;
    using Gui.WizardState;
    using ScsStrings.Properties;

    /// <summary>
    /// The console's start. Installed with the configuration service (the default), it opens
    /// ProfileEditing, which logs in to the service. With /StandAlone it opens on WelcomeForm: the
    /// configuration wizard of this computer, or ProfileEditing on a folder of profile files, whose
    /// Back button comes back to WelcomeForm.
    /// </summary>
    public static class Startup
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            WizardFlow.EXEType = args.Any(a => string.Equals(a, "/StandAlone", StringComparison.OrdinalIgnoreCase)) ? GUIType.STAND_ALONE : GUIType.INSTALLED;
            if (WizardFlow.EXEType == GUIType.INSTALLED)
            {
                // the service's profiles are designed as the profile pages design them
                WizardFlow.Mode = WizardMode.DESIGNER;
                RunProfileEditing();
                return;
            }
            while (true)
            {
                using (var welcome = new WelcomeForm())
                {
                    if (welcome.ShowDialog() != DialogResult.OK)
                        return;
                }
                if (WizardFlow.Mode == WizardMode.LOCAL)
                {
                    string error;
                    if (!AccessorUtils.InitAMTData(out error) && !string.IsNullOrEmpty(error))
                        MessageManager.ShowErrorMessage(error, Localised.GETTING_SYSYTEM_DATA);
                    // the profile of the local configuration: profile.xml beside the program
                    WizardFlow.FilePath = "profile.xml";
                    using (var wizard = new WizardForm())
                    {
                        wizard.ShowDialog();
                    }
                    return;
                }
                if (RunProfileEditing() != DialogResult.Retry)
                    return;
            }
        }

        /// <summary>
        /// The one ProfileEditing of the process: its behaviors keep the first form that they are
        /// given, so Back and a new choice show the same form again.
        /// </summary>
        private static ProfileEditing editing;

        /// <summary>
        /// Shows ProfileEditing unless it had a problem while it was built.
        /// </summary>
        private static DialogResult RunProfileEditing()
        {
            editing = editing ?? new ProfileEditing();
            return editing.hasProblem ? DialogResult.Abort : editing.ShowDialog();
        }
    }
}
