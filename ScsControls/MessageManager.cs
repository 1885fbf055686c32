using System.Windows.Forms;
using ScsStrings.Properties;

namespace AMT_SW_GUI
{
    /// <summary>
    /// Shows the console's messages modally, over the given window or else the application's.
    /// </summary>
    public static class MessageManager
    {
        private static DialogResult Show(string message, string caption, MessageForm.MessageType type, MessageForm.MessageFormType formType, IWin32Window owner)
        {
            // A message from a worker thread is shown on its owner's UI thread.
            Control control = owner as Control;
            if (control != null && control.InvokeRequired)
                return (DialogResult)control.Invoke(new System.Func<DialogResult>(() => Show(message, caption, type, formType, owner)));
            using (MessageForm form = new MessageForm(message, caption, type, formType, false,
                Localised.Yes, Localised.No, Localised.Cancel, Localised.OK, false, Localised.Close, null))
            {
                return form.ShowDialog(owner ?? MessageForm.DefaultOwner);
            }
        }

        public static DialogResult ShowErrorMessage(string message, string caption, IWin32Window owner = null)
        {
            return Show(message, caption, MessageForm.MessageType.error, MessageForm.MessageFormType.ok, owner);
        }

        public static DialogResult ShowWarningMessage(string message, string caption, IWin32Window owner = null)
        {
            return Show(message, caption, MessageForm.MessageType.warning, MessageForm.MessageFormType.ok, owner);
        }

        /// <summary>
        /// A warning with the given buttons.
        /// </summary>
        public static DialogResult ShowWarningMessage(string message, string caption, MessageBoxButtons buttons, IWin32Window owner = null)
        {
            MessageForm.MessageFormType formType = buttons == MessageBoxButtons.OKCancel ? MessageForm.MessageFormType.okCancel
                : buttons == MessageBoxButtons.YesNo ? MessageForm.MessageFormType.yesNo
                : buttons == MessageBoxButtons.YesNoCancel ? MessageForm.MessageFormType.yesNoCancel
                : MessageForm.MessageFormType.ok;
            return Show(message, caption, MessageForm.MessageType.warning, formType, owner);
        }

        public static DialogResult ShowMessage(string message, string caption, IWin32Window owner = null)
        {
            return Show(message, caption, MessageForm.MessageType.info, MessageForm.MessageFormType.ok, owner);
        }

        /// <summary>
        /// Yes or No.
        /// </summary>
        public static DialogResult ShowQuestionMessage(string message, string caption, IWin32Window owner = null)
        {
            return Show(message, caption, MessageForm.MessageType.question, MessageForm.MessageFormType.yesNo, owner);
        }
    }
}
