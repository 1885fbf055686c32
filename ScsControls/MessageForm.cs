using System;
using System.Drawing;
using System.Windows.Forms;

namespace AMT_SW_GUI
{
    /// <summary>
    /// The console's message box: the message with an icon of its type, the buttons of its form type
    /// with the captions given, and, when asked, a details box and a Close button.
    /// </summary>
    public class MessageForm : Form
    {
        public enum MessageType
        {
            info,
            warning,
            error,
            question
        }

        public enum MessageFormType
        {
            ok,
            okCancel,
            yesNo,
            yesNoCancel
        }

        private static Form appOwnerForm;

        /// <summary>
        /// The window that owns the message boxes shown without an owner.
        /// </summary>
        public static void SetAppOwnerForm(Form owner)
        {
            appOwnerForm = owner;
        }

        internal static IWin32Window DefaultOwner
        {
            get { return appOwnerForm != null && !appOwnerForm.IsDisposed && appOwnerForm.Visible ? appOwnerForm : null; }
        }

        public MessageForm(string message, string caption, MessageType type, MessageFormType formType, bool showDetails,
            string yesText, string noText, string cancelText, string okText, bool showClose, string closeText, string details)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
            PictureBox icon = new PictureBox { Image = IconOf(type).ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 0, 12, 0) };
            Label text = new Label { Text = message, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(0, 4, 0, 12) };
            layout.Controls.Add(icon, 0, 0);
            layout.Controls.Add(text, 1, 0);
            int row = 1;
            if (showDetails && !string.IsNullOrEmpty(details))
            {
                TextBox detailsBox = new TextBox { Text = details, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Size = new Size(480, 100) };
                layout.Controls.Add(detailsBox, 1, row++);
            }

            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            if (showClose)
                AddButton(buttons, closeText, DialogResult.Cancel);
            switch (formType)
            {
                case MessageFormType.ok:
                    AcceptButton = CancelButton = AddButton(buttons, okText, DialogResult.OK);
                    break;
                case MessageFormType.okCancel:
                    CancelButton = AddButton(buttons, cancelText, DialogResult.Cancel);
                    AcceptButton = AddButton(buttons, okText, DialogResult.OK);
                    break;
                case MessageFormType.yesNo:
                    CancelButton = AddButton(buttons, noText, DialogResult.No);
                    AcceptButton = AddButton(buttons, yesText, DialogResult.Yes);
                    break;
                case MessageFormType.yesNoCancel:
                    CancelButton = AddButton(buttons, cancelText, DialogResult.Cancel);
                    AddButton(buttons, noText, DialogResult.No);
                    AcceptButton = AddButton(buttons, yesText, DialogResult.Yes);
                    break;
            }
            layout.Controls.Add(buttons, 1, row);
            Controls.Add(layout);
        }

        private static Button AddButton(FlowLayoutPanel buttons, string caption, DialogResult result)
        {
            Button button = new Button { Text = caption, DialogResult = result, AutoSize = true, MinimumSize = new Size(75, 0) };
            buttons.Controls.Add(button);
            return button;
        }

        private static Icon IconOf(MessageType type)
        {
            switch (type)
            {
                case MessageType.warning: return SystemIcons.Warning;
                case MessageType.error: return SystemIcons.Error;
                case MessageType.question: return SystemIcons.Question;
                default: return SystemIcons.Information;
            }
        }
    }
}
