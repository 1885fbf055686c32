/*
 * Moves text between SecureString and plain string form, compares two SecureStrings, and fills a
 * SecureString from a Windows Forms password prompt. When text is read out of a SecureString, it
 * goes through an unmanaged copy (a BSTR or a global Unicode block), which a finally block zeroes
 * and frees after reading. The ConvertToSecureString overloads return read-only instances.
 * ReadUsingDialog appends to the instance it is given, so that instance must still be writable.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using ScsStrings.Properties;

namespace RalleNix.Utils
{
    public static class SecureStringUtilities
    {
        /// <summary>
        /// Compares a secure string with another.
        /// </summary>
        public static bool IsEqualTo(this SecureString self, SecureString other)
        {
            if (other == null) throw new ArgumentNullException("other");
            // Strings of different length return false here, before either one is copied out of
            // protected memory.
            if (self.Length != other.Length) return false;

            var bstr1 = IntPtr.Zero;
            var bstr2 = IntPtr.Zero;
            var eq = true;
            // The finally block runs even if the copy or the comparison throws, so both BSTR
            // copies are zeroed and freed.
            try
            {
                bstr1 = Marshal.SecureStringToBSTR(self);
                bstr2 = Marshal.SecureStringToBSTR(other);
                unsafe
                {
                    // Walks both BSTR buffers in step and stops at the first NUL in either one.
                    // Since the lengths already match, reaching the end with no differing char
                    // leaves eq true, so two empty strings compare equal.
                    for (char* z = (char*) bstr1.ToPointer(), q = (char*) bstr2.ToPointer(); *z != 0 && *q != 0; ++z, ++q)
                    {
                        if (*z != *q)
                        {
                            eq = false;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (bstr1 != IntPtr.Zero) Marshal.ZeroFreeBSTR(bstr1);
                if (bstr2 != IntPtr.Zero) Marshal.ZeroFreeBSTR(bstr2);
            }

            return eq;
        }

        /// <summary>
        /// Convert a secure string to unsecure string.
        /// </summary>
        public static string ConvertToUnsecureString(this SecureString securePassword)
        {
            if (securePassword == null)
                throw new ArgumentNullException("securePassword");
            var unmanagedString = IntPtr.Zero;
            try
            {
                // The unmanaged copy exists only long enough for PtrToStringUni to build the
                // managed result. The returned string is an ordinary managed string holding the
                // plain text.
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        public static string UnsecureString(SecureString secure, bool nullable = false)
        {
            if (secure == null)
            {
                // A null input gives null when nullable is true and an empty string otherwise. For
                // example, UnsecureString(null) returns "".
                return nullable ? null : String.Empty;
            }
            return secure.ConvertToUnsecureString();
        }

        public static SecureString SecureString(string unsecure)
        {
            // ConvertToSecureString throws on null, but this maps a null string to a null
            // SecureString.
            if (unsecure == null) return null;
            return unsecure.ConvertToSecureString();
        }

        /// <summary>
        /// Converts to secure string and gets hash.
        /// </summary>
        /// <param name="password">Password string.</param>
        /// <param name="hash">Password string hash.</param>
        public static unsafe SecureString ConvertToSecureString(this string password, out int hash)
        {
            hash = 0;
            if (password == null) throw new ArgumentNullException("password");
            hash = password.GetHashCode();

            // Pinning the string gives the SecureString constructor a stable pointer to copy
            // Length chars from. MakeReadOnly then makes AppendChar, SetAt and Clear throw on the
            // result.
            fixed (char* passwordChars = password)
            {
                var securePassword = new SecureString(passwordChars, password.Length);
                securePassword.MakeReadOnly();
                return securePassword;
            }
        }

        /// <summary>
        /// Converts to secure string and gets hash.
        /// </summary>
        /// <param name="password">Password string.</param>
        public static SecureString ConvertToSecureString(this string password)
        {
            var hash = 0;
            return ConvertToSecureString(password, out hash);
        }

        /// <summary>
        /// Asks user for password using dialog.
        /// </summary>
        /// <param name="password">Secure string.</param>
        /// <param name="title">Title of dialog.</param>
        /// <param name="promptText">Prompt text of dialog.</param>
        /// <param name="confirm">Confirm the enetered password?</param>
        /// <returns>The dialog result.</returns>
        public static DialogResult ReadUsingDialog(this SecureString password, string title, string promptText,
            bool confirm = false)
        {
            // After ShowDialog, Cancel is returned unchanged, and an untouched placeholder returns
            // OK with the password left as it was. In every other case the password is cleared,
            // then refilled from the first box (OK) or left empty when the boxes differ (Retry).
            // Clear and AppendChar are called on password, so it must not be read-only, and
            // instances made by ConvertToSecureString cannot be passed here.
            var form = new Form();
            var label = new Label();
            var textBox = new TextBox();
            var textBox2 = new TextBox();
            var buttonOk = new Button();
            var buttonCancel = new Button();

            form.Text = title;
            label.Text = promptText;
            textBox.PasswordChar = '•';
            textBox2.PasswordChar = '•';
            // When not confirming and a password already exists, eight asterisks stand in for it,
            // and pressing OK without editing keeps the existing password.
            if (!confirm && password.Length > 0)
                textBox.Text = string.Empty.PadRight(8, '*');
            buttonOk.Text = Localised.OK;
            buttonCancel.Text = Localised.Cancel;
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            textBox2.SetBounds(12, 72, 372, 20);
            // The confirm box sits at y=72, so with confirm the buttons drop from 72 to 108. The
            // client height grows from 107 to 143 to match, keeping the 12-pixel bottom margin
            // (108+23=131, 143-131=12).
            buttonOk.SetBounds(228, confirm ? 108 : 72, 75, 23);
            buttonCancel.SetBounds(309, confirm ? 108 : 72, 75, 23);

            label.AutoSize = true;
            textBox.Anchor |= AnchorStyles.Right;
            textBox2.Anchor |= AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, confirm ? 143 : 107);
            if (confirm)
                form.Controls.AddRange(new Control[] {label, textBox, textBox2, buttonOk, buttonCancel});
            else
                form.Controls.AddRange(new Control[] {label, textBox, buttonOk, buttonCancel});
            // Width is recomputed after the controls are added, so the auto-sized label reports
            // its real Right edge. A long prompt widens the dialog, and a short one keeps it at
            // least 300 pixels wide.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            var dialogResult = form.ShowDialog();
            if (dialogResult == DialogResult.Cancel)
                return dialogResult;
            // TextBox.Modified is set by user edits but not by the Text assignment made before
            // showing, so the placeholder asterisks never reach the password on this path.
            if (!confirm && password.Length > 0 && !textBox.Modified)
                return DialogResult.OK;
            // The password is cleared before the match test, so a Retry result leaves the caller's
            // password empty rather than holding the previous value.
            password.Clear();
            if (confirm && textBox2.Text != textBox.Text) // didn't match
                return DialogResult.Retry;
            foreach (var chr in textBox.Text)
                password.AppendChar(chr);
            return DialogResult.OK;
        }
    }
}
