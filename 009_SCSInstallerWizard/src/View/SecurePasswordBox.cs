using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SCSInstallerWizard.View
{
    /// <summary>
    /// A password box whose password is a SecureString that can be bound both ways. Setting a new
    /// (empty) SecureString clears the box.
    /// </summary>
    public class SecurePasswordBox : UserControl
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(SecureString), typeof(SecurePasswordBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        private readonly PasswordBox box = new PasswordBox();

        public SecurePasswordBox()
        {
            box.PasswordChanged += (s, e) => Password = box.SecurePassword;
            Content = box;
        }

        public SecureString Password
        {
            get { return (SecureString)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SecurePasswordBox)d;
            var password = e.NewValue as SecureString;
            if ((password == null || password.Length == 0) && control.box.SecurePassword.Length != 0)
            {
                control.box.Clear();
            }
        }
    }
}
