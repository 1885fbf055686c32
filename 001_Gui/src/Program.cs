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
