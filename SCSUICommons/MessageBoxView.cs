using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Intel.SCSUICommons.Commands;

namespace Intel.SCSUICommons.Controls
{
    /// <summary>
    /// A button of a message box: its caption, the command that it runs (one of MessageBoxView's
    /// answer commands), and whether it is the default.
    /// </summary>
    public class MessageBoxButtonDefinition
    {
        public MessageBoxButtonDefinition(string text, ICommand command, bool isDefault)
        {
            Text = text;
            Command = command;
            IsDefault = isDefault;
        }

        public string Text { get; private set; }
        public ICommand Command { get; private set; }
        public bool IsDefault { get; private set; }
    }

    /// <summary>
    /// The message boxes of the products' windows. Each is modal: it returns when closed, after it
    /// has given the answer to its callback (true for yes, OK, retry; false for no, ignore, cancel;
    /// null when closed without an answer or aborted).
    /// </summary>
    public class MessageBoxView : Window
    {
        public enum MessageBoxType
        {
            Information,
            Warning,
            Error,
            Question,
            AbortRetryIgnore
        }

        public static readonly ICommand OkCommand = Answer(true);
        public static readonly ICommand CloseConfirmCommand = Answer(true);
        public static readonly ICommand RetryCommand = Answer(true);
        public static readonly ICommand CancelCommand = Answer(false);
        public static readonly ICommand IgnoreCommand = Answer(false);
        public static readonly ICommand AbortCommand = Answer(null);

        private bool? answer;

        private static ICommand Answer(bool? value)
        {
            return new RelayCommand(window =>
            {
                MessageBoxView view = (MessageBoxView)window;
                view.answer = value;
                view.Close();
            });
        }

        private MessageBoxView(string title, string message, MessageBoxButtonDefinition[] buttons)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            MaxWidth = 600;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            StackPanel panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 16) });
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (MessageBoxButtonDefinition definition in buttons)
            {
                row.Children.Add(new Button
                {
                    Content = definition.Text,
                    Command = definition.Command,
                    CommandParameter = this,
                    IsDefault = definition.IsDefault,
                    MinWidth = 75,
                    Margin = new Thickness(8, 0, 0, 0)
                });
            }
            panel.Children.Add(row);
            Content = panel;
        }

        public static void ShowMsg(string title, string message, MessageBoxType type, bool modal, Window owner, object sender,
            Action<bool?> callback, bool showCancelButton, MessageBoxButtonDefinition[] buttons)
        {
            // A window belongs to the thread that builds it: a call from a worker thread (as
            // msiexec's callbacks come) is shown through the application's dispatcher.
            if (Application.Current != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(new Action(() => ShowMsg(title, message, type, modal, owner, sender, callback, showCancelButton, buttons)));
                return;
            }
            if (showCancelButton && !buttons.Any(b => b.Command == CancelCommand))
                buttons = buttons.Concat(new[] { new MessageBoxButtonDefinition("Cancel", CancelCommand, false) }).ToArray();
            MessageBoxView view = new MessageBoxView(title, message, buttons);
            if (owner == null && Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                owner = Application.Current.MainWindow;
            if (owner != null)
                view.Owner = owner;
            if (modal)
            {
                view.ShowDialog();
                if (callback != null)
                    callback(view.answer);
            }
            else
            {
                view.Closed += (s, e) => { if (callback != null) callback(view.answer); };
                view.Show();
            }
        }

        private static MessageBoxButtonDefinition[] Ok
        {
            get { return new[] { new MessageBoxButtonDefinition("OK", OkCommand, true) }; }
        }

        private static MessageBoxButtonDefinition[] YesNo
        {
            get { return new[] { new MessageBoxButtonDefinition("Yes", OkCommand, true), new MessageBoxButtonDefinition("No", CancelCommand, false) }; }
        }

        private static string DefaultTitle
        {
            get { return Application.Current != null && Application.Current.MainWindow != null ? Application.Current.MainWindow.Title : string.Empty; }
        }

        public static void Error(string message)
        {
            Error(DefaultTitle, message);
        }

        public static void Error(string title, string message)
        {
            Error(title, message, true);
        }

        public static void Error(string title, string message, bool modal)
        {
            ShowMsg(title, message, MessageBoxType.Error, modal, null, null, null, false, Ok);
        }

        /// <summary>
        /// An error after which the application can't go on: it ends when the box is closed.
        /// </summary>
        public static void FatalError(string message)
        {
            Error(message);
            if (Application.Current != null)
                Application.Current.Shutdown(1);
            else
                Environment.Exit(1);
        }

        public static void Warn(string message)
        {
            ShowMsg(DefaultTitle, message, MessageBoxType.Warning, true, null, null, null, false, Ok);
        }

        /// <summary>
        /// A warning that the user confirms (true) or cancels (false).
        /// </summary>
        public static void WarnConfirm(string title, string message, Action<bool?> callback, bool showCancelButton)
        {
            ShowMsg(title, message, MessageBoxType.Warning, true, null, null, callback, showCancelButton, Ok);
        }

        public static void Ask(string message, Action<bool?> callback, bool showCancelButton)
        {
            Ask(DefaultTitle, message, callback, showCancelButton);
        }

        public static void Ask(string title, string message, Action<bool?> callback, bool showCancelButton)
        {
            ShowMsg(title, message, MessageBoxType.Question, true, null, null, callback, showCancelButton, YesNo);
        }

        /// <summary>
        /// Yes (true), no (false) or cancel (null).
        /// </summary>
        public static void AskOrCancel(string title, string message, Action<bool?> callback, bool showCancelButton)
        {
            ShowMsg(title, message, MessageBoxType.Question, true, null, null, callback, false,
                YesNo.Concat(new[] { new MessageBoxButtonDefinition("Cancel", AbortCommand, false) }).ToArray());
        }
    }
}
